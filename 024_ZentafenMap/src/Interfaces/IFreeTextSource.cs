/*
 * Contract for reading free-text values by object id and field index, and for mapping its fields
 * onto a shapefile's or a table's fields.
 */
using MapWinGIS;
using System.Collections.Generic;

namespace Zentafen.Map.Interfaces
{
	public interface IFreeTextSource
	{

		string GetFreeText(int objectId, int fieldIndex);

		//There is a one-to-one matching in this case
		void MapToLayerFields(IShapefile shapefile);

		void MapToTableFields(ITable table);

		bool IsFreeTextField(int fieldIndex);

		bool IsFreeTextField(int fieldIndex, out int idFieldIdx);

		int GetObjectId(IShapefile shapefile, int shpIdx);

		int GetObjectId(ITable table, int shpIdx);

		/// <summary>
		/// Returns a list, so one row can yield several object ids.
		/// </summary>
		List<int> GetObjectIds(ITable table, int fldIdx, int shpIdx);

		List<int> FieldIndexes { set; }

		void Dump();
	}
}
