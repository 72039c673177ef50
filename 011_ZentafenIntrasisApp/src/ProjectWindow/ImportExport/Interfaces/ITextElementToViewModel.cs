/*
 * Turns a layout TextElement into its view model, given the LayoutViewModel.
 */
using Zentafen.Project.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces
{
    public interface ITextElementToViewModel
    {
        TextElementViewModel ToViewModel(TextElement newText, LayoutViewModel layout);
    }
}
