using NetTopologySuite.Geometries;
using Zentafen.Map.Entities;

namespace Zentafen.Project;

/// <summary>
/// The drawn features' stored points as the geometries DrawLayerBase builds from them.
/// </summary>
internal static class PointDExtensions
{
    public static Coordinate ToCoordinate(this PointD pt) => new(pt.X, pt.Y);

    public static Point ToNtsPoint(this PointD pt) => new(pt.X, pt.Y);
}
