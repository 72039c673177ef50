using System;

namespace Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;

/// <summary>
/// How the open dialog presents the files. The framework dialog shows every kind alike; of the
/// flags it follows Multiselect.
/// </summary>
[Flags]
public enum DialogViewType
{
	Filtered = 1,
	Documents = 2,
	Spatial = 4,
	Multiselect = 8,
	SelectButtonVisible = 16
}

public class OpenFileDialogViewModel : FileDialogViewModel
{
	public OpenFileDialogViewModel()
	{
		CheckFileExists = true;
	}

	public bool Multiselect { get; set; }

	public DialogViewType DialogViewType { get; set; }
}
