/*
 * Turns a layout FreehandLineElement into its view model, given the LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface IFreehandLineElementToViewModel
    {
        FreehandLineElementViewModel ToViewModel(FreehandLineElement freehandLineElement, LayoutViewModel layout);
    }
}
