using System.Windows.Forms;
using System.Windows.Media.Imaging;

namespace Zentafen.Imaging
{
    /// <summary>Conversions to and from the OLE pictures of the map engine's image objects.</summary>
    public static partial class ImgUtils
    {
        public static stdole.IPictureDisp ToIPictureDisp(System.Drawing.Image image) =>
            (stdole.IPictureDisp)OleConverter.ToPicture(image);

        public static BitmapImage PictureDispToBitmapImage(stdole.IPictureDisp picture) =>
            picture == null ? null : ToBitmapImage(OleConverter.FromPicture(picture));

        /// <summary>AxHost holds the OLE picture conversions, as protected members.</summary>
        private sealed class OleConverter : AxHost
        {
            private OleConverter() : base(string.Empty) { }

            public static object ToPicture(System.Drawing.Image image) => GetIPictureDispFromPicture(image);

            public static System.Drawing.Image FromPicture(object picture) => GetPictureFromIPictureDisp(picture);
        }
    }
}
