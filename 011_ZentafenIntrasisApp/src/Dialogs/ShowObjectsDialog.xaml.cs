/*
 * Code-behind for the show-objects dialog; the constructor loads its XAML-defined content.
 */
using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

public partial class ShowObjectsDialog
{
    public ShowObjectsDialog() => InitializeComponent();
}
