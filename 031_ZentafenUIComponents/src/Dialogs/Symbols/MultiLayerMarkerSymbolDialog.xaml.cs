/*
 * Window code-behind whose only logic is building the multi-layer marker symbol dialog from its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    /// <summary>
    /// Interaction logic for MultiLayerMarkerSymbolDialog.xaml
    /// </summary>
    public partial class MultiLayerMarkerSymbolDialog : Window
    {
        public MultiLayerMarkerSymbolDialog()
        {
            // Loads the XAML so that its named elements exist.
            InitializeComponent();
        }
    }
}
