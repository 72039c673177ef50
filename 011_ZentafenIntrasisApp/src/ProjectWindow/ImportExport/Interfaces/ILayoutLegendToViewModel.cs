/*
 * Turns a LayoutLegend into its view model, given the LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface ILayoutLegendToViewModel
    {
        LayoutLegendViewModel ToViewModel(LayoutLegend layoutLegend, LayoutViewModel layout);
    }
}
