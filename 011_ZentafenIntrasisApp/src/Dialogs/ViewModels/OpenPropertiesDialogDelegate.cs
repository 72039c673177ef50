/*
 * Callback that opens a properties dialog for the given GISTable.
 */
using Zentafen.Project.Tables;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public delegate void OpenPropertiesDialogDelegate(GISTable table);
}
