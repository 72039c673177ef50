using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs;

/// <summary>
/// The relation fields tab: the fields of the related classes, with their visibility boxes.
/// </summary>
public partial class TablePropertiesRelationFieldsTab : UserControl
{
    public TablePropertiesRelationFieldsTab() => InitializeComponent();
}
