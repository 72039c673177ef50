namespace Zentafen.UIBase.Dialogs.Service.FrameworkDialogs;

/// <summary>
/// Settings and results of an open or save file dialog; the DialogService copies them to the
/// framework dialog and the chosen files back.
/// </summary>
public abstract class FileDialogViewModel : BaseViewModel
{
	public bool AddExtension { get; set; } = true;
	public bool CheckFileExists { get; set; }
	public bool CheckPathExists { get; set; } = true;
	public string DefaultExt { get; set; } = string.Empty;
	public string FileName { get; set; } = string.Empty;
	public string[] FileNames { get; set; } = [];
	public string Filter { get; set; } = string.Empty;
	public string InitialDirectory { get; set; } = string.Empty;
	public string Title { get; set; } = string.Empty;
}
