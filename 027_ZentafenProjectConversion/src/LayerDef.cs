/*
 * LayerDef and VersionInfo are plain property holders with no logic of their own. The LayerDef
 * constructor sets SpecialLayerQuery to NotSet and FilterById to an empty list, so callers can add
 * ids without a null check. VersionInfo only groups four integers and is marked Serializable.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;


namespace Zentafen.ProjectConversion;
public class LayerDef
{
  public LayerDef()
  {
    SpecialLayerQuery = SpecialLayerQuery.NotSet;
    FilterById = [];
  }

  public string BaseName { get; set; }
  public string IdfFile { get; set; }
  public SpecialLayerQuery SpecialLayerQuery { get; set; }
  public int ClassId { get; set; }
  public int SubClassId { get; set; }
  public GeometryType GeometryType { get; set; }
  public GeoObjectType GeoObjectType { get; set; }
  public bool HistoricGeoObjects { get; set; }
  public string WhereFilter { get; set; }
  public List<int> FilterById { get; set; }
  public string WksString { get; set; }

  public bool RebuildFields { get; set; }
}

[Serializable]
public class VersionInfo
{
  public VersionInfo() { }

  public int Major { get; set; }
  public int Minor { get; set; }
  public int Revision { get; set; }
  public int DatabaseModel { get; set; }
}
