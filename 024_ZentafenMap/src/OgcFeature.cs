/*
 * Presents one shape's attribute row in a MapWinGIS table as an IFeatureRow. The shape index given
 * to the constructor serves as Oid and as the row index for every cell read and write. It also
 * picks the shape from the shapefile, when one was given. Writes open the editing mode of the
 * table and shapefile on demand, and Store saves the table.
 */
using Zentafen.SystemUtils;
using MapWinGIS;

namespace Zentafen.Map
{
	public class OgcFeature : IFeatureRow
	{
		private readonly IShapefile _shapefile;
		private readonly ITable _table;
		public OgcFeature(IShapefile shapefile, ITable table, int shpIndex)
		{
			_shapefile = shapefile;
			_table = table;
			Oid = shpIndex;
			HasOid = true;
		}

		public bool HasOid { get; }

		public int Oid { get; }

		public int FieldCount => _table.NumFields;

		public Field GetField(int index)
		{
			return _table.get_Field(index);
		}

		public int GetFieldLength(int index)
		{
			Field field = _table.get_Field(index);
			return field.Width;
		}
		public object GetValue(int index)
		{
			return _table.CellValue[index, Oid];
		}

		/// <summary>
		/// Editing starts on the first write. A null shapefile is allowed, in which case only the
		/// table goes into edit mode.
		/// </summary>
		public void SetValue(int index, object value)
		{
			if (!_table.EditingTable)
			{
				_table.StartEditingTable();
			}
			if (_shapefile != null && !_shapefile.EditingShapes)
			{
				_shapefile.StartEditingShapes(true);
			}

			_table.EditCellValue(index, Oid, value);
		}

		public int? TryGetPublicId()
		{
			// An index of -1 means the table has no PublicId field. A value that is not an int
			// also yields null.
			var fieldIndex = _table.FieldIndexByName["PublicId"];
			if (fieldIndex == -1)
			{
				return null;
			}
			object columnValue = _table.CellValue[fieldIndex, Oid];

			if (columnValue is int intValue)
			{
				return intValue;
			}
			return null;
		}

		public FieldType GetFieldType(int index)
		{
			Field field = _table.get_Field(index);
			return field.Type;
		}

		/// <summary>
		/// A new FeatureFields list is built on every read.
		/// </summary>
		public FeatureFields Fields => new FeatureFields(Enumerable.Range(0, _table.NumFields).Select(i => (IField)_table.get_Field(i)).ToList());

		public IShape Shape
		{
			get => _shapefile?.get_Shape(Oid);
		}

		public void Store()
		{
			_table?.Save();
		}

		public ITable GetTable()
		{
			return _table;
		}

		public void DumpFieldValues()
		{
			Kernel32.DebugLog($"OgcFeature.Dump# {Oid}");
			for (int idx = 0; idx < _table.NumFields; idx += 1)
			{
				object value = GetValue(idx);
				Field field = GetField(idx);
				Kernel32.DebugLog($"{field.Name}: {value}");
			}
		}
	}
}
