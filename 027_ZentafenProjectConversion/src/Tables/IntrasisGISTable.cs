/*
 * The XmlType and XmlElement names keep the Intrasis spelling in the serialized XML. StorageIds is
 * serialized as a plain list.
 */
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
[XmlType("IntrasisGISTable")]
public class ZentafenGISTable : GISTable
{
  internal ZentafenGISTable() : base() { }

  [XmlElement("IntrasisObjectTableType")]
  public ZentafenObjectTableType ZentafenObjectTableType { get; set; }
  public List<int> StorageIds { get; set; }
}
