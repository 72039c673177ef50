/*
 * Maps a QGIS project's maplayer XML element to and from the map's own layer objects. The
 * SetMapLayer overloads fill the serialized fields from a feature, raster, labels or WMS layer.
 * Each overload sets the id, type, name, data source, extent, SRS, renderer and labeling. The Get
 * methods go the other way: they read the data source and SRS and open a shapefile, OGR layer,
 * image or WMS source from them. The renderer, labeling, extent and srs objects built by
 * SetMapLayer, or by XML deserialization, are the state that those Get methods later read.
 */
namespace Zentafen.Map.QGis
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using Zentafen.LibSymbol.Symbol;
	using Zentafen.LibSymbol.Utils;
	using Zentafen.Map.Entities;
	using Zentafen.Map.Enums;
	using Zentafen.Map.Interfaces;
	using Zentafen.Map.Utils;
	using System.Xml.Serialization;
	using Zentafen.Db.Common;
	using System.Diagnostics;
	using Zentafen.Common;
	using Zentafen.SystemUtils;
	using MapWinGIS;

	/// <summary>
	/// Represents a map layer within a QGIS project, including metadata, styling, and data source information.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class models the XML structure of a QGIS <c>&lt;maplayer&gt;</c> element, containing layer properties
	/// such as extent, CRS (SRS), renderer configuration, labeling settings, and data source references.
	/// </para>
	/// <para>
	/// The class supports multiple data source types including:
	/// <list type="bullet">
	/// <item><description>File-based sources (Shapefiles, GeoPackage, FileGDB, GML)</description></item>
	/// <item><description>Database connections</description></item>
	/// <item><description>Web sources (WMS)</description></item>
	/// <item><description>Raster sources (Images)</description></item>
	/// </list>
	/// </para>
	/// <para>
	/// Usage example for creating a layer from a feature layer:
	/// <code>
	/// var qgisLayer = new QGisProjectLayersMapLayer();
	/// qgisLayer.SetMapLayer(featureLayer);
	/// </code>
	/// </para>
	/// </remarks>
	[Serializable]
	[DesignerCategory("code")]
	[XmlType(TypeName = "maplayer")]
	[DebuggerDisplay("Name: {layername}, Geometry: {geometry}")]
	public class QGisProjectLayersMapLayer
	{
		/// <summary>
		/// Bounding box of the layer. SetExtent always replaces it with a new object, even when the
		/// source has no extents.
		/// </summary>
		[XmlElement]
		public QGisExtent extent;
		/// <summary>
		/// Layer identifier built by QGisUtils.MakeId from a name and a GUID or source id. Which
		/// pair is used depends on the SetMapLayer overload.
		/// </summary>
		[XmlElement]
		public string id;
		[XmlElement]
		public string layername;
		/// <summary>
		/// Set to "ogr" by the file-export overload and to "wms" by both WMS overloads. The other
		/// overloads leave it unchanged.
		/// </summary>
		[XmlElement]
		public string provider;
		[XmlElement]
		public QGisProjectLayersMapLayerSrs srs;
		/// <summary>
		/// Serialized under the element name renderer-v2. GetShapefile and GetLabelProperties read
		/// it, so it must be set before those calls.
		/// </summary>
		[XmlElement(ElementName = "renderer-v2")]
		public QGisProjectLayersMapLayerRendererV2 MapLayerRendererV2;
		/// <summary>
		/// Only created when labels are enabled. It is either a single setting or a rule-based list
		/// with one rule per label property.
		/// </summary>
		[XmlElement(ElementName = "labeling")]
		public QGisMapLayerLabeling MapLayerLabeling;
		/// <summary>
		/// Raster rendering pipe. It is filled for raster and WMS layers, and GetWmsSource reads
		/// its opacity.
		/// </summary>
		[XmlElement]
		public QGisPipe pipe;
		/// <summary>
		/// With XmlArrayItem but no XmlArray, the serializer writes a wrapper element named after
		/// the field, holding one alias element per entry. Null entries are not allowed.
		/// </summary>
		[XmlArrayItem("alias", IsNullable = false)]
		public QGisFieldAlias[] Aliases;
		[XmlArrayItem("default", IsNullable = false)]
		public QGisFieldDefault[] Defaults;
		[XmlArrayItem("constraint", IsNullable = false)]
		public QGisFieldConstraint[] Constraints;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _datasource;
		[XmlElement]
		public string datasource
		{
			get
			{
				return _datasource;
			}
			set
			{
				// Logs assignments whose path contains a nested /Temp/Temp segment. The value is
				// still stored unchanged.
				if (value != null && value.Contains(@"/Temp/Temp"))
				{
					Kernel32.DebugLog("setting datasource to : " + value);
				}
				_datasource = value;
				// OriginalDataSource keeps the first non-null value ever assigned. Later changes,
				// such as the %20 decoding in GetOgrLayer, do not touch it. If null is assigned
				// first, the next non-null value becomes the original.
				if (OriginalDataSource == null)
				{
					OriginalDataSource = value;
				}
			}
		}
		/// <summary>
		/// Not serialized. It exists only in memory, from the first datasource assignment onward.
		/// </summary>
		[XmlIgnore]
		public string OriginalDataSource { get; set; }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _simplifyLocal;
		[XmlAttribute]
		public string simplifyLocal
		{
			get
			{
				return _simplifyLocal;
			}
			set
			{
				_simplifyLocal = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _readOnly;
		[XmlAttribute]
		public string readOnly
		{
			get
			{
				return _readOnly;
			}
			set
			{
				_readOnly = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _minScale;
		[XmlAttribute("minScale")]
		public string MinScale
		{
			get
			{
				return _minScale;
			}
			set
			{
				_minScale = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _wkbType;
		[XmlAttribute]
		public string wkbType
		{
			get
			{
				return _wkbType;
			}
			set
			{
				_wkbType = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _labelsEnabledField;
		/// <summary>
		/// Holds "1" or "0". Every SetMapLayer overload that handles labels writes it, and
		/// IsLabelsLayer and GetLabelProperties compare it with "1".
		/// </summary>
		[XmlAttribute]
		public string labelsEnabled
		{
			get
			{
				return _labelsEnabledField;
			}
			set
			{
				_labelsEnabledField = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _hasScaleBasedVisibility;
		/// <summary>
		/// Written as "1" by the file-export overload when a visible-scale range is set. The
		/// labels-layer path writes "1" or "0" from DynamicVisibility.
		/// </summary>
		[XmlAttribute]
		public string hasScaleBasedVisibilityFlag
		{
			get
			{
				return _hasScaleBasedVisibility;
			}
			set
			{
				_hasScaleBasedVisibility = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _type;
		[XmlAttribute]
		public string type
		{
			get
			{
				return _type;
			}
			set
			{
				_type = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _autoRefreshEnabled;
		[XmlAttribute]
		public string autoRefreshEnabled
		{
			get
			{
				return _autoRefreshEnabled;
			}
			set
			{
				_autoRefreshEnabled = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _symbologyReferenceScale;
		[XmlAttribute]
		public string symbologyReferenceScale
		{
			get
			{
				return _symbologyReferenceScale;
			}
			set
			{
				_symbologyReferenceScale = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _maxScale;

		[XmlAttribute("maxScale")]
		public string MaxScale
		{
			get
			{
				return _maxScale;
			}
			set
			{
				_maxScale = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _simplifyMaxScale;

		[XmlAttribute("simplifyMaxScale")]
		public string SimplifyMaxScale
		{
			get
			{
				return _simplifyMaxScale;
			}
			set
			{
				_simplifyMaxScale = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _geometry;

		[XmlAttribute()]
		public string geometry
		{
			get
			{
				return _geometry;
			}
			set
			{
				_geometry = value;
			}
		}

		/// <summary>
		/// Returns true only when both minScale and maxScale parse as doubles. Parsing is
		/// short-circuited: if MinScale fails, maxScale keeps double.MaxValue and minScale is 0. If
		/// MinScale parses but MaxScale does not, TryParse sets maxScale to 0.
		/// </summary>
		public bool GetMinMaxScale(out double minScale, out double maxScale)
		{
			minScale = 0;
			maxScale = double.MaxValue;

			return double.TryParse(MinScale, out minScale) && double.TryParse(MaxScale, out maxScale);
		}

		/// <summary>
		/// Configures this layer from an <see cref="IFeatureLayer"/> (vector feature layer).
		/// Sets geometry, type, extent, renderer, and labeling based on the feature layer properties.
		/// </summary>
		public void SetMapLayer(IFeatureLayer featureLayer)
		{
			var fileName = featureLayer.GetDataSource();
			var layerDef = featureLayer.LayerDef;

			// Chooses the id source in order. A shapefile path uses the layer name and SourceId. A
			// layer with a LayerDef uses the LayerDef's BaseName alone. Any other layer uses the
			// name and UniqueId.
			if (MapUtils.IsShapefilePath(fileName))
			{
				this.id = QGisUtils.MakeId(featureLayer.Name, featureLayer.SourceId);
			}
			else if (layerDef != null)
			{
				this.id = QGisUtils.MakeId(layerDef.BaseName, null);
			}
			else
			{
				// A layer without a UniqueId is first given a new GUID, so that the id is stable
				// for later lookups through the same feature layer.
				if (string.IsNullOrWhiteSpace(featureLayer.UniqueId))
				{
					featureLayer.SetUniqueId(Guid.NewGuid().ToString(), true);
				}
				this.id = QGisUtils.MakeId(featureLayer.Name, featureLayer.UniqueId);
			}
			this.geometry = featureLayer.GeoObjectType.ToName();
			_wkbType = featureLayer.GeoObjectType.ToName();
			_type = QGisEnumUtils.GetLayerType(featureLayer.InternalLayerType);
			layername = featureLayer.Name;

			// Only vector and undefined layers get a data source here. A GeoPackage path is
			// converted with GetQGisGpkgSource, and any other file name is copied as is.
			if (featureLayer.InternalLayerType == InternalLayerType.VectorLayer || featureLayer.InternalLayerType == InternalLayerType.Undefined)
			{
				datasource = MapUtils.IsGpkgPath(fileName) ? QGisUtils.GetQGisGpkgSource(fileName) : fileName;
			}

			SetExtent(featureLayer.Extents);
			srs = new QGisProjectLayersMapLayerSrs();
			srs.SetProjectLayersMapLayerSrs(featureLayer.SpatialReference);
			// Invariant culture keeps the decimal separator a dot regardless of the machine
			// locale.
			_maxScale = featureLayer.MaxVisibleScale.ToString(System.Globalization.CultureInfo.InvariantCulture);

			MapLayerRendererV2 = new QGisProjectLayersMapLayerRendererV2();
			MapLayerRendererV2.SetProjectLayersMapLayerRendererV2(featureLayer);

			// Labels count as enabled only when label properties exist and Display is true.
			// Labeling is created only in that case, so MapLayerLabeling stays as it was
			// otherwise.
			_labelsEnabledField = featureLayer.LabelProperties != null && featureLayer.LabelProperties.Display ? "1" : "0";
			if (_labelsEnabledField == "1")
			{
				MapLayerLabeling = new QGisMapLayerLabeling();
				MapLayerLabeling.SetLabeling(featureLayer.LabelProperties, featureLayer.GeometryType.QGisLabelLayerType());
			}
		}

		/// <summary>
		/// Configures this layer from an <see cref="IFeatureLayer"/> using the layer's <see cref="LayerDef"/> for ID and geometry,
		/// taking the data source from the file name or the database session.
		/// </summary>
		public void SetMapLayer(IFeatureLayer featureLayer, IDbSession dbSession)
		{
			// LayerDef is dereferenced for the id and geometry, so the feature layer must have one
			// before this overload is called.
			var layerDef = featureLayer.LayerDef;
			id = QGisUtils.MakeId(featureLayer.Name, layerDef.Guid);
			geometry = layerDef.GeoObjectType.ToName();
			_wkbType = layerDef.GeoObjectType.ToName();
			_type = QGisEnumUtils.GetLayerType(featureLayer.InternalLayerType);
			layername = featureLayer.Name;
			// An undefined layer takes its file name. A vector layer takes a database data source
			// only when the session has a connection string. In every other case datasource keeps
			// its previous value.
			if (featureLayer.InternalLayerType == InternalLayerType.Undefined)
			{
				datasource = featureLayer.Filename;
			}
			else if (featureLayer.InternalLayerType == InternalLayerType.VectorLayer && !string.IsNullOrEmpty(dbSession.ConnectionString) && featureLayer.LayerDef != null)
			{
				datasource = QGisUtils.GetDatasource(dbSession, featureLayer);
			}

			SetExtent(featureLayer.Extents);
			srs = new QGisProjectLayersMapLayerSrs();
			srs.SetProjectLayersMapLayerSrs(featureLayer.SpatialReference);
			_maxScale = featureLayer.MaxVisibleScale.ToString();

			MapLayerRendererV2 = new QGisProjectLayersMapLayerRendererV2();
			MapLayerRendererV2.SetProjectLayersMapLayerRendererV2(featureLayer);

			_labelsEnabledField = featureLayer.LabelProperties != null && featureLayer.LabelProperties.Display ? "1" : "0";
			if (_labelsEnabledField != "1") return;

			MapLayerLabeling = new QGisMapLayerLabeling();
			MapLayerLabeling.SetLabeling(featureLayer.LabelProperties, featureLayer.GeometryType.QGisLabelLayerType());
		}

		/// <summary>
		/// Configures this layer from an <see cref="IFeatureLayer"/> and a supplied <see cref="LayerDef"/>,
		/// taking the data source from the database.
		/// </summary>
		public void SetMapLayer(IFeatureLayer featureLayer, GisDb gisDb, LayerDef layerDef)
		{
			this.id = QGisUtils.MakeId(featureLayer.Name, layerDef.Guid);
			this.geometry = layerDef.GeoObjectType.ToName();
			_wkbType = layerDef.GeoObjectType.ToName();
			_type = QGisEnumUtils.GetLayerType(featureLayer.InternalLayerType);
			layername = featureLayer.Name;
			// The data source always comes from the database here, and the renderer receives it as
			// well.
			datasource = QGisUtils.GetDatasource(gisDb, featureLayer);
			SetExtent(featureLayer.Extents);
			srs = new QGisProjectLayersMapLayerSrs();
			srs.SetProjectLayersMapLayerSrs(featureLayer.SpatialReference);
			_maxScale = featureLayer.MaxVisibleScale.ToString(System.Globalization.CultureInfo.InvariantCulture);

			MapLayerRendererV2 = new QGisProjectLayersMapLayerRendererV2();
			// Unlike the single-argument overload, the renderer is given the data source string.
			MapLayerRendererV2.SetProjectLayersMapLayerRendererV2(featureLayer, datasource);

			_labelsEnabledField = featureLayer.LabelProperties != null && featureLayer.LabelProperties.Display ? "1" : "0";
			if (_labelsEnabledField != "1") return;

			MapLayerLabeling = new QGisMapLayerLabeling();
			MapLayerLabeling.SetLabeling(featureLayer.LabelProperties, featureLayer.GeometryType.QGisLabelLayerType());
		}

		/// <summary>
		/// Configures this layer from an <see cref="IFeatureLayer"/> and a supplied <see cref="LayerDef"/>,
		/// taking the data source from the file name or the database session.
		/// </summary>
		public void SetMapLayer(IFeatureLayer featureLayer, IDbSession dbSession, LayerDef layerDef)
		{
			id = QGisUtils.MakeId(featureLayer.Name, layerDef.Guid);
			geometry = layerDef.GeoObjectType.ToName();
			_wkbType = layerDef.GeoObjectType.ToName();
			_type = QGisEnumUtils.GetLayerType(featureLayer.InternalLayerType);
			layername = featureLayer.Name;
			// Same data source rule as the session overload without a LayerDef. The LayerDef
			// argument supplies the id and geometry, but the null check still uses
			// featureLayer.LayerDef.
			if (featureLayer.InternalLayerType == InternalLayerType.Undefined)
			{
				datasource = featureLayer.Filename;
			}
			else if (featureLayer.InternalLayerType == InternalLayerType.VectorLayer && !string.IsNullOrEmpty(dbSession.ConnectionString) && featureLayer.LayerDef != null)
			{
				datasource = QGisUtils.GetDatasource(dbSession, featureLayer);
			}

			SetExtent(featureLayer.Extents);
			srs = new QGisProjectLayersMapLayerSrs();
			srs.SetProjectLayersMapLayerSrs(featureLayer.SpatialReference);
			_maxScale = featureLayer.MaxVisibleScale.ToString();

			MapLayerRendererV2 = new QGisProjectLayersMapLayerRendererV2();
			MapLayerRendererV2.SetProjectLayersMapLayerRendererV2(featureLayer, datasource);

			_labelsEnabledField = featureLayer.LabelProperties != null && featureLayer.LabelProperties.Display ? "1" : "0";
			if (_labelsEnabledField != "1") return;

			MapLayerLabeling = new QGisMapLayerLabeling();
			MapLayerLabeling.SetLabeling(featureLayer.LabelProperties, featureLayer.GeometryType.QGisLabelLayerType());
		}

		/// <summary>
		/// Configures this layer from an <see cref="IFeatureLayer"/> exported to the file at <paramref name="path"/>
		/// (Shapefile, GML, GeoPackage or FileGDB) using the supplied <see cref="LayerDef"/>.
		/// </summary>
		public void SetMapLayer(IFeatureLayer featureLayer, LayerDef layerDef, string path, bool useAlias = false, bool isGisViewExport = false)
		{
			// Exports always use the ogr provider.
			id = QGisUtils.MakeId(featureLayer.Name, layerDef.Guid);
			provider = "ogr";
			geometry = featureLayer.GeoObjectType.ToName();
			_wkbType = featureLayer.GeoObjectType.ToName();
			_type = QGisEnumUtils.GetLayerType(featureLayer.InternalLayerType);
			layername = featureLayer.Name;
			// For Shapefile and GML, the layer's own data source is preferred and the export path
			// is used only when that is empty. GeoPackage and FileGDB paths are converted to the
			// QGIS source form of the path. Any other path leaves datasource unchanged.
			if (MapUtils.IsShapefilePath(path) || MapUtils.IsGmlFile(path))
			{
				datasource = string.IsNullOrEmpty(featureLayer.GetDataSource()) ? path : featureLayer.GetDataSource();
			}
			else if (MapUtils.IsGpkgPath(path) || MapUtils.IsFileGdbPath(path))
			{
				datasource = QGisUtils.GetQGisGpkgSource(path);
			}

			// Extent and SRS come from the in-memory layer when it has a file name, when exporting
			// a GIS view, or when the target is a GeoPackage. Otherwise they are read back from
			// the written shapefile or FileGDB.
			if (!string.IsNullOrEmpty(featureLayer.Filename) || isGisViewExport || MapUtils.IsGpkgPath(path))
			{
				SetExtent(featureLayer.Extents);
				srs = new QGisProjectLayersMapLayerSrs();
				// A missing or empty spatial reference falls back to the map control's projection.
				if (featureLayer.SpatialReference?.IsEmpty ?? true)
				{
					srs.SetProjectLayersMapLayerSrs(featureLayer.MapControl.Projection);
				}
				else
				{
					srs.SetProjectLayersMapLayerSrs(featureLayer.SpatialReference);
				}
			}
			else if (MapUtils.IsShapefilePath(path))
			{
				// Reopens the exported shapefile so that the extent and projection match the
				// written file.
				var shapefile = MapUtils.OpenShapefile(path, out ShpfileType shapefileType);
				SetExtent(shapefile.Extents);
				srs = new QGisProjectLayersMapLayerSrs();
				srs.SetProjectLayersMapLayerSrs(new SpatialReference(shapefile.GeoProjection));
			}
			else if (MapUtils.IsFileGdbPath(path))
			{
				IOgrLayer gdbLayer = MapUtils.CreateOgrLayerFromGdb(QGisUtils.GetGpkgFilePath(path), QGisUtils.GetGpkgLayer(path), out ShpfileType shapefileType);
				// The extent is set only when the OGR layer reports one. Otherwise extent keeps
				// its previous value, which may be null.
				if (gdbLayer.get_Extents(out Extents gdbExtents, false))
				{
					SetExtent(gdbExtents);
				}
				srs = new QGisProjectLayersMapLayerSrs();
				srs.SetProjectLayersMapLayerSrs(new SpatialReference(gdbLayer.GeoProjection));
			}

			// The scale attributes are written only when a minimum of 0 or more or a positive
			// maximum is set. The scales are truncated to integers, so 2500.7 becomes "2500".
			if (featureLayer.MinVisibleScale >= 0 || featureLayer.MaxVisibleScale > 0)
			{
				_maxScale = ((int)featureLayer.MinVisibleScale).ToString();
				_minScale = ((int)featureLayer.MaxVisibleScale).ToString();
				_simplifyMaxScale = "1";
				_hasScaleBasedVisibility = "1";
			}

			MapLayerRendererV2 = new QGisProjectLayersMapLayerRendererV2();
			MapLayerRendererV2.SetProjectLayersMapLayerRendererV2(featureLayer, this.datasource, useAlias);

			_labelsEnabledField = featureLayer.LabelProperties != null && featureLayer.LabelProperties.Display ? "1" : "0";
			if (_labelsEnabledField != "1") return;

			// A single label definition produces simple labeling from LabelProperties. Two or more
			// produce rule-based labeling from AllLabelProperties.
			if (featureLayer.AllLabelProperties.Length == 1)
			{
				MapLayerLabeling = new QGisMapLayerLabeling();
				MapLayerLabeling.SetLabeling(featureLayer.LabelProperties, featureLayer.GeometryType.QGisLabelLayerType());
				return;
			}

			MapLayerLabeling = new QGisMapLayerLabeling();
			MapLayerLabeling.type = "rule-based";
			// One rule per label definition, in the same order. For example, three label
			// properties give Rules[0] to Rules[2].
			MapLayerLabeling.Rules = new QGisMapLayerLabelingRulesRule[featureLayer.AllLabelProperties.Length];
			for (var i = 0; i < featureLayer.AllLabelProperties.Length; ++i)
			{
				var labelProps = featureLayer.AllLabelProperties[i];
				var rule = new QGisMapLayerLabelingRulesRule();
				// Rule scale denominators are truncated to integers, like the layer scales.
				rule.scalemaxdenom = ((int)labelProps.MaxScale).ToString();
				rule.scalemindenom = ((int)labelProps.MinScale).ToString();
				rule.Filter = labelProps.Expression.ExpressionToQgisFilter();
				rule.Description = labelProps.Description;
				// Each rule gets a fresh random key, so the keys differ on every export.
				rule.Key = Guid.NewGuid().ToString();

				rule.Settings = new QGisMapLayerLabelingSettings();
				rule.Settings.SetSettings(labelProps, featureLayer.GeometryType.QGisLabelLayerType());

				MapLayerLabeling.Rules[i] = rule;
			}
		}

		/// <summary>
		/// Configures this layer from a <see cref="RasterLayer"/> or <see cref="LabelsLayer"/>,
		/// making it suitable for round-tripping to .qlr projects.
		/// </summary>
		public void SetMapLayer(ILayer layer)
		{
			// The common fields are set for any layer. Only RasterLayer and LabelsLayer get a data
			// source and styling, and any other layer type keeps just the type, name, id, extent
			// and SRS.
			_type = QGisEnumUtils.GetLayerType(layer.InternalLayerType);
			layername = layer.Name;
			id = QGisUtils.MakeId(layer.Name, layer.UniqueId);
			SetExtent(layer.Extents);
			srs = new QGisProjectLayersMapLayerSrs();
			srs.SetProjectLayersMapLayerSrs(layer.SpatialReference);

			if (layer is RasterLayer rasterLayer)
			{
				// Raster scales use the invariant culture. The raster pipe carries the rendering
				// settings.
				datasource = rasterLayer.Filename;
				_maxScale = rasterLayer.MaxVisibleScale.ToString(System.Globalization.CultureInfo.InvariantCulture);
				_minScale = rasterLayer.MinVisibleScale.ToString(System.Globalization.CultureInfo.InvariantCulture);

				pipe = new QGisPipe();
				pipe.SetPipe(rasterLayer);
			}
			else if (layer is LabelsLayer labelsLayer)
			{
				datasource = labelsLayer.GetDataSource();
				geometry = labelsLayer.GeoObjectType.ToName();
				_wkbType = labelsLayer.GeoObjectType.ToName();
				// The labels-layer branch truncates its scales to integers, as the file-export
				// overload does.
				_maxScale = ((int)labelsLayer.MinVisibleScale).ToString();
				_minScale = ((int)labelsLayer.MaxVisibleScale).ToString();
				_hasScaleBasedVisibility = labelsLayer.DynamicVisibility ? "1" : "0";
				_simplifyMaxScale = "1";
				// A labels layer always has labels enabled and is written as a vector layer,
				// whatever GetLayerType returned above.
				_labelsEnabledField = "1";
				_type = "vector";

				MapLayerRendererV2 = new QGisProjectLayersMapLayerRendererV2();
				MapLayerRendererV2.SetProjectLayersMapLayerRendererV2(labelsLayer, datasource);

				MapLayerLabeling = new QGisMapLayerLabeling();
				MapLayerLabeling.type = "rule-based";
				// Always rule-based, even with a single label definition. An empty LabelProperties
				// array yields zero rules, which makes IsLabelsLayer return false.
				MapLayerLabeling.Rules = new QGisMapLayerLabelingRulesRule[labelsLayer.LabelProperties.Length];
				for (var i = 0; i < labelsLayer.LabelProperties.Length; ++i)
				{
					var labelProps = labelsLayer.LabelProperties[i];
					var rule = new QGisMapLayerLabelingRulesRule();
					rule.scalemaxdenom = ((int)labelProps.MaxScale).ToString();
					rule.scalemindenom = ((int)labelProps.MinScale).ToString();
					rule.Filter = labelProps.Expression.ExpressionToQgisFilter();
					rule.Description = labelProps.Description;
					rule.Key = Guid.NewGuid().ToString();

					rule.Settings = new QGisMapLayerLabelingSettings();
					rule.Settings.SetSettings(labelProps, labelsLayer.GeometryType.QGisLabelLayerType());

					MapLayerLabeling.Rules[i] = rule;
				}
			}
		}

		/// <summary>
		/// Configures this layer from a <see cref="WMSMapLayer"/> (OGC WMS source).
		/// </summary>
		public void SetMapLayer(WMSMapLayer layer)
		{
			_type = QGisEnumUtils.GetLayerType(layer.InternalLayerType);
			layername = layer.Name;
			SetExtent(layer.Extents);
			srs = new QGisProjectLayersMapLayerSrs();
			srs.SetProjectLayersMapLayerSrs(layer.SpatialReference);
			// The id is built after layername is set, so it uses the layer's name.
			id = QGisUtils.MakeId(this.layername, layer.UniqueId);
			string url = layer.WmsSource.GetQGISDatasource(false, true);
			// The URL from the WMS source is appended as a url parameter after the generic data
			// source text. It is passed in the same call by the capability-layer overload.
			datasource = QGisUtils.GetDatasource(layer, null, null, false) + "&url=" + url;
			provider = "wms";
			pipe = new QGisPipe();
			pipe.SetPipe(layer);
		}

		/// <summary>
		/// Configures this layer from a <see cref="Utils.WmsCapLayer"/> and matching <see cref="WMSMapLayer"/>.
		/// </summary>
		public void SetMapLayer(WmsCapLayer capLayer, WMSMapLayer layer)
		{
			_type = QGisEnumUtils.GetLayerType(layer.InternalLayerType);
			// The name comes from the capability layer, not the map layer. That name is used for
			// the id and passed into the data source.
			layername = capLayer.Name;

			SetExtent(layer.Extents);
			srs = new QGisProjectLayersMapLayerSrs();
			srs.SetProjectLayersMapLayerSrs(layer.SpatialReference);

			id = QGisUtils.MakeId(this.layername, layer.UniqueId);
			string url = layer.WmsSource.GetQGISDatasource(false, true);
			datasource = QGisUtils.GetDatasource(layer, capLayer.Name, url, true);
			provider = "wms";
			pipe = new QGisPipe();
			pipe.SetPipe(layer);
		}

		/// <summary>
		/// extent is never left null by this method. A null argument gives an extent object that is
		/// not filled from any source.
		/// </summary>
		private void SetExtent(Extents extents)
		{
			this.extent = new QGisExtent();
			if (extents != null)
			{
				this.extent.SetExtent(extents);
			}
		}

		/// <summary>
		/// Opens the shapefile referenced by this layer's <see cref="datasource"/>
		/// and applies the layer's renderer categories and SRS.
		/// </summary>
		public IShapefile GetShapefile(string filePath)
		{
			MapWinGIS.Shapefile sf = null;
			// A shapefile path is resolved against filePath. A GML data source is opened as
			// stored. Any other kind of source returns null.
			if (MapUtils.IsShapefilePath(datasource))
			{
				var fileName = QGisUtils.GetFullFilePathFromRelativePath(filePath, this.datasource);
				if (!string.IsNullOrEmpty(fileName))
				{
					sf = MapUtils.OpenShapefile(fileName, out ShpfileType shapefileType);
				}
			}
			else if (MapUtils.IsGmlFile(datasource))
			{
				int ogrLayerType;
				sf = (MapUtils.OpenFilename(this.datasource, out ogrLayerType) as IOgrLayer)?.GetBuffer();
			}

			if (sf == null)
			{
				return null;
			}

			// The renderer's categories replace the shapefile's own. The classification field is
			// looked up by the renderer attribute's name, and only when both the categories and
			// the attribute exist.
			sf.Categories = this.MapLayerRendererV2.GetShapefileCategories();
			if (sf.Categories != null && this.MapLayerRendererV2.Attribute != null)
			{
				sf.Categories.ClassificationField = sf.get_FieldIndexByName(this.MapLayerRendererV2.Attribute);
			}

			// The projection is imported from the stored EPSG code, so srs and its spatialrefsys
			// must be set.
			sf.GeoProjection.ImportFromEPSG(this.srs.spatialrefsys.srid);

			if (this.extent != null)
			{
				// The extent bounds are applied with Z fixed at 0 on both corners.
				sf.Extents.SetBounds(this.extent.xmin, this.extent.ymin, 0,
									  this.extent.xmax, this.extent.ymax, 0);
			}

			return sf;
		}

		/// <summary>
		/// Opens the GML file referenced by this layer's <see cref="datasource"/>
		/// and applies the layer's SRS; null when the file does not open.
		/// </summary>
		public IOgrLayer GetOgrLayer(string filePath)
		{
			// Only GML sources are handled. The file is opened at the stored data source path, and
			// null is returned when it does not open as an OGR layer.
			if (!MapUtils.IsGmlFile(datasource)) return null;

			var gml = MapUtils.OpenFilename(this.datasource, out int ogrLayerType) as IOgrLayer;
			gml?.GeoProjection.ImportFromEPSG(this.srs.spatialrefsys.srid);
			return gml;
		}

		/// <summary>
		/// Opens the raster image referenced by this layer's <see cref="datasource"/>
		/// and applies the layer's SRS.
		/// </summary>
		public IImage GetImage(string filePath)
		{
			var image = new ImageClass();
			var extension = Path.GetExtension(this.datasource).ToLower();
			// When the option is on, the georeference fix runs on the stored data source before
			// the path is resolved against filePath.
			if (ZentafenOptions.GetFixRasterGeoreference())
			{
				MapUtils.FixRasterGeoreference(this.datasource);
			}

			var fileName = QGisUtils.GetFullFilePathFromRelativePath(filePath, this.datasource);
			// On a failed open the data source and, when available, the error message are logged.
			// Null is returned instead of throwing.
			if (!image.Open(fileName, ImageType.USE_FILE_EXTENSION, true, MapCallback.Instance))
			{
				// image was not loaded correctly
				Kernel32.DebugLog("Failed to load raster image: " + this.datasource);
				if (image.LastErrorCode != 0)
				{
					Kernel32.DebugLog("Error message: " + image.get_ErrorMsg(image.LastErrorCode));
				}
				return null;
			}
			
			Kernel32.DebugLog("image.Open  image.Extents " + image.Extents.ToText());


			image.GeoProjection.ImportFromEPSG(this.srs.spatialrefsys.srid);
			return image;
		}

		/// <summary>
		/// Gets a WMS source from this layer's <see cref="datasource"/> URL.
		/// Loads capabilities from the URL to construct the appropriate source.
		/// </summary>
		public WmsSource GetWmsSource(string layerName, int? mapSrid = null)
		{
			var urlParts = QGisUtils.GetUrlPartsFromSource(this.datasource);

			// Capabilities are loaded with the URL passed by reference, so later steps use the URL
			// as LoadWmsCapabilities leaves it. Missing capabilities return null.
			WmsCapabilities capabilities = MapUtils.LoadWmsCapabilities(ref urlParts.Url, urlParts.Username, urlParts.Password);
			if (capabilities == null)
			{
				return null;
			}

			if (urlParts.HaveLogin())
			{
				Uri uri = new Uri(urlParts.Url);
				// Proxy authentication is set for the host of the URL, using the credentials
				// parsed from the data source.
				new Tiles().SetProxyAuthentication(urlParts.Username, urlParts.Password, uri.Host);
			}

			var sr = new SpatialReference();
			if (this.srs?.spatialrefsys?.srid != null)
			{
				// A map SRID that is given and differs from the layer's wins. For example, with
				// layer 25832 and map 3857, EPSG 3857 is imported and the tag becomes "3857".
				var srid = mapSrid != null && mapSrid != this.srs.spatialrefsys.srid ? mapSrid.Value : this.srs.spatialrefsys.srid;
				sr.ImportFromEpsg(srid);
				sr.Tag = srid.ToString();
			}
			var source = BruTileHelper.CreateWmsLayer(capabilities, capabilities.Layer, capabilities.BaseUrl, sr, out var exceptionMessage);
			// The layer list parsed from the data source replaces whatever CreateWmsLayer chose
			// from the capabilities.
			source.Layers = urlParts.Layers;
			if (urlParts.HaveLogin())
			{
				source.SetLogin(urlParts.Username, urlParts.Password);
			}

			// Reads extent directly, so the layer must have an extent from SetExtent or from
			// deserialization.
			source.BoundingBox.SetBounds(extent.xmin, extent.xmax, extent.ymin, extent.ymax);
			if (this.pipe?.rasterRenderer != null)
			{
				// QGIS opacity is converted by AlphaToTransparency and cast to a byte.
				source.Opacity = (byte)QGisUtils.AlphaToTransparency(this.pipe.rasterRenderer.opacity);
			}
			return source;
		}

		/// <summary>
		/// Gets the OGR layer referenced by this layer's <see cref="datasource"/>, using optional QLR folder for relative paths.
		/// Handles relative paths and checks for the existence of the file.
		/// </summary>
		public IOgrLayer GetOgrLayer(string filePath, string qlrFolder, out string fullPath)
		{
			IOgrLayer ogrLayer = null;
			// Encoded spaces are decoded in the stored data source itself, so the change remains
			// after this call.
			if (datasource.Contains("%20"))
			{
				datasource = datasource.Replace("%20", " ");
			}

			// For a relative data source, the relative folder is removed from filePath when
			// present. This keeps that folder from being applied twice when the path is resolved.
			if (QGisUtils.IsRelativePath(this.datasource))
			{
				var relativeFolder = QGisUtils.GetRelativeFolder(this.datasource);
				if (filePath.Contains(relativeFolder))
				{
					filePath = filePath.Replace(relativeFolder, "");
				}
			}
			fullPath = QGisUtils.GetFullFilePathFromRelativePath(filePath, this.datasource);
			// If the GeoPackage file part does not exist under filePath, the path is resolved
			// against qlrFolder instead when one is given. The second path is not checked for
			// existence.
			if (!File.Exists(QGisUtils.GetGpkgFilePath(fullPath)))
			{
				if (qlrFolder != null)
				{
					fullPath = QGisUtils.GetFullFilePathFromRelativePath(qlrFolder, this.datasource);
				}
			}
			// Only FileGDB and GeoPackage sources are opened. The layer name is split from the
			// file part of fullPath, and other source types return null.
			if (MapUtils.IsFileGdbPath(fullPath))
			{
				ogrLayer = MapUtils.CreateOgrLayerFromGdb(QGisUtils.GetGpkgFilePath(fullPath), QGisUtils.GetGpkgLayer(fullPath), out ShpfileType shapefileType);
			}
			else if (MapUtils.IsGpkgPath(fullPath))
			{
				var geoPackage = QGisUtils.GetGpkgFilePath(fullPath);
				var layerName = QGisUtils.GetGpkgLayer(fullPath);
				ogrLayer = MapUtils.CreateOgrLayerFromGpkg(geoPackage, layerName, out ShpfileType shapefileType);
			}
			if (ogrLayer != null)
			{
				ogrLayer.GeoProjection.ImportFromEPSG(this.srs.spatialrefsys.srid);
			}
			return ogrLayer;
		}

		/// <summary>
		/// Returns <see cref="ILabelProperties"/> for this layer based on the layer's labeling configuration.
		/// </summary>
		public ILabelProperties[] GetLabelProperties()
		{
			// Without labeling, an empty array is returned rather than null. The renderer and the
			// enabled flag are passed to the labeling object for conversion.
			return MapLayerLabeling?.GetLabelProperties(this.MapLayerRendererV2, this.labelsEnabled == "1") ?? Array.Empty<ILabelProperties>();
		}

		public string GetAlpha()
		{
			return QGisUtils.GetAlpha(this);
		}

		/// <summary>
		/// Indicates whether this layer has enabled rule-based labeling with at least one rule.
		/// </summary>
		public bool IsLabelsLayer()
		{
			// True only when labeling exists, labels are enabled with "1", and there is at least
			// one rule. A null Rules array counts as zero rules.
			return this.MapLayerLabeling != null && labelsEnabled == "1" && (this.MapLayerLabeling.Rules?.Length ?? 0) > 0;
		}
	}
}
