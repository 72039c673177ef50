/*
 * Window code-behind whose only logic is building the multi-layer fill symbol dialog from its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    /// <summary>
    /// Interaction logic for MultiLayerFillSymbolDialog.xaml
    /// </summary>
    public partial class MultiLayerFillSymbolDialog : Window
    {
        public MultiLayerFillSymbolDialog()
        {
            // Loads the XAML so that its named elements exist.
            InitializeComponent();
        }
    }
}
