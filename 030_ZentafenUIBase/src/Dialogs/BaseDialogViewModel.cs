namespace Zentafen.UIBase.Dialogs;

/// <summary>
/// View model of a window shown through the DialogService. Setting DialogResult closes the
/// window; a modal one returns the value from ShowDialog.
/// </summary>
public abstract class BaseDialogViewModel : BaseViewModel
{
	private bool? _dialogResult;

	public bool? DialogResult
	{
		get => _dialogResult;
		set
		{
			_dialogResult = value;
			OnPropertyChanged(nameof(DialogResult));
		}
	}
}
