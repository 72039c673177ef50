using System.Windows.Controls;

using ComboBox = System.Windows.Controls.ComboBox;
using TextBox = System.Windows.Controls.TextBox;

namespace Zentafen.UIBase;

/// <summary>
/// A ComboBox that gives access to the text box of its editable template.
/// </summary>
public class MaskedComboBox : ComboBox
{
	public TextBox EditableTextBox => GetTemplateChild("PART_EditableTextBox") as TextBox;
}
