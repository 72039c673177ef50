/*
 * Window code-behind whose only logic is building the multi-layer line symbol dialog from its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    /// <summary>
    /// Interaction logic for MultiLayerLineSymbolDialog.xaml
    /// </summary>
    public partial class MultiLayerLineSymbolDialog : Window
    {
        public MultiLayerLineSymbolDialog()
        {
            // Loads the XAML so that its named elements exist.
            InitializeComponent();
        }
    }
}
