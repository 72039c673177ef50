/*
 * Code-behind for an import edit-view table control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace Zentafen.IntrasisApp.Wizards.Import.Components.EditView;

public partial class ImportEditViewTable : UserControl
{
    public ImportEditViewTable()
    {
        InitializeComponent();
    }
}
