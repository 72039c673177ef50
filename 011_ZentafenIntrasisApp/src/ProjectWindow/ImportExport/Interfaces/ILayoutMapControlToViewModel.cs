/*
 * Turns a LayoutMapControl into its view model, given the containing LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface ILayoutMapControlToViewModel
    {
        LayoutMapControlViewModel ToViewModel(LayoutMapControl layoutMapControl, LayoutViewModel layout);
    }
}
