/*
 * Toolbar tray whose constructor only builds its content from the associated markup; no other
 * logic is defined here.
 */
using Microsoft.Win32;
using System.Windows.Controls;
using Zentafen.Map.Map;
using MapWinGIS;
using Zentafen.SystemUtils;


namespace Zentafen.IntrasisApp.EditView.Components;

/// <summary>
/// Interaction logic for EditViewMapToolbar.xaml
/// </summary>
public partial class EditViewMapToolbar : ToolBarTray
{
    public EditViewMapToolbar()
    {
        InitializeComponent();
    }
}
