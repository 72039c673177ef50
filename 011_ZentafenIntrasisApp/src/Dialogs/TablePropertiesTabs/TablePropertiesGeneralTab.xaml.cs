using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs;

/// <summary>
/// The general tab of the table and layer properties: name, source, description, 3D model figures.
/// </summary>
public partial class TablePropertiesGeneralTab : UserControl
{
    public TablePropertiesGeneralTab() => InitializeComponent();
}
