/*
 * Delegate for AfterLayers subscribers, taking the sender and mutable event data.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_AfterLayersEventHandler(object sender, _DMapEvents_AfterLayersEvent e);
}
