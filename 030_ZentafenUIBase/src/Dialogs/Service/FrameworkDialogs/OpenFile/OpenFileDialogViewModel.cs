namespace Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;

public class OpenFileDialogViewModel : FileDialogViewModel
{
	public OpenFileDialogViewModel()
	{
		CheckFileExists = true;
	}

	public bool Multiselect { get; set; }
}
