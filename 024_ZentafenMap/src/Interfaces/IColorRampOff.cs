using System.Collections.Generic;

namespace Zentafen.Map.Interfaces;

/// <summary>
/// The older colour ramp that 031's ColorRampViewModel draws: its colour intervals in order, one
/// band each.
/// </summary>
public interface IColorRampOff : IEnumerable<IColorInterval>
{
}

/// <summary>One interval of an IColorRampOff: its colour as a database colour value.</summary>
public interface IColorInterval
{
    int Color { get; }
}
