/*
 * Copies the fields of a MapWinGIS table into a list and serves them through IFields.
 */
using MapWinGIS;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Zentafen.Map
{
	public class Fields : IFields
	{
		private readonly List<IField> _fields;

		/// <summary>
		/// The list is filled once, here, so fields added to the table afterwards are not seen.
		/// </summary>
		public Fields(ITable table)
		{
			_fields = new List<IField>();
			for (int i = 0; i < table.NumFields; i += 1)
			{
				Field field = table.get_Field(i);
				_fields.Add(field);
			}
		}

		public int FindField(string name)
		{
			for (int i = 0; i < _fields.Count; i += 1)
			{
				if (_fields[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Searches in order with an ordinal comparison. The first matching alias wins, and -1
		/// means none matched.
		/// </summary>
		public int FindFieldByAliasName(string aliasName)
		{
			for (int i = 0; i < _fields.Count; i += 1)
			{
				if (_fields[i].Alias == aliasName)
				{
					return i;
				}
			}
			return -1;
		}

		public IField get_Field([In] int index)
		{
			return _fields[index];
		}
		public int FieldCount => _fields.Count;
	}
}
