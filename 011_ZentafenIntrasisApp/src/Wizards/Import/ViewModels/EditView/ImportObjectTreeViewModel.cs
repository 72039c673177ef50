/*
 * Builds and maintains the import wizard's edit-view tree, where each node wraps an import file,
 * an import object, a geo object or one coordinate, and keeps the import data and its error lists
 * in step with edits made in the tree. The constructor reads the database's coordinate system,
 * creates the session node and then builds one of three trees from the import type: documents,
 * rasters, or a survey file's objects with their geo objects and coordinates. Validation methods
 * write ImportError entries into the files' error lists, keyed by id, and the builders copy those
 * entries onto the nodes. Deletes, property edits and geometry changes from the map remove the
 * affected entries, validate again and copy the errors back. Every node's PropertyChanged goes to
 * one handler, which keeps a single selected item and signals when HasValidNode may have changed.
 */
using Zentafen.UIBase.Commands;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DAO;
using Zentafen.Geometry;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.EditView;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Import.FileImport;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView
{
    public partial class ImportObjectTreeViewModel : BaseViewModel, IEditObjectTreeViewModel
    {
        /// <summary>
        /// Property names passed to OnPropertyChanged so bindings refresh; HasValidNodeProperty is
        /// raised whenever a node's error level changes.
        /// </summary>
        public static string EditObjectTreeNodesProperty { get { return "EditObjectTreeNodes"; } }
        public static string SelectedTreeItemProperty { get { return "SelectedTreeItem"; } }
        public static string SelectionNodeProperty { get { return "SelectionNode"; } }
        public static string HasValidNodeProperty { get { return "HasValidNode"; } }

        /// <summary>
        /// Supplies the schema definitions, the system object, existing database objects and the
        /// current user's rights that every validator reads.
        /// </summary>
        private readonly SessionBase _dbSession;
        private EditObjectTreeItemViewModel _selectedTreeItem;
        /// <summary>
        /// Set by whichever tree builder ran and read by HasValidNode to decide which level of the
        /// tree to inspect.
        /// </summary>
        private ImportFileType _mode;
        private readonly ImportEditViewTocViewModel _importEditViewTocViewModel;
        /// <summary>
        /// Top node of the raster and survey trees, created once by SetSessionNode; the survey-wide
        /// revalidation walks its Children and reads each child's ImportObject.
        /// </summary>
        private EditObjectTreeItemViewModel _sessionNode;
        private readonly ImportData _importData;
        /// <summary>
        /// The first import file cast with as, so it is null when that file is not a survey file;
        /// every survey method reads and writes its ImportObjects and ErrorList.
        /// </summary>
        private readonly ISurveyImportFile _surveyImportFile;
        /// <summary>
        /// Database spatial system matched by the system object's SRID, or null when there is no
        /// match; ValidateExtent and the shape conversion read it.
        /// </summary>
        private readonly SpatialSystem _spatialSystem;

        /// <summary>
        /// The coordinate system is read before the tree is built because ValidateExtent, which
        /// runs during the survey build, reads _spatialSystem.
        /// </summary>
        public ImportObjectTreeViewModel(SessionBase dbSession, ImportEditViewTocViewModel toc, ImportData importData)
        {
            _dbSession = dbSession;
            _importEditViewTocViewModel = toc;
            ObjectTreeNodes = new System.Collections.ObjectModel.ObservableCollection<EditObjectTreeItemViewModel>();
            GeoObjectTreeNodes = new List<EditObjectTreeItemViewModel>();
            _importData = importData;
            // ImportFiles must hold at least one file, since index 0 is read without a check.
            _surveyImportFile = _importData.ImportFiles[0] as ISurveyImportFile;

            // Stays -1 when there is no system object or it has no coordinate system attribute,
            // and that key is then looked up as is.
            int projection = -1;
            var systemObject = _dbSession.DbFacade.GetSystemObject();
            if (systemObject != null)
            {
                int? srid = systemObject.GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId, true);
                if (srid.HasValue)
                {
                    projection = srid.Value;
                }
            }

            _spatialSystem = null;
            // TryGetValue leaves _spatialSystem null when the SRID has no matching entry.
            _dbSession.DbFacade.ListSpatialSystems().TryGetValue(projection, out _spatialSystem);

            // The session node must exist before AddNodeData, because the raster and survey
            // builders add it to ObjectTreeNodes and hang their items under it.
            SetSessionNode();
            AddNodeData();
        }

        /// <summary>
        /// Top-level nodes bound to the tree view; each builder clears and refills it. In document
        /// mode it holds a root made for the import file object, otherwise the session node.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<EditObjectTreeItemViewModel> ObjectTreeNodes { get; }

        /// <summary>
        /// Shows all geo object nodes
        /// </summary>
        public IList<EditObjectTreeItemViewModel> GeoObjectTreeNodes { get; }

        /// <summary>
        /// Built fresh on each read: a top-level node that is itself a raster file counts,
        /// otherwise its direct children that are raster files do. In the raster tree this yields
        /// the raster items under the session node; deeper levels are not searched.
        /// </summary>
        public IList<EditObjectTreeItemViewModel> RasterTreeNodes
        {
            get
            {
                var rasterItems = new List<EditObjectTreeItemViewModel>();
                foreach (var node in ObjectTreeNodes)
                {
                    if (node.RasterImportFile != null)
                        rasterItems.Add(node);
                    else
                        rasterItems.AddRange(node.Children.Where(n => n.RasterImportFile != null));
                }
                return rasterItems;
            }
        }

        public EditObjectTreeItemViewModel SelectedTreeItem
        {
            get { return _selectedTreeItem; }
            // Private setter, so selection changes come only through Node_PropertyChanged; the
            // equality check keeps a repeated assignment from raising a change notification.
            private set
            {
                if (_selectedTreeItem == value)
                    return;

                _selectedTreeItem = value;
                OnPropertyChanged(SelectedTreeItemProperty);
            }
        }

        /// <summary>
        /// Reports no database objects: the count is always zero, and Objects builds a new empty
        /// list on each read.
        /// </summary>
        public int ObjectCount => 0;
        /// <summary>
        /// The import tree holds import objects, not database objects, so none are added here.
        /// </summary>
        public void AddObjectNode(IObject obj)
        {
        }
        public List<IObject> Objects => new List<IObject>();
        /// <summary>
        /// True when at least one node to be imported is free of critical errors. Document, raster
        /// and survey trees inspect the children of the first top-level node, and object mode
        /// inspects the top-level nodes. Example: a survey tree with three objects, two with
        /// critical errors, returns true; with all three critical, or with an empty tree, it
        /// returns false. Any other mode returns false.
        /// </summary>
        public bool HasValidNode
        {
            get
            {
                if (ObjectTreeNodes.Count == 0)
                    return false;

                switch (_mode)
                {
                    case ImportFileType.Document:
                    case ImportFileType.Raster:
                    case ImportFileType.Survey:
                        if (ObjectTreeNodes[0].Children.Any(child => child.ImportErrorLevel != ImportErrorLevel.CriticalError))
                            return true;
                        break;
                    case ImportFileType.Object:
                        if (ObjectTreeNodes.Any(child => child.ImportErrorLevel != ImportErrorLevel.CriticalError))
                            return true;
                        break;
                }
                return false;
            }
        }

        /// <summary>
        /// Searches only the direct children of the first top-level node, which must exist.
        /// objectId is compared with UniqueId and wins when both are given; publicId is compared
        /// with PublicId and is used only when objectId is null. With both null the result is null.
        /// </summary>
        public EditObjectTreeItemViewModel FindObjectNode(int? objectId, int? publicId = null)
        {
            if (objectId != null)
                return ObjectTreeNodes[0].Children.FirstOrDefault(node => node.ImportObject != null && node.ImportObject.UniqueId == objectId);
            else if (publicId != null)
                return ObjectTreeNodes[0].Children.FirstOrDefault(node => node.ImportObject != null && node.ImportObject.PublicId == publicId.Value);

            return null;
        }

        /// <summary>
        /// Matches the argument against each geo object's own Object.PublicId, not against its
        /// parent import object, and returns the first match. Every node in GeoObjectTreeNodes is
        /// built from a geo object, so GeoObject is read without a null check.
        /// </summary>
        public EditObjectTreeItemViewModel FindGeoObjectNode(int objectId)
        {
            return GeoObjectTreeNodes.FirstOrDefault(node => node.GeoObject.Object.PublicId == objectId);
        }

        /// <summary>
        /// Narrows the list to geo object nodes whose parent import object has the given UniqueId,
        /// then returns the first whose geo object has the given public id, or null when none
        /// match.
        /// </summary>
        public EditObjectTreeItemViewModel FindGeoObjectNode(int objectId, int geoObjectPublicId)
        {
            var nodes = GeoObjectTreeNodes.Where(node => node.Parent != null && node.Parent.ImportObject != null && node.Parent.ImportObject.UniqueId == objectId);
            EditObjectTreeItemViewModel node = null;
            foreach (var n in nodes)
            {
                if (n.GeoObject != null && n.GeoObject.Object.PublicId == geoObjectPublicId)
                {
                    node = n;
                    break;
                }
            }

            return node;
        }

        /// <summary>
        /// A geo object drawn in the map for the import object with the given public id gets its
        /// node, validated like the geo objects read from the file.
        /// </summary>
        public EditObjectTreeItemViewModel AddNewGeoObject(int publicId, IGeoObject geoObject, NetTopologySuite.Geometries.Geometry geometry)
        {
            // publicId is looked up against the import objects' PublicId; with no match, no node
            // is made and null is returned.
            var objectNode = FindObjectNode(null, publicId);
            if (objectNode == null)
                return null;
            var geoObjNode = new EditObjectTreeItemViewModel(_dbSession.DbFacade.SysDefs, geoObject, geometry, objectNode, ContextMenuBuilder, true, true);
            geoObjNode.PropertyChanged += Node_PropertyChanged;
            objectNode.Children.Add(geoObjNode);
            // ValidateGeometry writes any problems into the survey error list under the geo
            // object's public id; this method does not copy them onto the new node.
            ValidateGeometry(geoObjNode);
            if (geometry != null)
                AddCoordinateNodes(geoObjNode, geometry.Coordinates);
            // Registering the node lets the FindGeoObjectNode overloads and
            // UpdateGeoObjectGeometry reach it later.
            GeoObjectTreeNodes.Add(geoObjNode);
            return geoObjNode;
        }

        /// <summary>
        /// The properties dialog of a node: a coordinate in the coordinate dialog; a document or
        /// raster file, an import object or one of its geo objects in the object properties dialog.
        /// After a change to an import object, the objects related to it are validated again.
        /// </summary>
        private void PropertiesAction(EditObjectTreeItemViewModel node)
        {
            // The edit view's dialog owner is preferred; this view model becomes the owner when
            // that call returns null.
            var owner = _importEditViewTocViewModel.GetDialogBaseVm() ?? this;
            // Coordinate nodes get their own dialog and never reach the revalidation below.
            if (node.NodeType == EditObjectTreeItemNodeType.CoordinateNode)
            {
                DialogService.Instance.ShowDialog<CoordinatePropertiesDialog>(owner, new CoordinatePropertiesViewModel(node.Coordinate));
                return;
            }
            // The chain tries, in order, a document file, a raster file, an import object, a geo
            // object under a raster file and lastly a geo object under an import object; the first
            // that applies picks the constructor. For a document, its coded object's
            // ExistingObject flag is passed, or false when there is no coded object.
            var viewModel = node.DocumentImportFile != null ? new EditObjectPropertiesDialogViewModel(_dbSession, node.DocumentImportFile, node.DocumentImportFile.CodedObject?.ExistingObject ?? false)
                : node.RasterImportFile != null ? new EditObjectPropertiesDialogViewModel(_dbSession, node.RasterImportFile)
                : node.ImportObject != null ? new EditObjectPropertiesDialogViewModel(_dbSession, node.ImportObject)
                : node.Parent?.RasterImportFile != null ? new EditObjectPropertiesDialogViewModel(_dbSession, node.Parent.RasterImportFile, node.GeoObject)
                : new EditObjectPropertiesDialogViewModel(_dbSession, node.Parent?.ImportObject, node.GeoObject);
            // Only a dialog that returns true for an import object node triggers revalidation of
            // the objects related to it; cancelled dialogs and other node types change nothing
            // further here.
            if (DialogService.Instance.ShowDialog<EditObjectPropertiesDialog>(owner, viewModel) == true && node.ImportObject != null)
                UpdateRelatedNodes(node);
        }

        /// <summary>
        /// Public entry to the same properties dialog that the context menu's Properties item
        /// opens.
        /// </summary>
        public void OpenProperties(EditObjectTreeItemViewModel node)
        {
            PropertiesAction(node);
        }

        /// <summary>
        /// Removes one geo object node from the survey tree and from its import object, then
        /// validates every import object again. param must be a geo object node whose parent is an
        /// import object node. The steps match the geo object branch of DeleteAction, except that
        /// this method does not pass the deleted geo object to the edit view's DeleteGeoObjects.
        /// </summary>
        public void DeleteGeoObject(object param)
        {
            var treeItem = (EditObjectTreeItemViewModel)param;
            var deletedGeoObjects = new List<IGeoObject>();
            int publicId = treeItem.Parent.ImportObject.UniqueId;
            // Finds the parent import object's position in ImportObjects by UniqueId, so the geo
            // object can be removed from that list entry itself.
            int index = _surveyImportFile.ImportObjects.IndexOf(_surveyImportFile.ImportObjects.FirstOrDefault(o => o.UniqueId == publicId));
            EditObjectTreeItemViewModel parentNode = treeItem.Parent;
            EditObjectTreeItemViewModel geoObjNode = treeItem;

            // Selecting the parent first moves the selection off the node about to be removed;
            // Node_PropertyChanged then deselects the old item.
            parentNode.IsSelected = true;
            // Unsubscribes the node and all its descendants before removal, so removed nodes no
            // longer report selection or error changes here.
            DetachNode(geoObjNode, false);
            parentNode.Children.Remove(geoObjNode);
            deletedGeoObjects.Add(treeItem.GeoObject);
            _surveyImportFile.ImportObjects[index].GeoObjects.Remove(treeItem.GeoObject);
            // Drops the geo object's node from GeoObjectTreeNodes and its entry from the error
            // list, which is keyed by the geo object's public id.
            DeleteGeoObjectNode(deletedGeoObjects);
            treeItem.Parent.UpdateImportObjectNode(_surveyImportFile.ImportObjects[index]);

            // Every import object's entries are removed and its node cleared before any is
            // validated again, so no object keeps errors from before the delete.
            foreach (EditObjectTreeItemViewModel child in _sessionNode.Children)
            {
                _surveyImportFile.ErrorList.Remove(child.ImportObject.UniqueId, false);
                child.ClearErrors();
            }

            foreach (EditObjectTreeItemViewModel item in _sessionNode.Children)
            {
                ValidateObject(item);
                // A subclass error recorded when the file was parsed is not produced by
                // ValidateObject, so it is added back as a critical error after each validation;
                // an empty string means there is no such error.
                if (item.ImportObject.SubClassErrorFromParse != "")
                    _surveyImportFile.ErrorList.AddSingleObject(item.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, item.ImportObject.SubClassErrorFromParse, 0));

                // A null Value means the error list has no entry for this UniqueId, and the node
                // keeps no errors.
                ImportErrorList errorList = _surveyImportFile.ErrorList.FirstOrDefault(kvp => kvp.Key == item.ImportObject.UniqueId).Value;
                if (errorList != null)
                {
                    foreach (var importError in (List<ImportError>)errorList)
                    {
                        item.AddImportError(importError);
                    }
                }
            }              
        }

        /// <summary>
        /// Document mode: one root node named after the import file object, with one child per
        /// document file. Each child is validated first, and only the file-level errors stored
        /// under key 0 are copied onto it; the invalid-relation error that ValidateDocument stores
        /// under the relation object's public id is not copied here.
        /// </summary>
        private void BuildDocumentTreeFromImportFiles()
        {
            _mode = ImportFileType.Document;

            ObjectTreeNodes.Clear();
            // The root is created here rather than taken from _sessionNode, so document mode does
            // not show the session node.
            var rootNode = new EditObjectTreeItemViewModel(_dbSession.DbFacade.SysDefs, EditObjectTreeItemNodeType.ImportFileObject, _importData.ImportFileObject.Name, null, ContextMenuBuilder);
            rootNode.PropertyChanged += Node_PropertyChanged;
            ObjectTreeNodes.Add(rootNode);
            rootNode.IsExpanded = true;
            foreach (var importFile in _importData.ImportFiles)
            {
                var documentItem = new EditObjectTreeItemViewModel(_dbSession.DbFacade.SysDefs, importFile, Path.GetFileName(importFile.FullPath), rootNode, ContextMenuBuilder);
                ValidateDocument(documentItem);
                ImportErrorList errors = ((IDocumentImportFile)documentItem.DocumentImportFile).ErrorList.FirstOrDefault(kvp => kvp.Key == 0).Value;
                
                if (errors != null)
                {
                    foreach (var importError in errors)
                    {
                        documentItem.AddImportError(importError);
                    }
                }
                // The handler is attached after the initial errors are copied and before the node
                // joins the tree.
                documentItem.PropertyChanged += Node_PropertyChanged;
                rootNode.Children.Add(documentItem);
            }
        }

        /// <summary>
        /// Raster mode: the session node is the only top-level node, with one child per raster file
        /// and, under each file, one new raster geo object node. A file that is not a raster throws
        /// ApplicationException, and files handled before it stay in the tree.
        /// </summary>
        private void BuildRasterTreeFromImportFiles()
        {
            _mode = ImportFileType.Raster;
            ObjectTreeNodes.Clear();
            GeoObjectTreeNodes.Clear();

            ObjectTreeNodes.Add(_sessionNode);

            // The first raster-type geo object definition in the database; each raster file's new
            // geo object is created from it.
            var geoObj = _dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().FirstOrDefault(gd => gd.GeoObjectType == GeoObjectType.Raster);
            foreach (IImportFile importFile in _importData.ImportFiles)
            {
                if (importFile.Type != ImportFileType.Raster) 
                    throw new ApplicationException("Found Non Raster importFile!");

                var name = Path.GetFileName(importFile.FullPath);
                var rasterItem = new EditObjectTreeItemViewModel(_dbSession.DbFacade.SysDefs, importFile, name, _sessionNode, ContextMenuBuilder);

                ValidateRaster(rasterItem);

                // Only file-level errors stored under key 0 are copied onto the raster node.
                ImportErrorList errors = rasterItem.RasterImportFile.ErrorList.FirstOrDefault(kvp => kvp.Key == 0).Value;
                if (errors != null)
                {
                    foreach (var importError in errors)
                    {
                        rasterItem.AddImportError(importError);
                    }
                }

                rasterItem.PropertyChanged += Node_PropertyChanged;
                _sessionNode.Children.Add(rasterItem);
                // A new geo object is created for each file and marked with
                // SetDirtyStateDontSaveNewObjects before it gets its own node under the raster
                // item.
                IGeoObject obj = _dbSession.DbFacade.DataDAO.CreateGeoObject(geoObj, null, null);
                ((Zentafen.DataAccess.Entities.Object)obj.Object).SetDirtyStateDontSaveNewObjects();
                var objNode = new EditObjectTreeItemViewModel(_dbSession.DbFacade.SysDefs, obj, null, rasterItem, ContextMenuBuilder, false);
                objNode.PropertyChanged += Node_PropertyChanged;
                rasterItem.Children.Add(objNode);
            }
        }

        /// <summary>
        /// Survey mode: the session node holds one node per import object, in ImportObjects order,
        /// each with its geo objects and their coordinates built by CreateObjectNode.
        /// GeoObjectTreeNodes is refilled along the way.
        /// </summary>
        private void BuildSurveyTreeFromImportFile()
        {
            _mode = ImportFileType.Survey;
            GeoObjectTreeNodes.Clear();
            ObjectTreeNodes.Clear();
            ObjectTreeNodes.Add(_sessionNode);

            bool reprojected = false;

            foreach (ZentafenCodedObject obj in _surveyImportFile.ImportObjects)
            {
                // reprojected is overwritten for each import object, so the message depends on the
                // last one. ValidateExtent derives the flag from the file and database SRIDs
                // alone, so it is true when that object's last geo object is not a raster and the
                // two SRIDs differ, and false when that object has no geo objects.
                EditObjectTreeItemViewModel objectNode = CreateObjectNode(obj, _sessionNode, obj.ExistingObject, out reprojected);
                _sessionNode.Children.Add(objectNode);
            }

            // Shown once after the whole tree is built, not once per object.
            if (reprojected)
                DialogService.Instance.ShowMessageBox(_importEditViewTocViewModel.GetDialogBaseVm(), Strings.ImportFileHasBeenReprojected, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Builds one import object node and its geo object subtree. The object is validated before
        /// its errors are read, so the node shows the entries ValidateObject has just added under
        /// obj.UniqueId. isExisting is negated into the node's constructor flag. reprojected ends
        /// up holding the value from the last geo object.
        /// </summary>
        private EditObjectTreeItemViewModel CreateObjectNode(ZentafenCodedObject obj, EditObjectTreeItemViewModel parentNode, bool isExisting, out bool reprojected)
        {
            reprojected = false;
            EditObjectTreeItemViewModel objectNode = new EditObjectTreeItemViewModel(_dbSession.DbFacade.SysDefs, obj, parentNode, ContextMenuBuilder, !isExisting);
            ValidateObject(objectNode);
            objectNode.PropertyChanged += Node_PropertyChanged;

            ImportErrorList errorList = _surveyImportFile.ErrorList.FirstOrDefault(kvp => kvp.Key == obj.UniqueId).Value;
            if (errorList != null)
            {
                foreach (var importError in (List<ImportError>)errorList)
                {
                    objectNode.AddImportError(importError);
                }
            }

            // Only instances of the concrete GeoObject type get nodes; a geo object of any other
            // IGeoObject type stays in the import object but is not shown.
            foreach (var geoObject in obj.GeoObjects.OfType<GeoObject>())
            {
                // The last flag is true only for a geo object whose ObjectId is 0.
                EditObjectTreeItemViewModel geoObjNode = new EditObjectTreeItemViewModel(_dbSession.DbFacade.SysDefs, geoObject, geoObject.Geometry, objectNode, ContextMenuBuilder, true, geoObject.ObjectId == 0);
                geoObjNode.PropertyChanged += Node_PropertyChanged;

                ValidateGeoObject(geoObjNode, out reprojected);
                // A geo object with ObjectId 0 on an object that already exists gets a warning
                // under the import object's UniqueId. The object node's errors were copied before
                // this loop, so the node does not carry this entry at this point.
                if (obj.ExistingObject && geoObjNode.GeoObject.ObjectId == 0)
                {
                    var err = new ImportError(ImportErrorLevel.Warning, string.Format(Strings.NewGeoObjectAddedToExistingObject, obj.UniqueId), -1);
                    _surveyImportFile.ErrorList.AddSingleObject(obj.UniqueId, err);
                }
 
                objectNode.Children.Add(geoObjNode);
                // ValidateGeometry runs after the node joins its parent and after
                // ValidateGeoObject; both write under the geo object's public id, which is read
                // next to fill this node's errors.
                ValidateGeometry(geoObjNode);

                errorList = _surveyImportFile.ErrorList.FirstOrDefault(kvp => kvp.Key == geoObjNode.GeoObject.Object.PublicId).Value;
                if (errorList != null)
                {
                    foreach (var importError in (List<ImportError>)errorList)
                    {
                        geoObjNode.AddImportError(importError);
                    }
                }

                // A geo object without geometry gets no coordinate nodes; ValidateGeometry has
                // already recorded that as a critical error.
                if (geoObject.Geometry != null)
                    AddCoordinateNodes(geoObjNode, geoObject.Geometry.Coordinates);

                GeoObjectTreeNodes.Add(geoObjNode);
            }

            return objectNode;
        }

        /// <summary>
        /// Adds one child per coordinate that is a CoordinateZM and skips other coordinate types,
        /// but each node keeps its index in the full array. Example: coordinates [ZM, plain, ZM]
        /// give two nodes, with indices 0 and 2.
        /// </summary>
        private void AddCoordinateNodes(EditObjectTreeItemViewModel geoObjNode, Coordinate[] coordinates)
        {
            for (int i = 0; i < coordinates.Length; i++)
            {
                if (coordinates[i] is CoordinateZM coord)
                {
                    EditObjectTreeItemViewModel coordNode = new EditObjectTreeItemViewModel(_dbSession.DbFacade.SysDefs, i, coord, geoObjNode, ContextMenuBuilder);
                    coordNode.PropertyChanged += Node_PropertyChanged;
                    geoObjNode.Children.Add(coordNode);
                }
            }
        }

        /// <summary>
        /// Keeps at most one node selected. When a node becomes selected, the previous one is
        /// deselected, and that node's own IsSelected notice then returns early because it is no
        /// longer selected. An error-level change on any node only raises HasValidNode, which
        /// recomputes its value when read.
        /// </summary>
        private void Node_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == EditObjectTreeItemViewModel.IsSelectedProperty)
            {
                EditObjectTreeItemViewModel treeItem = (EditObjectTreeItemViewModel)sender;
                // Ignores a deselection and a repeated notice from the node that is already
                // selected.
                if (!treeItem.IsSelected || treeItem == _selectedTreeItem)
                    return;

                if (SelectedTreeItem != null)
                    SelectedTreeItem.IsSelected = false;
                SelectedTreeItem = treeItem;
            }

            if (e.PropertyName == EditObjectTreeItemViewModel.ImportErrorLevelProperty)
            {
                OnPropertyChanged(HasValidNodeProperty);
            }
        }

        /// <summary>
        /// Passed to every node as its context menu factory. Object, geo object, raster and import
        /// file node types get Properties and Delete; coordinate nodes get Properties only. Any
        /// other node type, or a null item, gets null rather than an empty list.
        /// </summary>
        private List<MenuItem> ContextMenuBuilder(EditObjectTreeItemViewModel treeItem)
        {
            if (treeItem == null) return null;
            List<MenuItem> menuItems = new List<MenuItem>();
            switch (treeItem.NodeType)
            {
                case EditObjectTreeItemNodeType.ObjectNode:
                case EditObjectTreeItemNodeType.PointNode:
                case EditObjectTreeItemNodeType.MultipointNode:
                case EditObjectTreeItemNodeType.LineNode:
                case EditObjectTreeItemNodeType.PolygonNode:
                case EditObjectTreeItemNodeType.SquareNode:
                case EditObjectTreeItemNodeType.RasterNode:
                case EditObjectTreeItemNodeType.ImportFile:
                case EditObjectTreeItemNodeType.ImportRaster:
                case EditObjectTreeItemNodeType.ImportObject:
                    {
                        // The commands capture treeItem, so each menu acts on the node it was
                        // built for.
                        menuItems.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), new RelayCommand(_ => PropertiesAction(treeItem))));
                        menuItems.Add(new MenuItemCommand(Strings.Delete, ImageCacheMgr.GetImage("Cross"), new RelayCommand(_ => DeleteAction(treeItem))));
                        break;
                    }
                case EditObjectTreeItemNodeType.CoordinateNode:
                    {
                        menuItems.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), new RelayCommand(_ => PropertiesAction(treeItem))));
                        break;
                    }
            }

            if (menuItems.Count > 0)
                return menuItems;

            return null;
        }

        /// <summary>
        /// True when every geo object of source has a definition with the same meta id among the
        /// geo object definitions of target's class. A source without geo objects gives true,
        /// because All over an empty sequence is true.
        /// </summary>
        private bool CanHaveGeoObjectType(ZentafenCodedObject source, ZentafenCodedObject target)
        {
            return source.GeoObjects.All(geoObj => target.Class.ObjectDef.GeoObjectDefs.FirstOrDefault(god => god.Definition.MetaId == geoObj.MetaId) != null);
        }

        /// <summary>
        /// Revalidates every import object whose coded relation names the edited object as child or
        /// parent, so a change to that object shows up in the errors of the objects linked to it.
        /// </summary>
        private void UpdateRelatedNodes(EditObjectTreeItemViewModel originalItem)
        {
            // Objects without a coded relation are skipped. The edited object itself is included
            // when its own relation lists it as child or parent.
            IList<ZentafenCodedObject> associatedImportObjects = _surveyImportFile.ImportObjects.FindAll(o => o.IntrasisCodedRelation != null && (o.IntrasisCodedRelation.Child.UniqueId == originalItem.ImportObject.UniqueId || o.IntrasisCodedRelation.Parent.UniqueId == originalItem.ImportObject.UniqueId));

            foreach (ZentafenCodedObject modifiedObject in associatedImportObjects)
                _surveyImportFile.ErrorList.Remove(modifiedObject.UniqueId, false);

            foreach (ZentafenCodedObject modifiedObject in associatedImportObjects)
            {
                EditObjectTreeItemViewModel treeItem = FindObjectNode(modifiedObject.UniqueId);
                // The node's display is refreshed from the changed object before its errors are
                // cleared and rebuilt.
                treeItem.UpdateImportObjectNode(modifiedObject);
                treeItem.ClearErrors();
                ValidateObject(treeItem);
                ImportErrorList errorList = _surveyImportFile.ErrorList.FirstOrDefault(kvp => kvp.Key == treeItem.ImportObject.UniqueId).Value;
                if (errorList != null)
                {
                    foreach (var importError in (List<ImportError>)errorList)
                    {
                        treeItem.AddImportError(importError);
                    }
                }
            }
        }

        /// <summary>
        /// Deleting a document or raster file only changes the tree and ImportFiles and returns
        /// early. The survey revalidation below is for object and geo object deletes only.
        /// </summary>
        private void DeleteAction(object param)
        {
            // param is the tree node the context menu's Delete item was built for.
            var treeItem = (EditObjectTreeItemViewModel)param;
            if (treeItem.NodeType == EditObjectTreeItemNodeType.ImportFile)
            {
                var parentNode = treeItem.Parent;
                var documentNode = treeItem;
                parentNode.IsSelected = true;
                DetachNode(documentNode, false);
                parentNode.Children.Remove(documentNode);
                // The cast lets ?? combine the document and raster file as one IImportFile;
                // whichever of the two is set is removed from ImportFiles.
                _importData.ImportFiles.Remove(treeItem.DocumentImportFile ?? (IImportFile)treeItem.RasterImportFile);
                return;
            }
            else if (treeItem.ImportObject != null)
            {
                // Removing an import object also removes all its geo objects from
                // GeoObjectTreeNodes and from the edit view; the revalidation below then runs with
                // the object gone.
                DeleteObjectNode(treeItem);
            }
            else if (treeItem.GeoObject != null)
            {
                List<IGeoObject> deletedGeoObjects = new List<IGeoObject>();
                // Locates the parent import object by UniqueId so its GeoObjects list can be
                // changed in place.
                int index = _surveyImportFile.ImportObjects.IndexOf(_surveyImportFile.ImportObjects.FirstOrDefault(o => o.UniqueId == treeItem.Parent.ImportObject.UniqueId));
                EditObjectTreeItemViewModel parentNode = treeItem.Parent;
                EditObjectTreeItemViewModel geoObjNode = treeItem;

                parentNode.IsSelected = true;
                DetachNode(geoObjNode, false);
                parentNode.Children.Remove(geoObjNode);
                deletedGeoObjects.Add(treeItem.GeoObject);
                _surveyImportFile.ImportObjects[index].GeoObjects.Remove(treeItem.GeoObject);
                DeleteGeoObjectNode(deletedGeoObjects);
                treeItem.Parent.UpdateImportObjectNode(_surveyImportFile.ImportObjects[index]);
                // The deleted geo object is also passed to the edit view's DeleteGeoObjects.
                _importEditViewTocViewModel.DeleteGeoObjects(deletedGeoObjects);
            }

            // A node that is neither a file, an import object nor a geo object changes nothing
            // above but still reaches this revalidation.
            foreach (EditObjectTreeItemViewModel child in _sessionNode.Children)
            {
                _surveyImportFile.ErrorList.Remove(child.ImportObject.UniqueId, false);
                child.ClearErrors();
            }

            // Objects are validated in tree order. ValidateObject checks ObjectHasErrors on
            // related objects, so a related object later in the order is judged while its entries
            // are still removed.
            foreach (EditObjectTreeItemViewModel item in _sessionNode.Children)
            {
                ValidateObject(item);
                if (item.ImportObject.SubClassErrorFromParse != "")
                    _surveyImportFile.ErrorList.AddSingleObject(item.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, item.ImportObject.SubClassErrorFromParse, 0));

                ImportErrorList errorList = _surveyImportFile.ErrorList.FirstOrDefault(kvp => kvp.Key == item.ImportObject.UniqueId).Value;
                if (errorList != null)
                {
                    foreach (var importError in (List<ImportError>)errorList)
                    {
                        item.AddImportError(importError);
                    }
                }
            }
        }

        /// <summary>
        /// Removes one import object from ImportObjects by UniqueId, drops its error entry, takes
        /// its node out of the tree, and removes the geo objects it held from GeoObjectTreeNodes
        /// and from the edit view. The geo objects are read from the node's import object after the
        /// list removal; the object itself still holds them.
        /// </summary>
        private void DeleteObjectNode(EditObjectTreeItemViewModel treeItem)
        {
            int publicId = treeItem.ImportObject.UniqueId;
            _surveyImportFile.ImportObjects.Remove(_surveyImportFile.ImportObjects.FirstOrDefault(o => o.UniqueId == publicId));
            _surveyImportFile.ErrorList.Remove(publicId, false);
            EditObjectTreeItemViewModel parentNode = treeItem.Parent;
            EditObjectTreeItemViewModel objNode = treeItem;
            // Selecting the parent first moves the selection off the node being removed.
            parentNode.IsSelected = true;
            DetachNode(objNode, false);
            parentNode.Children.Remove(objNode);

            List<IGeoObject> deletedGeoObjects = treeItem.ImportObject.GeoObjects.ToList();
            DeleteGeoObjectNode(deletedGeoObjects);
            _importEditViewTocViewModel.DeleteGeoObjects(deletedGeoObjects);
        }

        /// <summary>
        /// For each geo object, removes the first node in GeoObjectTreeNodes with the same public
        /// id, together with that id's error entry. It does not touch the visible tree; callers
        /// remove the nodes from their parents. A geo object with no node is skipped, and its error
        /// entry is left as it is.
        /// </summary>
        private void DeleteGeoObjectNode(List<IGeoObject> objToDelete)
        {
            foreach (IGeoObject geoObj in objToDelete)
            {
                EditObjectTreeItemViewModel node = GeoObjectTreeNodes.FirstOrDefault(n => n.GeoObject.Object.PublicId == geoObj.Object.PublicId);
                if (node != null)
                {
                    GeoObjectTreeNodes.Remove(node);
                    _surveyImportFile.ErrorList.Remove(geoObj.Object.PublicId, false); 
                }
            }
        }

        /// <summary>
        /// Drops every geo object node from GeoObjectTreeNodes and every geo object error entry,
        /// without changing the visible tree or the import objects. The geo objects are copied with
        /// ToList first because DeleteGeoObjectNode removes from GeoObjectTreeNodes, and a List
        /// changed during enumeration throws.
        /// </summary>
        internal void DeleteAllGeoObjects()
        {
            var deletedGeoObjects = GeoObjectTreeNodes.Select(treeItem => treeItem.GeoObject).ToList();
            DeleteGeoObjectNode(deletedGeoObjects);
        }

        /// <summary>
        /// Does nothing; geo object nodes here change through UpdateGeoObjectGeometry and the
        /// delete methods.
        /// </summary>
        public void RefreshGeoObjectsInTree()
        {
        }

        /// <summary>
        /// Unsubscribes Node_PropertyChanged from a node and, recursively, from all its
        /// descendants. With onlyChildren true, the node keeps its own handler and only its
        /// descendants are detached; the recursion always passes false. A null node is ignored.
        /// </summary>
        private void DetachNode(EditObjectTreeItemViewModel node, bool onlyChildren)
        {
            if (node == null)
                return;

            if (!onlyChildren)
            {
                node.PropertyChanged -= Node_PropertyChanged;
            }

            foreach (var child in node.Children)
            {
                DetachNode(child, false);
            }
        }

        /// <summary>
        /// Picks the tree builder from the import type; a type without a case here leaves the tree
        /// empty.
        /// </summary>
        private void AddNodeData()
        {
            switch (_importData.ImportFileType)
            {
                default:
                    break;
                case ImportFileType.Document:
                    {
                        BuildDocumentTreeFromImportFiles();
                        break;
                    }
                case ImportFileType.Raster:
                    {
                        BuildRasterTreeFromImportFiles();
                        break;
                    }
                case ImportFileType.Survey:
                    {
                        BuildSurveyTreeFromImportFile();
                        break;
                    }
            }
        }

        /// <summary>
        /// Creates the session node once, named after the import file object; later calls return at
        /// once. An exception from the node constructor is written to the debug log and swallowed,
        /// which leaves _sessionNode null.
        /// </summary>
        private void SetSessionNode()
        {
            try
            {
                if (_sessionNode != null)
                    return;

                _sessionNode = new EditObjectTreeItemViewModel(_dbSession.DbFacade.SysDefs, _importData.ImportFileObject, null, ContextMenuBuilder);
                _sessionNode.IsExpanded = true;
                _sessionNode.PropertyChanged += Node_PropertyChanged;
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// Checks one document file and stores each problem in the file's own error list, nearly
        /// all of them under key 0. Update-only imports must name an existing object that can store
        /// blobs and has no stored blob yet; other imports either create a new object (public id
        /// -1) or must use an unused, valid public id. Several checks return early, so later checks
        /// do not run for that file.
        /// </summary>
        private void ValidateDocument(EditObjectTreeItemViewModel node)
        {
            ((IDocumentImportFile)node.DocumentImportFile).ErrorList.Clear();

            IClassDef classDef;
            if (_importData.UpdateOnly)
            {
                // A public id of -1 is reported as a missing or invalid code; with no object to
                // update, the remaining checks are skipped.
                if (node.DocumentImportFile.CodedObject.PublicId == -1)
                {
                    var iError = new ImportError(ImportErrorLevel.CriticalError, Strings.MissingOrInvalidIntrasisCode, -1);
                    ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(0, iError);
                    return;
                }
                if (node.DocumentImportFile.CodedObject.Object == null)
                {
                    var iError = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.ObjectWithIdDoesNotExist, node.DocumentImportFile.CodedObject.PublicId), -1);
                    ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(0, iError);
                    return;
                }
                // A class that cannot store blobs is critical, but unlike the checks above this
                // one does not return, so the attribute and rights checks still run.
                if (!node.DocumentImportFile.CodedObject.Object.Class.CanSaveBlobs)
                {
                    var iError = new ImportError(ImportErrorLevel.CriticalError, Strings.ClassCannotStoreBlob, -1);
                    ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(0, iError);
                }
                else
                {
                    // Only the first existing blob is examined, and it blocks the import only when
                    // its first binary attribute has a value.
                    var existingBlob = _dbSession.DbFacade.GetExistingBlobs(node.DocumentImportFile.CodedObject.Object, BLOBType.Unknown).FirstOrDefault();
                    if (existingBlob != null && existingBlob.BinaryAttributeValues.Any() && existingBlob.BinaryAttributeValues[0].HasValue)
                    {
                        var iError = new ImportError(ImportErrorLevel.CriticalError, Strings.BlobExists, -1);
                        ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(0, iError);
                    }
                }
                classDef = node.DocumentImportFile.CodedObject.Object.Class;
            }
            else
            {
                // Without an id, the new object takes the class chosen for the file.
                if (node.DocumentImportFile.CodedObject.PublicId == -1)
                {
                    classDef = node.DocumentImportFile.Class;
                }
                else
                {
                    if (node.DocumentImportFile.CodedObject.Object != null)
                    {
                        var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.ObjectWithIdAlreadyExists, node.DocumentImportFile.CodedObject.PublicId), -1);
                        ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(0, err);
                        return;
                    }

                    // An id not yet in the database must still pass the data layer's public id
                    // check. A failure is only a warning, yet it still ends validation of this
                    // file.
                    if (!_dbSession.DbFacade.DataDAO.ValidateObjectPublicIdFromImport(node.DocumentImportFile.CodedObject.PublicId, out string errorMessage))
                    {
                        var err = new ImportError(ImportErrorLevel.Warning, errorMessage, -1);
                        ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(0, err);
                        return;
                    }
                    classDef = node.DocumentImportFile.Class;
                }
            }

            // The path and file name attributes are looked up by meta id among the class's
            // attribute members; a class lacking either gets a warning, not a critical error.
            var filePathAttrMember = classDef.ObjectDef.AttributeMembers.FirstOrDefault(a => a.AttributeDef.MetaId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributePathMetaId));
            if (filePathAttrMember == null)
            {
                var err = new ImportError(ImportErrorLevel.Warning, Strings.AttributePathMissing, -1);
                ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(0, err);
            }

            var fileNameAttrMember = classDef.ObjectDef.AttributeMembers.FirstOrDefault(a => a.AttributeDef.MetaId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeFileNameMetaId));
            if (fileNameAttrMember == null)
            {
                var err = new ImportError(ImportErrorLevel.Warning, Strings.AttributeFileNameMissing, -1);
                ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(0, err);
            }

            // A relation object whose public id is not found in the database is a critical error.
            if (node.DocumentImportFile.RelationObject != null && _dbSession.DbFacade.GetObjectByPublicId(node.DocumentImportFile.RelationObject.PublicId) == null)
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.RelationWithCode_0_DoesNotBelongToClassOrSubclass, node.DocumentImportFile.RelationSelection.RelationRule.RelCode), -1);
                ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(0, err);
            }

            // The relation selection is checked against this class and the relation object's
            // class; the error is stored under the relation object's public id rather than key 0.
            if (node.DocumentImportFile.RelationSelection != null && node.DocumentImportFile.RelationObject != null)
            {
                var relSelCopy = node.DocumentImportFile.RelationSelection;
                if (node.DocumentImportFile.RelationObject != null && !UtilFunctions.ValidateRelation(ref relSelCopy, _dbSession, classDef, node.DocumentImportFile.RelationObject.Class))
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, Strings.ThisRelationIsNotValid, 0);
                    ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(node.DocumentImportFile.RelationObject.PublicId, err);
                }
            }

            // ReadOnly users always fail; ReadWrite users fail only for a class that is not
            // user-editable; any other user type passes.
            if (_dbSession.DbUser.UserType == ZentafenUserType.ReadOnly || (_dbSession.DbUser.UserType == ZentafenUserType.ReadWrite && !classDef.IsUserEditable))
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.User_0_DontHaveRightsToEditThisObject, _dbSession.DbUser.Name), -1);
                ((IDocumentImportFile)node.DocumentImportFile).ErrorList.AddSingleObject(0, err);
            }
        }

        /// <summary>
        /// Checks one raster file in the manner of ValidateDocument, writing under key 0 into the
        /// file's error list. A raster with a coded object must name an existing object, whose
        /// class is then used; otherwise the class chosen for the file is used. The class must
        /// allow a raster geo object before the node's symbol is set from it, and the relation and
        /// rights checks follow.
        /// </summary>
        private void ValidateRaster(EditObjectTreeItemViewModel node)
        {
            node.RasterImportFile.ErrorList.Clear();

            IClassDef classDef;
            if (node.RasterImportFile.CodedObject != null)
            {
                if (node.RasterImportFile.CodedObject.PublicId == -1)
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, Strings.MissingOrInvalidIntrasisCode, -1);
                    node.RasterImportFile.ErrorList.AddSingleObject(0, err);
                    return;
                }
                if (node.RasterImportFile.CodedObject.Object == null)
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.ObjectWithIdDoesNotExist, node.RasterImportFile.CodedObject.PublicId), -1);
                    node.RasterImportFile.ErrorList.AddSingleObject(0, err);
                    return;
                }
                classDef = node.RasterImportFile.CodedObject.Object.Class;
            }
            else
            {
                classDef = node.RasterImportFile.Class;
            }
            // Reached when the file has no coded object and no class was chosen; nothing further
            // can be checked.
            if (classDef == null)
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, Strings.NoClassSelected, -1);
                node.RasterImportFile.ErrorList.AddSingleObject(0, err);
                return;
            }
            // Critical when none of the class's geo object definitions is a raster; for example, a
            // class that allows only points and polygons fails here.
            if (classDef.ObjectDef.GeoObjectDefs.All(god => god.GeoObjectType != GeoObjectType.Raster))
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, Strings.ThisClassCannotHaveRasterGeoObject, -1);
                node.RasterImportFile.ErrorList.AddSingleObject(0, err);
                return;
            }

            // The symbol is updated only for a class that passed the checks above.
            node.UpdateSymbolByClassDef(classDef);

            if (node.RasterImportFile.RelationObject != null && _dbSession.DbFacade.GetObjectByPublicId(node.RasterImportFile.RelationObject.PublicId) == null)
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.RelationWithCode_0_DoesNotBelongToClassOrSubclass, node.RasterImportFile.RelationSelection.RelationRule.RelCode), -1);
                node.RasterImportFile.ErrorList.AddSingleObject(0, err);
            }

            if (node.RasterImportFile.RelationSelection != null && node.RasterImportFile.RelationObject != null)
            {
                var relSelCopy = node.RasterImportFile.RelationSelection;
                if (node.RasterImportFile.RelationObject != null && !UtilFunctions.ValidateRelation(ref relSelCopy, _dbSession, classDef, node.RasterImportFile.RelationObject.Class))
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, Strings.ThisRelationIsNotValid, 0);
                    node.RasterImportFile.ErrorList.AddSingleObject(node.RasterImportFile.RelationObject.PublicId, err);
                }
            }

            if (_dbSession.DbUser.UserType == ZentafenUserType.ReadOnly || (_dbSession.DbUser.UserType == ZentafenUserType.ReadWrite && !classDef.IsUserEditable))
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.User_0_DontHaveRightsToEditThisObject, _dbSession.DbUser.Name), -1);
                node.RasterImportFile.ErrorList.AddSingleObject(0, err);
            }
        }

        /// <summary>
        /// Adds every problem of one import object to the survey error list under its UniqueId. It
        /// neither clears earlier entries nor copies anything onto the node; callers remove the
        /// entries first and copy them afterwards. The checks cover class and subclass, public id
        /// rules, existing database objects, duplicates in the file, user rights, shapefile
        /// attribute mapping, coded relations and allowed geo object types.
        /// </summary>
        private void ValidateObject(EditObjectTreeItemViewModel objNode)
        {           
            if (objNode.ImportObject.Class == null)
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, Strings.ClassCodeIsMissing, -1);
                _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
            }

            // A site-class object must use public id 0; any other id is critical.
            if (objNode.ImportObject.Class != null && objNode.ImportObject.Class.MetaId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId) && objNode.ImportObject.PublicId != 0)
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.ObjectOfTypeSiteMustHaveId0, objNode.ImportObject.PublicId), -1);
                _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
            }

            // The database is queried once by public id; the result decides between the new-id
            // check and the existing-object checks below.
            IObject existingObj = _dbSession.DbFacade.GetObjectByPublicId(objNode.ImportObject.PublicId);
            IObjectImportFile objectFile = _surveyImportFile as IObjectImportFile;
            // Applies only when the survey file is also an object import file: a subclass given
            // both by code and by a designator field is critical.
            if (objNode.ImportObject.Class != null && objectFile != null)
            {
                if (objNode.ImportObject.SubClassCode != null && !string.IsNullOrWhiteSpace(objectFile.ObjectFileMapping.DesignatorField))
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, Strings.SubclassIsSpecifiedBothByDesignatorAndCode, -1);
                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                }
            }

            if (existingObj == null)
            {
                var errorMessage = string.Empty;
                bool valid = _dbSession.DbFacade.DataDAO.ValidateObjectPublicIdFromImport(objNode.ImportObject.PublicId, out errorMessage);
                if (!valid)
                {
                    var err = new ImportError(ImportErrorLevel.Warning, errorMessage, -1);
                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                }
            }
            else
            {
                if (objNode.ImportObject.Class != null)
                {
                    // An existing object's class and subclass must match the imported ones; a
                    // missing imported class or subclass skips that comparison.
                    if (objNode.ImportObject.Class.MetaId != existingObj.ClassId)
                    {
                        var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.ExistingObjectWithId_0_IsNotOfClass_1, objNode.ImportObject.PublicId, objNode.ImportObject.Class.Name), 0);
                        _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                    }
                }

                if (objNode.ImportObject.SubClass != null)
                {
                    if (objNode.ImportObject.SubClass.MetaId != existingObj.SubClassId)
                    {
                        var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.ExistingObjectWithId_0_IsNotOfSubClass_1, objNode.ImportObject.PublicId, objNode.ImportObject.SubClass.Name), 0);
                        _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                    }
                }

                // Any geo object on an import object that matches an existing database object is
                // reported, as a warning, as an addition to that object.
                if (objNode.ImportObject.GeoObjects.Count > 0)
                {
                    var err = new ImportError(ImportErrorLevel.Warning, string.Format(Strings.NewGeoObjectAddedToExistingObject, objNode.ImportObject.PublicId), -1);
                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                }
            }

            int classId = objNode.ImportObject.Class?.MetaId ?? -1;
            int subclassId = objNode.ImportObject.SubClass?.MetaId ?? -1;
            // The list includes this object itself, which always matches its own class and
            // subclass, so an error needs another import object with the same public id. Example:
            // two objects with public id 5, one in class A and one in class B, each get one
            // different-class error, and the loop stops at the first mismatch. A missing class or
            // subclass counts as -1.
            foreach (ZentafenCodedObject importObject in _surveyImportFile.ImportObjects.FindAll(i => i.PublicId == objNode.ImportObject.PublicId))
            {
                int secondClass = importObject.Class?.MetaId ?? -1;
                int secondSubclass = importObject.SubClass?.MetaId ?? -1;
                if (secondClass != classId)
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.ObjectWithSameIdButDifferentClassIsPresent, objNode.ImportObject.PublicId), -1);
                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                    break;
                }
                else if (secondSubclass != subclassId)
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.ObjectWithSameIdButDifferentSubclassIsPresent, objNode.ImportObject.PublicId), -1);
                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                    break;
                }
            }

            // With ?. a missing class is not treated as non-editable, because null == false is
            // false; for such an object only ReadOnly users fail.
            if (_dbSession.DbUser.UserType == ZentafenUserType.ReadOnly || (_dbSession.DbUser.UserType == ZentafenUserType.ReadWrite && objNode.ImportObject.Class?.IsUserEditable == false))
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.User_0_DontHaveRightsToEditThisObject, _dbSession.DbUser.Name), -1);
                _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
            }

            // For a shapefile with a chosen class, an object of another class gets a warning that
            // its attribute data will not be imported; so does one whose subclass is missing or
            // different while the file has a subclass.
            var shpFile = _surveyImportFile as ShpImportFile;
            if (shpFile != null && shpFile.Class != null && objNode.ImportObject.Class != null)
            {
                if (shpFile.Class.MetaId != objNode.ImportObject.Class.MetaId)
                {
                    var err = new ImportError(ImportErrorLevel.Warning, Strings.AttributeDataWillNotBeImportedForClass, -1);
                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                }
                else if (objNode.ImportObject.SubClass == null && shpFile.SubClass != null || shpFile.SubClass != null && objNode.ImportObject.SubClass != null && shpFile.SubClass.MetaId != objNode.ImportObject.SubClass.MetaId)
                {
                    var err = new ImportError(ImportErrorLevel.Warning, Strings.AttributeDataWillNotBeImportedForSubclass, -1);
                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                }
            }

            // Resolves and checks the object's coded relation from whichever side this object is
            // on.
            if (objNode.ImportObject.IntrasisCodedRelation != null)
            {
                IClassDef childClass = objNode.ImportObject.IntrasisCodedRelation.Child?.Class;
                IClassDef parentClass = objNode.ImportObject.IntrasisCodedRelation.Parent?.Class;
                if (childClass != null && parentClass != null)
                {
                    // A relation rule is looked up only when both classes are known and there is
                    // either an existing rule or a relation code other than a space; the rule's
                    // own code takes precedence over the stored character.
                    if (objNode.ImportObject.IntrasisCodedRelation.RelationRule != null || objNode.ImportObject.IntrasisCodedRelation.RelationCode != ' ')
                    {
                        string relationCode = objNode.ImportObject.IntrasisCodedRelation.RelationRule?.RelCode ?? objNode.ImportObject.IntrasisCodedRelation.RelationCode.ToString();
                        objNode.ImportObject.IntrasisCodedRelation.RelationRule = IntrasisCodedRelation.GetRelationRule(_dbSession.DbFacade.DataDAO, childClass, parentClass, relationCode);
                    }
                }
                // This object is the child: the parent is looked for first in the database by
                // public id, then among the import objects by UniqueId.
                if (objNode.ImportObject.IntrasisCodedRelation.Child != null && objNode.ImportObject.IntrasisCodedRelation.Child == objNode.ImportObject)
                {
                    if (objNode.ImportObject.IntrasisCodedRelation.Parent == null)
                    {
                        _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, Strings.ParentNotExisting, objNode.ImportObject.UniqueId));
                    }
                    else
                    {
                        if (objNode.ImportObject.IntrasisCodedRelation.RelationRule == null)
                        {
                            _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, Strings.ThisRelationIsNotValid, -1));
                        }
                        else
                        {
                            IObject parentObj = _dbSession.DbFacade.GetObjectByPublicId(objNode.ImportObject.IntrasisCodedRelation.Parent.PublicId);
                            if (parentObj == null)
                            {
                                ZentafenCodedObject parentImportedObj = _surveyImportFile.ImportObjects.FirstOrDefault(io => io.UniqueId == objNode.ImportObject.IntrasisCodedRelation.Parent.UniqueId);
                                if (parentImportedObj != null)
                                {
                                    if (!_dbSession.DbFacade.DataDAO.IsRelationValid(objNode.ImportObject.Class, parentImportedObj.Class, objNode.ImportObject.IntrasisCodedRelation.RelationRule))
                                        _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, Strings.ThisRelationIsNotValid, -1));
                                    // ObjectHasErrors reads the list as it stands, so the result
                                    // depends on whether the parent has already been validated in
                                    // the current pass.
                                    if (_surveyImportFile.ErrorList.ObjectHasErrors(parentImportedObj))
                                    {
                                        var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.RelationObjectContainsErrors_0, "errors"), 0);
                                        _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                                    }
                                }
                                else
                                {
                                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, Strings.ParentNotExisting, objNode.ImportObject.UniqueId));
                                    // The missing parent is cleared from the relation, so a later
                                    // validation takes the null-parent branch above and reports
                                    // the same ParentNotExisting error.
                                    objNode.ImportObject.IntrasisCodedRelation.Parent = null;
                                }
                            }
                            else
                            {
                                if (!_dbSession.DbFacade.DataDAO.IsRelationValid(objNode.ImportObject.Class, parentObj.Class, objNode.ImportObject.IntrasisCodedRelation.RelationRule))
                                {
                                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, Strings.ThisRelationIsNotValid, -1));
                                }
                            }
                        }
                    }
                }
                else if (objNode.ImportObject.IntrasisCodedRelation.Parent != null && objNode.ImportObject.IntrasisCodedRelation.Parent == objNode.ImportObject)
                {
                    // This object is the parent: the same checks run against the child, ending in
                    // ChildNotExisting and a cleared child when the child is not found.
                    if (objNode.ImportObject.IntrasisCodedRelation.Child == null)
                    {
                        _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, Strings.ChildNotExisting, objNode.ImportObject.UniqueId));
                    }
                    else
                    {
                        if (objNode.ImportObject.IntrasisCodedRelation.RelationRule == null)
                        {
                            _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, Strings.ThisRelationIsNotValid, -1));
                        }
                        else
                        {
                            IObject childObj = _dbSession.DbFacade.GetObjectByPublicId(objNode.ImportObject.IntrasisCodedRelation.Child.PublicId);
                            if (childObj == null)
                            {
                                ZentafenCodedObject childImportedObj = _surveyImportFile.ImportObjects.FirstOrDefault(io => io.UniqueId == objNode.ImportObject.IntrasisCodedRelation.Child.UniqueId);
                                if (childImportedObj != null)
                                {
                                    if (!_dbSession.DbFacade.DataDAO.IsRelationValid(objNode.ImportObject.Class, childImportedObj.Class, objNode.ImportObject.IntrasisCodedRelation.RelationRule))
                                        _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, Strings.ThisRelationIsNotValid, -1));
                                    if (_surveyImportFile.ErrorList.ObjectHasErrors(childImportedObj))
                                    {
                                        var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.RelationObjectContainsErrors_0, "errors"), 0);
                                        _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, err);
                                    }
                                }
                                else
                                {
                                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, Strings.ChildNotExisting, objNode.ImportObject.UniqueId));
                                    objNode.ImportObject.IntrasisCodedRelation.Child = null;
                                }
                            }
                            else
                            {
                                if (!_dbSession.DbFacade.DataDAO.IsRelationValid(objNode.ImportObject.Class, childObj.Class, objNode.ImportObject.IntrasisCodedRelation.RelationRule))
                                {
                                    _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, Strings.ThisRelationIsNotValid, -1));
                                }
                            }
                        }
                    }
                }
            }

            // Every geo object must have a definition in the class. The first one that does not
            // adds one critical error and stops the loop, so further mismatches are not reported.
            if (objNode.ImportObject.Class != null)
            {
                foreach (IGeoObject geoObj in objNode.ImportObject.GeoObjects)
                {
                    var geoObjDef = objNode.ImportObject.Class.ObjectDef.GeoObjectDefs.FirstOrDefault(god => god.Definition.MetaId == geoObj.Meta.MetaId);
                    if (geoObjDef == null)
                    {
                        _surveyImportFile.ErrorList.AddSingleObject(objNode.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.GeoObjectType_0_DoesNotBelongToClassOrSubclass, geoObj.Meta.GeoObjectType), -1));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks a geo object's code and, for any type other than raster, its extent; both checks
        /// write under the geo object's public id. reprojected is set only by ValidateExtent and
        /// stays false for rasters.
        /// </summary>
        private void ValidateGeoObject(EditObjectTreeItemViewModel geoObjNode, out bool reprojected)
        {
            reprojected = false;

            // A missing code is critical; the formatted message receives that null code.
            if (geoObjNode.GeoObject.Meta.Code == null)
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, string.Format(Strings.IncorrectGeoObjectCode, geoObjNode.GeoObject.Meta.Code), geoObjNode.GeoObject.Object.PublicId);
                _surveyImportFile.ErrorList.AddSingleObject(geoObjNode.GeoObject.Object.PublicId, err);
            }

            if (geoObjNode.GeoObject.Meta.GeoObjectType != GeoObjectType.Raster)
            {
                ValidateExtent(geoObjNode, out reprojected);
            }
        }

        /// <summary>
        /// Checks a geo object's geometry and writes each problem under the geo object's public id.
        /// A missing geometry is the only problem reported in that case, and the method returns at
        /// once.
        /// </summary>
        private void ValidateGeometry(EditObjectTreeItemViewModel geoObjectNode)
        {
            if (geoObjectNode.GeoObject.Geometry == null)
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, Strings.GeoObjectHasNoGeometry, geoObjectNode.GeoObject.Object.PublicId);
                _surveyImportFile.ErrorList.AddSingleObject(geoObjectNode.GeoObject.Object.PublicId, err);
                return;
            }

            NetTopologySuite.Geometries.Geometry geometry = geoObjectNode.GeoObject.Geometry;

            // Polygon and line types must be simple, have a single part, have no NaN coordinate
            // and have enough vertices.
            if (geometry.OgcGeometryType.IsPolygon() || geometry.OgcGeometryType.IsPolyline())
            {
                if (!geometry.IsSimple)
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, Strings.SelfIntersect, geoObjectNode.GeoObject.Object.PublicId);
                    _surveyImportFile.ErrorList.AddSingleObject(geoObjectNode.GeoObject.Object.PublicId, err);
                }
                // Any geometry with more than one part, such as a multipolygon of two polygons, is
                // reported as multipart.
                if (geometry.NumGeometries > 1)
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, Strings.MultiPartGeometry, geoObjectNode.GeoObject.Object.PublicId);
                    _surveyImportFile.ErrorList.AddSingleObject(geoObjectNode.GeoObject.Object.PublicId, err);
                }
                // A coordinate with NaN in X, Y or Z counts as missing; the first such coordinate
                // adds one error and ends the scan.
                for (int i = 0; i < geometry.Coordinates.Length; i++)
                {
                    var coord = geometry.Coordinates[i];
                    if (double.IsNaN(coord.X) || double.IsNaN(coord.Y) || double.IsNaN(coord.Z))
                    {
                        var err = new ImportError(ImportErrorLevel.CriticalError, Strings.CoordinateMissing, geoObjectNode.GeoObject.Object.PublicId);
                        _surveyImportFile.ErrorList.AddSingleObject(geoObjectNode.GeoObject.Object.PublicId, err);
                        break;
                    }
                }

                if (geometry.OgcGeometryType.IsPolygon())
                {
                    // The coordinates include the ring's closing point, so a triangle has four and
                    // passes, while three or fewer fail.
                    if (geometry.Coordinates.Length < 4)
                    {
                        var err = new ImportError(ImportErrorLevel.CriticalError, Strings.NotEnoughVertices, geoObjectNode.GeoObject.Object.PublicId);
                        _surveyImportFile.ErrorList.AddSingleObject(geoObjectNode.GeoObject.Object.PublicId, err);
                    }
                    if (geometry.Area < 0)
                    {
                        var err = new ImportError(ImportErrorLevel.CriticalError, Strings.NegativeArea, geoObjectNode.GeoObject.Object.PublicId);
                        _surveyImportFile.ErrorList.AddSingleObject(geoObjectNode.GeoObject.Object.PublicId, err);
                    }
                }

                // A line needs at least two coordinates.
                if (geometry.OgcGeometryType.IsPolyline() && geometry.Coordinates.Length < 2)
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, Strings.NotEnoughVertices, geoObjectNode.GeoObject.Object.PublicId);
                    _surveyImportFile.ErrorList.AddSingleObject(geoObjectNode.GeoObject.Object.PublicId, err);
                }
            }

            // A point is checked on its own coordinate; the polygon and line checks above do not
            // apply to it.
            if (geometry.OgcGeometryType == OgcGeometryType.Point)
            {
                NetTopologySuite.Geometries.Point point = (NetTopologySuite.Geometries.Point)geometry;
                if (double.IsNaN(point.X) || double.IsNaN(point.Y) || double.IsNaN(point.Z))
                {
                    var err = new ImportError(ImportErrorLevel.CriticalError, Strings.CoordinateMissing, geoObjectNode.GeoObject.Object.PublicId);
                    _surveyImportFile.ErrorList.AddSingleObject(geoObjectNode.GeoObject.Object.PublicId, err);
                }
            }
        }

        /// <summary>
        /// Reports a geo object whose bounding box is not wholly inside the limits stored on the
        /// system object. It also sets reprojected when the file's and the database's spatial
        /// systems are both known and their SRIDs differ.
        /// </summary>
        private void ValidateExtent(EditObjectTreeItemViewModel geoObjNode, out bool reprojected)
        {
            reprojected = _surveyImportFile.CoordinateSystem != null && _spatialSystem != null && !(_surveyImportFile.CoordinateSystem.Srid == _spatialSystem.Srid);
            IObject sysObj = _dbSession.DbFacade.GetSystemObject();
            // A missing limit becomes an infinite bound, so a system object without any limits
            // accepts every finite extent.
            double maxAllowedX = sysObj.GetDecimalAttributeValue(_dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeMaxXMetaId), true) ?? double.PositiveInfinity;
            double minAllowedX = sysObj.GetDecimalAttributeValue(_dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeMinXMetaId), true) ?? double.NegativeInfinity;
            double maxAllowedY = sysObj.GetDecimalAttributeValue(_dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeMaxYMetaId), true) ?? double.PositiveInfinity;
            double minAllowedY = sysObj.GetDecimalAttributeValue(_dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.AttributeMinYMetaId), true) ?? double.NegativeInfinity;
            Envelope sysObjectEnvelope = new Envelope(minAllowedY, maxAllowedY, minAllowedX, maxAllowedX);

            NetTopologySuite.Geometries.Geometry geometry = geoObjNode.GeoObject.Geometry;
            // A geo object without geometry passes here; ValidateGeometry reports it.
            if (geometry == null)
                return;

            // Contains needs the whole bounding box inside the limits; a box that only overlaps
            // them is critical.
            if (sysObjectEnvelope.Contains(geometry.EnvelopeInternal))
                return;
            else
            {
                var err = new ImportError(ImportErrorLevel.CriticalError, Strings.CoordinatesNotWithinLimit, geoObjNode.GeoObject.Object.PublicId);
                _surveyImportFile.ErrorList.AddSingleObject(geoObjNode.GeoObject.Object.PublicId, err);
            }
        }

        /// <summary>
        /// Replaces a geo object node's data from geoObj and rebuilds its coordinate children. Only
        /// the first node with the public id changes, nothing is validated again, and nothing
        /// happens when no node matches.
        /// </summary>
        public void UpdateGeoObjectGeometry(int geoObjectPublicId, IGeoObject geoObj)
        {
            foreach (var node in GeoObjectTreeNodes)
            {
                if (node.GeoObject.Object.PublicId == geoObjectPublicId)
                {
                    node.UpdateGeoObjectNode(geoObj);
                    node.Children.Clear();
                    AddCoordinateNodes(node, node.GeoObject.Geometry.Coordinates);
                    return;
                }
            }
        }

        /// <summary>
        /// Applies a shape edited in the map to the matching geo object. It converts the shape with
        /// the database SRID, stores the result in both the import file's geo object and the node,
        /// rebuilds the coordinate children, validates the geo object and then every import object
        /// again, and renames the node. A public id with no node changes nothing.
        /// </summary>
        public void UpdateGeoObjectGeometry(int geoObjectPublicId, IShape shape)
        {
            foreach (var node in GeoObjectTreeNodes)
            {
                if (node.GeoObject.Object.PublicId == geoObjectPublicId)
                {
                    // The parent import object is found by reference in ImportObjects.
                    var importObj = _surveyImportFile.ImportObjects.FirstOrDefault(o => o == node.Parent.ImportObject);
                    int objIndex = _surveyImportFile.ImportObjects.IndexOf(importObj);
                    int geoObjIndex = -1;
                    // The loop has no break, so if the same geo object appears twice the last
                    // position is used; not finding it throws.
                    for (var i = 0; i < _surveyImportFile.ImportObjects[objIndex].GeoObjects.Count; i++)
                    {
                        if (_surveyImportFile.ImportObjects[objIndex].GeoObjects[i] == node.GeoObject)
                        {
                            geoObjIndex = i;
                        }
                    }
                    if (geoObjIndex == -1)
                        throw new ApplicationException("Could not find GeoObject!");

                    // Without a database spatial system, the shape is converted with SRID 0.
                    int projection = _spatialSystem?.Srid ?? 0;
                    _surveyImportFile.ImportObjects[objIndex].GeoObjects[geoObjIndex].Geometry = shape.ToGeometry(projection);

                    node.GeoObject.Geometry = shape.ToGeometry(projection);
                    node.Children.Clear();
                    AddCoordinateNodes(node, node.GeoObject.Geometry.Coordinates);
                    // The geo object's entries are removed before the checks, so only the new
                    // geometry's problems remain.
                    _surveyImportFile.ErrorList.Remove(node.GeoObject.Object.PublicId, false);
                    node.ClearErrors();
                    // The reprojected result is not used here.
                    ValidateGeoObject(node, out bool reprojected);
                    ValidateGeometry(node);
                    ImportErrorList errorList = _surveyImportFile.ErrorList.FirstOrDefault(kvp => kvp.Key == node.GeoObject.Object.PublicId).Value;
                    if (errorList != null)
                    {
                        foreach (var importError in (List<ImportError>)errorList)
                        {
                            node.AddImportError(importError);
                        }
                    }

                    // Every import object's errors are then removed and rebuilt, following the
                    // same steps as after a delete.
                    foreach (EditObjectTreeItemViewModel child in _sessionNode.Children)
                    {
                        _surveyImportFile.ErrorList.Remove(child.ImportObject.UniqueId, false);
                        child.ClearErrors();
                    }

                    foreach (EditObjectTreeItemViewModel item in _sessionNode.Children)
                    {
                        ValidateObject(item);
                        if (item.ImportObject.SubClassErrorFromParse != "")
                            _surveyImportFile.ErrorList.AddSingleObject(item.ImportObject.UniqueId, new ImportError(ImportErrorLevel.CriticalError, item.ImportObject.SubClassErrorFromParse, 0));

                        errorList = _surveyImportFile.ErrorList.FirstOrDefault(kvp => kvp.Key == item.ImportObject.UniqueId).Value;
                        if (errorList != null)
                        {
                            foreach (var importError in (List<ImportError>)errorList)
                            {
                                item.AddImportError(importError);
                            }
                        }
                    }
                    // The node's name is refreshed once the new geometry is in place.
                    node.UpdateName();
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// Returns a new empty list, so the import tree offers no target items.
        /// </summary>
        public List<EditObjectTreeItemViewModel> GetTargetItems()
        {
            return new List<EditObjectTreeItemViewModel>();
        }
    }
}
