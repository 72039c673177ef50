/*
 * Turns a Scalebar into its view model, given the LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface IScalebarToViewModel
    {
        ScalebarViewModel ToViewModel(Scalebar scalebar, LayoutViewModel layout);
    }
}
