/*
 * Turns a NorthArrow into its view model, given the LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface INorthArrowToViewModel
    {
        NorthArrowViewModel ToViewModel(NorthArrow northArrow, LayoutViewModel layout);
    }
}
