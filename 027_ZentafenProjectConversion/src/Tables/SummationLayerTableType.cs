/*
 * Adds the layer's GeoObjectType to SummationTableType. The filter constructors pass the attribute
 * and value or values to the matching base constructor, and the one-argument constructor leaves
 * the filter unset.
 */
using System.Collections.Generic;
using Zentafen.Common;
using Zentafen.Db.Common;

namespace Zentafen.ProjectConversion.Tables;

public class SummationLayerTableType : SummationTableType
{
    public SummationLayerTableType(GeoObjectType geoObjectType)
    {
        GeoObjectType = geoObjectType;
    }
    public SummationLayerTableType(FilterAttribute filterAttribute, string attributeValue, GeoObjectType geoObjectType) : base(filterAttribute, attributeValue)
    {
        GeoObjectType = geoObjectType;
    }

    public SummationLayerTableType(FilterAttribute filterAttribute, List<string> attributeValues, GeoObjectType geoObjectType) : base(filterAttribute, attributeValues)
    {
        GeoObjectType = geoObjectType;
    }

    public GeoObjectType GeoObjectType { get; set; }
}
