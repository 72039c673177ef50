/*
 * Describes a buffer by height, width, stride, pixel format code and scan0, all plain ints copied
 * from the callback; nothing is read back.
 */
namespace AxMapWinGIS
{
    public class _DMapEvents_OnDrawBackBuffer2Event
    {
        public int height;

        public int width;

        public int stride;

        public int pixelFormat;

        public int scan0;

        public _DMapEvents_OnDrawBackBuffer2Event(int height, int width, int stride, int pixelFormat, int scan0)
        {
            this.height = height;
            this.width = width;
            this.stride = stride;
            this.pixelFormat = pixelFormat;
            this.scan0 = scan0;
        }
    }
}
