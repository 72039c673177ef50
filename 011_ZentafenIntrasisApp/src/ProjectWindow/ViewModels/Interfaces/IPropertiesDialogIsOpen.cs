/*
 * Lets a view model read and set whether its properties dialog is open.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels.Interfaces
{
    public interface IPropertiesDialogIsOpen
    { 
        bool PropertiesDialogIsOpen { get; set; }
    }
}
