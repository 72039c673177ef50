/*
 * Maintains a WPF tree for the edit session: one root session node, under it one node per object
 * (or feature layer), under each object its current and historic geo object nodes, and under those
 * one node per ZM coordinate. Objects enter through AddData or AddObjectNode. Map edits arrive
 * through AddNewGeoObject, UpdateGeoObjectGeometry and DeleteGeoObject, which keep a registry
 * keyed by each geo object's own public id and pending lists of deleted geo objects and of objects
 * that lost geo objects. SaveObjects uses these lists in one database transaction: it writes
 * events, session origins, geometries read back from the map layers and historic copies, then
 * deletes the pending geo objects and commits. After the commit it rebuilds the affected object
 * nodes on the UI thread. Selection is routed through each node's PropertyChanged handler, and
 * moving the selection to another object while one has unsaved geo objects runs the map's save
 * action.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using GongSolutions.Wpf.DragDrop;
using Zentafen.Db.Common;
using Zentafen.DataAccess;
using Zentafen.DataAccess.Entities;
using Zentafen.Geometry;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Menus;
using Zentafen.UIComponents;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Implementation;
using Newtonsoft.Json;
using Zentafen.Db.Common.DAO;
using Object = Zentafen.DataAccess.Entities.Object;
using EventType = Zentafen.Db.Common.EventType;


namespace Zentafen.IntrasisApp.EditView.ViewModels;

/// <summary>
/// Implements IDropTarget only to refuse drops; DragOver sets no effect and Drop does nothing.
/// </summary>
public class EditObjectTreeViewModel : BaseViewModel, IDropTarget, IEditObjectTreeViewModel
{
    private readonly SessionBase _dbSession;
    private readonly EditViewTocViewModel _editViewTocViewModel;
    /// <summary>
    /// Root node, created once by PopulateTree and added as ObjectTreeNodes[0]; it stays null when
    /// no database session was given.
    /// </summary>
    private EditObjectTreeItemViewModel _sessionNode;
    private EditObjectTreeItemViewModel _selectedTreeItem;
    /// <summary>
    /// Objects queued by AddData; PopulateTree turns each into nodes and then clears the queue.
    /// </summary>
    private readonly List<IObject> _objectsToAdd;
    /// <summary>
    /// Maps the public id of a geo object's own Object to that geo object's current node; historic
    /// geo object nodes are never registered here.
    /// </summary>
    private SortedList<int,EditObjectTreeItemViewModel> _slGeoObjectNodes;
        
    /// <summary>
    /// Objects that lost a geo object through a move; SaveObjects always saves them and clears the
    /// list after commit.
    /// </summary>
    private readonly List<IObject> _objectsWithGeoObjectsRemoved;
    /// <summary>
    /// Persisted geo objects deleted in the tree, keyed by the geo object's ObjectId and waiting
    /// for SaveObjects to delete them in the database.
    /// </summary>
    private readonly SortedList<int,IGeoObject> _slDeletedGeoObjects;
    /// <summary>
    /// Same key as _slDeletedGeoObjects, giving the ObjectId of the object that owned the geo
    /// object when it was deleted, so that object can be reloaded after the delete.
    /// </summary>
    private readonly SortedList<int,int> _slDelGeoObjectIdToObjectId;
    /// <summary>
    /// Objects whose tree nodes must be rebuilt after a commit, keyed by ObjectId so each is
    /// rebuilt once; filled and cleared inside SaveObjects.
    /// </summary>
    private readonly SortedList<int,IObject> _slUpdateHistoricGeoObjectsOn;
    /// <summary>
    /// Handed by reference to the move dialog's view model each time the move command runs.
    /// </summary>
    private IGeoRel _geoRelRemovedByGeoObjectMove;
    private readonly ICommand _showPropertiesCommand;
    /// <summary>
    /// True while MoveGeoObjectAction moves a node, so the SelectedTreeItem setter does not start
    /// its own save; reset in a finally block.
    /// </summary>
    private bool _ignoreSelectionChangeForSave;
    /// <summary>
    /// Property names passed to OnPropertyChanged so bindings refresh.
    /// </summary>
    public static string ObjectTreeNodesProperty => "ObjectTreeNodes";
    public static string SelectedTreeItemProperty => "SelectedTreeItem";
    public static string ObjectCountProperty => "ObjectCount";
    public static string SelectionNodeProperty => "SelectionNode";

    /// <summary>
    /// PopulateTree here only builds the root node, because the add queue is still empty.
    /// </summary>
    public EditObjectTreeViewModel(SessionBase dbSession, EditViewTocViewModel editViewTocViewModel,ICommand showPropertiesCommand)
    {
        _dbSession = dbSession;
        _editViewTocViewModel = editViewTocViewModel;
        _showPropertiesCommand = showPropertiesCommand;
        ObjectTreeNodes = new ObservableCollection<EditObjectTreeItemViewModel>();

        _objectsToAdd = new List<IObject>();
        Objects = new List<IObject>();
        _objectsWithGeoObjectsRemoved = new List<IObject>();
        _slDeletedGeoObjects = new SortedList<int, IGeoObject>();
        _slDelGeoObjectIdToObjectId = new SortedList<int, int>();
        _slUpdateHistoricGeoObjectsOn = new SortedList<int, IObject>();
        PopulateTree();
    }

    public ObservableCollection<EditObjectTreeItemViewModel> ObjectTreeNodes { get; }

    /// <summary>
    /// Bound selection; set only through Node_PropertyChanged, which reacts to a node's IsSelected
    /// change.
    /// </summary>
    public EditObjectTreeItemViewModel SelectedTreeItem
    {
        get => _selectedTreeItem;
        private set
        {
            if(_selectedTreeItem == value)return;
            try
            {
                // The object node that owns the new selection; null when the selection is cleared.
                EditObjectTreeItemViewModel newObjNode = value?.FindParentNodeOfType(EditObjectTreeItemNodeType.ObjectNode);
                // Every other object node; children without an Object, such as feature layer
                // nodes, are left out.
                List<EditObjectTreeItemViewModel> objNodes = _sessionNode.Children.Where(objNode => objNode != newObjNode && objNode.Object != null).ToList();

                // Example: with objects A and B, a geo object of A edited and not saved, selecting
                // a coordinate under B finds A dirty and saves; selecting inside A does not,
                // because A's own node is excluded.
                if (!_ignoreSelectionChangeForSave && objNodes.Any(oNode => oNode.Object.GeoRels.Any(gr => ((GeoObject)gr.GeoObject).DirtyState.NeedSaving())))
                {
                    // The save runs before the selection changes, so the edits are written while
                    // the old object is still current.
                    _editViewTocViewModel.EditViewMapViewModel.SaveEditsAction(null);
                }

                // Reached only if the save did not throw; on an exception the old selection stays
                // and the error is only logged.
                _selectedTreeItem = value;
                OnPropertyChanged(SelectedTreeItemProperty);
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }
    }
        
    /// <summary>
    /// Counts Objects, which includes objects still queued for PopulateTree.
    /// </summary>
    public int ObjectCount => Objects.Count;

    public List<IObject> Objects { get; }

    /// <summary>
    /// Returns the current geo object nodes created for the queued objects, an empty list on error,
    /// or null when there is no session.
    /// </summary>
    private List<EditObjectTreeItemViewModel> PopulateTree()
    {
        try
        {
            if (_sessionNode == null)
            {
                ObjectTreeNodes.Clear();
                // Without a session the tree stays empty, and members that index
                // ObjectTreeNodes[0] cannot be used.
                if (_dbSession == null) return null;

                // The registry is reset only together with a new root node.
                _slGeoObjectNodes = new SortedList<int, EditObjectTreeItemViewModel>();

                _sessionNode = new EditObjectTreeItemViewModel(_dbSession.DbFacade.SysDefs, _dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject, null, ContextMenuBuilder);
                _sessionNode.IsExpanded = true;
                _sessionNode.PropertyChanged += Node_PropertyChanged;
                ObjectTreeNodes.Add(_sessionNode);
            }

            var newNodes = new List<EditObjectTreeItemViewModel>();
            foreach (var obj in _objectsToAdd)
            {
                newNodes.AddRange(AddObjectNode(obj, _sessionNode));
            }

            // The queue is cleared only after every queued object got its nodes; on an exception
            // it keeps its contents for the next call.
            _objectsToAdd.Clear();
            OnPropertyChanged(ObjectTreeNodesProperty);
            return newNodes;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            // An exception, such as a public id already in the registry, is logged and an empty
            // list is returned.
            return new List<EditObjectTreeItemViewModel>();
        }
    }

    /// <summary>
    /// Builds one object node with all its geo object and coordinate children, and returns only the
    /// current geo object nodes.
    /// </summary>
    private List<EditObjectTreeItemViewModel> AddObjectNode(IObject obj, EditObjectTreeItemViewModel sessionNode)
    {
        var newObjNode = new EditObjectTreeItemViewModel(this._dbSession.DbFacade.SysDefs, obj, sessionNode, ContextMenuBuilder);
        newObjNode.PropertyChanged += Node_PropertyChanged;
        sessionNode.Children.Add(newObjNode);
            
        var newGeoNodes = new List<EditObjectTreeItemViewModel>();
        foreach (var geoRel in obj.GeoRels)
        {
            // Each georel yields one current geo object node, which carries the geometry for its
            // coordinate children.
            var geoObjNode = new EditObjectTreeItemViewModel(this._dbSession.DbFacade.SysDefs, geoRel.GeoObject, geoRel.GeoObject.Geometry, newObjNode, ContextMenuBuilder);
            geoObjNode.PropertyChanged += Node_PropertyChanged;
            newObjNode.Children.Add(geoObjNode);
            if (geoRel.GeoObject.Geometry != null)
            {
                AddCoordinateNodes(geoObjNode, geoRel.GeoObject.Geometry.Coordinates);
            }

            var rst = geoRel.GeoObject.Raster;
            newGeoNodes.Add(geoObjNode);
            // SortedList.Add throws when the public id is already registered, so each geo object's
            // Object may appear only once across the whole tree.
            _slGeoObjectNodes.Add(geoRel.GeoObject.Object.PublicId, geoObjNode);
        }

        // Historic geo objects are shown under the same object node with their definition looked
        // up by MetaId, but they are not registered, so map edits never reach them.
        foreach (var historicGeoObject in obj.HistoricGeoObjects)
        {
            var geoObjDef = this._dbSession.DbFacade.Get<IGeoObjectDef>(historicGeoObject.MetaId);
            var geoObjNode = new EditObjectTreeItemViewModel(historicGeoObject, geoObjDef, historicGeoObject.Geometry, newObjNode, ContextMenuBuilder);
            geoObjNode.PropertyChanged += Node_PropertyChanged;
            newObjNode.Children.Add(geoObjNode);
            if (geoObjNode.Geometry != null)
            {
                AddCoordinateNodes(geoObjNode, geoObjNode.Geometry.Coordinates);
            }
        }

        return newGeoNodes;
    }

    /// <summary>
    /// Only CoordinateZM entries get a node, and each keeps its position in the full array: for
    /// [ZM, plain, ZM] the nodes get indices 0 and 2.
    /// </summary>
    private void AddCoordinateNodes(EditObjectTreeItemViewModel geoObjNode, Coordinate[] coordinates)
    {
        for (int i = 0; i < coordinates.Length; i++)
        {
            if (coordinates[i] is CoordinateZM coord)
            {
                var coordNode = new EditObjectTreeItemViewModel(this._dbSession.DbFacade.SysDefs, i, coord, geoObjNode, ContextMenuBuilder);
                coordNode.PropertyChanged += Node_PropertyChanged;
                geoObjNode.Children.Add(coordNode);
            }
        }
    }

    /// <summary>
    /// Handed to every node as its menu factory; returns null rather than an empty list when a node
    /// has no entries.
    /// </summary>
    private List<MenuItem> ContextMenuBuilder(EditObjectTreeItemViewModel treeItem)
    {
        if (treeItem == null) return null;
        var contextMenu = new List<MenuItem>();
            
        // Historic geo object nodes never get a menu, whatever their node type.
        if (treeItem.HistoricGeoObject != null)
        {
            return null;
        }

        switch (treeItem.NodeType)
        {
            case EditObjectTreeItemNodeType.ObjectNode:
                contextMenu.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), _showPropertiesCommand));
                break;
            case EditObjectTreeItemNodeType.PointNode:
                contextMenu.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), _showPropertiesCommand));
                // Moving needs a target object, so the command is enabled only when the tree holds
                // more than one object.
                contextMenu.Add(new MenuItemCommand(Strings.MoveGeoObjectToObject, ImageCacheMgr.GetImage("DoubleArrow"), new RelayCommand(MoveGeoObjectAction,_ => ObjectCount > 1)));
                break;
            case EditObjectTreeItemNodeType.MultipointNode:
                contextMenu.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), _showPropertiesCommand));
                contextMenu.Add(new MenuItemCommand(Strings.MoveGeoObjectToObject, ImageCacheMgr.GetImage("DoubleArrow"), new RelayCommand(MoveGeoObjectAction,_ => ObjectCount > 1)));
                break;
            case EditObjectTreeItemNodeType.LineNode:
                contextMenu.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), _showPropertiesCommand));
                contextMenu.Add(new MenuItemCommand(Strings.MoveGeoObjectToObject, ImageCacheMgr.GetImage("DoubleArrow"), new RelayCommand(MoveGeoObjectAction,_ => ObjectCount > 1)));
                break;
            case EditObjectTreeItemNodeType.PolygonNode:
                contextMenu.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), _showPropertiesCommand));
                contextMenu.Add(new MenuItemCommand(Strings.MoveGeoObjectToObject, ImageCacheMgr.GetImage("DoubleArrow"), new RelayCommand(MoveGeoObjectAction,_ => ObjectCount > 1)));
                break;
            case EditObjectTreeItemNodeType.RasterNode:
                contextMenu.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), _showPropertiesCommand));
                contextMenu.Add(new MenuItemCommand(Strings.MoveGeoObjectToObject, ImageCacheMgr.GetImage("DoubleArrow"), new RelayCommand(MoveGeoObjectAction,_ => ObjectCount > 1)));
                break;
            case EditObjectTreeItemNodeType.SquareNode:
                contextMenu.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), _showPropertiesCommand));
                contextMenu.Add(new MenuItemCommand(Strings.MoveGeoObjectToObject, ImageCacheMgr.GetImage("DoubleArrow"), new RelayCommand(MoveGeoObjectAction,_ => ObjectCount > 1)));
                break;
            case EditObjectTreeItemNodeType.CoordinateNode:
                contextMenu.Add(new MenuItemCommand(Strings.Properties, ImageCacheMgr.GetImage("Properties"), _showPropertiesCommand));
                break;
            // Session nodes add nothing, so the final check returns null for them.
            case EditObjectTreeItemNodeType.SessionNode:
                
                break;
            default:
                break;
        }

        return contextMenu.Count > 0 ? contextMenu : null;
    }

    /// <summary>
    /// Keeps exactly one node selected: a node turning selected deselects the previous one and
    /// becomes SelectedTreeItem.
    /// </summary>
    private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == EditObjectTreeItemViewModel.IsSelectedProperty)
        {
            var newTreeItem = (EditObjectTreeItemViewModel)sender;
            // Deselecting the old node below raises this handler again with IsSelected false, and
            // that call returns here.
            if (!newTreeItem.IsSelected || newTreeItem == _selectedTreeItem) return;
            if (SelectedTreeItem != null) SelectedTreeItem.IsSelected = false;

            SelectedTreeItem = newTreeItem;
            CommandManager.InvalidateRequerySuggested();
        }
    }

    /// <summary>
    /// Adds a geo object drawn on the map under the object whose public id matches, stores it
    /// through DataDAO and returns its node.
    /// </summary>
    internal EditObjectTreeItemViewModel AddNewGeoObject(int publicId, IGeoObject geoObject, NetTopologySuite.Geometries.Geometry geometry, NetTopologySuite.Geometries.Geometry geoGeometry)
    {
        var parentObjectNode = FindObjectNode(null, publicId: publicId);
        if (geometry != null)
        {
            geoObject.Geometry = geometry;
        }

        // When both geometries are given, geoGeometry wins because it is assigned last.
        if (geoGeometry != null)
        {
            geoObject.Geometry = geoGeometry;
        }

        var geoObjectNode = new EditObjectTreeItemViewModel(this._dbSession.DbFacade.SysDefs, geoObject, geoObject.Geometry, parentObjectNode, ContextMenuBuilder);
        geoObjectNode.PropertyChanged += Node_PropertyChanged;

        parentObjectNode.SortedInsertChildNode(geoObjectNode);

        _dbSession.DbFacade.DataDAO.AddGeoObject(geoObject, parentObjectNode.Object);
        // geoObject.Geometry must be non-null here, so at least one geometry argument or an
        // existing geometry is required.
        AddCoordinateNodes(geoObjectNode, geoObject.Geometry.Coordinates);

        EditObjectTreeItemViewModel existingGeoObjectNode;
        // If the public id is already registered, the old node stays in the registry and the new
        // node is only placed in the tree.
        _slGeoObjectNodes.TryGetValue(geoObject.Object.PublicId, out existingGeoObjectNode);
        if (existingGeoObjectNode == null)
        {
            _slGeoObjectNodes.Add(geoObject.Object.PublicId, geoObjectNode);
        }
            
        return geoObjectNode;
    }

    /// <summary>
    /// Tries to connect pending geo objects to objects if those objects has since
    /// been created. Pending geo objects are GeoObjects that are connected to an
    /// object with ObjectID = 0. 
    /// <see cref="EditViewTocViewModel"/>
    /// </summary>
    public void UpdateMissingObjObjectIdOnGeoObjects()
    {
        // Only registered current geo object nodes are passed on, each with the object node above
        // it.
        foreach (var geoObjNode in _slGeoObjectNodes.Values.Where(node => node.GeoObject != null))
        {
            _editViewTocViewModel.UpdateMissingObjObjectIdOnGeoObjects(geoObjNode.GeoObject.Object.PublicId, geoObjNode.Parent.Object);
        }
    }

    /// <summary>
    /// This method is supposed to update the geometry of an existing GeoObject in
    /// the related treeView
    /// </summary>
    public void UpdateGeoObjectGeometry(int geoObjectPublicId, MapWinGIS.IShape shape)
    {
        // Geo objects with no registered node, such as historic ones, are ignored.
        if (!_slGeoObjectNodes.ContainsKey(geoObjectPublicId))
        {
            return;
        }

        var geoObjNode = _slGeoObjectNodes[geoObjectPublicId];
        // The shape is converted with the map's SRID so it can be compared with the stored
        // geometry.
        var geometry = shape.ToGeometry(this._editViewTocViewModel.EditViewMapViewModel.Srid);
        // The geometry is replaced only when it is missing or differs in 3D, so an unchanged shape
        // keeps the existing instance.
        if (geoObjNode.GeoObject.Geometry == null || !geoObjNode.GeoObject.Geometry.GeometryEquals3D(geometry))
        {
            geoObjNode.GeoObject.Geometry = geometry;
        }

        // Coordinate children are rebuilt on every call, even when the geometry was kept.
        geoObjNode.Children.Clear();
        AddCoordinateNodes(geoObjNode, geoObjNode.GeoObject.Geometry.Coordinates);
    }

    /// <summary>
    /// Removes a geo object node from the tree and, for a persisted geo object, queues it for
    /// deletion in SaveObjects.
    /// </summary>
    internal void DeleteGeoObject(int geoObjectPublicId)
    {
        if (!_slGeoObjectNodes.ContainsKey(geoObjectPublicId))
        {
            return;
        }

        var geoObjNode = _slGeoObjectNodes[geoObjectPublicId];
        var geoObj =  geoObjNode.GeoObject;
        var obj = geoObjNode.Parent.Object;
        // A geo object with ObjectId 0 is not in the database yet, so it is only dropped from the
        // tree.
        if (geoObj.ObjectId != 0)
        {
            IGeoObject delGeoObject;
            // A second delete of the same geo object leaves the first entry in place, so the Add
            // calls never meet a duplicate key.
            _slDeletedGeoObjects.TryGetValue(geoObj.ObjectId, out delGeoObject);
            if (delGeoObject == null)
            {
                _slDeletedGeoObjects.Add(geoObj.ObjectId, geoObj);
                _slDelGeoObjectIdToObjectId.Add(geoObj.ObjectId, obj.ObjectId);
            }
        }

        var objNode = geoObjNode.Parent;
        geoObjNode.Children.Clear();
        // The node is found again by its geo object among its parent's children before it is removed.
        geoObjNode = objNode.Children.FirstOrDefault(node => node.GeoObject == geoObj);
        objNode.Children.Remove(geoObjNode);
        // Unregistering here keeps later map updates for this public id from reaching a removed
        // node.
        _slGeoObjectNodes.Remove(geoObjectPublicId);
    }

    /// <summary>
    /// Records each object once; SaveObjects saves every recorded object and then clears the list.
    /// </summary>
    internal void GeoObjectRemovedFromObject(IGeoObject geoObject, IObject obj)
    {
        if (!_objectsWithGeoObjectsRemoved.Contains(obj))
        {
            _objectsWithGeoObjectsRemoved.Add(obj);
        }
    }

    /// <summary>
    /// Removes current point, multipoint, line, polygon, raster and square nodes from every object
    /// node and keeps the historic ones. The counter only advances past kept nodes, so the loop ends
    /// when every child left is a kept one. Any other node type at the counter position is kept as
    /// well.
    /// </summary>
    internal void DeleteAllGeoObjects()
    {
        foreach (var objNode in _sessionNode.Children)
        {
            var found = false;
            var counter = 0;
            // Example with children [current point, historic point, current line]: the point is
            // removed at counter 0; the historic point moves counter to 1; the line at index 1 is
            // removed, leaving one child with counter 1, which ends the loop.
            while (!found)
            {
                if (objNode.Children.Count > 0)
                {
                    var node = objNode.Children[counter];
                    if (node.NodeType == EditObjectTreeItemNodeType.PointNode || 
                        node.NodeType == EditObjectTreeItemNodeType.MultipointNode ||
                        node.NodeType == EditObjectTreeItemNodeType.LineNode ||
                        node.NodeType == EditObjectTreeItemNodeType.PolygonNode || 
                        node.NodeType == EditObjectTreeItemNodeType.RasterNode ||
                        node.NodeType == EditObjectTreeItemNodeType.SquareNode)
                    {
                        if (node.HistoricGeoObject == null)
                        {
                            objNode.Children.Remove(node);
                        }
                        else
                        {
                            counter++;
                        }
                    }
                    else
                    {
                        counter++;
                    }
                }

                // Only tree children change here; the registry and the deletion lists are left as
                // they are.
                if (objNode.Children.Count == 0 || objNode.Children.Count == counter)
                {
                    found = true;
                }
            }
        }
    }

    /// <summary>
    /// Method that goes thru the entire ObjectTree and checks if the geoobjects are new.
    /// New geoobjects are geoobjects that has been altered in DB by stored procedure, trigger,
    /// trigger function or in the registration system.
    /// </summary>
    public void RefreshGeoObjectsInTree()
    {
        try
        {
            // Only nodes whose data is exactly of type GeoObject and which have at least one
            // georel are refreshed.
            var goNodes = ListNodesType<GeoObject>().Where(goNode => goNode.GeoObject.GeoRels.Any()).ToList();
            foreach (var geoObjectNode in goNodes)
            {
                // The owning object is reloaded through the first georel's ObjectId so the node
                // gets the geo object instance held by that object.
                var geoRelForObject = _dbSession.DbFacade.Get<IObject>(geoObjectNode.GeoObject.GeoRels.First().ObjectId);
                var georel = geoRelForObject.GeoRels.FirstOrDefault(gr => gr.GeoObjectId == geoObjectNode.GeoObject.ObjectId);
                if (georel != null)
                {
                    geoObjectNode.UpdateNodeObject(georel.GeoObject);
                }
            }
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    /// <summary>
    /// objectId takes precedence over publicId, and only the root's direct children are searched;
    /// both null gives null.
    /// </summary>
    public EditObjectTreeItemViewModel FindObjectNode(int? objectId, int? publicId = null)
    {
        if (objectId != null)
        {
            return ObjectTreeNodes[0].Children.FirstOrDefault(node => node.Object != null && node.Object.ObjectId == objectId.Value);
        }

        if (publicId != null)
        {
            return ObjectTreeNodes[0].Children.FirstOrDefault(node => node.Object != null && node.Object.PublicId == publicId.Value);
        }
            
        return null;
    }

    /// <summary>
    /// objectId is the public id of the geo object's own Object, as in the import tree; every
    /// object's geo object nodes are searched, and null is returned when none matches.
    /// </summary>
    public EditObjectTreeItemViewModel FindGeoObjectNode(int objectId)
    {
        return ObjectTreeNodes[0].Children.SelectMany(objNode => objNode.Children).FirstOrDefault(node => node.GeoObject?.Object != null && node.GeoObject.Object.PublicId == objectId);
    }

    /// <summary>
    /// objectId is matched against the parent object's ObjectId and geoObjectPublicId against the
    /// public id of the geo object's own Object; the first match is returned.
    /// </summary>
    public EditObjectTreeItemViewModel FindGeoObjectNode(int objectId, int geoObjectPublicId)
    {
        var foundObjNode = FindObjectNode(objectId: objectId);
        if (foundObjNode == null)
        {
            return null;
        }

        EditObjectTreeItemViewModel foundGeoObjNode = null;          
        foreach (EditObjectTreeItemViewModel geoObjNode in foundObjNode.Children)
        {
            if (geoObjNode.GeoObject != null && geoObjNode.GeoObject.Object.PublicId == geoObjectPublicId)
            {
                foundGeoObjNode = geoObjNode;
                break;
            }
        }
        return foundGeoObjNode;
    }

    /// <summary>
    /// Searches the whole tree, root included, in depth-first order.
    /// </summary>
    public List<EditObjectTreeItemViewModel> ListNodes(EditObjectTreeItemNodeType nodeType)
    {
        return ListNodes(this.ObjectTreeNodes, nodeType);
    }

    private List<EditObjectTreeItemViewModel> ListNodesType<T>()
    {
        return ListNodesType<T>(this.ObjectTreeNodes);
    }
        
    /// <summary>
    /// Add an Object to the tree.
    /// </summary>
    public void AddObjectNode(IObject obj)
    {
        // Skipped when a child already has this public id; children with no Object, such as
        // feature layer nodes, never block the add.
        if (!ObjectTreeNodes[0].Children.All(objNode => objNode.Object?.PublicId != obj.PublicId)) return;
        AddObjectNode(obj, ObjectTreeNodes[0]);
        Objects.Add(obj);
        OnPropertyChanged(ObjectCountProperty);
    }

    /// <summary>
    /// A new list, so callers may change it without changing the tree; the nodes themselves are
    /// shared.
    /// </summary>
    public List<EditObjectTreeItemViewModel> GetTargetItems()
    {
        var items = new List<EditObjectTreeItemViewModel>();
        items.AddRange(_sessionNode.Children);
        return items;
    }

    /// <summary>
    /// Queues the object and builds its nodes at once, returning its geo object nodes, or null when
    /// the public id is already queued or shown.
    /// </summary>
    internal List<EditObjectTreeItemViewModel> AddData(IObject obj)
    {
        if (_objectsToAdd.FirstOrDefault(o => o.PublicId == obj.PublicId) != null ||
            Objects.FirstOrDefault(o => o.PublicId == obj.PublicId) != null)
        {
            return null; 
        }
        _objectsToAdd.Add(obj);
        Objects.Add(obj);

        OnPropertyChanged(ObjectCountProperty);
        return PopulateTree();
    }

    internal EditObjectTreeItemViewModel AddFeatureLayer(IFeatureLayer featureLayer)
    {
        // Returns null when the same layer instance is already shown.
        if (_sessionNode.Children.FirstOrDefault(ovm => ovm.FeatureLayer == featureLayer) != null) return null;
        // Makes sure the root exists and flushes queued objects before the layer node is added.
        PopulateTree();
        var newFeatureLayerNode = new EditObjectTreeItemViewModel(this._dbSession.DbFacade.SysDefs, featureLayer, _sessionNode, ContextMenuBuilder);
        // No PropertyChanged handler is attached, so selecting a layer node does not change
        // SelectedTreeItem.
        _sessionNode.Children.Add(newFeatureLayerNode);
        return newFeatureLayerNode;
    }

    internal void UpdateIntrasisSession(ZentafenSession iSession)
    {
        _sessionNode.UpdateIntrasisSession(iSession);
    }

    /// <summary>
    /// Writes the pending tree edits in one ReadCommitted transaction. It returns false with a
    /// rollback when there is nothing to save or a MultiPolygon is found, and true after commit.
    /// Any exception is rolled back, handled and rethrown. hsChangedClassIds collects the class ids
    /// of objects whose geo objects were written or deleted.
    /// </summary>
    internal bool SaveObjects(SortedList<GeoObjectType, ILayer> slGeomTypeLayers, HashSet<IGeoObject> hsNewGeoObjects, HashSet<int> hsChangedGeoObjects,
        SortedList<int, List<IGeoObjectCache>> slGeoObjectCacheParam, out HashSet<int> hsChangedClassIds)
    {
        var transaction = this._dbSession.DbFacade.BeginTransaction(IsolationLevel.ReadCommitted);
        hsChangedClassIds = new HashSet<int>();

        try
        {
            // Group object to save by their public id. This will avoid saving georels of the same object
            // more than one time.
            var slObjectsToSave = new SortedList<int, IObject>();
            foreach (EditObjectTreeItemViewModel objNode in _sessionNode.Children)
            {
                var addObjectToSaveList = false;
                // An object qualifies when any of its current geo objects is in
                // hsChangedGeoObjects, matched by the public id of the geo object's own Object.
                foreach (EditObjectTreeItemViewModel geoObjNode in objNode.Children)
                {
                    if (geoObjNode.GeoObject != null && geoObjNode.HistoricGeoObject == null)
                    {
                        if (hsChangedGeoObjects.Contains(geoObjNode.GeoObject.Object.PublicId))
                        {
                            addObjectToSaveList = true;
                            break;
                        }
                    }
                }

                // Otherwise it also qualifies when a pending deleted geo object has a georel to
                // it, matched by public id.
                if (!addObjectToSaveList)
                {
                    foreach (var deletedGeoObject in _slDeletedGeoObjects)
                    {
                        foreach (GeoRel georel in deletedGeoObject.Value.GeoRels)
                        {
                            if (georel.Object.PublicId == objNode.Object.PublicId)
                            {
                                addObjectToSaveList = true;
                                continue;
                            }
                        }
                    }
                }

                if (addObjectToSaveList)
                {
                    slObjectsToSave.Add(objNode.Object.PublicId, objNode.Object);
                }
            }

            // Copied so that removing handled entries below leaves the caller's list unchanged.
            var slGeoObjectCache = new SortedList<int, List<IGeoObjectCache>>(slGeoObjectCacheParam);

            // Only concrete Object instances that report NeedSaving(true) are kept from the
            // qualifying objects; objects that lost or had deleted geo objects are then added once
            // each.
            var objectsToSave = new List<IObject>(slObjectsToSave.Values.OfType<Object>().Where(obj => obj.NeedSaving(true)));
            foreach (var obj in _objectsWithGeoObjectsRemoved)
            {
                if (!objectsToSave.Contains(obj))
                {
                    objectsToSave.Add(obj);
                }
            }

            foreach (var geoObj in _slDeletedGeoObjects.Values)
            {
                if (!objectsToSave.Contains(geoObj.Object))
                {
                    objectsToSave.Add(geoObj.Object);
                }

                // The class id comes from the first georel's object, so a deleted geo object with
                // no georels adds none.
                if (geoObj.GeoRels.Count > 0)
                {
                    hsChangedClassIds.Add(geoObj.GeoRels[0].Object.ClassId);
                }
                // Deleted geo objects are unregistered before the write so later lookups cannot
                // find them.
                if (_slGeoObjectNodes.ContainsKey(geoObj.Object.PublicId))
                {
                    _slGeoObjectNodes.Remove(geoObj.Object.PublicId);
                }
            }

            //
            // This can be for existing objects if the session is created new.
            //
            var newSavedObjects = new List<IObject>();
            // New objects (ObjectId 0) and the still-unsaved Objects of their geo objects get a
            // create event.
            foreach (var obj in slObjectsToSave.Values.Where(obj => obj.ObjectId == 0))
            {
                newSavedObjects.Add(obj);
                foreach (var georel in obj.GeoRels)
                {
                    if (georel.GeoObject.Object.ObjectId == 0)
                    {
                        newSavedObjects.Add(georel.GeoObject.Object);
                    }
                }
            }

            
            // When no object qualified and none lost a geo object, the transaction is rolled back
            // and nothing is written.
            if (!slObjectsToSave.Any() && !_objectsWithGeoObjectsRemoved.Any())
            {
                transaction?.Rollback();
                return false;
            }

            // Objects with a georel in DirtyState New or pointing at a geo object listed in
            // hsNewGeoObjects count as having a created geo object.
            var objectsInEventCreateGeoObject =
                (from obj in objectsToSave.OfType<Object>()
                    where
                        obj.GeoRels.Any(gr => gr.DirtyState == DirtyState.New ||
                                              hsNewGeoObjects.Any(go => go.ObjectId == gr.GeoObject.ObjectId))
                    select obj).ToList<IObject>();

            //
            // Create New Objects?
            //
            if (newSavedObjects.Any())
            {
                this._dbSession.DbFacade.DataDAO.CreateCreateObjectEvent(newSavedObjects);
            }

            //
            // Set Session
            //
            if (_dbSession.DbFacade.DataDAO.CurrentZentafenSession != null)
            {
                // The session object is stored first when it has no id yet, so objects can take it
                // as their origin.
                if (_dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject.ObjectId == 0)
                {
                    this._dbSession.DbFacade.SaveNewEntity(
                        this._dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject);
                }

                // New objects with no origin, or origin 0, get the session object as origin: as an
                // object reference while its id is 0, otherwise as its ObjectId.
                foreach (Object obj in newSavedObjects.OfType<Object>().Where(
                             obj => !obj.Origin.HasValue || obj.Origin == 0))
                {
                    if (this._dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject.ObjectId == 0)
                    {
                        obj.SetOriginObject(this._dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject);
                    }
                    else
                    {
                        obj.Origin = this._dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject.ObjectId;
                    }
                }

                // Qualifying objects with origin 0, and the Objects of their geo objects, get the
                // session as origin in the same way.
                foreach (var obj in slObjectsToSave.Values.Where(obj => obj.Origin == 0))
                {
                    obj.Origin = this._dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject.ObjectId;
                    foreach (var georel in obj.GeoRels)
                    {
                        if (georel.GeoObject?.Object != null)
                        {
                            if (this._dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject.ObjectId == 0)
                            {
                                ((Object)georel.GeoObject.Object).SetOriginObject(this._dbSession.DbFacade.DataDAO
                                    .CurrentZentafenSession.SessionObject);
                            }
                            else
                            {
                                georel.GeoObject.Object.Origin = this._dbSession.DbFacade.DataDAO
                                    .CurrentZentafenSession.SessionObject.ObjectId;
                            }
                        }
                    }
                }
            }

            IEvent ev = null;
            var objectsToSaveLessCreateOnEvent = objectsToSave.Where(obj =>
                objectsInEventCreateGeoObject.All(o => o.PublicId != obj.PublicId)).ToList();

            // The branches are exclusive: when any object gained a geo object, only that list,
            // extended with the new Objects of its geo objects, goes into the event; otherwise the
            // other objects being saved do.
            if (objectsInEventCreateGeoObject.Any())
            {
                var newObjectsSeached = new List<IObject>();
                foreach (var objCreated in objectsInEventCreateGeoObject)
                {
                    var objects = objCreated.GeoRels.Where(gr => gr.GeoObject != null && ((Object)gr.GeoObject.Object).DirtyState == DirtyState.New);
                    foreach (var objTs in objects)
                    {
                        newObjectsSeached.Add(objTs.GeoObject.Object);
                    }
                }

                objectsInEventCreateGeoObject.AddRange(newObjectsSeached);
                ev = this._dbSession.DbFacade.DataDAO.CreateEditObjectsEvent(Strings.GeoObjectCreated, objectsInEventCreateGeoObject, EventType.UpdateObject);
            }
            else if (objectsToSave.Any())
            {
                ev = this._dbSession.DbFacade.DataDAO.CreateEditObjectsEvent(Strings.GeoObjectEdited, objectsToSaveLessCreateOnEvent, EventType.UpdateObject);
            }
            else if (slObjectsToSave.Any() && hsNewGeoObjects.Any())
            {
                List<IObject> objsInEvent = hsNewGeoObjects.Select(geo => geo.GeoRels.FirstOrDefault()).Where(gr => gr != null).Select(gr => gr.Object).ToList();
                ev = this._dbSession.DbFacade.DataDAO.CreateEditObjectsEvent(Strings.GeoObjectCreated,  objsInEvent, EventType.UpdateObject);

                var newSavedObjsInEvent = hsNewGeoObjects.Select(go => go.Object).ToList();
                IEvent createEvent = this._dbSession.DbFacade.DataDAO.CreateCreateObjectEvent(newSavedObjsInEvent);
                if (createEvent != null)
                {
                    ((DbaFacade)_dbSession.DbFacade).EntityObjectUpdated(createEvent as Zentafen.DataAccess.Entities.Base);
                }
            }

            // The map's field indexes are used when known; at -1 they are looked up on the first
            // non-empty layer and reused for the layers after it.
            var idxGeoObjectId = _editViewTocViewModel.EditViewMapViewModel.IdxGeoObjectId;
            var idxObjPublicId = _editViewTocViewModel.EditViewMapViewModel.IdxObjPublicId;
            foreach (var item in slGeomTypeLayers)
            {
                var layer = item.Value as IFeatureLayer;
                if (layer == null || layer.FeatureCount() == 0)
                {
                    continue;
                }

                if (idxGeoObjectId == -1)
                {
                    idxGeoObjectId = layer.Shapefile.FindFieldIndex("GeoObjectId");
                    idxObjPublicId = layer.Shapefile.FindFieldIndex("ObjPublicId");
                }

                var fc = layer.Search();
                var feature = fc.NextFeature();
                while (feature != null)
                {
                    var geoObjectId = feature.GetInt32(idxGeoObjectId);
                    var objPublicId = feature.GetInt32(idxObjPublicId);
                    // Features of objects that are not being saved are skipped.
                    if (slObjectsToSave.ContainsKey(objPublicId))
                    {
                        var obj = slObjectsToSave[objPublicId];
                        var geometry = feature.Shape.ToGeometry(this._editViewTocViewModel.EditViewMapViewModel.Srid);
                        // A MultiPolygon cancels the whole save; the pending deletions and
                        // removals stay queued for the next attempt.
                        if (geometry.OgcGeometryType == OgcGeometryType.MultiPolygon)
                        {
                            var msg = string.Format(Strings.InvalidGeometryTypeMultiPolygonFoundForObject_0_ThisMustBeFixedBeforeChangesCanBeSaved, obj.DisplayName());
                            DialogService.Instance.ShowMessageBox(this._editViewTocViewModel, msg, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
                            transaction.Rollback();
                            return false;
                        }

                        this._dbSession.DbFacade.DataDAO.SetCounterValuesForObject(obj);

                        foreach (GeoRel georel in obj.GeoRels)
                        {
                            var geoObj = georel.GeoObject;
                            // A geo object is written only if it is not being deleted, its own
                            // Object's public id equals the feature's GeoObjectId value, and it is
                            // marked changed.
                            if (!_slDeletedGeoObjects.ContainsKey(geoObj.ObjectId) && geoObjectId == geoObj.Object.PublicId &&
                                hsChangedGeoObjects.Contains(geoObj.Object.PublicId))
                            {
                                // The feature geometry replaces the stored one only when missing
                                // or not exactly equal.
                                if (geoObj.Geometry == null || !geoObj.Geometry.EqualsExact(geometry))
                                {
                                    geoObj.Geometry = geometry;
                                }

                                if (!geoObj.SymbolId.HasValue && geoObj.Symbol != null)
                                {
                                    geoObj.SymbolId = geoObj.Symbol.SymbolId;
                                }

                                this._dbSession.DbFacade.SaveNewEntity(geoObj);
                                // The georel takes the ids assigned by the saves, so it points at
                                // the stored geo object and object.
                                georel.GeoObjectId = geoObj.ObjectId;
                                if (georel.Object == null && georel.ObjectId == 0)
                                {
                                    georel.UpdateBaseObject(null);
                                }

                                georel.ObjectId = georel.Object.ObjectId;
                                this._dbSession.DbFacade.SaveNewEntity(georel);
                            }
                        }

                        hsChangedClassIds.Add(obj.ClassId);
                        // The cached geo objects of this object that are marked changed and not
                        // deleted become historic copies, but only when an event exists to attach
                        // them to.
                        if (slGeoObjectCache.ContainsKey(obj.PublicId))
                        {
                            foreach (var geoObjectCache in slGeoObjectCache[obj.PublicId].Where(goCache => hsChangedGeoObjects.Contains(goCache.PublicId)))
                            {
                                var deletedGO = _slDeletedGeoObjects.Values.Any(geoObject => geoObject.ObjectId == geoObjectCache.GeoObjectId);
                                if (!deletedGO)
                                {
                                    if (ev != null)
                                    {
                                        var objectToUpdate = geoObjectCache.Object;
                                        var historicGeoObj = this._dbSession.DbFacade.DataDAO.MakeHistoricGeoObject(geoObjectCache, ev);
                                        objectToUpdate.HistoricGeoObjects.Add(historicGeoObj);
                                        this._dbSession.DbFacade.SaveNewEntity(historicGeoObj);
                                        geoObjectCache.Geometry = geometry;
                                        if (!_slUpdateHistoricGeoObjectsOn.ContainsKey(objectToUpdate.ObjectId))
                                        {
                                            _slUpdateHistoricGeoObjectsOn.Add(objectToUpdate.ObjectId, objectToUpdate);
                                        }
                                    }
                                }
                            }

                            // Removing the entry keeps later features of the same object from
                            // making the historic copies again.
                            slGeoObjectCache.Remove(obj.PublicId);
                        }
                    }

                    feature = fc.NextFeature();
                }
            }

            // Deletions run after the geometry writes, inside the same transaction.
            foreach (var delGeoObj in _slDeletedGeoObjects)
            {
                Kernel32.DebugLog("SaveObjects() DeleteGeoObject() #{0} Coordinates.Count: {1}", 
                    delGeoObj.Value.ObjectId, 
                    (delGeoObj.Value.Geometry?.Coordinates.Length ?? 0));
                this._dbSession.DbFacade.DataDAO.DeleteGeoObject(delGeoObj.Value, Strings.EditView);
                // The owner is reloaded through the ObjectId stored at delete time and queued,
                // with the owners of its cached geo objects, for a rebuild.
                var obj = this._dbSession.DbFacade.GetObjectByObjectId(_slDelGeoObjectIdToObjectId[delGeoObj.Key]);
                if (obj != null)
                {
                    if (!_slUpdateHistoricGeoObjectsOn.ContainsKey(obj.ObjectId))
                    {
                        _slUpdateHistoricGeoObjectsOn.Add(obj.ObjectId, obj);
                    }

                    if (slGeoObjectCache.ContainsKey(obj.PublicId))
                    {
                        foreach (var geoObjectCache in slGeoObjectCache[obj.PublicId])
                        {
                            var objectToUpdate = geoObjectCache.Object;
                            if (!_slUpdateHistoricGeoObjectsOn.ContainsKey(objectToUpdate.ObjectId))
                            {
                                _slUpdateHistoricGeoObjectsOn.Add(objectToUpdate.ObjectId, objectToUpdate);
                            }
                        }
                    }
                }
            }

            // The pending lists are cleared only after a successful commit.
            transaction.Commit();
            _slDeletedGeoObjects.Clear();
            _objectsWithGeoObjectsRemoved.Clear();

            // Node rebuilds touch bound collections, so they run directly on the UI thread or are
            // marshalled there with Dispatcher.Invoke.
            if(Application.Current.Dispatcher.CheckAccess())
            {
                foreach(var objectToUpdate in _slUpdateHistoricGeoObjectsOn.Values)
                {
                    var objNode = FindObjectNode(objectToUpdate.ObjectId);
                    this._dbSession.DbFacade.Refresh(objectToUpdate);
                    RecreateGeoObjectsForObjectNode(objNode);
                    _editViewTocViewModel.AddHistoricGeoObjectsForObject(objectToUpdate);
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach(var objectToUpdate in _slUpdateHistoricGeoObjectsOn.Values)
                    {
                        var objNode = FindObjectNode(objectToUpdate.ObjectId);
                        this._dbSession.DbFacade.Refresh(objectToUpdate);
                        RecreateGeoObjectsForObjectNode(objNode);
                        _editViewTocViewModel.AddHistoricGeoObjectsForObject(objectToUpdate);
                    }
                });
            }
            _slUpdateHistoricGeoObjectsOn.Clear();
            // Committed changes can no longer be undone on the map, so its undo list is emptied.
            _editViewTocViewModel.EditViewMapViewModel.MapControl.Map.UndoList.Clear();
            return true;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            // The transaction is rolled back before the error is handled, and the exception is
            // rethrown to the caller.
            transaction.Rollback();
            this.HandleDbTransactionException(ex, _dbSession);
            throw;
        }
    }

    /// <summary>
    /// Rebuilds an object node's children from a freshly loaded copy of its object, keeping current
    /// geo object nodes expanded when they were before.
    /// </summary>
    private void RecreateGeoObjectsForObjectNode(EditObjectTreeItemViewModel objNode)
    {
        var expandedGeoObjNodes = new List<int>();
        foreach (var geoObjNode in objNode.Children.Where(node => node.GeoObject != null))
        {
            if (geoObjNode.IsExpanded)
            {
                // Expansion is remembered by geo object ObjectId, which survives the reload.
                expandedGeoObjNodes.Add(geoObjNode.GeoObject.ObjectId);
            }
        }
        objNode.Children.Clear();
        // Evicting makes Get read the object again from the database rather than return the cached
        // instance.
        _dbSession.DbFacade.Evict(objNode.Object);
        var obj = _dbSession.DbFacade.Get<IObject>(objNode.Object.ObjectId);
        objNode.UpdateNodeObject(obj);
        _editViewTocViewModel.EditViewMapDocumentViewModel.AddGeoObjectToCache(objNode.Object);

        foreach (var geoRel in objNode.Object.GeoRels)
        {
            var geoObjNode = new EditObjectTreeItemViewModel(this._dbSession.DbFacade.SysDefs, geoRel.GeoObject, geoRel.GeoObject.Geometry, objNode, ContextMenuBuilder);
            geoObjNode.PropertyChanged += Node_PropertyChanged;
            if (expandedGeoObjNodes.Contains(geoRel.GeoObject.ObjectId))
            {
                geoObjNode.IsExpanded = true;
            }
            objNode.Children.Add(geoObjNode);
            if (geoRel.GeoObject.Geometry != null)
            {
                AddCoordinateNodes(geoObjNode, geoRel.GeoObject.Geometry.Coordinates);
            }

            // The registry entry is replaced so it points at the new node instead of the discarded
            // one.
            if (!_slGeoObjectNodes.ContainsKey(geoRel.GeoObject.Object.PublicId))
            {
                _slGeoObjectNodes.Add(geoRel.GeoObject.Object.PublicId, geoObjNode);
            }
            else
            {
                _slGeoObjectNodes[geoRel.GeoObject.Object.PublicId] = geoObjNode;
            }

            _editViewTocViewModel.EditViewMapDocumentViewModel.AddGeoObjectToCache(objNode.Object, geoRel.GeoObject);
        }

        foreach (var historicGeoObject in objNode.Object.HistoricGeoObjects)
        {
            var geoObjDef = this._dbSession.DbFacade.Get<IGeoObjectDef>(historicGeoObject.MetaId);
            var geoObjNode = new EditObjectTreeItemViewModel(historicGeoObject, geoObjDef, historicGeoObject.Geometry, objNode, ContextMenuBuilder);
            geoObjNode.PropertyChanged += Node_PropertyChanged;
            objNode.Children.Add(geoObjNode);
            if (geoObjNode.Geometry != null)
            {
                AddCoordinateNodes(geoObjNode, geoObjNode.Geometry.Coordinates);
            }
        }
    }

    /// <summary>
    /// Moves the selected geo object to another object chosen in a dialog, updates the map and
    /// saves at once.
    /// </summary>
    private void MoveGeoObjectAction(object param)
    {
        try
        {
            var geoObjNode = SelectedTreeItem;
            var objNode = geoObjNode.Parent;
            var geoObject = geoObjNode.GeoObject;
            var obj = objNode.Object;
            // The dialog gets its own copy of the object list.
            var model = new MoveGeoObjectToObjectViewModel(new List<IObject>(this.Objects), geoObject, obj,
                _dbSession, ref this._geoRelRemovedByGeoObjectMove);
                
            var result = DialogService.Instance.ShowDialog<MoveGeoObjectToObjectDialog>(this, model);
            // A cancelled or closed dialog leaves everything unchanged; the finally block still
            // resets the flag.
            if (result == null || !result.Value) return;
            int symbolId = -1;
            var objToMove = this.FindObjectNode(null, publicId: model.SelectedObject.Key.PublicId);
            // Set before the node moves, so selection changes during the move do not start a
            // second save.
            this._ignoreSelectionChangeForSave = true;
            objNode.Children.Remove(geoObjNode);
            objToMove.InsertGeoObjectNode(geoObjNode);
            // The target class's default symbol for the geometry type is applied; symbolId stays
            // -1 when there is none.
            var sd = objToMove.Object.Class.DefaultSymbolDefs.FirstOrDefault(sd => sd.GeoDef.GeoObjectType == geoObject.Meta.GeoObjectType);
            if (sd != null)
            {
                symbolId = sd.SymbolId;
                geoObject.SymbolId = symbolId;
                geoObject.Symbol = sd;
            }
            _editViewTocViewModel.UpdateGeoObject(geoObject.Object.PublicId, objToMove.Object, symbolId);
            _editViewTocViewModel.EditViewMapViewModel.MapToolsContainer.Refresh();
            // The source object is recorded as having lost a geo object, so the save below writes
            // it too.
            _editViewTocViewModel.GeoObjectRemovedFromObject(geoObject, obj);
            _editViewTocViewModel.EditViewMapViewModel.SaveEditsAction(null);
            
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
        finally
        {
            this._ignoreSelectionChangeForSave = false;
        }
    }

    /// <summary>
    /// Depth-first, parent before children, over every node below the given ones.
    /// </summary>
    private static List<EditObjectTreeItemViewModel> ListNodes(IEnumerable<EditObjectTreeItemViewModel> nodes, EditObjectTreeItemNodeType nodeType)
    {
        var context = new List<EditObjectTreeItemViewModel>();
        foreach (EditObjectTreeItemViewModel node in nodes)
        {
            if (node.NodeType == nodeType)
            {
                context.Add(node);
            }
            context.AddRange(ListNodes(node.Children, nodeType));
        }
        return context;
    }

    /// <summary>
    /// Matches the exact runtime type, so subclasses of T are not included.
    /// </summary>
    private static List<EditObjectTreeItemViewModel> ListNodesType<T>(IEnumerable<EditObjectTreeItemViewModel> nodes)
    {
        var context = new List<EditObjectTreeItemViewModel>();
        foreach (EditObjectTreeItemViewModel node in nodes)
        {
            if (node.NodeData != null && node.NodeData.GetType() == typeof(T))
            {
                context.Add(node);
            }
            context.AddRange(ListNodesType<T>(node.Children));
        }
        return context;
    }

    public void DragOver(IDropInfo dropInfo)
    {
        // Every drag is rejected, so nothing can be dropped on this tree.
        dropInfo.Effects = DragDropEffects.None;
    }

    /// <summary>
    /// Has no body, so a drop leaves the tree unchanged.
    /// </summary>
    public void Drop(IDropInfo dropInfo)
    {
    }
}
