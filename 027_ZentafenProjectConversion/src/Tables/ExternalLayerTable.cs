/*
 * External layer table. Its constructor places external fields first and marks the table as a
 * layer table, and IsEditable is always true.
 */
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
public class ExternalLayerTable : GISTable, IExternalTable
{
  internal ExternalLayerTable() : base() {
    PlaceExternalFieldsFirst = true;
    Type = TableType.LayerTable;
  }

  public bool IsEditable { get { return true; } }
}
