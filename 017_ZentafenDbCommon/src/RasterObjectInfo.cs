/*
 * Identifies a raster object by its public id, geometry public and object ids, and class and
 * subclass names, with field-by-field equality.
 */
using System;

namespace Zentafen.Db.Common
{
  public class RasterObjectInfo
  {
    public int PublicId { get; set; }
    public int GeoPublicId { get; set; }
    public int GeoObjectId { get; set; }
    public string ClassName { get; set; }
    public string SubClassName { get; set; }

    public RasterObjectInfo(){
    }

    public RasterObjectInfo(int publicId, int geoPublicId, int geoObjectId, string className, string subClassName) {
      PublicId = publicId;
      GeoPublicId = geoPublicId;
      GeoObjectId = geoObjectId;
      ClassName = className;
      SubClassName = subClassName;
    }

    public bool Equals(RasterObjectInfo otherInfo)
    {
      // Checks the three ids, then both names with culture-sensitive comparison, stopping at the
      // first difference; a null argument throws NullReferenceException, and two null names
      // compare equal.
      if (PublicId != otherInfo.PublicId)
        return false;
      if (GeoPublicId != otherInfo.GeoPublicId)
        return false;
      if (GeoObjectId != otherInfo.GeoObjectId)
        return false;
      if (String.Compare(ClassName, otherInfo.ClassName, StringComparison.CurrentCulture) != 0)
        return false;
      if (String.Compare(SubClassName, otherInfo.SubClassName, StringComparison.CurrentCulture) != 0)
        return false;
      return true;
    }
  }
}
