/*
 * Signature for BeforeDeleteShape handlers, which may change e.cancel before returning.
 */
namespace AxMapWinGIS
{
    public delegate void _DMapEvents_BeforeDeleteShapeEventHandler(object sender, _DMapEvents_BeforeDeleteShapeEvent e);
}
