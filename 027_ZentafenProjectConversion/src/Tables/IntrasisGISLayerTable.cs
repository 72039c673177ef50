using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
public class IntrasisGISLayerTable : GISTable
{
  /// <summary>
  /// Needed by the XML serializer.
  /// </summary>
  internal IntrasisGISLayerTable() : base() { }
}
