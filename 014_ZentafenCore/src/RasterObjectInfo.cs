/*
 * Carries the ids and class names that identify a raster object and its geo object, and compares
 * two of them field by field.
 */
using System;

namespace Zentafen.Db.Common
{
    public class RasterObjectInfo
    {
        public int PublicId { get; set; }

        public int GeoPublicId { get; set; }

        public int GeoObjectId { get; set; } // either public or internal id

        public string ClassName { get; set; }

        public string SubClassName { get; set; }

        public RasterObjectInfo()
        {
        }

        public RasterObjectInfo(int publicId, int geoPublicId, int geoObjectId, string className, string subClassName)
        {
            PublicId = publicId;
            GeoPublicId = geoPublicId;
            GeoObjectId = geoObjectId;
            ClassName = className;
            SubClassName = subClassName;
        }

        /// <summary>
        /// Compares all five values, using current-culture comparison for the two names, under
        /// which two nulls count as equal. This method does not override object.Equals, so
        /// collections that use default equality do not call it.
        /// </summary>
        public bool Equals(RasterObjectInfo otherInfo)
        {
            if (PublicId != otherInfo.PublicId) return false;
            if (GeoPublicId != otherInfo.GeoPublicId) return false;
            if (GeoObjectId != otherInfo.GeoObjectId) return false;
            if (string.Compare(ClassName, otherInfo.ClassName, StringComparison.CurrentCulture) != 0) return false;
            return string.Compare(SubClassName, otherInfo.SubClassName, StringComparison.CurrentCulture) == 0;
        }
    }
}
