/*
 * Wraps a MapWinGIS GeoProjection behind ISpatialReference and passes name, WKT and proj4 export
 * and comparison straight through. Tag lives only on this wrapper, and it takes part in EPSG
 * lookup and cloning.
 */
using MapWinGIS;
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Entities;

/// <summary>
/// ISpatialReference over a MapWinGIS GeoProjection.
/// </summary>
public class SpatialReference : ISpatialReference
{
    public SpatialReference()
        : this(new GeoProjection())
    {
    }

    public SpatialReference(GeoProjection geoProjection)
    {
        // A null projection is replaced by an empty one, so the members below never dereference
        // null.
        GeoProjection = geoProjection ?? new GeoProjection();
    }

    public GeoProjection GeoProjection { get; }

    public object InternalObject => GeoProjection;

    public string Name => GeoProjection.Name;

    public string ProjectionName => GeoProjection.ProjectionName;

    public string Tag { get; set; }

    public bool IsEmpty => GeoProjection.IsEmpty;

    public int GetEpsgCode()
    {
        // A numeric Tag wins over detection: Tag "3857" returns 3857 without asking the
        // projection; failed detection gives -1.
        if (int.TryParse(Tag, out int tagCode))
            return tagCode;
        return GeoProjection.TryAutoDetectEpsg(out int code) ? code : -1;
    }

    public tkUnitsOfMeasure? GetMapUnit()
    {
        if (GeoProjection.IsEmpty)
            return null;
        // Geographic projections report decimal degrees regardless of LinearUnits; an empty
        // projection gives null.
        return GeoProjection.IsGeographic ? tkUnitsOfMeasure.umDecimalDegrees : GeoProjection.LinearUnits;
    }

    public bool ImportFromEpsg(int epsgCode) => GeoProjection.ImportFromEPSG(epsgCode);

    public string ExportToWkt() => GeoProjection.ExportToWKT();

    public string ExportToProj4() => GeoProjection.ExportToProj4();

    public bool IsSame(ISpatialReference other) => other != null && GeoProjection.get_IsSame(other.GeoProjection);

    public ISpatialReference Clone() => new SpatialReference(GeoProjection.Clone()) { Tag = Tag };
}
