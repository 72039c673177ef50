using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Map;
using GeometryType = Zentafen.Db.Common.Entities.GeometryType;
using GeoObjectType = Zentafen.Db.Common.GeoObjectType;
using System.Collections.Generic;
using MapWinGIS;
using System.Drawing;
using NetTopologySuite.Geometries;

namespace Zentafen.Map.Interfaces
{
	/// <summary>
	/// Map Layer with an underlying GeoObjectType
	/// </summary>
	public interface IFeatureLayer : ILayer, IChildLayer, IDynamicVisibility, IFeatureBasedLayer
	{
		/// <summary>
		/// Linked GeoObjectType
		/// </summary>
		GeoObjectType GeoObjectType { get; }

		string Filename { get; }

		int Index { get; }

		bool IsVector { get; }

		IEnvelope Envelope { get; }

		/// <summary>
		/// GeometryType
		/// </summary>
		GeometryType GeometryType { get; }

		ILabelsLayer LabelsLayer { get; }

		/// <summary>
		/// Hides IFeatureBasedLayer.Shapefile with the same signature; both views must return the
		/// same shapefile.
		/// </summary>
		IShapefile Shapefile { get; }

		IOgrLayer OgrLayer { get; }

		/// <summary>
		/// Hides IFeatureBasedLayer.Table; keep both views returning the same table.
		/// </summary>
		ITable Table { get; }

		//Own properties
		bool ZentafenLayer { get; }

		ISymbol Symbol { get; set; }

		LayerDef LayerDef { get; }

		string AliasName { get; }

		/// <summary>
		/// Whether the datalayer is user selectable, true by default
		/// </summary>
		bool Selectable { get; set; }

		/// <summary>
		/// Whether the datalayer supports selection, true by default
		/// </summary>
		bool SupportsSelection { get; }

		/// <summary>
		/// A float here, while IGeometryLineStyle.Transparency is a byte, so do not assume the two
		/// share a range.
		/// </summary>
		float Transparency { get; set; }

		/// <summary>
		/// flag which defines whether the layer is only
		/// a drawing layer and should not be listed in a tablelist etc.
		/// </summary>
		bool IsDrawLayer { get; }

		int NumShapes { get; }

		int NumSelected { get; }

		/// <summary>
		/// workaround since actual IMapView Interface is COM Object based
		/// </summary>
		int SelectionCount { get; }

		ILabelProperties[] AllLabelProperties { get; }

		ILabelProperties LabelProperties { get; }

		/// <summary>
		/// workaround
		/// the reprojected Flag defines whether a layer had been reprojected to the main map projection
		/// </summary>
		bool Reprojected { get; }

		List<string> FindFields { get; }
		internal bool ParentVisible { set; get; }

		List<string> FindAliasFields { get; }
		
		/// <summary>
		/// determine whether the overall to-be-saved-properties are equal
		/// will be very simplified for now (appearance and shape-number)
		/// and might be refined later
		/// </summary>
		/// <param name="featureLayer"></param>
		/// <param name="includeSymbol"></param>
		/// <returns></returns>
		bool Equals(IFeatureLayer featureLayer, bool includeSymbol = false);

		/// <summary>
		/// get a list of available columns to be connected as
		/// FIND-Fields in shapefile query dialog as well as in
		/// the QLR-file
		/// the standard behaviour is to select *all* numeric fields
		/// </summary>
		/// <returns>list containing source value names, e.g. Orig_Table.Cover_Type</returns>
		List<Column> GetSourceColumns();

		void SetVisible(bool visible);

		/// <summary>
		/// Takes the same array shape that AllLabelProperties returns.
		/// </summary>
		void SetLabelProperties(ILabelProperties[] labelProperties);

		void UpdateSelection(IEnumerable<int> indices, SelectionOperation mode);

		void UpdateSelection(IEnumerable<int> indices, SelectionOperation mode, Color selectionColor);

		void Validate();

		/// <summary>
		/// A second comparison next to Equals(featureLayer, includeSymbol); check which one a
		/// caller relies on before changing either.
		/// </summary>
		bool AreEqual(IFeatureLayer ftLayer);

		bool ReloadFromSource();

		string GetDataSource();

		IShapefile GetStoredShapefile();

		void UpdateLabels();

		void SetSelectHiddenLabels(int[] hiddenLabels);

		int[] GetSelectHiddenLabels();

		/// <summary>
		/// Both attribute lists default to null, so implementations must handle null as well as
		/// empty lists.
		/// </summary>
		void UpdateShapefile(IShapefile shapefile, IList<AttributeDef> extClassAttributes = null, IList<AttributeDef> extSubclassAttributes = null);

		/// <summary>
		/// Loads (attaches) the layer to a map
		/// initially used in LayerCollection's AddLayer routine
		///
		/// This method will *not* refresh the map
		/// </summary>
		/// <param name="mapControl"></param>
		/// <param name="layerHandle"></param>
		void AttachLayer(WpfMapControl mapControl, int layerHandle);

		/// <summary>
		/// Counterpart of AttachLayer.
		/// </summary>
		void DisconnectLayer();

		bool HavePostgresSQLSource();

		/// <summary>
		/// Takes the target map control, so the clone can be bound to a different map than this
		/// layer; dynamicLoading defaults to false.
		/// </summary>
		IFeatureLayer Clone(WpfMapControl mapControl, bool dynamicLoading = false);

		/// <summary>
		/// FeatureCount also takes an expression; keep both reading it the same way so a count
		/// matches what the cursor yields.
		/// </summary>
		IFeatureCursor Search(string expression = "");

		IFeature GetFeature(int shapeIndex);

		int FeatureCount(string expression = "");

		int FindField(string fieldName);

		/// <summary>
		/// insertIndex is nullable but has no default, so callers must pass null explicitly.
		/// </summary>
		IFeature CreateFeature(int? insertIndex);

	}
}
