using System.Windows.Controls;

namespace Zentafen.IntrasisApp.ProjectWindow.Components
{
    /// <summary>
    /// The table of contents of a GIS view: the layer tree of its GISViewTocViewModel.
    /// </summary>
    public partial class GISViewTocControl : TreeView
    {
        public GISViewTocControl()
        {
            InitializeComponent();
        }
    }
}
