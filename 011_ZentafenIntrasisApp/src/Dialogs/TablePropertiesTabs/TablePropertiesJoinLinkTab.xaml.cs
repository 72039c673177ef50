using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs;

/// <summary>
/// The join and link tab: the table's joins and its link.
/// </summary>
public partial class TablePropertiesJoinLinkTab : UserControl
{
    public TablePropertiesJoinLinkTab() => InitializeComponent();
}
