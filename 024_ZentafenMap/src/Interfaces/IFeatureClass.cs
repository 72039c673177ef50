/*
 * Contract for a feature class exposing its object-id field name and lookup of fields by name.
 */
using Zentafen.Map.Map;
using MapWinGIS;
using NetTopologySuite.Geometries;

namespace Zentafen.Map.Interfaces
{
	public interface IFeatureClass
    {
		public string OIDFieldName { get; }

		public int FindField(string fieldName);
    }
}
