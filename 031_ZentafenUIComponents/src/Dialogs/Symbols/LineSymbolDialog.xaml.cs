/*
 * Window code-behind whose only logic is building the line symbol dialog from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    /// <summary>
    /// Interaction logic for LineSymbolDialog.xaml
    /// </summary>
    public partial class LineSymbolDialog : Window
    {
        public LineSymbolDialog()
        {
            // Loads the XAML so that its named elements exist.
            InitializeComponent();
        }
    }
}
