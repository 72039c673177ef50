/*
 * Window code-behind whose only logic is building the picture fill symbol dialog from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    /// <summary>
    /// Interaction logic for PictureFillSymbolDialog.xaml
    /// </summary>
    public partial class PictureFillSymbolDialog : Window
    {
        public PictureFillSymbolDialog()
        {
            // Loads the XAML so that its named elements exist.
            InitializeComponent();
        }
    }
}
