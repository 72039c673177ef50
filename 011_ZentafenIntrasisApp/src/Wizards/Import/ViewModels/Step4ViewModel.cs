/*
 * Runs the wizard step where imported objects are reviewed and edited before they are stored. For
 * map and DXF imports the view is a map document, for shapefile imports it is an attribute table,
 * and in every case there is a table of contents. The constructor builds these sub view models
 * from the import data. Once the view supplies a map control, SetMapControl creates one target
 * layer per geometry kind, lists them in the table of contents, draws the imported objects and
 * rasters, adds the site background layers and grey read-only layers of objects already in the
 * database, and then zooms to the imported extent. ClearMap tears this down so that a later
 * SetMapControl builds it again, and tree selections are passed to the map through
 * PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zentafen.Db.Common.Entities;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Import.FileImport;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.EditView;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.Map;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Components;
using Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;
using NetTopologySuite.Geometries;
using AttributesDictionary = System.Collections.Generic.Dictionary<string, object>;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    /// <summary>
    /// Implements the map and edit-view contracts so that the shared edit-view components (table of
    /// contents, map, table) can call back into this step.
    /// </summary>
    public class Step4ViewModel : WizardStepBaseViewModel, IMapViewModel, IEditViewMapDocumentViewModel
    {
        private readonly SessionBase _dbSession;
        private readonly ImportData _importData;
        private readonly ImportWizardViewModel _baseVm;
        private readonly ImportEditViewTocViewModel _editViewTocViewModel;
        private readonly ImportEditViewMapDocumentViewModel _importEditViewMapDocumentViewModel;
        private readonly ImportEditViewSceneViewModel _editViewSceneViewModel;
        /// <summary>
        /// Stays null until SetMapControl is called with a map document present, so RefreshMap and
        /// LoadBackgroundLayer rely on that call having happened.
        /// </summary>
        private WpfMapControl _mapControl;
        /// <summary>
        /// Target layers keyed by geometry kind; null before the first SetMapControl and again
        /// after ClearMap, which is how SetMapControl knows to rebuild them.
        /// </summary>
        private SortedList<GeoObjectType, ILayer> _slGeomTypeLayers;
        private DocumentViewModel _activeContentViewModel;
        private readonly GisDb _gisDb;
        /// <summary>
        /// Group holding the grey layers of objects already in the database; once set,
        /// LoadExistingGeoObjects reloads its layers instead of building them again.
        /// </summary>
        private IGroupLayer _existingObjectsLayer;
        /// <summary>
        /// Despite its name, holds the combined extent of the imported objects and rasters computed
        /// in AddObjects; background layers do not contribute to it.
        /// </summary>
        private Extents BackGroundExtents { get; set; }

        public Step4ViewModel(SessionBase dbSession, ImportData importData, ImportWizardViewModel baseVm, ICommand browseCommand, ICommand addToSelectionCommand)
            : base(Strings.EditImportObjects, Strings.TheImportedObjectsMightContainErrors)
        {
            _dbSession = dbSession;
            _importData = importData;
            _baseVm = baseVm;

            ShowInFullWidth = true;
            CloseCommand = null;
            IsComplete = true;

            if (HasMap)
            {
                // The window takes 80% of the primary screen height and 60% of its width, capped
                // by the constants; for example a 1920×1080 screen gives 864 by 1152.
                OverridingWindowHeight = Math.Min((int) (SystemParameters.PrimaryScreenHeight*0.8), 800000);
                OverridingWindowWidth = Math.Min((int) (SystemParameters.PrimaryScreenWidth*0.6), 1024000);

                CanResize = true;

                // Created only for map and DXF imports, so EditViewMapViewModel is null for other
                // import types and every member that goes through it needs HasMap to be true.
                _importEditViewMapDocumentViewModel = new ImportEditViewMapDocumentViewModel(dbSession, importData.ImportFileObject.DisplayName(), this, CloseCommand, browseCommand, addToSelectionCommand);
            }

            _editViewTocViewModel = new ImportEditViewTocViewModel(dbSession, this, _importData);
            // Tree selections made in the table of contents reach the map only through this
            // subscription.
            _editViewTocViewModel.PropertyChanged += EditViewTocViewModelOnPropertyChanged;

            if (Use3D)
            {
                _editViewSceneViewModel = new ImportEditViewSceneViewModel(dbSession, this, CloseCommand, browseCommand, addToSelectionCommand);
                _editViewSceneViewModel.PropertyChanged += EditViewSceneViewModel_PropertyChanged;
            }

            // The check short-circuits, so ImportFiles needs at least one entry only when the type
            // is not Shape. If the type is Shape but the first file is not a ShpImportFile, the
            // cast yields null and the table view model gets a null file.
            if (importData.ImportFileType == ImportFileType.Shape
                || importData.ImportFiles[0].GetType() == typeof (ShpImportFile))
            {
                var importFile = importData.ImportFiles[0] as ShpImportFile;

                ImportEditViewTableViewModel = new ImportEditViewTableViewModel(importFile, CloseCommand);
            }

            // The GisDb supplies the SRID used for the map projection and the geometry classes
            // used to build the existing-object layers.
            var connectionString = _dbSession.IdfFile.BuildConnectionString();
            _gisDb = GisDb.GetGisDbForConnectionString(connectionString);
        }

        /// <summary>
        /// Name passed to OnPropertyChanged, so listeners can compare e.PropertyName against it.
        /// </summary>
        public static string ActiveContentViewModelProperty
        {
            get { return "ActiveContentViewModel"; }
        }

        #region IEditViewMapDocumentViewModel

        /// <summary>
        /// Builds a new list on each read, in the order map, table, scene, leaving out the
        /// documents that were not created for this import.
        /// </summary>
        public IEnumerable<DocumentViewModel> Documents
        {
            get
            {
                var docs = new List<DocumentViewModel>();

                if (_importEditViewMapDocumentViewModel != null)
                {
                    docs.Add(_importEditViewMapDocumentViewModel);
                }

                if (ImportEditViewTableViewModel != null)
                {
                    docs.Add(ImportEditViewTableViewModel);
                }

                if (_editViewSceneViewModel != null)
                {
                    docs.Add(_editViewSceneViewModel);
                }

                return docs;
            }
        }

        public DocumentViewModel ActiveContentViewModel
        {
            get { return _activeContentViewModel; }
            set
            {
                // Setting the same document again does nothing, so a document is not activated
                // twice.
                if (_activeContentViewModel == value)
                {
                    return;
                }

                // The old document is deactivated before the new one is activated, so there is
                // never more than one active document.
                if (_activeContentViewModel != null)
                    _activeContentViewModel.Deactivate();

                _activeContentViewModel = value;

                if (_activeContentViewModel != null)
                    _activeContentViewModel.Activate();

                OnPropertyChanged(ActiveContentViewModelProperty);

                // Makes WPF ask every command's CanExecute again, because command availability
                // depends on which document is active.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        #endregion

        public bool HasMap
        {
            get
            {
                // Only map and DXF imports get a map document; every other file type falls to
                // false.
                switch (_importData.ImportFileType)
                {
                    case ImportFileType.Map:
                    case ImportFileType.Dxf:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool Use3D
        {
            get
            {
                return false;
            }
        }

        private void EditViewSceneViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void EditViewTocViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored; without a map there is no map selection to
            // update.
            if (e.PropertyName == ImportEditViewTocViewModel.SelectedTreeItemProperty)
            {
                if (EditViewMapViewModel != null)
                {
                    EditViewMapViewModel.SelectedObjectTreeItem = _editViewTocViewModel.SelectedTreeItem;
                }
            }
        }

        public void AddToToc(ILayer layer, GeoObjectType geometryType, SortedList<int, EditObjectTreeItemViewModel> slTreeNodeItems)
        {
            if (_editViewTocViewModel != null)
                _editViewTocViewModel.AddToToc(layer, geometryType, slTreeNodeItems);
        }

        public void SetMapControl(WpfMapControl mapControl)
        {
            // Without a map document there is nothing to draw into, so the control is not even
            // stored.
            if (_importEditViewMapDocumentViewModel == null) return;
            
            _mapControl = mapControl;

            _editViewTocViewModel.SetMapControl(mapControl);

            if (_gisDb != null)
            {
                var projection = MapUtils.GetGeoProjection(_gisDb.Srid);
                // A projection already on the control is kept; the database SRID is only applied
                // to a control that has none or an empty one.
                if (_mapControl.GeoProjection == null || _mapControl.GeoProjection.IsEmpty)
                {
                    _mapControl.GeoProjection = projection;
                }
            }

            // Called before any target layer is created, so the rounding factor is in place when
            // objects are added.
            EditViewMapViewModel.InitiateRoundFactor(_mapControl);

            var slLayerTypesToAdd = new List<GeoObjectType>();

            // Layers are created only when none exist yet. On later calls slLayerTypesToAdd stays
            // empty, so the table of contents does not get duplicate entries.
            if (_slGeomTypeLayers == null)
            {
                _slGeomTypeLayers = new SortedList<GeoObjectType, ILayer>();

                ILayer layer = null;

                // Each geometry kind is mapped to the OGC type of its shapefile: Polygon and
                // MultiPolygon keep their own types, Polyline uses MultiLineString, Point uses
                // MultiPoint, and Symbol uses single Point.
                layer = EditViewMapViewModel.CreateGeometryFeatureLayer(OgcGeometryType.Polygon, GeoObjectType.Polygon, true);
                _slGeomTypeLayers.Add(GeoObjectType.Polygon, layer);

                layer = EditViewMapViewModel.CreateGeometryFeatureLayer(OgcGeometryType.MultiPolygon, GeoObjectType.MultiPolygon, true);
                _slGeomTypeLayers.Add(GeoObjectType.MultiPolygon, layer);

                layer = EditViewMapViewModel.CreateGeometryFeatureLayer(OgcGeometryType.MultiLineString, GeoObjectType.Polyline, true);
                _slGeomTypeLayers.Add(GeoObjectType.Polyline, layer);

                layer = EditViewMapViewModel.CreateGeometryFeatureLayer(OgcGeometryType.MultiPoint, GeoObjectType.Point, true);
                _slGeomTypeLayers.Add(GeoObjectType.Point, layer);

                layer = EditViewMapViewModel.CreateGeometryFeatureLayer(OgcGeometryType.Point, GeoObjectType.Symbol, true);
                _slGeomTypeLayers.Add(GeoObjectType.Symbol, layer);

                // Rasters get a group layer instead of a feature layer, so the raster entry is
                // skipped when AddObjects applies category expressions.
                var imageGroupLayer = new GroupLayer(EditViewMapViewModel.TargetLayerNameRaster, false, false);
                EditViewMapViewModel.AddLayer(imageGroupLayer);
                _slGeomTypeLayers.Add(GeoObjectType.Raster, imageGroupLayer);

                // Entries are added to the table of contents in the reverse of the order in which
                // the layers were created.
                slLayerTypesToAdd.Add(GeoObjectType.Symbol);
                slLayerTypesToAdd.Add(GeoObjectType.Point);
                slLayerTypesToAdd.Add(GeoObjectType.Polyline);
                slLayerTypesToAdd.Add(GeoObjectType.MultiPolygon);
                slLayerTypesToAdd.Add(GeoObjectType.Polygon);
                slLayerTypesToAdd.Add(GeoObjectType.Raster);
            }

            foreach (var geoObjectType in slLayerTypesToAdd)
            {
                ILayer layer = _slGeomTypeLayers[geoObjectType];
                _editViewTocViewModel.AddToToc(layer, geoObjectType);
            }

            // AddObjects computes BackGroundExtents and adds the background layers; the
            // existing-object group is then appended after them at the end of the layer list.
            AddObjects();

            LoadExistingGeoObjects();

            // Zooms to the imported data only when AddObjects found something to draw.
            if (BackGroundExtents != null)
            {
                _mapControl.Extents = BackGroundExtents;
            }
        }

        public void UpdateObject(int oldId, int newId)
        {
            EditViewMapViewModel.UpdateObject(oldId, newId);
        }

        public void UpdateGeometry(int intrasisObjectId, IGeoObject geoObj)
        {
            EditViewMapViewModel.UpdateGeoObject(intrasisObjectId, geoObj);
        }

        public void DeleteGeoObjects(IList<IGeoObject> geoObjects)
        {
            foreach (var geoObj in geoObjects)
            {
                // The map feature is found by the owning object's PublicId. Only the data-access
                // entity types are marked deleted; other implementations are only removed from the
                // map.
                EditViewMapViewModel.DeleteGeoObjectInMap(geoObj.Object.PublicId);
                (geoObj as Zentafen.DataAccess.Entities.GeoObject)?.SetDirtyDeleted();
                (geoObj.Object as Zentafen.DataAccess.Entities.Object)?.SetDirtyDeleted();
            }
        }

        private void AddObjects()
        {
            var geoObjectNodes = _editViewTocViewModel.ImportObjectTreeViewModel.GeoObjectTreeNodes;
            var rasterNodes = _editViewTocViewModel.ImportObjectTreeViewModel.RasterTreeNodes;

            // With no geo objects and no rasters, neither background layers nor BackGroundExtents
            // are touched.
            if (geoObjectNodes.Count == 0 && rasterNodes.Count == 0)
            {
                return;
            }

            Extents extents = null;

            foreach (var item in geoObjectNodes)
            {
                GeoObjectType gotype = item.GeoObject.Meta.GeoObjectType;
                // A geometry that does not match its declared type goes to the Symbol layer; for
                // example, an object declared Polygon whose geometry is a Point is drawn as a
                // symbol.
                if (!gotype.MatchGeoObjectType(item.Geometry.OgcGeometryType))
                {
                    gotype = GeoObjectType.Symbol;
                }

                if (_slGeomTypeLayers.ContainsKey(gotype))
                {
                    var layer = _slGeomTypeLayers[gotype];

                    EditViewMapViewModel.AddImportGeoObject(layer, item);

                    // The first populated layer supplies the starting extent and later layers are
                    // merged into it, so the result covers every layer that received an object.
                    if (extents == null)
                    {
                        extents = layer.Extents;
                    }
                    else
                    {
                        extents.Union(layer.Extents);
                    }
                }
            }

            // After all shapes are added, each feature layer's category expressions are run again
            // so the new shapes are given their categories.
            var featureLayers = _slGeomTypeLayers.Values.OfType<IFeatureLayer>();

            foreach (var layer in featureLayers)
            {
                var sf = layer.Shapefile;
                if (sf == null)
                {
                    continue;
                }

                sf.Categories.ApplyExpressions();
            }

            if (rasterNodes.Count > 0)
            {
                Extents rasterExtents;
                // The raster layer's extent comes back through the out parameter and is merged
                // like the vector extents.
                var rasterLayer = EditViewMapViewModel.CreateRasterLayer(EditViewMapViewModel.TargetLayerNameRaster, rasterNodes, out rasterExtents);

                if (extents == null)
                {
                    extents = rasterExtents;
                }
                else
                {
                    extents.Union(rasterExtents);
                }
            }

            // LoadBackgroundLayer returns the extent of each background layer, but
            // AddBackgroundLayers does not keep them, so the zoom target stays the imported data
            // only.
            AddBackgroundLayers();

            BackGroundExtents = extents; 
        }

        public void AddToMap(IObject obj, IGeoObject geoObject)
        {
        }

        /// <summary>
        /// Load all other geo areas and adds them to map with no selection and disable interaction
        /// </summary>
        private void LoadExistingGeoObjects()
        {
            try
            {
                // On a repeat call after the map is rebuilt without ClearMap, the existing layers
                // are reloaded from the database instead of being built again.
                if (_existingObjectsLayer != null)
                {
                    UpdateExistingObjectLayers();
                    return;
                }

                // The group is created and stored before the loop, so if a layer fails partway
                // through, later calls reload the layers already built instead of retrying the
                // missing ones.
                _existingObjectsLayer = new GroupLayer(false) {Name = Strings.ExistingGeoObjects};
                // Inserted at the current layer count, that is, after everything already in the
                // map.
                EditViewMapViewModel.AddLayer(_existingObjectsLayer, EditViewMapViewModel.LayerCount);

                // The existing-object layers read through their own session, opened on the same
                // connection string and file.
                var remoteSession = DbaSession.GetDbaSession(_dbSession.ConnectionString, _dbSession.IdfFile.FileName);

                foreach (var geometryType in _gisDb.GeometryClasses.Keys)
                {
                    // One layer per geometry class known to the database, each querying every geo
                    // object of that class.
                    var layerDef = new LayerDef(_dbSession.IdfFile.FileName, Strings.All, SpecialLayerQuery.AllGeoObjectsInDb)
                    {
                        GeometryType = geometryType,
                        GeoObjectType = geometryType.ToGeoObjectType()
                    };

                    var layerSource = IntrasisLayerSource.CreateIntrasisLayerSource(remoteSession, layerDef, remoteSession.IdfFile.FileName, _gisDb.Srid, geometryType);

                    layerSource.AlterOid = false;

                    // Grey symbols and disabled selection keep existing objects visible for
                    // context but apart from the editable imported ones.
                    var layerSymbol = SymbolsUtils.MakeGreySymbol(geometryType);

                    string unused;
                    var layer = layerSource.AsMapLayer(_mapControl, layerSymbol, out unused);

                    layer.Selectable = false;

                    // Each layer is inserted at position 0, so the last geometry class iterated
                    // ends up first in the group.
                    _existingObjectsLayer.InsertLayerInGroup(layer, true, 0);

                    _editViewTocViewModel.AddExistingGeoObjectsLayer(layer);
                }
            }
            catch (Exception e)
            {
                // Errors are only logged and swallowed; the map stays usable, possibly without
                // some or all of the existing-object layers.
                Kernel32.DebugLog(e.ToString());
            }
        }

        private void UpdateExistingObjectLayers()
        {
            try
            {
                if (_existingObjectsLayer == null)
                    return;

                for (var i = 0; i < _existingObjectsLayer.Count; i++)
                {
                    var layer = _existingObjectsLayer.Layer[i];
                    var featureLayer = layer as IFeatureLayer;

                    // Only feature layers backed by the database are reloaded; other members of
                    // the group are left as they are.
                    if (featureLayer != null && layer.IsIntrasisLayer())
                    {
                        featureLayer.ReloadFromSource();
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        private void AddBackgroundLayers()
        {
            // The background definition is read from Gisdata/MapBackground.xml under the site
            // path; without that file there is no background and no error.
            string layerBgFileNameSitePath = Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata", "MapBackground.xml");
            if (!File.Exists(layerBgFileNameSitePath))
            {
                return;
            }

            var mapBackground = Zentafen.IntrasisApp.Map.MapBackground.Load(layerBgFileNameSitePath);
            // An invalid definition is skipped as a whole, not layer by layer.
            if (!mapBackground.IsValid)
            {
                return;
            }

            foreach (var bgLayer in mapBackground.Layers)
            {
                LoadBackgroundLayer(bgLayer);
            }
        }

        private Extents LoadBackgroundLayer(IBackgroundLayer bgLayer)
        {
            // Background layers can only go into a map document; without one the method returns
            // null.
            if (_importEditViewMapDocumentViewModel == null)
                return null;

            var gisDataPath = Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata");

            OgcGeometryType? geomLayerType;
            // Returns null when the layer cannot be loaded, and the layer is then left out of both
            // the map and the table of contents.
            var layer = MapUtils.LoadBackgroundLayer(_mapControl, gisDataPath, bgLayer, false, out geomLayerType);

            if (layer == null)
                return null;

            layer.Visible = bgLayer.Visible;

            var featureLayer = layer as IFeatureLayer;
            if (featureLayer != null)
            {
                featureLayer.Selectable = false;
            }

            // Appended at the current layer count, so the background layers keep the order they
            // have in the definition file.
            _importEditViewMapDocumentViewModel.ImportEditViewMapViewModel.AddLayer(layer, _importEditViewMapDocumentViewModel.ImportEditViewMapViewModel.LayerCount);

            _editViewTocViewModel.AddBackgroundLayer(bgLayer, layer, geomLayerType);

            // The caller decides whether this extent is used; AddBackgroundLayers does not use it.
            return layer.Extents;
        }

        public IShapeEditor ShapeEditor
        {
            get { return _mapControl?.Map?.ShapeEditor; }
        }

        public ImportEditViewTocViewModel ImportEditViewTocViewModel
        {
            get { return _editViewTocViewModel; }
        }

        public IEditViewTocViewModel EditViewTocViewModel
        {
            get { return _editViewTocViewModel; }
        }

        public ICommand CloseCommand { get; }

        public ImportEditViewTableViewModel ImportEditViewTableViewModel { get; }

        public EditViewMapViewModel EditViewMapViewModel
        {
            get
            {
                // Null whenever the import type has no map, as every member that calls through
                // this property depends on.
                return _importEditViewMapDocumentViewModel?.ImportEditViewMapViewModel;
            }
        }

        public void ClearMap()
        {
            if (!HasMap)
                return;

            // Nothing to tear down if SetMapControl never built the target layers or the map was
            // already cleared.
            if(_slGeomTypeLayers == null)
                return;

            try
            {
                // Resetting both fields makes the next SetMapControl create the target layers
                // again, add them to the table of contents, and build the existing-object layers
                // from scratch.
                _slGeomTypeLayers.Clear();
                _slGeomTypeLayers = null;
                _existingObjectsLayer = null;

                // Layers, the shape editor and the map view model are cleared before events are
                // unregistered and the control is disposed; after this the same control is not
                // used again.
                _mapControl.ClearLayers();

                ShapeEditor?.Clear();

                EditViewMapViewModel.EmptyMap();

                EditViewMapViewModel.UnregisterEvents();
                EditViewMapViewModel.MapControl.DisposeAndCleanUp();
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
                // Unlike the load methods, failures here are logged and then rethrown to the
                // caller.
                throw;
            }
        }

        public EditObjectTreeItemViewModel SelectedObjectTreeItem
        {
            get
            {
                if (_editViewTocViewModel == null)
                {
                    return null;
                }
                return _editViewTocViewModel.ImportObjectTreeViewModel.SelectedTreeItem;
            }
        }

        public void AddGeoObjects(EditObjectTreeItemViewModel parent, IList<EditObjectTreeItemViewModel> children)
        {
            if (children.Count == 0)
            { 
                return;
            }

            // Unlike AddObjects there is no fallback to the Symbol layer: children whose declared
            // type has no target layer are not drawn. This needs _slGeomTypeLayers to exist, so it
            // must run between SetMapControl and ClearMap.
            foreach (var item in children)
            {
                var gotype = item.GeoObject.Meta.GeoObjectType;
                
                if (_slGeomTypeLayers.ContainsKey(gotype))
                {
                    var layer = _slGeomTypeLayers[gotype];

                    EditViewMapViewModel.AddImportGeoObject(layer, item);
                }
            }
        }

        public void DeleteGeoObject(int geoObjectPublicId)
        {
            // An unknown public id leaves the tree unchanged.
            var geoItem = _editViewTocViewModel.FindGeoObjectNode(geoObjectPublicId);
            if (geoItem != null)
            {
                _editViewTocViewModel.DeleteGeoObject(geoItem);
            }
        }

        public bool SaveObjects(bool startNewSession)
        {
            return false;
        }

        public void UpdateGeoObjectGeometry(int geoObjectPublicId, IShape shape)
        {
            _editViewTocViewModel.UpdateGeoObjectGeometry(geoObjectPublicId, shape);
        }

        public void UpdateGeoObject(int geoObjectPublicId, IObject newObject, int symbolId)
        {
            return;
        }

        public void UpdateMissingObjObjectIdOnGeoObjects(int geoObjectPublicId, IObject newObject)
        {
            return;
        }

        public void DeleteAllGeoObjects()
        {
            return;
        }

        public EditObjectTreeItemViewModel FindObjectNode(int? objectId, int? publicId = null)
        {
            return _editViewTocViewModel.FindObjectNode(objectId, publicId);
        }

        public EditObjectTreeItemViewModel FindGeoObjectNode(int objectId)
        {
            return _editViewTocViewModel.FindGeoObjectNode(objectId);
        }

        public void AddObjectNode(IObject obj) { }

        public void AddHistoricGeoObjectsForObject(IObject obj) { }

        public void AddNewGeoObject(int publicId, IGeoObject geoObject, NetTopologySuite.Geometries.Geometry geometry)
        {
            _editViewTocViewModel.AddNewGeoObject(publicId, geoObject, geometry);
        }

        public List<EditObjectTreeItemViewModel> GetTargetItems()
        {
            return null;
        }

        public SortedList<GeoObjectType, ILayer> GetTargetLayers()
        {
            // Returns the live list itself, so callers see later changes, and null before
            // SetMapControl or after ClearMap.
            return _slGeomTypeLayers;
        }

        public void GeoObjectChanged(int geoObjectId)
        {
        }

        public void NewGeoObject(IGeoObject geoObject)
        {
        }

        public void SetEditViewSceneViewModel(EditViewSceneViewModel editViewSceneViewModel)
        {
        }

        public BaseViewModel GetDialogBaseVm()
        {
            return _baseVm;
        }

        public List<int> GetFilterGeoObjectIds()
        {
            return new List<int>();
        }

        public void NeedSaving()
        {
            // The prompt appears only when the shape editor holds unsaved changes; otherwise the
            // method returns without asking.
            if (EditViewMapViewModel.ShapeEditor.HasChanges)
            {
                var messageBoxResult = DialogService.Instance.ShowMessageBox(this,
                    Strings.EditViewSaveEditQuestion,
                    Strings.SaveChanges, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                
                // Cancel and No keep the edits unsaved; only Yes leads to the save command being
                // run.
                if (messageBoxResult != MessageBoxResult.Yes)
                    return;

                // The save goes through the map view model's own command with a null parameter, so
                // it follows the same path as a save made from the map.
                EditViewMapViewModel.SaveEditsCommand.Execute(null);
            }
        }

        public double MapScale
        {
            get { return MapToolsContainer.MapScale; }
        }

        public MapToolsContainer MapToolsContainer
        {
            // Requires a map document, because EditViewMapViewModel is null for imports without
            // one.
            get { return EditViewMapViewModel.MapToolsContainer; }
        }

        public SceneToolsContainer SceneToolsContainer
        {
            get { return null; }
        }

        public void ClearSelectedFeatures()
        {
            EditViewMapViewModel.ClearSelectedFeatures();
        }

        public void LayerRemoved(ILayer layer)
        {
        }

        public void UpdateLayerRendering(ILayer layer)
        {
        }

        public void RefreshMap()
        {
            // Requires SetMapControl to have stored a control first.
            _mapControl.Refresh();
        }

        public IFeatureLayer GetDrawLayer(DrawLayerType drawLayerType)
        {
            return null;
        }

        public void DeleteButtonClick()
        {
        }

        public void DumpTocLayers()
        {
        }

        public IList<ILayer> SelectableLayers
        {
            get { return new List<ILayer>(); }
        }

        public IList<IGroupLayer> SelectableRasterGroupLayers
        {
            get { return new List<IGroupLayer>(); }
        }

        public WpfMapControl MapControl
        {
            get { return _mapControl; }
        }

        public IDbSession DbSession
        {
            get { return _dbSession; }
        }
    }
}
