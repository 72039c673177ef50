/*
 * XmlType keeps the serialized name IntrasisGISLayerTable, even though the class is named
 * differently.
 */
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
[XmlType("IntrasisGISLayerTable")]
public class ZentafenGISLayerTable : GISTable
{
  internal ZentafenGISLayerTable() : base() { }
}
