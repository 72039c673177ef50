/*
 * Identifies a raster by a public id and a geo-object id, optionally carrying a geometry; equality
 * and hashing ignore the geometry.
 */
using System;
using NetTopologySuite.Geometries;

namespace Zentafen.Db.Common;
using Geometry = NetTopologySuite.Geometries.Geometry;

public class RasterId : IEquatable<RasterId>
{
    public RasterId() { }

    public RasterId(int publicId, int geoObjectId)
    {
        PublicId = publicId;
        GeoObjectId = geoObjectId;
    }

    public RasterId(int publicId, int geoObjectId, Geometry geometry)
    {
        PublicId = publicId;
        GeoObjectId = geoObjectId;
        Geometry = geometry;
    }

    public int PublicId { get; }
    
    public int GeoObjectId { get; }

    /// <summary>
    /// Stays null after the parameterless or two-argument constructor despite the non-null
    /// declaration.
    /// </summary>
    public Geometry Geometry { get; set; } = null!;

    public bool Equals(RasterId? other)
    {
        if (other == null)
        {
            return false;
        }

        // Both ids must match, so (1,5) and (2,5) are unequal.
        return GeoObjectId == other.GeoObjectId && PublicId == other.PublicId;
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as RasterId);
    }

    public override int GetHashCode()
    {
        // Hashing only GeoObjectId stays consistent with Equals, though (1,5) and (2,5) collide.
        return GeoObjectId.GetHashCode();
    }
}
