/*
 * Turns a layout PolygonElement into its view model, given the LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface IPolygonElementToViewModel
    {
        PolygonElementViewModel ToViewModel(PolygonElement polygonElement, LayoutViewModel layout);
    }
}
