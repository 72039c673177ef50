/*
 * Layer variant of ZentafenGISLayerTable that adds a layer name and a geo object type. The geo
 * object type starts as NotSet. The class is serialized under the Intrasis XML namespace.
 */
using Zentafen.Db.Common;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
public sealed class ChildRelationsLayerTable : ZentafenGISLayerTable
{
  [XmlIgnore]
  private GeoObjectType _geoObjectType = GeoObjectType.NotSet;

  public ChildRelationsLayerTable()
  {
  }

  public string LayerName { get; set; }

  public GeoObjectType GeoObjectType
  {
    get { return _geoObjectType; }
    set { _geoObjectType = value; }
  }
  [XmlIgnore]
  public SortedList<GeoObjectType, HashSet<int>> GeoObjClasses { get; private set; }
}
