using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
public class IntrasisGISTable : GISTable
{
  /// <summary>
  /// Needed by the XML serializer; StorageIds stays null until it is set.
  /// </summary>
  internal IntrasisGISTable() : base() { }

  public IntrasisObjectTableType IntrasisObjectTableType { get; set; }
  public List<int> StorageIds { get; set; }
}
