/*
 * Code-behind for the connect-attribute dialog whose constructor loads its XAML-defined content
 * through InitializeComponent.
 */
using Zentafen.DatabaseAdmin.Dialogs.ViewModels;
using Zentafen.UIBase;
using System.Windows.Controls;

namespace Zentafen.DatabaseAdmin.Dialogs;

/// <summary>
/// Interaction logic for ConnectAttributeDialog.xaml
/// </summary>
public partial class ConnectAttributeDialog
{
    /// <summary>
    /// InitializeComponent must run first, since named elements and handlers declared in the markup
    /// exist only after that call.
    /// </summary>
    public ConnectAttributeDialog()
    {
        InitializeComponent();
    }

    private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
    }
}
