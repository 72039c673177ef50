/*
 * Delegate BeforeLayers subscribers implement; changes to e.handled travel back to the control.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_BeforeLayersEventHandler(object sender, _DMapEvents_BeforeLayersEvent e);
}
