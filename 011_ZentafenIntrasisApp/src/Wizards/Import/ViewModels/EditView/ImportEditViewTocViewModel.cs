/*
 * Adapts the import wizard's step-four screen to the edit view's table-of-contents interface, so
 * edit-view controls can work on imported data. Object-tree calls are forwarded to an owned
 * ImportObjectTreeViewModel. Map and layer calls go to an ImportTocTreeViewModel, which exists
 * only when the step reports a map. Deletions of lists, geometry updates by object id, id changes
 * and geo-object additions go back to the Step4ViewModel. Selection changes in the object tree are
 * re-raised as this class's own SelectedTreeItem notification, and several interface members do
 * nothing or return null, false or an empty set.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.EditView;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.Map.Interfaces;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System.Collections.Generic;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    public class ImportEditViewTocViewModel : UIBase.BaseViewModel, IEditViewTocViewModel
    {
        private readonly SessionBase _dbSession;
        private readonly ImportObjectTreeViewModel _importObjectTreeViewModel;
        /// <summary>
        /// Null when HasMap was false at construction. Every member that dereferences it with the
        /// null-forgiving operator assumes a map was present then.
        /// </summary>
        private readonly ImportTocTreeViewModel? _importTocTreeViewModel;
        private readonly Step4ViewModel _step4ViewModel;

        public ImportEditViewTocViewModel(SessionBase dbSession, Step4ViewModel step4ViewModel, ImportData importData)
        {
            _dbSession = dbSession;
            _step4ViewModel = step4ViewModel;
            // The tree receives this instance along with the session and import data.
            _importObjectTreeViewModel = new ImportObjectTreeViewModel(_dbSession, this, importData);
            // Subscribed once here and never removed, so the tree's selection notifications reach
            // this view model for its whole lifetime.
            _importObjectTreeViewModel.PropertyChanged += _importObjectTreeViewModel_PropertyChanged;
            // HasMap reads the step view model, so _step4ViewModel must be assigned before this
            // check.
            if (HasMap)
                _importTocTreeViewModel = new ImportTocTreeViewModel(_dbSession, this);
            SelectedTabIndex = 0;
        }

        private void _importObjectTreeViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only selection changes are relayed, and other tree property changes are ignored. The
            // re-raised SelectedTreeItem getter reads through to the tree, so bindings get the
            // tree's current item.
            if (e.PropertyName == ImportObjectTreeViewModel.SelectedTreeItemProperty)
                OnPropertyChanged(SelectedTreeItemProperty);
        }

        /// <summary>
        /// Property-name constant for bindings. Nothing in this class raises it.
        /// </summary>
        public static string EditObjectTreeNodesProperty { get { return "EditObjectTreeNodes"; } }

        public static string SelectedTreeItemProperty { get { return "SelectedTreeItem"; } }

        /// <summary>
        /// Read from the step on each access, while whether the TOC tree exists was fixed at
        /// construction.
        /// </summary>
        public bool HasMap => _step4ViewModel.HasMap;

        public ImportObjectTreeViewModel ImportObjectTreeViewModel => _importObjectTreeViewModel;

        public IEditObjectTreeViewModel EditObjectTreeViewModel => _importObjectTreeViewModel;

        public ImportTocTreeViewModel? ImportTocTreeViewModel => _importTocTreeViewModel;

        public EditObjectTreeItemViewModel? SelectedTreeItem => ImportObjectTreeViewModel.SelectedTreeItem;

        public int SelectedTabIndex { get; set; }

        /// <summary>
        /// Throws a NullReferenceException when no map was present at construction, because the TOC
        /// tree is then null.
        /// </summary>
        public bool BackgroundLayerLoaded => _importTocTreeViewModel!.BackgroundLayerLoaded;

        public void AddBackgroundLayer(Zentafen.IntrasisApp.Map.BackgroundLayer bgLayer, ILayer layer, OgcGeometryType? geomType)
        {

        }

        public void AddOtherGeoObjectLayer(ILayer layer, OgcGeometryType geomType)
        {

        }

        public void AddOtherGeoObjectLayer(Zentafen.Project.Scene.SceneLayer sceneLayer, GeoObjectType geoObjectType)
        {

        }

        public EditObjectTreeItemViewModel? AddNewGeoObject(int publicId, IGeoObject geoObject, Geometry geometry)
        {
            return _importObjectTreeViewModel.AddNewGeoObject(publicId, geoObject, geometry);
        }

        public List<EditObjectTreeItemViewModel>? AddData(IObject obj)
        {
            return null;
        }

        public EditObjectTreeItemViewModel? AddFeatureLayer(IFeatureLayer featureLayer)
        {
            return null;
        }

        public void AddHistoricGeoObjectLayers(SortedList<GeoObjectType, ILayer> slHistGeoObjLayers, IGroupLayer grpLayer)
        {

        }

        public void AddExternalLayer(ILayer layer)
        {

        }

        public void AddHistoricGeoObjectsForObject(IObject obj)
        {

        }

        /// <summary>
        /// The wizard saves the imported data itself, so nothing is saved from here.
        /// </summary>
        public bool SaveObjects(SortedList<GeoObjectType, ILayer> slGeomTypeLayers, HashSet<IGeoObject> hsNewGeoObjects, HashSet<int> hsChangedGeoObjects, SortedList<int, List<IGeoObjectCache>> slGeoObjectCache)
        {
            return false;
        }

        public void AddToToc(ILayer layer, GeoObjectType geometryType)
        {
            // This overload has no tree-node items, so it passes an empty collection in their
            // place.
            _importTocTreeViewModel!.AddToToc(layer, geometryType, []);
        }

        public void AddToToc(ILayer layer, GeoObjectType geometryType, SortedList<int, EditObjectTreeItemViewModel> slTreeNodeItems)
        {
            _importTocTreeViewModel!.AddToToc(layer, geometryType, slTreeNodeItems);
        }

        public void SetMapControl(Zentafen.Map.Map.WpfMapControl mapControl)
        {
            _importTocTreeViewModel!.SetMapControl(mapControl);
        }

        public void SetBoundApp(BoundApp boundApp)
        {
            _importTocTreeViewModel!.SetBoundApp(boundApp);
        }

        /// <summary>
        /// Returns a new empty set on every call, so callers see no changed classes and can modify
        /// the result without affecting this object.
        /// </summary>
        public HashSet<int> GetChangedClassIds()
        {
            return new HashSet<int>();
        }

        internal void AddBackgroundLayer(IBackgroundLayer bgLayer, ILayer layer, OgcGeometryType? ogcGeometryType)
        {
            // Unlike the public overload taking a BackgroundLayer, this internal one takes
            // IBackgroundLayer and forwards to the TOC tree, passing null as the last argument.
            _importTocTreeViewModel!.AddBackgroundLayer(bgLayer, layer, ogcGeometryType, null);
        }

        internal void AddExistingGeoObjectsLayer(IFeatureLayer featureLayer)
        {
            _importTocTreeViewModel!.AddExistingGeoObjectsLayer(featureLayer);
        }

        public EditObjectTreeItemViewModel? FindObjectNode(int? objectId, int? publicId = null)
        {
            return _importObjectTreeViewModel.FindObjectNode(objectId, publicId);
        }

        internal EditObjectTreeItemViewModel FindGeoObjectNode(int objectId)
        {
            return _importObjectTreeViewModel.FindGeoObjectNode(objectId);
        }

        public EditObjectTreeItemViewModel? FindGeoObjectNode(int objectId, int geoObjectPublicId)
        {
            return _importObjectTreeViewModel.FindGeoObjectNode(objectId, geoObjectPublicId);
        }

        public void DeleteGeoObject(int geoObjectPublicId)
        {
            _importObjectTreeViewModel.DeleteGeoObject(geoObjectPublicId);
        }

        /// <summary>
        /// A list of geo-objects is deleted through the step view model, while the single-item
        /// deletes nearby go to the object tree.
        /// </summary>
        internal void DeleteGeoObjects(IList<IGeoObject> geoobjects)
        {
            _step4ViewModel.DeleteGeoObjects(geoobjects);
        }

        internal void DeleteGeoObject(EditObjectTreeItemViewModel item)
        {
            _importObjectTreeViewModel.DeleteGeoObject(item);
        }

        public void DeleteAllGeoObjects()
        {
            _importObjectTreeViewModel.DeleteAllGeoObjects();
        }

        internal void UpdateGeometry(int intrasisObjectId, IGeoObject geoObj)
        {
            // Geometry changes keyed by object id go to the step. Changes keyed by geo-object
            // public id go to the object tree through UpdateGeoObjectGeometry.
            _step4ViewModel.UpdateGeometry(intrasisObjectId, geoObj);
        }

        public void UpdateMissingObjObjectIdOnGeoObjects()
        {
            
        }

        public void UpdateGeoObjectGeometry(int geoObjectPublicId, IShape shape)
        {
            _importObjectTreeViewModel.UpdateGeoObjectGeometry(geoObjectPublicId, shape);
        }

        internal void UpdateObject(int oldId, int newId)
        {
            _step4ViewModel.UpdateObject(oldId, newId);
        }

        internal void AddGeoObjects(EditObjectTreeItemViewModel parent, IList<EditObjectTreeItemViewModel> children)
        {
            // Adding children under a parent node is handled by the step, not by the object tree
            // this class owns.
            _step4ViewModel.AddGeoObjects(parent, children);
        }

        internal UIBase.BaseViewModel? GetDialogBaseVm()
        {
            // A null step reference yields null here instead of throwing. Otherwise the step
            // supplies the dialog base view model.
            return _step4ViewModel?.GetDialogBaseVm();
        }
    }
}
