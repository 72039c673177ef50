/*
 * Turns a layout PolylineElement into its view model, given the containing LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface IPolylineElementToViewModel
    {
        PolylineElementViewModel ToViewModel(PolylineElement polylineElement, LayoutViewModel layout);
    }
}
