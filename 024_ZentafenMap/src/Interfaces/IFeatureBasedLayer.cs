using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using MapWinGIS;
using GeometryType = Zentafen.Db.Common.Entities.GeometryType;
using GeoObjectType = Zentafen.Db.Common.GeoObjectType;

namespace Zentafen.Map.Interfaces
{
	/// <summary>
	/// IFeatureLayer redeclares these members with the same signatures; an implicit implementation
	/// serves both, an explicit one must return the same values.
	/// </summary>
	public interface IFeatureBasedLayer : ILayer
	{
		/// <summary>
		/// Returns GeoObjectType in the work database
		/// </summary>
		GeoObjectType GeoObjectType { get; }

		/// <summary>
		/// Returns GeometryType
		/// </summary>
		GeometryType GeometryType { get; }

		IShapefile Shapefile { get; }

		ITable Table { get; }

	}
}
