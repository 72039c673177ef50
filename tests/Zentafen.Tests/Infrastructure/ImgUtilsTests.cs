/*
 * Checks the conversion between System.Drawing colours and the integer colour kept in the
 * database, which packs red in the low byte, then green, then blue, and drops alpha.
 */
using System.Drawing;
using Zentafen.Imaging;
using Xunit;

namespace Zentafen.Tests.Infrastructure
{
    public class ImgUtilsTests
    {
        [Fact]
        public void DbColourIsColorrefWithRedInTheLowByte()
        {
            // R 0x12, G 0x34, B 0x56 packs as 0x56 << 16 | 0x34 << 8 | 0x12, which is 0x563412.
            Assert.Equal(0x563412, ImgUtils.DrawingColorToDbColorValue(Color.FromArgb(0x12, 0x34, 0x56)));
            Assert.Equal(0x0000FF, ImgUtils.DrawingColorToDbColorValue(Color.Red));
        }

        [Theory]
        [InlineData(0, 0, 0)]
        [InlineData(255, 255, 255)]
        [InlineData(154, 205, 50)]
        [InlineData(1, 128, 254)]
        public void ColourRoundTrips(int r, int g, int b)
        {
            var back = ImgUtils.DbColorToDrawingColor(ImgUtils.DrawingColorToDbColorValue(Color.FromArgb(128, r, g, b)));
            // Alpha 128 is not stored, so the colour comes back with alpha 255.
            Assert.Equal((255, r, g, b), (back.A, back.R, back.G, back.B));
        }

        [Fact]
        public void BitsAboveTheBlueByteAreIgnored()
        {
            var c = ImgUtils.DbColorToDrawingColor(unchecked((int)0xFF563412));
            Assert.Equal((0x12, 0x34, 0x56), (c.R, c.G, c.B));
        }
    }
}
