/*
 * Tracks the wizard view model that arrives as DataContext, moving the PropertyChanged
 * subscription from the old model to the new one. Step window settings are applied again on each
 * DataContext change and each CurrentStep change.
 */
using System.ComponentModel;
using System.Windows;

namespace Zentafen.UIBase.Components
{
	/// <summary>
	/// Applies the window settings of the current step (CanResize, overriding size) to the
	/// window that holds the wizard.
	/// </summary>
	public partial class Wizard
	{
		private WizardBaseViewModel _wizardViewModel;

		protected override void OnPropertyChanged (DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged (e);
			if (e.Property!=DataContextProperty)
				return;
			if (_wizardViewModel!=null)
				_wizardViewModel.PropertyChanged-=WizardViewModel_PropertyChanged;
			_wizardViewModel=e.NewValue as WizardBaseViewModel;
			if (_wizardViewModel!=null)
				_wizardViewModel.PropertyChanged+=WizardViewModel_PropertyChanged;
			ApplyStepWindowSettings ();
		}

		private void WizardViewModel_PropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName==nameof (WizardBaseViewModel.CurrentStep))
				ApplyStepWindowSettings ();
		}

		private void ApplyStepWindowSettings ()
		{
			var step=_wizardViewModel?.CurrentStep;
			var window=Window.GetWindow (this);
			// Nothing is applied until the control sits in a window and a step exists.
			if (step==null||window==null)
				return;
			window.ResizeMode=step.CanResize ? ResizeMode.CanResize : ResizeMode.NoResize;
			// A zero or negative override leaves that dimension as it is. For example, a height of
			// 600 and a width of 0 set only the height.
			if (step.OverridingWindowHeight>0)
				window.Height=step.OverridingWindowHeight;
			if (step.OverridingWindowWidth>0)
				window.Width=step.OverridingWindowWidth;
		}
	}
}
