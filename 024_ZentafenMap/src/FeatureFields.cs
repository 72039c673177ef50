/*
 * Exposes a list of MapWinGIS fields through the IFields interface, with lookups by name or by
 * alias.
 */
using MapWinGIS;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Zentafen.Map
{
	public class FeatureFields : IFields
	{
		private readonly List<IField> _fields;

		/// <summary>
		/// Keeps the caller's list rather than a copy, so later changes to that list show through.
		/// </summary>
		public FeatureFields(List<IField> fields)
		{
			_fields = fields;
		}

		public int Count => _fields.Count;

		public IField this[int index] => _fields[index];

		/// <summary>
		/// Returns the index of the first field whose name matches exactly, with case counting, or
		/// -1 when none matches.
		/// </summary>
		int IFields.FindField(string name)
		{
			var fld = _fields.FirstOrDefault(fld => fld.Name == name);
			if (fld == null)
			{
				return -1;
			}
			return _fields.IndexOf(fld);
		}

		int IFields.FindFieldByAliasName(string name)
		{
			var fld = _fields.FirstOrDefault(fld => fld.Alias == name);
			if (fld == null)
			{
				return -1;
			}
			return _fields.IndexOf(fld);
		}

		IField IFields.get_Field([In] int index)
		{
			return _fields[index];
		}

		int IFields.FieldCount => _fields.Count;

	}
}
