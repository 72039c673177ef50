/*
 * Abstract base for every serializable GIS table. It holds lists of chosen fields, joins and an
 * optional link to another table. Setting LinkedTable or LinkField raises a property change named
 * by nameof. External subclasses set the protected PlaceExternalFieldsFirst flag.
 */
using Zentafen.Db.Common;

using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

/// <summary>
/// XmlSerializer must know each derived type in advance to write or read it through a
/// GISTable-typed member, such as LinkedTable or GISLayer.GISTable.
/// </summary>
[Serializable]
[XmlInclude(typeof(ZentafenGISTable))]
[XmlInclude(typeof(ZentafenGISLayerTable))]
[XmlInclude(typeof(ChildRelationsLayerTable))]
[XmlInclude(typeof(ChildRelationsTable))]
[XmlInclude(typeof(SummationTable))]
[XmlInclude(typeof(SummationLayerTable))]
[XmlInclude(typeof(SummationObjectTable))]
[XmlInclude(typeof(ExternalLayerTable))]
[XmlInclude(typeof(ExternalTable))]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
public abstract class GISTable : Table
{
  protected bool PlaceExternalFieldsFirst;
  public delegate void SelectionBooster(HashSet<int> oids);
  public delegate void DeselectionBooster();
  private GISTable _linkedTable;
  private KeyValuePair<string, string> _linkField;

  public static string LinkedTableProperty
  {
    get { return nameof(LinkedTable); }
  }

  public static string LinkFieldProperty
  {
    get { return nameof(LinkField); }
  }

  internal GISTable() : base() { }

  /// <summary>
  /// Only StaticFields, ExternalFields, JoinedFields and TableJoins are created here. The other
  /// field lists stay null, and the parameterless constructor leaves all of them null.
  /// </summary>
  internal GISTable(string name, GisSource source, TableType tableType)
    : base(name, source, tableType)
  {
    StaticFields = [];
    ExternalFields = [];
    JoinedFields = [];
    TableJoins = [];
  }

  public List<string> StaticFields { get; set; }
  public List<int> ClassAttributeFields { get; set; }
  public List<int> SubClassAttributeFields { get; set; }
  public List<int> CountOfParentRelFields { get; set; }
  public List<int> CountOfChildRelFields { get; set; }
  public List<RelationTableFieldsXML> RelationFields { get; set; }
  public List<InfoGroupRelationFieldsXML> InfoGroupRelationFields { get; set; }
  public List<TableField> ExternalFields { get; set; }
  public List<JoinedField> JoinedFields { get; set; }
  public GISTable LinkedTable
  {
    get
    { return _linkedTable; }
    set
    {
      _linkedTable = value;
      OnPropertyChanged(LinkedTableProperty);
    }
  }
  public KeyValuePair<string, string> LinkField
  {
    get
    { return _linkField; }
    set
    {
      _linkField = value;
      OnPropertyChanged(LinkFieldProperty);
    }
  }
  public List<TableJoin> TableJoins { get; set; }
}
