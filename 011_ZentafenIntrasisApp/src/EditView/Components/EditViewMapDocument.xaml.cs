/*
 * Builds the map document control from its markup and writes a debug log line each time an
 * instance is constructed.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.SystemUtils;


namespace Zentafen.IntrasisApp.EditView.Components;

/// <summary>
/// Interaction logic for EditViewMapDocument.xaml
/// </summary>
public partial class EditViewMapDocument : UserControl
{
    public EditViewMapDocument()
    {
        InitializeComponent();
        Kernel32.DebugLog("EditViewMapDocument()");
    }
}
