namespace Zentafen.UIBase.Components.CheckComboBox;

/// <summary>
/// An item with a tooltip of its own; lists show no tooltip when the text is empty.
/// </summary>
public interface IToolTipViewModel
{
    string ToolTipText { get; }
}
