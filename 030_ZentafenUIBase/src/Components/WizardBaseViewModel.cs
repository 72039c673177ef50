using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.UIBase.Components
{
	/// <summary>
	/// Drives a wizard shown in the Wizard view: the subclass tells which step comes next or
	/// before, and what Finish does. A wizard with a progress step first moves to that step and
	/// runs it; Finish then closes the wizard once the step is complete.
	/// </summary>
	public abstract class WizardBaseViewModel : BaseDialogViewModel
	{
		private WizardStepBaseViewModel _currentStep;

		protected WizardBaseViewModel (string title, ImageSource image)
		{
			Title=title;
			Image=image;
			LastActionName=Strings.Finish;
			CancelConfirmationQuestion=Strings.DoYouReallyWantToQuitTheWizard;
			NextCommand=new RelayCommand (NextAction, _ => CurrentStep?.IsComplete==true&&GetHasMoreSteps ());
			BackCommand=new RelayCommand (BackAction, _ => GetPreviousStep ()!=null);
			FinishCommand=new RelayCommand (FinishAction, _ => CurrentStep?.IsComplete==true&&!GetHasMoreSteps ());
			CancelCommand=new RelayCommand (_ => DialogResult=false);
		}

		public string Title { get; protected set; }

		public ImageSource Image { get; }

		/// <summary>
		/// The text of the Finish button.
		/// </summary>
		public string LastActionName { get; set; }

		public string CancelConfirmationQuestion { get; set; }

		public WizardStepBaseViewModel CurrentStep {
			get {
				return _currentStep;
			}
			set {
				_currentStep=value;
				_currentStep?.Refresh ();
				OnPropertyChanged (nameof (CurrentStep));
				CommandManager.InvalidateRequerySuggested ();
			}
		}

		public ICommand NextCommand { get; }

		public ICommand BackCommand { get; }

		public ICommand FinishCommand { get; }

		public ICommand CancelCommand { get; }

		protected abstract bool GetHasMoreSteps ();

		protected abstract int GetCurrentHelpSection ();

		protected abstract WizardStepBaseViewModel GetNextStep ();

		/// <summary>
		/// isBacking is true when the user goes back, false when the wizard only asks whether
		/// there is a step before.
		/// </summary>
		protected abstract WizardStepBaseViewModel GetPreviousStep (bool isBacking = false);

		protected virtual WizardProgressStepBaseViewModel GetProgressStep ()
		{
			return null;
		}

		/// <summary>
		/// The work of the Finish button; true closes the wizard, false keeps it open.
		/// </summary>
		protected virtual bool Finish ()
		{
			return true;
		}

		/// <summary>
		/// Asked when the window closes: a finished wizard closes, otherwise the user confirms.
		/// </summary>
		public bool ConfirmExitWizardAndCleanUp ()
		{
			return DialogResult==true||
				DialogService.Instance.ShowMessageBox (this, CancelConfirmationQuestion, Title, MessageBoxButton.YesNo, MessageBoxImage.Question)==MessageBoxResult.Yes;
		}

		protected void NextAction (object parameter)
		{
			var next=GetNextStep ();
			if (next!=null)
				CurrentStep=next;
		}

		private void BackAction (object parameter)
		{
			var previous=GetPreviousStep (true);
			if (previous!=null)
				CurrentStep=previous;
		}

		private void FinishAction (object parameter)
		{
			var progressStep=GetProgressStep ();
			if (progressStep!=null&&CurrentStep!=progressStep)
			{
				CurrentStep=progressStep;
				progressStep.Finish ();
				return;
			}
			if (Finish ())
				DialogResult=true;
		}
	}
}
