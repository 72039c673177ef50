/*
 * Window code-behind whose only logic is building the fill symbol dialog from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    /// <summary>
    /// Interaction logic for FillSymbolDialog.xaml
    /// </summary>
    public partial class FillSymbolDialog : Window
    {
        public FillSymbolDialog()
        {
            // Loads the XAML so that its named elements exist.
            InitializeComponent();
        }
    }
}
