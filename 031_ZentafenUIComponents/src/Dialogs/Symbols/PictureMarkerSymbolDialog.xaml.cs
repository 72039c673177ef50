/*
 * Window code-behind whose only logic is building the picture marker symbol dialog from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    /// <summary>
    /// Interaction logic for PictureMarkerSymbolDialog.xaml
    /// </summary>
    public partial class PictureMarkerSymbolDialog : Window
    {
        public PictureMarkerSymbolDialog()
        {
            // Loads the XAML so that its named elements exist.
            InitializeComponent();
        }
    }
}
