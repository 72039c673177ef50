/*
 * Code-behind for the grid properties dialog; construction only runs the XAML initialization.
 */
using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

public partial class SetGridPropertiesDialog
{
    public SetGridPropertiesDialog() => InitializeComponent();
}
