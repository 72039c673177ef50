/*
 * Moves layers between QGIS project files and the live map. LoadMapFile reads a .qgs project into
 * the view model's TOC, and GetLayerToLoadCount supplies the total used for progress text.
 * LoadLayerMapping and EnumerateLayers fill the id and layer lookup lists that the main partial
 * file declares and reads lazily. SaveToQGisLayer writes the layers of one group into QGIS
 * map-layer and tree lists, recursing into nested groups. It reuses QLR files through
 * UpdateQgsRelativePath and has derived tables exported by LayerToGpkg. isFirst is passed by
 * reference through the recursion so that only the first GeoPackage export may replace an existing
 * file.
 */
using System.IO;
using Zentafen.Map.Entities;
using Zentafen.Map.Map;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using System.Collections;
using System.Windows.Documents;
using Zentafen.Common;
using Zentafen.Common.Utils;
using Zentafen.Db.Common.Data;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Interfaces;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using Zentafen.UIComponents.Dialogs;
using Zentafen.Map.Enums;
using Task = System.Threading.Tasks.Task;

namespace Zentafen.IntrasisApp.Map;

public partial class GISViewControlManager
{
	public void DisposeAndCleanUp() {
		MapControl?.DisposeAndCleanUp();
	}

	/// <summary>
	/// Returns the number of layers to load, or -1 for a file that is not .qgs or a project with no
	/// layers or tree, or -2 after an exception. Because the count is computed only while the
	/// progress dialog is open, the return value is 0 otherwise. OgrShareConnection is restored in
	/// finally on every path, including the early returns.
	/// </summary>
	public int LoadMapFile(string mapFileName,
		TrulyObservableCollection<GISLayer> layers,
		GISViewMapViewModel dataContext,
		out MapWinGIS.Extents extents)
	{
		extents = null;
		var tocPanelVisible = true;
		var originalShareSetting = MapSettings.OgrShareConnection;
		try
		{
			var layerCount = 0;
			var currentCount = 0;
			// The comparison is exact, so a ".QGS" extension returns -1.
			if (Path.GetExtension(mapFileName) != ".qgs")
				return -1;

			MapSettings.OgrShareConnection = !ZentafenOptions.QlrDynamicLoading;
			dataContext.SetIsLoadingProgress(false, true);
			var qgsProject = QGisImport.LoadQGisProject(mapFileName);
			if ((qgsProject?.ProjectLayers == null) || (qgsProject.LayerTreeGroup?.Layers == null))
				return -1;
			if (qgsProject.LayerTreeGroup.Layers.Count > 0)
			{
				if (ProgressDialogManager.IsOpen) {
					// When the dialog is closed, layerCount stays 0, yet the progress update
					// further down still runs and shows "n of 0".
					layerCount = GetLayerToLoadCount(qgsProject.LayerTreeGroup);
					Kernel32.LogThreadInfo("Running ProgressDialogManager.UpdateProgress()");
					ProgressDialogManager.UpdateProgress(0, Strings.InitializingLayers, $"0 of {layerCount}");
				}

				foreach (var treeItem in qgsProject.LayerTreeGroup.Layers)
				{
					// A top-level single layer goes under the TOC's layers group. A tree group
					// becomes a GroupLayer that carries the group's name, visibility and expanded
					// state.
					if (treeItem is QGisLayerTreeGroupLayerTreeLayer treeGroupLayer)
					{
						var tocLayersGroupLayer = dataContext.GetTocLayersGroupLayer();
						dataContext.LoadLayers(tocLayersGroupLayer, treeGroupLayer, qgsProject.ProjectLayers, mapFileName, null);
						ProgressDialogManager.UpdateProgress(0,
							Strings.InitializingLayers,
							$"{++currentCount} of {layerCount}");
					}
					else if (treeItem is QGisLayerTreeGroup treeGroup)
					{
						var groupLayer = new GroupLayer() { Name = treeGroup.Name, Visible = treeGroup.Visible, Expanded = treeGroup.Expanded };
						dataContext.TrackVisibilityChanged(groupLayer);

						if (MapUtils.IsQlrFile(treeGroup.groupLayer))
						{
							groupLayer.QlrFileName = treeGroup.groupLayer;
						}
						var subLayers = treeGroup.Layers;
						if ((subLayers != null) && (subLayers.Count > 0))
						{
							// This LoadLayers overload returns the running count, so progress
							// continues across groups instead of restarting.
							currentCount = dataContext.LoadLayers(treeGroup,
								qgsProject.ProjectLayers, mapFileName, groupLayer, layers,
								layerCount, currentCount, null);
						}
						else {
							// A group with no sublayers is still added, so it appears in the TOC
							// as an empty group.
							dataContext.Add(new AddToGisViewDataInfo(groupLayer, GisViewContentType.Layer, treeGroup));
						}
						// A group named after the session's IdfFile.Id decides whether the
						// database root node is visible. If several groups share that name, the
						// last one wins, and the default is visible.
						if (groupLayer.Name == dataContext.DbSession.IdfFile.Id) {
							tocPanelVisible = groupLayer.Visible;
						}
					}
				}
			}
			else
			{
				// A project with no tree items still gets one empty group, named after the
				// project's tree group.
				var emptyGroup = new GroupLayer() { Name = qgsProject.LayerTreeGroup?.Name ?? "" };
				MapControl.AddLayer(emptyGroup);
			}

			// The returned extents come from the saved map canvas, not from the loaded layers.
			extents = qgsProject.MapCanvas.extent.GetMapWinGIsExtents();
			dataContext.SetDbRootNodeVisible(tocPanelVisible);
			Kernel32.DebugLog($"LoadMapFile({mapFileName}) done! layerCount: {layerCount} currentCount: {currentCount}");
			return layerCount;
		}
		catch (Exception ex)
		{
			Kernel32.DebugLog(ex.ToString());
			return -2;
		}
		finally {
			MapSettings.OgrShareConnection = originalShareSetting;
		}
	}

	/// <summary>
	/// Counts layer-tree leaves for the progress display. Each direct layer counts 1, and a group
	/// with sublayers adds its own recursive count, while a group whose Layers is empty or null
	/// adds 0. For example, a root holding 2 layers and a group of 3 layers gives 5. The root's
	/// Layers must not be null.
	/// </summary>
	public static int GetLayerToLoadCount(QGisLayerTreeGroup layerTreeGroup, bool onlyVisibleLayers = false)
	{
		int total = 0;
		foreach (var layerObj in layerTreeGroup.Layers) {
			if (layerObj is QGisLayerTreeGroupLayerTreeLayer) {
				total++;
			}
			else if (layerObj is QGisLayerTreeGroup treeGroup) {
				var subLayerCount = treeGroup.Layers?.Count ?? 0;
				if (subLayerCount > 0) {
					var addSubLayers = MapUtils.IsQlrFile(treeGroup.groupLayer);
					total += GetLayerToLoadCount(treeGroup, addSubLayers);
				}
			}
		}

		return total;
	}


	/// <summary>
	/// Rebuilds the lookup lists from scratch. When the count of non-draw view layers differs from
	/// the layout's layer count, both controls dump their layers and the exception is caught and
	/// logged. In that case the lists stay empty but not null, so the lazy getters do not try to
	/// load again. This method leaves _slLayoutLayerToGisLayer and _gisLayers empty, and
	/// EnumerateLayers is what adds to them.
	/// </summary>
	internal void LoadLayerMapping()
	{
		try
		{
			_slLayoutIdToGisViewId = new SortedList<string, string>();
			_slGisViewIdToLayoutId = new SortedList<string, string>();
			_slLayoutLayers = new SortedList<string, ILayer>();
			_slGisViewLayers = new SortedList<string, ILayer>();
			_slLayoutLayerToGisLayer = new SortedList<string, GISLayer>();
			_gisLayers = new List<GISLayer>();
			if (MapControl.NonDrawLayerCount != LayoutViewModel.MapControl.LayerCount)
			{
				MapControl.DumpLayers();
				LayoutViewModel.MapControl.DumpLayers();
				throw new ApplicationException("LayerCount mismatch!");
			}

			for (var layerIndex = 0; layerIndex < MapControl.LayerCount; layerIndex ++)
			{
				var layer = MapControl.GetLayer(layerIndex);
				if (layer == null)
					continue;
				var gisViewLayer = layer as IFeatureLayer;
				// Draw layers and repeated UniqueIds are skipped, so each view layer is mapped at
				// most once.
				if (gisViewLayer is { IsDrawLayer: true })
					continue;
				if (_slGisViewLayers.ContainsKey(layer.UniqueId))
					continue;
				_slGisViewLayers.Add(layer.UniqueId, layer);
				var layoutLayer = LayoutViewModel.MapControl.GetLayerByGuid(layer.UniqueId);
				// The layout layer is found by the view layer's guid. A layout layer that is
				// already listed is not mapped a second time.
				if (!_slLayoutLayers.TryAdd(layoutLayer.UniqueId, layoutLayer)) continue;
				_slLayoutIdToGisViewId.Add(layoutLayer.UniqueId, layoutLayer.SourceId);
				_slGisViewIdToLayoutId.Add(layoutLayer.SourceId, layoutLayer.UniqueId);
			}
		}
		catch (Exception e)
		{
			Kernel32.DebugLog(e.ToString());
		}
	}

	/// <summary>
	/// Walks the view tree and the layout tree in parallel and pairs layers by position. Paired
	/// groups must have equal counts, and a group paired with a non-group throws.
	/// </summary>
	internal void EnumerateLayers(ILayer mapLayer, ILayer layLayer)
	{
		var mapGroup = mapLayer as IGroupLayer;
		var layGroup = layLayer as IGroupLayer;
		if ((mapGroup != null) && (layGroup != null))
		{
			var mapRealGroup = (IGroupLayer)mapLayer;
			var layRealGroup = (IGroupLayer)layLayer;
			if ((mapRealGroup == null) || (layRealGroup == null))
				throw new ApplicationException("Failed to cast layer to IGroupLayer!");
			if (mapRealGroup.Count != layRealGroup.Count)
				throw new ApplicationException("IGroupLayer.Count mismatch!");
			for (var i = 0; i < mapRealGroup.Count; i++)
				EnumerateLayers(mapRealGroup.Layer[i], layRealGroup.Layer[i]);
		}
		else
		{
			if ((mapGroup == null) && (layGroup == null))
			{
				// For a leaf pair, the layout id is mapped to the view id. Add throws when the
				// same layout id is enumerated twice.
				_slLayoutIdToGisViewId.Add(layLayer.UniqueId, mapLayer.UniqueId);
				GISLayer gisLayer;
				// When any GISLayer has a live Layer, layers are matched by IsLayersEqual;
				// otherwise they are matched by name. A leaf with no match is left out of the
				// GISLayer lists.
				if (GisViewContent.Layers.Any(gl => gl.Layer != null))
				{
					gisLayer = GisViewContent.Layers.FirstOrDefault(gl =>
						MapUtils.IsLayersEqual(gl.Layer, mapLayer));
				}
				else {
					gisLayer = GisViewContent.Layers.FirstOrDefault(gl => gl.Name == mapLayer.Name);
				}

				if (gisLayer == null) {
					return;
				}
				_slLayoutLayerToGisLayer.Add(layLayer.UniqueId, gisLayer);
				_gisLayers.Add(gisLayer);
			}
			else {
				throw new ApplicationException("GroupLayer mismatch!");
			}
		}
	}

	/// <summary>
	/// Appends one map-layer entry and one tree entry per sublayer, recursing into plain nested
	/// groups. The GISLayer is matched by layer handle and may be null.
	/// </summary>
	private void SaveToQGisLayer(IGroupLayer groupLayer, GISViewMapViewModel dataContext, List<QGisProjectLayersMapLayer> mapLayers, QGisLayerTreeGroup subLayerTreeGroup, ref bool isFirst, bool exportIntrasisLayersToGdb, bool isGisViewExport, string mapFileName) {

		QGisProjectLayersMapLayer mapLayer = null;
		foreach (var sublayer in groupLayer.Layer)
		{
			mapLayer = null;
			var gisLayer = GisViewContent.Layers.Count > 0 ? GisViewContent.Layers.FirstOrDefault(x => x.Layer?.LayerHandle == sublayer.LayerHandle) : null;
			QGisLayerTreeGroupLayerTreeLayer treeLayer;
			var featureLayer = sublayer as FeatureLayer;
			if (featureLayer != null)
			{
				// Raster extent layers are skipped before isFirst is cleared, so they never
				// consume the first-export slot.
				if(featureLayer.IsRasterExtentLayer)
					continue;
				mapLayer = SetMapLayer(featureLayer, dataContext, gisLayer, isFirst, exportIntrasisLayersToGdb,isGisViewExport, mapFileName);
				// Layers with no GIS layer entry and GeoPackage-backed layers point their tree
				// entry at the new datasource.
				if ((gisLayer == null) || (gisLayer.GISTable is SummationLayerTable) || (gisLayer.GISTable is ChildRelationsLayerTable) || isGisViewExport)
					treeLayer = SetLayerTreeLayer(featureLayer, dataContext, mapLayer.id, mapLayer.datasource);
				else
					treeLayer = SetLayerTreeLayer(featureLayer, dataContext, mapLayer.id, gisLayer);
				if (treeLayer != null) {
					subLayerTreeGroup.Layers.Add(treeLayer);
				}
			}
			else
			{
				var rasterLayer = sublayer as IRasterLayer;
				if (rasterLayer != null)
				{
					mapLayer = SetMapLayer(rasterLayer);
					treeLayer = SetLayerTreeLayer(rasterLayer, mapLayer.id);
					if (treeLayer != null) {
						subLayerTreeGroup.Layers.Add(treeLayer);
					}
				}
				else
				{
					switch (sublayer) {
						// Each WMS layer becomes its own tree group, with one map layer and one
						// tree entry per capability sub-layer. Those entries are added directly
						// while mapLayer stays null, so they are not appended twice at the end of
						// the loop.
						case WMSMapLayer wmsLayer: ;
							QGisLayerTreeGroup wmsTreeGroup = SetLayerTreeGroupLayer(null, wmsLayer);
							List<QGisLayerTreeGroupLayerTreeLayer> groupTreeGroupLayers = new List<QGisLayerTreeGroupLayerTreeLayer>();
							foreach (var cap in wmsLayer.WmsSource.WmsCapabilities.Layer.Layers) {
								QGisProjectLayersMapLayer wmsMapLayer = SetMapLayer(cap, wmsLayer);
								QGisLayerTreeGroupLayerTreeLayer wmsTreeGroupLayer = SetLayerTreeLayer(cap, wmsLayer, wmsMapLayer.id);
								mapLayers.Add(wmsMapLayer);
								groupTreeGroupLayers.Add(wmsTreeGroupLayer);
							}
							wmsTreeGroup.Layers.AddRange(groupTreeGroupLayers);
							subLayerTreeGroup.Layers.Add(wmsTreeGroup);

							break;
						case LabelsLayer labelsLayer:
							mapLayer = SetMapLayer(labelsLayer, dataContext);
							treeLayer = SetLayerTreeLayer(labelsLayer, mapLayer.id);
							if (treeLayer != null) {
								subLayerTreeGroup.Layers.Add(treeLayer);
							}

							break;
						case GroupLayer lyr: {
							// A QLR group whose file exists is re-read and its content inserted as
							// a whole instead of being recursed. Each of its groups is tagged with
							// the QLR path, and each map layer whose name matches a live
							// data-source layer takes that layer's current datasource. Afterwards
							// the paths are rewritten relative to the project folder.
							if(lyr.IsQlrGroupLayer && File.Exists(lyr.QlrFileName)) {
								var qlr = QGisImport.LoadQlrFile(lyr.QlrFileName);
								foreach (var treeGroup in qlr.LayerTreeGroup.Layers.OfType<QGisLayerTreeGroup>()) {
									treeGroup.groupLayer = lyr.QlrFileName;
									treeGroup.CopyProperties(qlr.MapLayers, lyr);
								}

								subLayerTreeGroup.Layers.AddRange(qlr.LayerTreeGroup.Layers);
								var qlrFolder = Path.GetDirectoryName(mapFileName);
								foreach (var dataSourceLayer in lyr.Layer.OfType<IDataSourceLayer>()) {
									var qlrMapLayer = qlr.MapLayers.FirstOrDefault(l => l.layername == dataSourceLayer.Name);
									if (qlrMapLayer != null)
										qlrMapLayer.datasource = dataSourceLayer.GetDataSource();
								}
								UpdateQgsRelativePath(qlrFolder, lyr, qlr.MapLayers);
								mapLayers.AddRange(qlr.MapLayers);
							}
							else
							{
								var groupTreeGroup = SetLayerTreeGroupLayer(lyr);
								SaveToQGisLayer(lyr, dataContext, mapLayers, groupTreeGroup, ref isFirst, exportIntrasisLayersToGdb, isGisViewExport, mapFileName);
								subLayerTreeGroup.Layers.Add(groupTreeGroup);
							}
							break;
						}
					}
				}
			}
			// mapLayer is reset at the top of every iteration, so only this sublayer's entry is
			// appended here.
			if (mapLayer != null)
				mapLayers.Add(mapLayer);
			isFirst = false;
		}
	}

	/// <summary>
	/// Rewrites the GeoPackage datasources of QLR map layers as paths relative to the project
	/// folder, and leaves any other datasource untouched. A datasource is split on '|' into a file
	/// part and a layer selector. dict caches the rewritten path by the original file part, so
	/// layers that share a file get the same path. gpkgFileMap caches it by file name, which
	/// supplies a path for layers that have no live data source. The rewritten path is also copied
	/// into the matching GISLayer's source path.
	/// </summary>
	public void UpdateQgsRelativePath(string qgsFolder, IGroupLayer qlrGroupLayer, QGisProjectLayersMapLayer[] mapLayers) {
		// get QLRs directory
		var directoryInfo = new FileInfo(qlrGroupLayer.QlrFileName).Directory;
		if (directoryInfo == null)
			return;

		var gpkgFileMap = new SortedList<string, string>();
		// The trailing backslash makes the Uri treat the folder as a directory, so relative paths
		// are computed from inside it rather than from its parent.
		var qgsRelPath = new Uri(qgsFolder.WithEnding("\\"));
		var dict = new SortedList<string, string>();
		foreach (var projLayer in mapLayers) {
			if (!projLayer.datasource.Contains(".gpkg")) continue;
			var mapLayerId = QGisUtils.GetGuidFromId(projLayer.id);
			var gisLayer = GisViewContent.Layers.FirstOrDefault(lyr => lyr.UniqueId == mapLayerId);
			var gpkgFileName = Path.GetFileName(QGisUtils.GetGpkgFilePath(projLayer.datasource));
			string newQgsRelativePath = null;
			var datasourceArray = projLayer.datasource.Split('|');
			if (!dict.ContainsKey(datasourceArray[0]))
			{
				var originalTreeId = datasourceArray[0];
				var datasource = qlrGroupLayer.GetDataSourceLayer(mapLayerId)?.GetDataSource();
				if (datasource == null) {
					if (gpkgFileName != null) {
						if (gpkgFileMap.TryGetValue(gpkgFileName, out string qgsRel)) {
							datasource = qgsRel+"|"+datasourceArray[1];
							datasourceArray = datasource.Split('|');
						}
					}
				}
				if (datasource != null) {
					
					var pathMapFileAbsolute = QGisUtils.MakeFullFilePath(Uri.UnescapeDataString(qgsRelPath.AbsolutePath),
						QGisUtils.GetGpkgFilePath(datasource));
					var pathLayerFolder = QGisUtils.MakeFullFilePath(directoryInfo.FullName,
						QGisUtils.GetGpkgFilePath(projLayer.datasource));

					// A GeoPackage found next to the QLR file is preferred; otherwise the path is
					// resolved against the project folder.
					var gpkgPathToCheck = Path.Exists(pathLayerFolder)
						? pathLayerFolder
						: pathMapFileAbsolute;

					newQgsRelativePath = QGisUtils.MakeRelativeFilePath(qgsRelPath, gpkgPathToCheck);
					if(newQgsRelativePath != null)
						dict.Add(originalTreeId, newQgsRelativePath);
				}
			}
			else {
				newQgsRelativePath = dict[datasourceArray[0]];
			}
			
			string newDataSource = null;
			if (newQgsRelativePath != null) {
				if(newQgsRelativePath.Contains("Temp/Temp"))
					Kernel32.DebugLog(newQgsRelativePath);
				// A relative path that does not climb upwards gets a "./" prefix. For example,
				// "data/a.gpkg" with selector "layername=x" becomes "./data/a.gpkg|layername=x",
				// while "../a.gpkg" and rooted paths are kept as they are.
				var startValues = (Path.IsPathRooted(newQgsRelativePath) == false) && (!newQgsRelativePath.StartsWith("..")) ? "./" : "";
				var lastValues = datasourceArray.Length > 1 ? "|" + datasourceArray[1] : "";
				newDataSource = startValues + newQgsRelativePath + lastValues;
				
				projLayer.datasource = newDataSource;
				gpkgFileMap.TryAdd(gpkgFileName, newQgsRelativePath);
			}
			
			if (gisLayer?.GISTable?.Source == null || newDataSource == null) continue;
			
			gisLayer.GISTable.Source.Path = newDataSource;
		}
	}
	
	/// <summary>
	/// The shapefile is added to the underlying map while holding a lock on MapControl, and the
	/// returned handle is wrapped as an Intrasis FeatureLayer. A GISLayer is created and registered
	/// only when addDataInfo is given.
	/// </summary>
	private FeatureLayer AddExternalLayer(MapWinGIS.IShapefile shapefile, AddDataInfo addDataInfo, ISymbol symbol)
	{
		shapefile.CollisionMode = MapWinGIS.tkCollisionMode.AllowCollisions;
		int shapeIndex;
		lock (MapControl)
		{
			shapeIndex = MapControl.Map.AddLayer(shapefile, true);
		}
        var geoObjectType = shapefile.ShapefileType.ToGeoObjectType();
		var featureLayer = new FeatureLayer(MapControl, shapeIndex, InternalLayerType.Intrasis, symbol, geoObjectType); 
		featureLayer.Validate();
		
		var dataContext = MapControl.DataContext as GISViewMapViewModel;
		if (addDataInfo != null)
		{
			var gisLayer = new GISLayer(DynamicFactory.Instance, GisLayerType.IntrasisGisLayer, null, featureLayer, new GisSource(addDataInfo.FileName, dataContext.DbSession), dataContext.DbSession, MapControl);
			GisViewContent.Layers.Add(gisLayer);
		}
		return featureLayer;
	}

	/// <summary>
	/// These overloads only create a QGisProjectLayersMapLayer and let it fill itself from the
	/// given layer.
	/// </summary>
	private static QGisProjectLayersMapLayer SetMapLayer(IRasterLayer rasterLayer)
	{
		var qgsLayer = new QGisProjectLayersMapLayer();
		qgsLayer.SetMapLayer(rasterLayer);
		return qgsLayer;
	}

	private static QGisProjectLayersMapLayer SetMapLayer(WMSMapLayer wmsLayer)
	{
		var qgsLayer = new QGisProjectLayersMapLayer();
		qgsLayer.SetMapLayer(wmsLayer);
		return qgsLayer;
	}

	private static QGisProjectLayersMapLayer SetMapLayer(WmsCapLayer wmsCapLayer, WMSMapLayer wmsLayer)
	{
		var qgsLayer = new QGisProjectLayersMapLayer();
		qgsLayer.SetMapLayer(wmsCapLayer, wmsLayer);
		return qgsLayer;
	}

	/// <summary>
	/// Exports the feature layer's shapefile to a GeoPackage and returns the file path and the
	/// cleaned layer name. Any exception returns false, and by then path may already be set. The
	/// file name comes from filename for a GIS view export, otherwise from the project's IPF path,
	/// and otherwise from filename combined with the view name.
	/// </summary>
	private bool LayerToGpkg(out string path, bool isFirst, IFeatureLayer featureLayer, GISLayer gisLayer,
		GISViewMapViewModel dataContext, out string dataSourceName, bool useAlias = true, bool isGisViewExport = false, string filename = null)
	{
		path = null;
		dataSourceName = null;
		try
		{
			if ((isGisViewExport) && (!String.IsNullOrEmpty(filename))) {
				path = QGisUtils.BuildFilenameForGpkg(filename, "gpkg");
			}
			else if (!String.IsNullOrWhiteSpace(dataContext.GisViewContent.ZentafenProject.IpfFilePath)) {
				path = QGisUtils.BuildFilenameFromIpfFile(dataContext.GisViewContent.ZentafenProject.IpfFilePath, "gpkg",
					dataContext.GisViewContent.Name, isGisViewExport);
			}
			else {
				path = QGisUtils.BuildFilenameForGpkg(filename, "gpkg", dataContext.GisViewContent.Name);
			}

			// The first export deletes an existing file so it starts fresh. A sharing violation is
			// retried after waits of 300, 600 and 900 ms. A failure on the fourth attempt is not
			// caught by the filter, so it reaches the outer catch and the method returns false.
			if (isFirst && File.Exists(path))
			{
				const int maxAttempts = 4;
				for (var attempt = 0; attempt < maxAttempts; attempt++) {
					try {
						File.Delete(path);
						break;
					}
					catch (IOException ex) when (unchecked((uint)ex.HResult) == 0x80070020 && attempt < maxAttempts - 1) {
						// 0x80070020 = ERROR_SHARING_VIOLATION - the file is still held
						// open; force a GC to release reachable handles and retry.
						Kernel32.DebugLog($"File.Delete(\"{path}\") failed, retrying ({attempt + 1}/{maxAttempts})...");
						if (attempt == 0)
							GC.Collect(2, GCCollectionMode.Aggressive);
						else
							GC.Collect();
						var sleepTime = 300 * (attempt + 1);
						TaskUtils.WaitWithPumping(Task.Factory.StartNew(() => {
							Thread.Sleep(sleepTime);
						}));
					}
				}
			}
			else if (!isFirst && !File.Exists(path))
				isFirst = true;

			var fts = new FreeTextSource(gisLayer.GISTable);
			DbManager dbManager = new DbManager(dataContext.DbSession.Connection);
			
			dataSourceName = featureLayer.Name.CleanName(true);
			var boolList = featureLayer.GetBooleanColumns();
			// Without a MapControl the EPSG code passed to the export is -1.
			MapUtils.ExportShapefileToGpkg(featureLayer.Shapefile, fts, false, dataSourceName, false, path,
				dbManager, MapControl?.Projection.GetEpsgCode() ?? -1, boolList, useAlias);

			dbManager.ReleaseConnection();
			return true;
		}
		catch (Exception ex)
		{
			Kernel32.DebugLog(ex.ToString());
			return false;
		}
	}
}
