/*
 * Turns a layout RectangleElement into its view model, given the containing LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface IRectangleElementToViewModel
    {
        RectangleElementViewModel ToViewModel(RectangleElement rectangleElement, LayoutViewModel layout);
    }
}
