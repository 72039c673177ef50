/*
 * Lists what a GIS view can show: a table, a layer, both together, a graph, a standalone view or a
 * parent view browser.
 */
namespace Zentafen.Project
{
    public enum GisViewContentType
    {
        Table,
        Layer,
        TableAndLayer,
        Graph,
        Standalone,
        ParentViewBrowser
    }
}
