using MapWinGIS;

namespace Zentafen.Map.Interfaces
{
    /// <summary>
    /// A coordinate system (wraps a MapWinGIS GeoProjection, InternalObject). Tag holds the EPSG
    /// code as text when the caller knows it.
    /// </summary>
    public interface ISpatialReference : IComWrapper
    {
        string Name { get; }
        string ProjectionName { get; }
        string Tag { get; set; }
        bool IsEmpty { get; }
        GeoProjection GeoProjection { get; }

        /// <summary>The EPSG code, or -1 when it cannot be found.</summary>
        int GetEpsgCode();

        /// <summary>The map unit, or null for an empty reference.</summary>
        tkUnitsOfMeasure? GetMapUnit();

        bool ImportFromEpsg(int epsgCode);
        string ExportToWkt();
        string ExportToProj4();
        bool IsSame(ISpatialReference other);
        ISpatialReference Clone();
    }
}
