/*
 * Code-behind for the save-template dialog; constructing it loads its XAML-defined layout.
 */
using System.Windows;

namespace Zentafen.IntrasisApp.Dialogs;

/// <summary>
/// SaveTemplateDialog.xaml 的交互逻辑
/// </summary>
public partial class SaveTemplateDialog
{
    public SaveTemplateDialog() => InitializeComponent();
}
