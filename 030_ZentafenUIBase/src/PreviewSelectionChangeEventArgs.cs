using System;

namespace Zentafen.UIBase;

/// <summary>
/// Raised before a selection changes; a handler sets Cancel to keep the current selection.
/// </summary>
public class PreviewSelectionChangeEventArgs : EventArgs
{
	public bool Cancel { get; set; }
}
