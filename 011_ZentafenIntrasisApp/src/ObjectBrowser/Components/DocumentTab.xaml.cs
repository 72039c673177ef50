/*
 * Code-behind for the document tab; it only loads its XAML and has no handlers of its own.
 */
using System.Windows.Controls;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;

namespace Zentafen.IntrasisApp.ObjectBrowser.Components
{
    /// <summary>
    /// Interaction logic for DocumentTab.xaml
    /// </summary>
    public partial class DocumentTab : UserControl
    {
        public DocumentTab()
        {
            InitializeComponent();
        }
    }
}
