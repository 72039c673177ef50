using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Common.Entities;
using Zentafen.Common.Interfaces;
using Zentafen.Common.Utils;

namespace Zentafen.LibSymbol.Entities;

/// <summary>
/// The ramps offered in the ramp galleries: yellow to dark red and a static ramp of random
/// colours (the two that class-break symbols are made with), then any further static ramps in
/// ColorRampUtils.StaticColorRamps. The static ramps are registered there, so a stored
/// "Static|name" reads back through ColorRampUtils.CreateColorRamp.
/// </summary>
public class StoredColorRamps : IEnumerable<IColorRamp>
{
    private const int RandomRampSize = 32;
    private readonly List<IColorRamp> _colorRamps;

    public StoredColorRamps()
    {
        ColorRampUtils.StaticColorRamps ??= new List<IColorRamp> { MakeRandomRamp() };
        _colorRamps = new List<IColorRamp> { new MultiPartColorRamp("Yellow to Dark Red|255,255,0|139,0,0") };
        _colorRamps.AddRange(ColorRampUtils.StaticColorRamps);
    }

    /// <summary>A fixed seed, so the random ramp has the same colours in every session.</summary>
    private static StaticColorRamp MakeRandomRamp()
    {
        var random = new Random(1);
        return new StaticColorRamp("Random", Enumerable.Range(0, RandomRampSize).Select(_ => random.Next(0x1000000)));
    }

    public IEnumerator<IColorRamp> GetEnumerator() => _colorRamps.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
