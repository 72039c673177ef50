/*
 * Holds the manager's state and its export of the GIS view map to a QGIS project. The constructor
 * wires the content's QGisFileRequested event to SaveToQgis. SaveToQgis walks the top-level
 * layers: groups go either to SaveToQGisLayer or to a reload of their QLR file, and single layers
 * go through the SetMapLayer and SetLayerTreeLayer overloads. It then exports the file and marks
 * the content clean. The layout-lookup methods call LoadLayerMapping the first time their list is
 * still null.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.Components;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map;
using Zentafen.Map.Commands;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Dialogs;
using System.Collections;
using System.IO;
using MapWinGIS;
using AxMapWinGIS;
using Task = System.Threading.Tasks.Task;

namespace Zentafen.IntrasisApp.Map;

public partial class GISViewControlManager
{
	/// <summary>
	/// These lookup lists are null until LoadLayerMapping runs, and the getters below treat null as
	/// the signal to load them.
	/// </summary>
	private SortedList<string, string> _slLayoutIdToGisViewId;
	private SortedList<string, string> _slGisViewIdToLayoutId;
	private SortedList<string, GISLayer> _slLayoutLayerToGisLayer;
	private SortedList<string, ILayer> _slLayoutLayers;
	private SortedList<string, ILayer> _slGisViewLayers;
	/// <summary>
	/// _startLoadingMap and _mapFileStartedLoading are set by Initialize and read by
	/// MapFileLoadingDone.
	/// </summary>
	private uint _startLoadingMap = 0;
	private string _mapFileStartedLoading;

	private List<GISLayer> _gisLayers;

	/// <summary>
	/// A null content throws. The event handler captures this manager, so the content keeps the
	/// manager reachable for as long as the subscription exists.
	/// </summary>
	public GISViewControlManager(GisViewContent gisViewContent)
	{
		GisViewContent = gisViewContent ?? throw new ArgumentNullException(nameof(gisViewContent));
		GisViewContent.QGisFileRequested += (sender, e) => SaveToQgis(e.FileName, e.StartProc, e.EndProc);
	}
	
	public GisViewContent GisViewContent { get; }
	public WpfMapControl MapControl { get; private set; }

	public LayoutViewModel LayoutViewModel { get; set; }
	/// <summary>
	/// GISViewMap is null while no MapControl has been set.
	/// </summary>
	public AxMap GISViewMap => MapControl?.Map;
	public bool ReconstructElementsDelayed { get; internal set; } = false;

	public void SyncMaps(bool keepExtent = true, bool force = false)
	{
		Kernel32.DebugLog("SyncMaps");
		_ = LayoutViewModel.MapToolsContainer.CurrentMapTool;
	}

	/// <summary>
	/// Logs the elapsed time of a load once. Clearing the file name turns later calls into no-ops
	/// until Initialize starts another load.
	/// </summary>
	public void MapFileLoadingDone()
	{
		if (_mapFileStartedLoading == null)
			return;
		var loadingTimeSec = (Kernel32.GetTickCount() - _startLoadingMap) / 1000.0;
		Kernel32.DebugLog($"MapFile \"{_mapFileStartedLoading}\" loaded into GISVIew in {loadingTimeSec:.0.} seconds");
		_mapFileStartedLoading = null;
	}

	/// <summary>
	/// Writes the GIS view map to a QGIS project file. When specificFileName is null the content
	/// builds the name. Errors are logged and never thrown, and the return value is true only when
	/// the file was exported.
	/// </summary>
	public bool SaveToQgis(string specificFileName, double startProc, double endProc, bool exportIntrasisLayersToGdb = false, bool isGisViewExport = false)
	{
		var mapSaved = false;
		string fileName = null;
		try
		{
			if ((LayoutViewModel == null) && (MapControl == null)) {
				Kernel32.DebugLog("SaveToQGIS(\"{0}\", {1}) LayoutViewModel and MapControl are null returning without saving, Id: {2}", specificFileName ?? "<null>", exportIntrasisLayersToGdb, GisViewContent.Id);
				return false;
			}
			Kernel32.DebugLog("SaveToQGIS(\"{0}\", {1})", specificFileName ?? "<null>", exportIntrasisLayersToGdb);
			if (MapControl.Map != null)
			{
				var mapFileName = specificFileName ?? GisViewContent.BuildMapFileName();
				var qgis = new Zentafen.Map.QGis.QGis();
				qgis.ProjectCrs = new QGisProjectCrs();
				qgis.ProjectCrs.SetProjectCrs(GisViewContent.CoordinateSystemSrid);
				// An empty stored extent is replaced by the control's current extents, and that
				// value is also kept in the content.
				if (GisViewContent.MapExtent.IsEmpty())
					GisViewContent.MapExtent = new MapExtent(MapControl.Extents);
				qgis.MapCanvas = new QGisMapCanvas();
				qgis.MapCanvas.SetMapCanvas(GisViewContent.CoordinateSystemSrid, GisViewContent.MapExtent.ToExtents(),
					GisViewContent.MapUnit);
				QGisLayerTreeGroup layerTreeGroup = new();
				List<QGisProjectLayersMapLayer> mapLayers = new();
				List<QGisAbstractLayer> treeLayers = new();
				var dataContext = MapControl.DataContext as GISViewMapViewModel;
				var isFirst = true;
				// With no layers, LayerTreeGroup and ProjectLayers are left unset when the project
				// is exported.
				if ((MapControl.Layers != null) && (MapControl.Layers.Count > 0))
				{
					int totalLayerCount = 0, layerCount = 0;
					// The total is counted only while the dialog is open, and the progress update
					// below runs only in that case too.
					if (ProgressDialogManager.IsOpen) {
						totalLayerCount = MapControl.GetAllLayers().Count;
					}
					foreach (var item in MapControl.Layers)
					{
						if (item is GroupLayer groupLayer)
						{
							// Draw group layers are not written to the project.
							if (groupLayer.IsDrawGroupLayer)
								continue;
							// For a QLR group, the first tree group in the file becomes this
							// group's entry, and every map layer in the file is added. If the file
							// has no tree groups, the entry is built from the live group instead.
							if (groupLayer.IsQlrGroupLayer && File.Exists(groupLayer.QlrFileName)) {
								var qlr = QGisImport.LoadQlrFile(groupLayer.QlrFileName);
								QGisLayerTreeGroup localTreeGroup = null;
								foreach (var treeGroup in qlr.LayerTreeGroup.Layers.OfType<QGisLayerTreeGroup>()) {
									treeGroup.groupLayer = groupLayer.QlrFileName;
									localTreeGroup ??= treeGroup;
									treeGroup.CopyProperties(qlr.MapLayers, groupLayer);
								}
								if(localTreeGroup == null)
									localTreeGroup = SetLayerTreeGroupLayer(groupLayer);
								else {
									// Each leaf takes its checked state from the live layer with
									// the same guid, and a layer whose symbol was edited gets a
									// new renderer built from its current symbol.
									foreach (var treeLayer in localTreeGroup.Layers.OfType<QGisLayerTreeGroupLayerTreeLayer>()) {
										var mapId = QGisUtils.GetGuidFromId(treeLayer.Id);
										var ilayer = groupLayer.Layer.FirstOrDefault(lyr => lyr.UniqueId == mapId);
										if (ilayer != null) {
											treeLayer.@checked = ilayer.Visible ? "Qt::Checked" : "Qt::Unchecked";
										}
										if (ilayer is IFeatureLayer { Symbol.Edited: true } fLayer) {
											var mapLayerRenderer = qlr.MapLayers.FirstOrDefault(l => QGisUtils.GetGuidFromId(l.id) == mapId);
											if (mapLayerRenderer != null) {
												mapLayerRenderer.MapLayerRendererV2 = new QGisProjectLayersMapLayerRendererV2();
												mapLayerRenderer.MapLayerRendererV2.SetProjectLayersMapLayerRendererV2(fLayer, mapLayerRenderer.datasource);
											}
										}
									}
								}

								var qlrFolder = Path.GetDirectoryName(mapFileName);
								UpdateQgsRelativePath(qlrFolder, groupLayer, qlr.MapLayers);
								mapLayers.AddRange(qlr.MapLayers);
								treeLayers.Add(localTreeGroup);
							}
							else {
								var groupTreeGroup = SetLayerTreeGroupLayer(groupLayer);
								SaveToQGisLayer(groupLayer, dataContext, mapLayers, groupTreeGroup, ref isFirst, exportIntrasisLayersToGdb, isGisViewExport, mapFileName);
								treeLayers.Add(groupTreeGroup);
							}
							
							// Progress counts a group by its leaves, with a labels layer counting
							// as its Count.
							layerCount += GetSubLayerCount(groupLayer);
						}
						else
						{
							QGisProjectLayersMapLayer mapLayer = null;
							QGisLayerTreeGroupLayerTreeLayer treeGroupLayer = null;
							var featureLayer = item as FeatureLayer;
							if (featureLayer != null)
							{
								// The GISLayer is matched by layer handle and may be null;
								// SetMapLayer then writes the layer from the feature layer alone.
								var editLayer = GisViewContent.Layers.Count > 0 ? GisViewContent.Layers.FirstOrDefault(x => x.Layer?.LayerHandle == featureLayer.LayerHandle) : null;
								mapLayer = SetMapLayer(featureLayer, dataContext, editLayer, isFirst, exportIntrasisLayersToGdb, isGisViewExport, mapFileName);
								treeGroupLayer = SetLayerTreeLayer(featureLayer, dataContext, mapLayer.id);
							}
							else {
								var rasterLayer = item as RasterLayer;
								if (rasterLayer != null) {
									mapLayer = SetMapLayer(rasterLayer);
									treeGroupLayer = SetLayerTreeLayer(rasterLayer, mapLayer.id);
								}
								else
								{
									if (item is WMSMapLayer wmsLayer)
									{
										QGisProjectLayersMapLayer wmsMapLayer = SetMapLayer(wmsLayer);
										QGisLayerTreeGroupLayerTreeLayer wmsTreeGroupLayer = SetLayerTreeLayer(wmsLayer, wmsMapLayer.id);
										mapLayers.Add(wmsMapLayer);
										treeLayers.Add(wmsTreeGroupLayer);
									}
									else {
										var labelsLayer = item as LabelsLayer;
										if (labelsLayer != null) {
											mapLayer = SetMapLayer(labelsLayer, dataContext);
											treeGroupLayer = SetLayerTreeLayer(labelsLayer, mapLayer.id);
										}
									}
								}
							}
							if (mapLayer != null)
								mapLayers.Add(mapLayer);
							if (treeGroupLayer != null)
								treeLayers.Add(treeGroupLayer);

							layerCount++;
						}

						if (ProgressDialogManager.IsOpen) {
							// The fraction done is rescaled into the caller's startProc to endProc
							// slice. For example, 3 of 12 layers is 0.25 before rescaling.
							var doneProc = (double)layerCount / totalLayerCount;
							doneProc = Zentafen.Map.Entities.GenericExtensions.Map(doneProc, 0, 1, startProc, endProc) * 100;
							Kernel32.DebugLog($"SaveToQgis() startProc: {startProc} endProc: {endProc}  layerCount: {layerCount} totalLayerCount: {totalLayerCount} UpdateProgress({doneProc:0.00})");
							ProgressDialogManager.UpdateProgress(doneProc, $"{doneProc:0} %");
						}
					}
					if (treeLayers.Count > 0)
						layerTreeGroup.Layers.AddRange(treeLayers);

					qgis.LayerTreeGroup = layerTreeGroup;
					qgis.ProjectLayers = mapLayers.ToArray();
				}

				var qgisProperties = new QGisProperties();
				qgisProperties.SetProperties(true);
				qgis.Properties = qgisProperties;

				QGisExport.Export(qgis, mapFileName);
				fileName = mapFileName;
				mapSaved = true;
			}
		}
		catch (Exception e)
		{
			Kernel32.DebugLog(e.ToString());
			
		}
		finally
		{
			// mapSaved and fileName are only set once the export has succeeded, so this block
			// runs only after a successful save.
			if (mapSaved&&!exportIntrasisLayersToGdb) {
				// Neither the file name nor the dirty flag changes when exporting with
				// exportIntrasisLayersToGdb.
				GisViewContent.MapFileName = fileName;
				GisViewContent.IsMapDocumentDirty = false;
			}
		}

		return mapSaved;
	}
	
	/// <summary>
	/// Counts leaves recursively, with a labels layer adding its Count. For example, 2 feature
	/// layers, a labels layer of 3 and a subgroup holding 1 layer give 6.
	/// </summary>
	private static int GetSubLayerCount(IGroupLayer groupLayer)
	{
		var totalSubLayerCount = 0;
		foreach (var item in groupLayer.Layer) {
			if (item is IGroupLayer group)
				totalSubLayerCount += GetSubLayerCount(group);
			else {
				if(item is ILabelsLayer labelsLayer) 
					totalSubLayerCount += labelsLayer.Count;
				else 
					totalSubLayerCount++;
			}
		}

		return totalSubLayerCount;
	}

	private QGisCustomOrder BuildCustomOrder()
	{
		QGisCustomOrder customOrder = new QGisCustomOrder(true);
		List<string> items = new List<string>();
		BuildCustomOrder(MapControl.Layers, ref items);
		customOrder.Items = items.ToArray();
		return customOrder;
	}

	/// <summary>
	/// Collects the ids of layers with a handle of 0 or more in drawing order. It descends into
	/// groups, adds labels layers by their own id, and ignores any other layer without a handle.
	/// </summary>
	private static void BuildCustomOrder(IEnumerable<ILayer> layers, ref List<string> items)
	{
		foreach (var item in layers)
		{
			if (item.LayerHandle >= 0)
				items.Add(QGisUtils.MakeId(item.Name, item.UniqueId));
			else
			{
				switch (item)
				{
					case GroupLayer groupLayer:
						BuildCustomOrder(groupLayer.Layer, ref items);
						break;
					case ILabelsLayer labelsLayer:
						items.Add(QGisUtils.MakeId(labelsLayer.Name, labelsLayer.UniqueId));
						break;
				}
			}
		}
	}

	/// <summary>
	/// Makes one order entry per layer returned by GetAllLayers(false), with each id built from the
	/// layer's name and unique id.
	/// </summary>
	private QGisLayerOrderLayer[] BuildLayerOrder()
	{
		List<QGisLayerOrderLayer> layerOrders = new List<QGisLayerOrderLayer>();
		foreach (var item in MapControl.GetAllLayers(false))
		{
			var m_id = QGisUtils.MakeId(item.Name, item.UniqueId);
			layerOrders.Add(new QGisLayerOrderLayer(m_id));
		}

		return layerOrders.ToArray();
	}

	/// <summary>
	/// Loads the mapping on first use and returns null when the layer has no mapped entry.
	/// </summary>
	public ILayer GetLayoutLayerFromGisViewLayer(ILayer layer)
	{
		if (_slGisViewIdToLayoutId == null)
			LoadLayerMapping();
		if (_slGisViewIdToLayoutId != null && _slGisViewIdToLayoutId.TryGetValue(layer.UniqueId,
			    out string layoutLayerSourceId))
		{
			_slLayoutLayers.TryGetValue(layoutLayerSourceId, out ILayer layoutLayer);
			return layoutLayer;
		}

		return null;
	}

	/// <summary>
	/// An exact UniqueId match wins; otherwise the first GISLayer with the same name is returned.
	/// </summary>
	public GISLayer GetGisLayerFromLayoutLayer(ILayer layer)
	{
		if (_slLayoutLayerToGisLayer == null)
			LoadLayerMapping();
		if (_slLayoutLayerToGisLayer == null)
			return null;
		if (_slLayoutLayerToGisLayer.TryGetValue(layer.UniqueId, out GISLayer gisLayer))
			return gisLayer;

		return _slLayoutLayerToGisLayer.Values.FirstOrDefault(lyr => lyr.Name == layer.Name);
	}

	/// <summary>
	/// The list can be empty when the mapping could not be built.
	/// </summary>
	public List<GISLayer> ListGisLayers()
	{
		if (_gisLayers == null)
			LoadLayerMapping();
		return _gisLayers;
	}


	/// <summary>
	/// A Zentafen layer on a session that has a connection string is written against the database;
	/// any other layer is written from its own source.
	/// </summary>
	private static QGisProjectLayersMapLayer SetMapLayer(IFeatureLayer featureLayer,
		GISViewMapViewModel dataContext)
	{
		QGisProjectLayersMapLayer qgsLayer = new QGisProjectLayersMapLayer();
		if ((dataContext?.DbSession?.ConnectionString != null) && featureLayer.ZentafenLayer)
			qgsLayer.SetMapLayer(featureLayer, dataContext.DbSession);
		else
			qgsLayer.SetMapLayer(featureLayer);

		return qgsLayer;
	}

	private static QGisProjectLayersMapLayer SetMapLayer(LabelsLayer labelsLayer,
		GISViewMapViewModel dataContext)
	{
		QGisProjectLayersMapLayer qgsLayer = new QGisProjectLayersMapLayer();
		qgsLayer.SetMapLayer(labelsLayer);
		return qgsLayer;
	}

	/// <summary>
	/// Chooses the datasource written for the layer. A Zentafen layer on a connected session is
	/// exported to a GeoPackage during a GIS view export, points at its own database when it is an
	/// other-DB layer, and otherwise points at the session database. Without such a session,
	/// summation and child-relations tables are exported to a GeoPackage whether or not this is a
	/// GIS view export, and other tables keep their source path.
	/// </summary>
	private QGisProjectLayersMapLayer SetMapLayer(IFeatureLayer featureLayer,
		GISViewMapViewModel dataContext, GISLayer gisLayer, bool isFirst, bool exportIntrasisLayersToGdb = 
			false, bool isGisViewExport = false,
		string filename = null)
	{
		// A feature layer with no GIS layer entry is written from the feature layer alone.
		if (gisLayer == null)
			return SetMapLayer(featureLayer, dataContext);
		var qgsLayer = new QGisProjectLayersMapLayer();
		var layerDef = gisLayer.GISTable.Source.LayerDef;

		string path = String.Empty;
		bool toGdb = isGisViewExport;

		if ((dataContext != null) && (dataContext.DbSession?.ConnectionString != null) &&
		    featureLayer.ZentafenLayer) {
			if (isGisViewExport) {
				if (!LayerToGpkg(out path, isFirst, featureLayer, gisLayer, dataContext, 
						out var dataSourceName, toGdb,true,filename))
					Kernel32.DebugLog("SetMapLayer, GeoPackage could not be created");
				// The layer name is appended as the selector, so a path such as "view.gpkg"
				// becomes "view.gpkg|Finds".
				path += $"|{dataSourceName}";
				qgsLayer.SetMapLayer(featureLayer, layerDef, path, toGdb, isGisViewExport);
			}
			else if (gisLayer.LayerDef.AsOtherDbLayer) {
				qgsLayer.SetMapLayer(featureLayer, gisLayer.GISTable.Source.GisDb, layerDef);
			}
			else {
				qgsLayer.SetMapLayer(featureLayer, dataContext.DbSession, layerDef);
			}
		}
		else
		{
			if (gisLayer.GISTable is SummationLayerTable ) {
				if (isGisViewExport) {
					if (!LayerToGpkg(out path, isFirst, featureLayer, gisLayer, dataContext, out var dataSourceName,toGdb,true,filename))
						Kernel32.DebugLog("SetMapLayer, GeoPackage could not be created");
					path += $"|{dataSourceName}";
					qgsLayer.SetMapLayer(featureLayer, layerDef, path, toGdb, true);
				}
				else {
					if (!LayerToGpkg(out path, isFirst, featureLayer, gisLayer, dataContext, out var dataSourceName, false, false, filename))
						Kernel32.DebugLog("SetMapLayer, GeoPackage could not be created");
					path += $"|{dataSourceName}";
					qgsLayer.SetMapLayer(featureLayer, layerDef, path, false, false);
				}
			}
			else if (gisLayer.GISTable is ChildRelationsLayerTable) {
				if (isGisViewExport) {
					if (!LayerToGpkg(out path, isFirst, featureLayer, gisLayer, dataContext, out var dataSourceName, toGdb, 
							true,filename))
						Kernel32.DebugLog("SetMapLayer, GeoPackage could not be created");
					path += $"|{dataSourceName}";
					qgsLayer.SetMapLayer(featureLayer, layerDef, path, toGdb, true);
				}
				else {
					if (!LayerToGpkg(out path, isFirst, featureLayer, gisLayer, dataContext, out var dataSourceName, toGdb,
						    false,filename))
						Kernel32.DebugLog("SetMapLayer, GeoPackage could not be created");
					path += $"|{dataSourceName}";
					qgsLayer.SetMapLayer(featureLayer, layerDef, path, toGdb, false);
				}
			}
			else {
				qgsLayer.SetMapLayer(featureLayer, layerDef, gisLayer.GISTable?.Source?.Path, false, false);
			}
		}

		// Aliases are written only for fields the layer has. When the path is a GeoPackage, field
		// names are cleaned the same way the export cleans column names, so the aliases still
		// match.
		if (gisLayer.GISTable?.TableFieldProperties?.AllFields != null) {
			var aliasesList = new List<QGisFieldAlias>();
			foreach (var item in gisLayer.GISTable.TableFieldProperties.AllFields) {
				QGisFieldAlias alias = new QGisFieldAlias();
				// Only add alias if layer has field (some tables are not)
				if (featureLayer.FindField(item.Name) >= 0) {
					alias.name = item.Alias;
					alias.field = MapUtils.IsGpkgPath(path) ? MapUtils.CleanName(item.Name, true) : item.Name;
					aliasesList.Add(alias);
				}
			}
			qgsLayer.Aliases = aliasesList.ToArray();
		}

		return qgsLayer;
	}

	private static QGisLayerTreeGroupLayerTreeLayer SetLayerTreeLayer(IFeatureLayer featureLayer,
		GISViewMapViewModel dataContext, string id)
	{
		QGisLayerTreeGroupLayerTreeLayer treeLayer = new QGisLayerTreeGroupLayerTreeLayer();
		if ((dataContext.DbSession?.ConnectionString != null) && featureLayer.ZentafenLayer)
			treeLayer.SetLayerTreeLayer(featureLayer, dataContext.DbSession, id);
		else
			treeLayer.SetLayerTreeLayer(featureLayer, dataContext.DbSession, id);
		return treeLayer;
	}

	/// <summary>
	/// Other-DB layers point their tree entry at their own database, and layers that are not
	/// connected Zentafen layers point it at the source path.
	/// </summary>
	private static QGisLayerTreeGroupLayerTreeLayer SetLayerTreeLayer(IFeatureLayer featureLayer,
		GISViewMapViewModel dataContext, string id, GISLayer gisLayer)
	{
		QGisLayerTreeGroupLayerTreeLayer treeLayer = new QGisLayerTreeGroupLayerTreeLayer();
		if ((dataContext.DbSession?.ConnectionString != null) && featureLayer.ZentafenLayer) {
			if(gisLayer.LayerDef.AsOtherDbLayer)
				treeLayer.SetLayerTreeLayer(gisLayer.GISTable.Source.GisDb, gisLayer.LayerDef, featureLayer, id);
			else
				treeLayer.SetLayerTreeLayer(featureLayer, dataContext.DbSession, id);
		}
		else
			treeLayer.SetLayerTreeLayer(featureLayer, dataContext.DbSession, id, gisLayer?.GISTable?.Source?.Path);
		return treeLayer;
	}

	private static QGisLayerTreeGroupLayerTreeLayer SetLayerTreeLayer(ILayer layer, string id)
	{
		var treeLayer = new QGisLayerTreeGroupLayerTreeLayer();
		treeLayer.SetLayerTreeLayer(layer, id);
		return treeLayer;
	}

	private static QGisLayerTreeGroupLayerTreeLayer SetLayerTreeLayer(WmsCapLayer wmsCapLayer,
		WMSMapLayer mapLayer, string id)
	{
		var treeLayer = new QGisLayerTreeGroupLayerTreeLayer();
		treeLayer.SetLayerTreeLayer(wmsCapLayer, mapLayer, id);
		return treeLayer;
	}

	private static QGisLayerTreeGroupLayerTreeLayer SetLayerTreeLayer(IFeatureLayer featureLayer,
		GISViewMapViewModel dataContext, string id, string path)
	{
		QGisLayerTreeGroupLayerTreeLayer treeLayer = new QGisLayerTreeGroupLayerTreeLayer();

		treeLayer.SetLayerTreeLayer(featureLayer, dataContext.DbSession, id, path);

		return treeLayer;
	}

	/// <summary>
	/// The QLR path is kept on the group so that LoadMapFile recognises it as a QLR group when the
	/// project is reloaded.
	/// </summary>
	private static QGisLayerTreeGroup SetLayerTreeGroupLayer(IGroupLayer groupLayer)
	{
		var treeGroup = new QGisLayerTreeGroup();
		treeGroup.Name = groupLayer.Name;
		treeGroup.expanded = groupLayer.Expanded.ToString().ToLower() == "true" ? "1" : "0";
		treeGroup.checkedValue = groupLayer.Visible ? "Qt::Checked" : "Qt::Unchecked";
		if (!string.IsNullOrWhiteSpace(groupLayer.QlrFileName))
			treeGroup.groupLayer = groupLayer.QlrFileName;

		return treeGroup;
	}

	/// <summary>
	/// The name falls back to the WMS layer's name when the capability layer is null or unnamed.
	/// </summary>
	private static QGisLayerTreeGroup SetLayerTreeGroupLayer(WmsCapLayer wmsCapLayer,
		WMSMapLayer wmsMapLayer)
	{
		var treeGroup = new QGisLayerTreeGroup();
		treeGroup.Name = string.IsNullOrEmpty(wmsCapLayer?.Name) ? wmsMapLayer.Name : wmsCapLayer.Name;
		treeGroup.expanded = wmsMapLayer.Expanded ? "1" : "0";
		treeGroup.checkedValue = wmsMapLayer.Visible ? "Qt::Checked" : "Qt::Unchecked";

		return treeGroup;
	}
}
