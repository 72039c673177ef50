/*
 * Window code-behind whose only logic is building the graduated symbol dialog from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Symbols
{
    /// <summary>
    /// Interaction logic for GraduateSymbolDialog.xaml
    /// </summary>
    public partial class GraduateSymbolDialog : Window
    {

        public GraduateSymbolDialog()
        {
            // Loads the XAML so that its named elements exist.
            InitializeComponent();
        }
    }
}
