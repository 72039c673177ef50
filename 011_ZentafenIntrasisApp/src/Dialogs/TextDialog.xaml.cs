/*
 * Code-behind for the text dialog; construction does nothing beyond loading its XAML.
 */
using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

public partial class TextDialog
{
    public TextDialog() => InitializeComponent();
}
