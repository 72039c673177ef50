/*
 * External table, as opposed to a layer table. Its constructor places external fields first and
 * sets the table type to Table, and IsEditable always returns true.
 */
using System.Data;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
public class ExternalTable : GISTable, IExternalTable
{
  internal ExternalTable() : base() {
    PlaceExternalFieldsFirst = true;
    Type = TableType.Table;
  }

  public bool IsEditable { get { return true; } }

  [XmlIgnore]
  private DataTable SourceTable { get; set; }
}
