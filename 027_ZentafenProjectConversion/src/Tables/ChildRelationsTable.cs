/*
 * GIS table that adds a description and reads its ChildRelationsData through Source. The result is
 * null when Source is null.
 */
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
public class ChildRelationsTable : ZentafenGISTable
{
  public string Description { get; set; }

  [XmlIgnore]
  public ChildRelationsData ChildRelationsData
  { get { return Source?.ChildRelationsData; } }
}
