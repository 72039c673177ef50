using System.Windows.Input;

namespace Zentafen.UIBase.Components
{
	/// <summary>
	/// One page of a wizard. The wizard lets the user go on once the step sets IsComplete.
	/// </summary>
	public abstract class WizardStepBaseViewModel : BaseViewModel
	{
		private bool _isComplete;

		protected WizardStepBaseViewModel (string title, string description = null)
		{
			Title=title;
			Description=description;
		}

		public string Title { get; set; }

		public string Description { get; set; }

		/// <summary>
		/// Shows the step over the whole page, without the wizard's image beside it.
		/// </summary>
		public bool ShowInFullWidth { get; set; }

		/// <summary>
		/// Whether the wizard window may be resized while the step shows.
		/// </summary>
		public bool CanResize { get; set; } = true;

		/// <summary>
		/// The window size the step wants; 0 keeps the window's size.
		/// </summary>
		public double OverridingWindowHeight { get; set; }

		public double OverridingWindowWidth { get; set; }

		public bool IsComplete {
			get {
				return _isComplete;
			}
			set {
				_isComplete=value;
				OnPropertyChanged (nameof (IsComplete));
				CommandManager.InvalidateRequerySuggested ();
			}
		}

		/// <summary>
		/// Called each time the step becomes the current one.
		/// </summary>
		public virtual void Refresh ()
		{
		}
	}
}
