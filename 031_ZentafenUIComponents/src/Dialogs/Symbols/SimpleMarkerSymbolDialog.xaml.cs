/*
 * Window code-behind whose constructor builds the controls declared in its XAML.
 */
using System.Windows;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    public partial class SimpleMarkerSymbolDialog : Window
    {
        public SimpleMarkerSymbolDialog()
        {
            InitializeComponent();
        }
    }
}
