/*
 * Item kinds in the project window tree: the root, a group for each view kind, and the views
 * themselves.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public enum ProjectWindowTreeItemType
    {
        Root,
        DatabaseViewGroup,
        DatabaseView,
        GISViewsGroup,
        GISView,
        LayoutsGroup,
        Layout,
        GraphsGroup,
        Graph
    }
}
