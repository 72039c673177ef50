/*
 * Turns a layout CircleElement into its view model, given the LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
     public interface ICircleElementToViewModel
    {
        CircleElementViewModel ToViewModel(CircleElement circleElement, LayoutViewModel layout);
    }
}
