/*
 * Identifies a raster by two integer ids plus an optional geometry, with equality on the ids so
 * instances can act as set or dictionary keys.
 */
using System;

namespace Zentafen.Db.Common
{
    using NetTopologySuite.Geometries;
    public class RasterId : IEquatable<RasterId>
    {
        public RasterId()
        {
        }
        public RasterId(int publicId, int geoObjectId)
        {
            this.PublicId = publicId;
            this.GeoObjectId = geoObjectId;
        }
        public RasterId(int publicId, int geoObjectId, Geometry geometry)
        {
            this.PublicId = publicId;
            this.GeoObjectId = geoObjectId;
            this.Geometry = geometry;
        }
        public int PublicId { get; }
        public int GeoObjectId { get; }
        /// <summary>
        /// Settable and ignored by Equals, so ids with different geometries still compare equal.
        /// </summary>
        public Geometry Geometry { get; set; }
        public bool Equals(RasterId other)
        {
            if (other == null){ return false; }
            return this.GeoObjectId == other.GeoObjectId && this.PublicId == other.PublicId;
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as RasterId);
        }
        public override int GetHashCode()
        {
            // Hashes GeoObjectId alone, which stays consistent with Equals; ids differing only in
            // PublicId share a hash.
            return this.GeoObjectId.GetHashCode();
        }
    }
}
