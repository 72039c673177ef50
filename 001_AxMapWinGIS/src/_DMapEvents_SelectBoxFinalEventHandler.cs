/*
 * Delegate signature for SelectBoxFinal subscribers, with sender then edges.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_SelectBoxFinalEventHandler(object sender, _DMapEvents_SelectBoxFinalEvent e);
}
