/*
 * Delegate signature for SelectBoxDrag subscribers, with sender then edges.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_SelectBoxDragEventHandler(object sender, _DMapEvents_SelectBoxDragEvent e);
}
