/*
 * Delegate for ChooseLayer; handlers reply through e.layerHandle.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_ChooseLayerEventHandler(object sender, _DMapEvents_ChooseLayerEvent e);
}
