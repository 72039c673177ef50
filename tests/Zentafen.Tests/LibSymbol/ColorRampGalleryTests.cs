/*
 * Checks that gallery colour ramps survive being stored as text and read back: the Random ramp
 * must come back as the very same instance, and the yellow-to-dark-red ramp, resized to three
 * steps, must run from yellow to dark red.
 */
using System.Linq;
using Zentafen.Common.Utils;
using Zentafen.LibSymbol.Entities;
using Xunit;

namespace Zentafen.Tests.LibSymbol
{
    // The graduated-colours dialog keeps the chosen gallery ramp as ramp.Store() in the class-break
    // symbol and reads it back with ColorRampUtils.CreateColorRamp.
    public class ColorRampGalleryTests
    {
        [Fact]
        public void GalleryRampsReadBackFromTheirStoredText()
        {
            var gallery = new StoredColorRamps().ToList();
            var random = gallery.Single(r => r.Name == "Random");
            // Same rather than Equal: reading back Random must return the gallery's own object,
            // not a copy.
            Assert.Same(random, ColorRampUtils.CreateColorRamp(random.Store()));

            var yellowToRed = ColorRampUtils.CreateColorRamp(gallery.Single(r => r.Name.Contains("Yellow to Dark Red")).Store());
            yellowToRed.Size = 3;
            // Reset follows the Size change, before any colour is drawn with NextColor.
            yellowToRed.Reset();
            var colors = Enumerable.Range(0, 3).Select(_ => yellowToRed.NextColor()).ToList();
            Assert.Equal((255d, 255d, 0d), (colors[0].R, colors[0].G, colors[0].B));
            Assert.Equal((139d, 0d, 0d), (colors[2].R, colors[2].G, colors[2].B));
        }
    }
}
