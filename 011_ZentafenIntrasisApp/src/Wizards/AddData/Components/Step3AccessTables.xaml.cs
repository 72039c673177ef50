using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.AddData.Components;

/// <summary>
/// Interaction logic for Step3AccessTables.xaml
/// </summary>
public partial class Step3AccessTables : UserControl
{
    public Step3AccessTables()
    {
        InitializeComponent();
    }
}
