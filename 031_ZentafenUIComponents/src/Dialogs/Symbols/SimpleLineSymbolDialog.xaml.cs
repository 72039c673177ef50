/*
 * WPF window code-behind; the constructor loads the layout declared in XAML.
 */
using System.Windows;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    public partial class SimpleLineSymbolDialog : Window
    {
        public SimpleLineSymbolDialog()
        {
            InitializeComponent();
        }
    }
}
