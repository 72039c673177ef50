using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.AddData.Components;

/// <summary>
/// Interaction logic for Step3Table.xaml
/// </summary>
public partial class Step3Table : UserControl
{
    public Step3Table()
    {
        InitializeComponent();
    }
}
