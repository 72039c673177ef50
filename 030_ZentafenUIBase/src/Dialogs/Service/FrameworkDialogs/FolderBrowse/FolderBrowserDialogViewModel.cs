/*
 * Holds the prompt text, the selected path and whether a new-folder button is offered.
 */
namespace Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse;

public class FolderBrowserDialogViewModel : BaseViewModel
{
	public string Description { get; set; } = string.Empty;
	public string SelectedPath { get; set; } = string.Empty;
	public bool ShowNewFolderButton { get; set; } = true;
}
