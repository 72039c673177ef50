/*
 * Turns a LayoutScale into its view model, given the LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface ILayoutScaleToViewModel 
    {
        LayoutScaleViewModel ToViewModel(LayoutScale layoutScale, LayoutViewModel layout);
         
    }
}
