#nullable enable
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Docking;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// Provides the view model code of a GIS map viewing. 
    /// </summary>
    public partial class GISViewMapViewModel : DocumentViewModel, IMapViewModel
    {
    }
}
