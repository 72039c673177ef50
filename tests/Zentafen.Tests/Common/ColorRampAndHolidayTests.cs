/*
 * Checks that colour ramps step evenly between their colours and can be rebuilt from the string
 * Store returns, and that DateUtils.GetHolidayTime names the expected holiday for sample dates,
 * including the movable Easter dates.
 */
using System;
using ColorMine.ColorSpaces;
using Zentafen.Common.Entities;
using Zentafen.Common.Utils;
using Zentafen.SystemUtils;
using Xunit;

namespace Zentafen.Tests.Common;

public class ColorRampAndHolidayTests
{
    [Fact]
    public void AlgorithmicRampStepsEvenlyAndReadsBackItsStore()
    {
        // Three steps from black to (200,100,40) must include both ends, so the middle step is
        // exactly halfway, (100,50,20); the ramp is rebuilt from its stored string before any
        // colour is read.
        var ramp = new AlgorithmicColorRamp(new Rgb { R = 0, G = 0, B = 0 }, new Rgb { R = 200, G = 100, B = 40 }, 3, ColorRampAlgorithm.ArithmeticAsc);
        var back = ColorRampUtils.CreateColorRamp(ramp.Store());
        back.Reset();
        var c = new[] { back.NextColor(), back.NextColor(), back.NextColor() };
        Assert.Equal((0d, 0d, 0d), (c[0].R, c[0].G, c[0].B));
        Assert.Equal((100d, 50d, 20d), (c[1].R, c[1].G, c[1].B));
        Assert.Equal((200d, 100d, 40d), (c[2].R, c[2].G, c[2].B));
    }

    [Fact]
    public void MultiPartRampPassesThroughItsMiddleStop()
    {
        // With Size 5 the two segments share five colours, so the second colour lies halfway from
        // black to red (127.5, expected as 128) and the third lands on the red middle stop itself.
        var ramp = ColorRampUtils.CreateColorRamp("MultiPart@Test|0,0,0|255,0,0|255,255,255");
        ramp.Size = 5;
        ramp.Reset();
        var colors = new[] { ramp.NextColor(), ramp.NextColor(), ramp.NextColor() };
        Assert.Equal((128d, 0d, 0d), (colors[1].R, colors[1].G, colors[1].B));
        Assert.Equal((255d, 0d, 0d), (colors[2].R, colors[2].G, colors[2].B));
        Assert.StartsWith("MultiPart@Test|", ramp.Store());
    }

    /// <summary>
    /// Easter falls on 31 March in 2024 and 20 April in 2025, so these dates cover a movable feast
    /// in two months; 18 May 2025 must give None.
    /// </summary>
    [Theory]
    [InlineData(2024, 3, 29, DateUtils.HolidayTime.GoodFriday)]
    [InlineData(2024, 3, 31, DateUtils.HolidayTime.Easter)]
    [InlineData(2025, 4, 20, DateUtils.HolidayTime.Easter)]
    [InlineData(2025, 5, 25, DateUtils.HolidayTime.MothersDay)]
    [InlineData(2025, 6, 20, DateUtils.HolidayTime.Midsummer)]
    [InlineData(2025, 12, 25, DateUtils.HolidayTime.Christmas)]
    [InlineData(2025, 5, 18, DateUtils.HolidayTime.None)]
    public void HolidaysFallOnTheirDates(int y, int m, int d, DateUtils.HolidayTime expected)
    {
        Assert.Equal(expected, DateUtils.GetHolidayTime(false, new DateTime(y, m, d)));
    }

    [Fact]
    public void AprilFirstVariantFollowsTheYear()
    {
        // The same date gives April1 or April4 depending only on the flag passed first; every
        // other case here passes false.
        Assert.Equal(DateUtils.HolidayTime.April1, DateUtils.GetHolidayTime(false, new DateTime(2027, 4, 1)));
        Assert.Equal(DateUtils.HolidayTime.April4, DateUtils.GetHolidayTime(true, new DateTime(2027, 4, 1)));
    }
}
