/*
 * Turns a layout MarkerElement into its view model, given the LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface IMarkerElementToViewModel
    {
        MarkerElementViewModel ToViewModel(MarkerElement markerElement, LayoutViewModel layout);
    }
}
