/*
 * Code-behind for the ImportEditViewToc user control; the constructor only loads its XAML.
 */
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace Zentafen.IntrasisApp.Wizards.Import.Components.EditView;

public partial class ImportEditViewToc : UserControl
{
    public ImportEditViewToc()
    {
        InitializeComponent();
    }
}
