using MapWinGIS;
using System.Data;

namespace Zentafen.Map
{
	/// <summary>
	/// Feature row backed by a DataTable row. Oid is valid only when HasOid is true; otherwise it
	/// stays 0.
	/// </summary>
	public class FeatureRow : IFeatureRow
	{
		private readonly DataRow _dataRow;

		public FeatureRow(DataRow dataRow, int? oid = default)
		{
			_dataRow = dataRow;
			if (oid != null)
			{
				Oid = (int)oid!;
				HasOid = true;
			}
		}

		public bool HasOid { get; }

		public int Oid { get; }

		public int FieldCount => _dataRow.ItemArray.Length;

		public FieldType GetFieldType(int index)
		{
			// Relies on a ToFieldType extension for System.Type. Column types it does not support
			// will fail here.
			return _dataRow.Table.Columns[index].DataType.ToFieldType();
		}

		public int GetFieldLength(int index)
		{
			return _dataRow.Table.Columns[index].MaxLength;
		}

		public object[] Value => _dataRow.ItemArray;

		public object GetValue(int index)
		{
			return _dataRow.ItemArray[index];
		}

		public void SetValue(int index, object value)
		{
			// ItemArray returns a new array on each read, so the value is written through the row
			// indexer.
			_dataRow[index] = value;
		}

		/// <summary>
		/// Returns a value only when a PublicId column exists and holds a boxed int. A DBNull or a
		/// long value gives null.
		/// </summary>
		public int? TryGetPublicId()
		{
			if (_dataRow.Table.Columns.Contains("PublicId"))
			{
				DataColumn column = _dataRow.Table.Columns["PublicId"];
				object columnValue = column != null ? _dataRow.ItemArray[column.Ordinal] : null;

				if (columnValue is int intValue)
				{
					return intValue;
				}
			}
			return null;
		}

		public FeatureFields Fields { get; }

		public void Store()
		{
			// The PostGIS db object does not need an explict store.
		}
	}
}
