/*
 * Carries a single int backBuffer value that subscribers only receive.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_OnDrawBackBufferEvent
    {
        public int backBuffer;

        public _DMapEvents_OnDrawBackBufferEvent(int backBuffer)
        {
            this.backBuffer = backBuffer;
        }
    }
}
