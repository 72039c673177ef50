/*
 * WPF dialog code-behind whose logic comes from its XAML markup and bindings.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.Common;
using Zentafen.Project;
using Zentafen.UIBase;

namespace Zentafen.UIComponents.Dialogs
{
    /// <summary>
    /// Interaction logic for DatabasePropertiesDialog.xaml
    /// </summary>
    public partial class DatabasePropertiesDialog : Window
    {
        public DatabasePropertiesDialog()
        {
            // This loads the XAML and creates its named controls, so it must run before the window
            // uses them.
            InitializeComponent();
        }

        private void projectionCoordSystemComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
