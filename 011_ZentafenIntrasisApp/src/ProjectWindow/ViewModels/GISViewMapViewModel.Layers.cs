using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Components.Map.ViewModels;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Map;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.QGis;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using GeometryType = Zentafen.Db.Common.Entities.GeometryType;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// The layer additions the Add switch and the QLR repair call, and the visibility tracking of
    /// the layers this view adds.
    /// </summary>
    public partial class GISViewMapViewModel : DocumentViewModel, IMapViewModel
    {
        /// <summary>
        /// A visibility change of the layer is reported to the GIS view content (so the view is
        /// saved with it). Each layer is tracked once.
        /// </summary>
        public void TrackVisibilityChanged(ILayer layer)
        {
            if (layer == null) return;
            var key = new ComparableLayer(layer);
            // ComparableLayer only tells equal from unequal, so the keys are searched one by one.
            if (_slVisibilityChangedDelegates.Keys.Any(k => k.CompareTo(key) == 0)) return;

            VisibilityChangedDelegate handler = visible => GisViewContent.SignalLayerChanged(layer, new LayerChangedEventArg(visible));
            _slVisibilityChangedDelegates.Add(key, handler);
            layer.VisibilityChanged += handler;
        }

        /// <summary>When georeferencing is switched off the map is drawn again with the raster where it was left.</summary>
        private void GeoReferenceViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GeoReferenceViewModel.IsActiveProperty && !GeoReferenceViewModel.IsActive)
                _mapControl?.Refresh();
        }

        /// <summary>The shared raster group of a class, made on first use (newRasterGroup tells).</summary>
        private IGroupLayer SetupClassRasterGroupLayer(IClassDef classDef, out bool newRasterGroup)
        {
            newRasterGroup = !_slClassRasterGroupLayers.TryGetValue(classDef.MetaId, out var groupLayer);
            if (newRasterGroup)
            {
                groupLayer = new GroupLayer("RasterGroupLayer_ClassId" + classDef.MetaId) { Tag = "RasterGroup", Visible = true };
                _slClassRasterGroupLayers.Add(classDef.MetaId, groupLayer);
            }
            return groupLayer;
        }

        /// <summary>
        /// One layer per geometry type of the subclass, symbolised as the class, in a group named
        /// after the subclass (or groupName); objectIds limits it to those objects.
        /// </summary>
        private void AddSubClassAsLayer(GisDb gisDb, IDbSession dbSession, ISubClassDef subClassDef,
            SelectionLinkObject selectionLinkObject = null, string groupName = null, HashSet<int> objectIds = null)
        {
            try
            {
                bool thisDb = dbSession == null;
                gisDb ??= _gisDb;
                dbSession ??= _dbSession;
                var classDef = subClassDef.Class;

                if (!gisDb.SubClassGeometries.TryGetValue(subClassDef.MetaId, out var geometryTypes) && !gisDb.RasterSubClasses.Contains(subClassDef.MetaId))
                {
                    DialogService.Instance.ShowMessageBox(this, string.Format(Strings.ThereIsNoGeoObjectsForClass_0_ToAddTo_a_GISView, subClassDef.Name),
                        Strings.Intrasis, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    return;
                }

                var newFolder = FixDatabaseLayersGroup(thisDb ? null : dbSession);
                groupName ??= string.Format(Strings.Subclass_0, subClassDef.Name);
                var subFolder = new GroupLayer(false) { Name = groupName, Expanded = true };
                newFolder.Add(subFolder);
                TrackVisibilityChanged(subFolder);

                var dbaSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
                foreach (var geomType in (geometryTypes ?? new List<GeometryType>()).OrderBy(g => g, Comparer<GeometryType>.Create(GeometryTypeExtensions.CompareReverse)))
                {
                    var layerDef = new LayerDef(dbSession.IdfFile.FileName, groupName, classDef.MetaId, subClassDef.MetaId)
                    {
                        AsOtherDbLayer = !thisDb,
                        GeometryType = geomType,
                        GeoObjectType = geomType.ToGeoObjectType(),
                        SpecialLayerQuery = SpecialLayerQuery.LayerDefBased
                    };
                    if (objectIds != null && objectIds.Count > 0)
                    {
                        layerDef.FilterById = objectIds.ToList();
                        layerDef.FilterByIdIsPublicId = false;
                    }

                    var gisSource = new GisSource(layerDef, dbaSession) { AsOtherDb = !thisDb };
                    var layerSource = IntrasisLayerSource.CreateIntrasisLayerSource(dbaSession, layerDef,
                        _ipfFileName ?? dbaSession.IdfFile.FileName, gisDb.Srid, geomType);
                    var symbolIds = gisDb.GetSymbolsForSubClasses(new List<int> { subClassDef.MetaId }, geomType);
                    var symbol = SymbolsUtils.MakeUniqueValueSymbol(new List<IClassDef> { classDef }, symbolIds, geomType);
                    var mapLayer = layerSource.AsMapLayer(_mapControl, symbol, out string mapFileName, gisDb.ListAttributes(classDef.MetaId));

                    var table = new ZentafenGISLayerTable(DynamicFactory.Instance, dbaSession, gisSource, _mapControl, mapFileName, mapLayer);
                    var gisLayer = new GISLayer(GisLayerType.IntrasisGisLayer, table, mapLayer, gisSource, dbaSession, _mapControl);
                    GisViewContent.Layers.Add(gisLayer);
                    layerSource.Initialize(gisLayer);
                    SetCoordinateSystem(mapLayer);
                    gisLayer.SetLayer(DynamicFactory.Instance, dbaSession, gisSource.WspManager, _mapControl, mapLayer, false);

                    subFolder.InsertLayerInGroup(mapLayer, false, GetNewLayersPosition(classDef, geomType));
                    TrackVisibilityChanged(mapLayer);
                    selectionLinkObject?.ConnectGisLayer(gisLayer);
                }

                // The rasters of the subclass's objects (saved in the site's Temp folder) go last in the group.
                var rasterIds = dbSession.DbFacade.ListGeoObjectIdsWithRaster(classDef.MetaId, subClassDef.MetaId, objectIds, out string _);
                if (rasterIds.Count == 0) return;
                var rasterGroup = new GroupLayer(false) { Name = groupName + " " + Strings.Raster, Tag = "RasterGroup", Visible = true };
                subFolder.InsertLayerInGroup(rasterGroup, false, subFolder.Count);
                TrackVisibilityChanged(rasterGroup);
                foreach (var rId in rasterIds)
                {
                    var rasterFile = GeoTiff.MakeFileName(Path.Combine(_dbSession.IdfFile.SitePath, "Temp"), rId.PublicId, rId.GeoObjectId);
                    var rasterLayer = File.Exists(rasterFile) ? _mapControl.CreateLayerFromRasterfile(rasterFile, true, null, false) : null;
                    if (rasterLayer == null) continue;

                    var layerDef = new LayerDef(dbSession.IdfFile.FileName, groupName, classDef.MetaId, subClassDef.MetaId)
                    {
                        GeoObjectType = GeoObjectType.Raster,
                        AsOtherDbLayer = !thisDb
                    };
                    var gisLayer = new GISLayer(GisLayerType.IntrasisGisRasterLayer, layerDef, rasterLayer, new GisSource(layerDef), dbaSession, _mapControl)
                    {
                        DisplayInLegend = false
                    };
                    GisViewContent.Layers.Add(gisLayer);
                    rasterGroup.Add(rasterLayer);
                    TrackVisibilityChanged(rasterLayer);
                }
            }
            catch (System.Exception exc)
            {
                Kernel32.DebugLog(exc.ToString());
            }
        }

        /// <summary>A subclass group node adds the subclass; the node of objects in no group adds its objects.</summary>
        private void AddGroupNode(ObjectTreeItemViewModel groupNode, SelectionLinkObject selectionLinkObject)
        {
            var subClassDef = groupNode.GetSourceSubClass();
            if (subClassDef != null)
                AddSubClassAsLayer(null, null, subClassDef, selectionLinkObject);
            else
                AddObjectsFromNode(groupNode, groupNode.Name, selectionLinkObject);
        }

        /// <summary>The objects under the node, one set of class layers per class, in a group of that name.</summary>
        private void AddObjectsFromNode(ObjectTreeItemViewModel node, string groupName, SelectionLinkObject selectionLinkObject)
        {
            var objects = node.GetAllChildren()
                .Where(n => n.NodeType == TreeItemNodeType.ObjectNode)
                .Select(n => n.GetSourceObject())
                .Where(o => o != null);
            foreach (var byClass in objects.GroupBy(o => o.Class.MetaId))
            {
                var oids = byClass.Select(o => o.ObjectId).ToHashSet();
                AddClassAsLayer(null, null, byClass.First().Class, null, groupName, groupName, oids, selectionLinkObject);
            }
        }

        /// <summary>A .qlr file becomes a group layer of its layers, under the given group or the external layers.</summary>
        private void AddQlrFile(string fileName, AddDataInfo addDataInfo)
        {
            var qlr = QGisImport.LoadQlrFile(fileName);
            var groupLayer = new GroupLayer(Path.GetFileNameWithoutExtension(fileName), false, false, fileName);
            LoadQlrFileGroupLayer(qlr, fileName, groupLayer, addDataInfo?.GroupLayer ?? _externalLayersGroup);
        }

        /// <summary>Adds the group to its parent (or to the map) and loads the layers of the .qlr into it.</summary>
        private void LoadQlrFileGroupLayer(Qlr qlr, string qlrFileName, IGroupLayer groupLayer, IGroupLayer parent)
        {
            _ignoreLayerReorder = true;
            if (parent != null)
                parent.Add(groupLayer);
            else
                _mapControl.AddLayer(groupLayer);
            _ignoreLayerReorder = false;
            TrackVisibilityChanged(groupLayer);

            LoadLayers(qlr.LayerTreeGroup, qlr.MapLayers, qlrFileName, groupLayer, GisViewContent.Layers,
                qlr.LayerTreeGroup.Layers?.Count ?? 0, 0);
        }

        /// <summary>A group layer not yet on the map is added to the given group, or to the map.</summary>
        private void AddGroupLayer(IGroupLayer groupLayer, AddDataInfo addDataInfo)
        {
            if (_mapControl.GetLayer(groupLayer.Name) is IGroupLayer) return;
            _ignoreLayerReorder = true;
            if (addDataInfo?.GroupLayer != null && addDataInfo.GroupLayer != groupLayer)
                addDataInfo.GroupLayer.Add(groupLayer);
            else
                _mapControl.AddLayer(groupLayer);
            _ignoreLayerReorder = false;
            TrackVisibilityChanged(groupLayer);
        }
    }
}
