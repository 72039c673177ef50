/*
 * Delegate for BeforeVertexDigitized handlers, which may move the point.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_BeforeVertexDigitizedEventHandler(object sender, _DMapEvents_BeforeVertexDigitizedEvent e);
}
