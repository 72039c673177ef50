/*
 * Code-behind for a WPF toolbar whose constructor only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Components.Map
{    
    public partial class GeoReferenceToolbar : ToolBar
    {
        public GeoReferenceToolbar()
        {
            InitializeComponent();
        }
    }
}
