/*
 * Code-behind for the TOC item name dialog; its constructor loads the XAML layout.
 */
using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

public partial class TocItemNameEditDialog
{
    public TocItemNameEditDialog() => InitializeComponent();
}
