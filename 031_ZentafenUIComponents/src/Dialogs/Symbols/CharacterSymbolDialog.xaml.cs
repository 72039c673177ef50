/*
 * Window code-behind that loads its XAML layout and, when closed, lets a
 * CharacterSymbolDialogViewModel in its DataContext clean up.
 */
using System;
using System.Windows;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;

namespace Zentafen.UIComponents.Dialogs.Symbols;

/// <summary>
/// Interaction logic for CharacterSymbolDialog.xaml
/// </summary>
public partial class CharacterSymbolDialog : Window
{
    public CharacterSymbolDialog() {
        InitializeComponent();
    }

    /// <summary>
    /// Does nothing if the DataContext is null or another type.
    /// </summary>
    private void CharacterSymbolDialog_OnClosed(object sender, EventArgs e) {
        (this.DataContext as CharacterSymbolDialogViewModel)?.CleanUp();
    }
}
