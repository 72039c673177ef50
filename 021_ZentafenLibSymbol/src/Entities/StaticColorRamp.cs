using System.Collections.Generic;
using System.Linq;
using ColorMine.ColorSpaces;
using Zentafen.Common.Interfaces;

namespace Zentafen.LibSymbol.Entities;

/// <summary>
/// A ramp of fixed colours, kept as database colours (red in the low byte). Stored as
/// "Static|name", which ColorRampUtils.CreateColorRamp looks up by name among the static ramps.
/// NextColor hands the colours out in order and starts over after the last.
/// </summary>
public class StaticColorRamp : IColorRamp
{
    private int _next;

    public StaticColorRamp(string name, IEnumerable<int> dbColors)
    {
        Name = name;
        DbColors = dbColors.ToList();
        Size = DbColors.Count;
    }

    public string Name { get; }
    public ColorRampType Type => ColorRampType.Static;
    public int Size { get; set; }
    public List<int> DbColors { get; }

    public void Reset() => _next = 0;

    public IRgb NextColor() => DbColors[_next++ % DbColors.Count].ToRgb();

    public string Store() => "Static|" + Name;
}
