/*
 * Turns a layout EllipseElement into its view model, given the LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface IEllipseElementToViewModel
    {
        EllipseElementViewModel ToViewModel(EllipseElement ellipseElement, LayoutViewModel layout);
    }
}
