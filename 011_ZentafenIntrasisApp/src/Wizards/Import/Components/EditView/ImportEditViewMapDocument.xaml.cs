/*
 * Code-behind for a WPF user control with no logic beyond loading its XAML markup.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Import.Components.EditView
{
    /// <summary>
    /// Interaction logic for ImportEditViewMapDocument.xaml
    /// </summary>
    public partial class ImportEditViewMapDocument : UserControl
    {
        public ImportEditViewMapDocument()
        {
            // Builds the element tree declared in the markup.
            InitializeComponent();
        }
    }
}
