/*
 * Save-file variant of the file dialog settings, keeping the base defaults.
 */
namespace Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;

public class SaveFileDialogViewModel : FileDialogViewModel
{
}
