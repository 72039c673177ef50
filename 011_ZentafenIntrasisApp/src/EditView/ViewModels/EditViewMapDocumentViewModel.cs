/*
 * Runs the edit-mode map document. It works on its own cloned database session, keeps one editable
 * target layer per geo object type, and sends added objects, feature layers and edits between a
 * map view model and a table-of-contents view model. Data added before a map control exists is
 * queued and then drained by SetMapControl. That method also builds the target, grey "other" and
 * background layers and sets the first extent. Geo objects shown for editing are cached by object
 * public id, and this cache decides what the "other" layers hide. Changed and new geo objects are
 * collected in two sets that SaveObjects hands to the TOC, and Closing ends the update session
 * before it releases the map.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.Db.Common.DAO;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Map;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs.Service;
using Service = Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;
using NetTopologySuite.Geometries;
using Object = Zentafen.DataAccess.Entities.Object;

namespace Zentafen.IntrasisApp.EditView.ViewModels;

/// <summary>
/// Document view model for the edit view. It also accepts drag-and-drop of object tree items and
/// implements the object parent view members, several of which have empty bodies here.
/// </summary>
public class EditViewMapDocumentViewModel : DocumentViewModel, IEditViewMapDocumentViewModel, IDropTarget, Zentafen.IntrasisApp.Components.Map.IObjectParentView
{
  /// <summary>
  /// Counter shared by all instances. Each constructor takes its current value as Id and then
  /// increments it, so ids start at 1 and grow with each document created.
  /// </summary>
  protected static int NextId = 1;

  private readonly SessionBase _dbSession;
  /// <summary>
  /// Keyed by object public id. Each list holds one cache entry per non-raster geo object related
  /// to that object, and GetFilterGeoObjectIds flattens the lists into the geo object ids that the
  /// "other" layers exclude.
  /// </summary>
  private readonly SortedList<int, List<IGeoObjectCache>> _slGeoObjectCache; // PubId, <GeoObjectCache>
  private readonly EditViewTocViewModel _editViewTocViewModel;
  private EditViewSceneViewModel _editViewSceneViewModel;
  /// <summary>
  /// Holds IObject and IFeatureLayer items added while no map control exists. SetMapControl drains
  /// it in first-in, first-out order.
  /// </summary>
  private readonly Queue<object> _addObjectsQueue;
  /// <summary>
  /// Geo object ids reported through GeoObjectChanged. They are handed to the TOC on save and
  /// cleared only after a successful save.
  /// </summary>
  private readonly HashSet<int> _hsChangedGeoObjects; // GeoObjetId
  /// <summary>
  /// New geo objects reported through NewGeoObject, with the same lifecycle as the changed-id set:
  /// passed on save and cleared only on success.
  /// </summary>
  private readonly HashSet<IGeoObject> _hsNewGeoObjects;
  private readonly GisDb _gisDb;

  private WpfMapControl _mapControl;

  /// <summary>
  /// True until an object has been placed on a live map. In AddData, the first single object added
  /// after that point sets the map extent to its own envelope.
  /// </summary>
  private bool _firstObject;
  private IGroupLayer _otherGeoObjectsGroupLayer;
  private Extents _backGroundEnvelope;
  /// <summary>
  /// Editable target layers keyed by geo object type, created once in SetMapControl. The list stays
  /// empty when there is no session, and Closing sets it to null after saving edits.
  /// </summary>
  private SortedList<GeoObjectType, ILayer> _slGeomTypeLayers;
  /// <summary>
  /// Result of the last close decision. When it is false, Closing returns false and the view stays
  /// open.
  /// </summary>
  private bool _doClose;
  /// <summary>
  /// True while SaveObjects runs. A Closing call that arrives during a save returns true at once
  /// instead of saving and cleaning up again.
  /// </summary>
  private bool _inSaveObjects;
  public int Id { get; protected set; }

  /// <summary>
  /// Clones the given session through the dialog service, so this document has its own session, and
  /// starts an update data session for every user type except guests. A null session is accepted:
  /// the session name becomes "No login session", no GIS database is resolved, and SetMapControl
  /// later builds no target layers.
  /// </summary>
  public EditViewMapDocumentViewModel(SessionBase session,
                                      ICommand closeCommand,
                                      ICommand browseObjectCommand,
                                      ICommand addToSelectionCommand) : base(Strings.Map, closeCommand, Imaging.ImageCacheMgr.GetImage("map"))
  {
    Id = NextId++;
    _dbSession = session;
    _slGeoObjectCache = new SortedList<int, List<IGeoObjectCache>>();
    _firstObject = true;
    _hsChangedGeoObjects = [];
    _hsNewGeoObjects = [];
    _dbSession = session?.CloneSession(Service.DialogService.Instance) as SessionBase;
    if (_dbSession != null && _dbSession.DbUser.UserType != ZentafenUserType.Guest)
    {
      // Guests get no update session, so CurrentZentafenSession stays null for them and the
      // session name below falls back to the guest text.
      _dbSession.DbFacade.DataDAO.StartNewSession(DataSessionType.Update, Strings.EditView);
    }

    // The name passed to the map view model is one of three: the no-session text, the display name
    // of the update session just started, or the guest text when no update session exists.
    var sessionName = _dbSession == null ? "No login session" : _dbSession.DbFacade.DataDAO.CurrentZentafenSession != null ? _dbSession.DbFacade.DataDAO.CurrentZentafenSession.SessionObject.DisplayName() : "Guest session";
    EditViewMapViewModel = new EditViewMapViewModel(_dbSession, sessionName, this, browseObjectCommand, addToSelectionCommand);
    EditViewMapViewModel.PropertyChanged += EditViewMapViewModel_PropertyChanged;
    _editViewTocViewModel = new EditViewTocViewModel(_dbSession, this, closeCommand, EditViewMapViewModel.ShowPropertiesCommand);
    _editViewTocViewModel.PropertyChanged += EditViewTocViewModelOnPropertyChanged;
    if (_dbSession != null)
    {
      // The GIS database is resolved from the connection string of the session's IDF file. Its
      // SRID sets the map's spatial reference, and its geometry classes decide which "other"
      // layers are built.
      var s = _dbSession.IdfFile.BuildConnectionString();
      _gisDb = GisDb.GetGisDbForConnectionString(s);
    }

    _addObjectsQueue = new Queue<object>();
  }

  public static string CoordinateXProperty { get { return "CoordinateX"; } }

  public static string CoordinateYProperty { get { return "CoordinateY"; } }

  public static string StatusBarTextProperty { get { return "StatusBarText"; } }

  public bool HasContent
  {
    get
    {
      // Reads false when the map view model is null or reports no content.
      return EditViewMapViewModel is { HasContent: true };
    }
  }

  public bool CanClose { get { return false; } }

  /// <summary>
  /// Rewritten by every AddObject call from the object it loads, so it reflects only the most
  /// recently added object. SetMapControl reads it to decide whether to tell the user that raster
  /// geo objects were left out.
  /// </summary>
  public bool RasterGeoObjectFilteredOut { get; private set; }

  /// <summary>
  /// These three properties forward to the map view model. EditViewMapViewModel_PropertyChanged
  /// relays the matching change notifications under the names declared above.
  /// </summary>
  public string CoordinateX { get { return EditViewMapViewModel.CoordinateX; } }

  public string CoordinateY { get { return EditViewMapViewModel.CoordinateY; } }

  public string StatusBarText { get { return EditViewMapViewModel.StatusBarText; } }

  public EditObjectTreeItemViewModel SelectedObjectTreeItem
  {
    get
    {
      return EditViewTocViewModel.EditObjectTreeViewModel.SelectedTreeItem;
    }
  }

  public IEditViewTocViewModel EditViewTocViewModel { get { return _editViewTocViewModel; } }

  public EditViewMapViewModel EditViewMapViewModel { get; }

  #region IDocumentViewModel

  public void AddToToc(ILayer layer, GeoObjectType geometryType, SortedList<int, EditObjectTreeItemViewModel> slTreeNodeItems)
  {
    EditViewTocViewModel.AddToToc(layer, geometryType, slTreeNodeItems);
  }

  public void SetEditViewSceneViewModel(EditViewSceneViewModel editViewSceneViewModel)
  {
    _editViewSceneViewModel = editViewSceneViewModel;
  }

  /// <summary>
  /// Must be called once the map control exists. It aligns the spatial reference with the GIS
  /// database and creates the target layers on the first call, then registers those layers in the
  /// TOC. Next it drains the queue while uniting the extents of the added objects, adds the "other"
  /// and background layers, and sets the map extent. Last, it warns when raster geo objects were
  /// filtered out.
  /// </summary>
  public void SetMapControl(WpfMapControl mapControl)
  {
    _mapControl = mapControl;
    Kernel32.DebugLog("EditViewMapDocumentVM SetMapControl(Id: {0})  mapControl.Handle: {1}", Id, mapControl.MapHandle);
    EditViewTocViewModel.SetMapControl(mapControl);
    if (_gisDb != null)
    {
      try
      {
        var mapSpatialRef = MapUtils.GetSpatialReference(_gisDb.Srid);
        // The reference is replaced only when it is unset, empty or different, so a matching one
        // is kept. If building the reference fails, the error is logged and the map keeps whatever
        // reference it already had.
        if (_mapControl.SpatialReference == null || _mapControl.SpatialReference.IsEmpty || !_mapControl.SpatialReference.IsSame(mapSpatialRef))
        {
          _mapControl.SpatialReference = mapSpatialRef;
        }
      }
      catch (Exception exception)
      {
        Kernel32.DebugLog(exception.ToString());
      }
    }

    EditViewMapViewModel.InitiateRoundFactor(_mapControl);

    // geomTypes stays empty when the layers already exist or there is no session, so TOC
    // registration below happens only on the first call that has a session.
    var geomTypes = new List<GeoObjectType>();
    if (_slGeomTypeLayers == null)
    {
      _slGeomTypeLayers = new SortedList<GeoObjectType, ILayer>();
      if (_dbSession != null)
      {
        // Square geo objects get a multipolygon feature layer of their own, separate from the
        // plain polygon layer. Polylines and multipoints are stored as multi geometries.
        var parentLayer = EditViewMapViewModel.CreateGeometryFeatureLayer(OgcGeometryType.MultiPolygon, GeoObjectType.Square);
        _slGeomTypeLayers.Add(GeoObjectType.Square, parentLayer);

        parentLayer = EditViewMapViewModel.CreateGeometryFeatureLayer(OgcGeometryType.Polygon, GeoObjectType.Polygon);
        _slGeomTypeLayers.Add(GeoObjectType.Polygon, parentLayer);

        parentLayer = EditViewMapViewModel.CreateGeometryFeatureLayer(OgcGeometryType.MultiLineString, GeoObjectType.Polyline);
        _slGeomTypeLayers.Add(GeoObjectType.Polyline, parentLayer);

        parentLayer = EditViewMapViewModel.CreateGeometryFeatureLayer(OgcGeometryType.MultiPoint, GeoObjectType.Multipoint);
        _slGeomTypeLayers.Add(GeoObjectType.Multipoint, parentLayer);

        parentLayer = EditViewMapViewModel.CreateGeometryFeatureLayer(OgcGeometryType.Point, GeoObjectType.Point);
        _slGeomTypeLayers.Add(GeoObjectType.Point, parentLayer);

        // Raster
        var groupLayer = new Zentafen.Map.Entities.GroupLayer(EditViewMapViewModel.TargetLayerNameRaster);
        EditViewMapViewModel.AddLayer(groupLayer);
        _slGeomTypeLayers.Add(GeoObjectType.Raster, groupLayer);
        // Visningsordning
        geomTypes.Add(GeoObjectType.Point);
        geomTypes.Add(GeoObjectType.Multipoint);
        geomTypes.Add(GeoObjectType.Polyline);
        geomTypes.Add(GeoObjectType.Polygon);
        geomTypes.Add(GeoObjectType.Square);
        geomTypes.Add(GeoObjectType.Raster);
      }
    }

    // Registers the target layers in the TOC in the order listed above, from points down to
    // raster.
    foreach (var geomType in geomTypes)
    {
      EditViewTocViewModel.AddToToc(_slGeomTypeLayers[geomType], geomType);
    }

    // Union of the extents of the queued objects. Objects that AddObject skips, such as objects
    // already shown or raster-only objects, return null and contribute nothing.
    Extents envelope = null;

    if (_addObjectsQueue.Count >= 0)
    {
      // Cleared before draining, so later single-object additions do not re-zoom the map. The
      // extent for this batch is set once, below.
      _firstObject = false;
      while (_addObjectsQueue.Count > 0)
      {
        var data = _addObjectsQueue.Dequeue();
        if (data is IObject addObject)
        {
          var envObject = AddObject(addObject);
          if (envObject != null && !envObject.IsEmpty())
          {
            if (envelope != null && !envelope.IsEmpty())
            {
              var envelopeObject = envObject;
              envelope.Union(envelopeObject);
            }
            else
            {
              envelope = envObject;
            }
          }
        }
        else if (data is IFeatureLayer featureLayer)
        {
          AddFeatureLayer(featureLayer);
        }
        else
        {
          // AddData enqueues only IObject and IFeatureLayer items, so this branch throws for any
          // other type found in the queue.
          throw new NotImplementedException("Object of type :" + data.GetType());
        }
      }
    }

    if (EditViewMapViewModel.IntrasisObjectEditMode)
    {
      // In Intrasis object edit mode, the target geo object type starts at point.
      EditViewMapViewModel.SetTargetGeoObjectTyp(GeoObjectType.Point);
    }

    // On the first call this builds the "other" layers; on later calls it only refreshes their id
    // filters.
    AddOtherGeoObjectLayers();

    if (!EditViewTocViewModel.BackgroundLayerLoaded)
    {
      // Background layers load only while the TOC reports none loaded. The returned extent is
      // stored in a field and is not used for the zoom below.
      _backGroundEnvelope = AddBackgroundLayers();
    }

    if (envelope != null && !envelope.IsEmpty())
    {
      // Gives the union of the added objects a margin. When nothing was added, the map falls back
      // to the database envelope instead.
      envelope.Expand(1.05, 1.05);
    }
    else
    {
      envelope = MapUtils.DbEnvelope;
    }

    if (envelope != null && !envelope.IsEmpty())
    {
      // The extent is left untouched when neither the added objects nor the database envelope give
      // a usable one.
      _mapControl.Extents = envelope;
    }

    if (!RasterGeoObjectFilteredOut)
    {
      return;
    }

    // The message depends on whether anything reached the tree. Zero objects means nothing could
    // be added; otherwise only the raster geo objects were left out.
    if (EditViewTocViewModel.EditObjectTreeViewModel.ObjectCount == 0)
    {
      Service.DialogService.Instance.ShowMessageBox(this, Strings.RasterGeoObjectsCantBeEditedInEditView_ThereforNothingCouldBeAdded,
                                                    Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
    }
    else
    {
      Service.DialogService.Instance.ShowMessageBox(this, Strings.RasterGeoObjectsCantBeEditedInEditView_ThereforNoGeoObjectWithRasterDataWasAddedd,
                                                    Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
    }
  }

  public HashSet<int> GetChangedClassIds()
  {
    return EditViewTocViewModel.GetChangedClassIds();
  }

  public EditObjectTreeItemViewModel FindGeoObjectNode(int currentIntrasisObjId, int currentGeoObjectPublicId)
  {
    return EditViewTocViewModel.FindGeoObjectNode(currentIntrasisObjId, currentGeoObjectPublicId);
  }

  public void DeleteGeoObject(int geoObjectPublicId)
  {
    EditViewTocViewModel.DeleteGeoObject(geoObjectPublicId);
    // The scene view model must already be set through SetEditViewSceneViewModel, because it is
    // used here without a null check.
    _editViewSceneViewModel.DeleteGeoObject(geoObjectPublicId);
  }

  public void UpdateGeoObjectGeometry(int geoObjectPublicId, IShape shape)
  {
    EditViewTocViewModel.UpdateGeoObjectGeometry(geoObjectPublicId, shape);
  }

  /// <summary>
  /// Scans each editable, non-empty feature target layer for the first shape whose GeoObjectId cell
  /// equals the given id. It rewrites that shape's object id, public id and class id cells, raises
  /// the map view model's change-feature handler, and moves on to the next layer. Map tools are
  /// refreshed once after all layers.
  /// </summary>
  public void UpdateGeoObject(int geoObjectPublicId, IObject newObject, int symbolId)
  {
    foreach (var layer in _slGeomTypeLayers.Values.OfType<IFeatureLayer>())
    {
      if (!MapUtils.IsEditable(layer) || layer.FeatureCount() == 0)
      {
        continue;
      }

      var shapeFile = layer.Shapefile;
      var colGeoObjectId = layer.FindField("GeoObjectId");
      var colObjectId = layer.FindField("ObjObjectId");
      var colPublicId = layer.FindField("ObjPublicId");
      var colClassId = layer.FindField("ClassId");
      var colSymbolId = layer.FindField(TableFieldKeys.SymbolId);

      // Falls back to the class id field name from TableFieldKeys when the layer has no "ClassId"
      // field.
      if (colClassId == -1)
      {
        colClassId = layer.FindField(TableFieldKeys.ClassId);
      }

      for (var shapeIndex = 0; shapeIndex < shapeFile.NumShapes; shapeIndex++)
      {
        if (Convert.ToInt32(shapeFile.CellValue[colGeoObjectId, shapeIndex]) != geoObjectPublicId)
        {
          continue;
        }

        var objId = Convert.ToInt32(shapeFile.CellValue[colObjectId, shapeIndex]);
        var publicId = Convert.ToInt32(shapeFile.CellValue[colPublicId, shapeIndex]);
        Kernel32.DebugLog("Old {0}:{1}  New: {2}:{3}", objId, publicId, newObject.ObjectId, newObject.PublicId);
        shapeFile.EditCellValue(colObjectId, shapeIndex, newObject.ObjectId);
        shapeFile.EditCellValue(colPublicId, shapeIndex, newObject.PublicId);
        shapeFile.EditCellValue(colClassId, shapeIndex, newObject.ClassId);
        // The symbol id is written only when the layer has that column and the caller passed an id
        // other than -1.
        if (colSymbolId != -1 && symbolId != -1)
        {
          shapeFile.EditCellValue(colSymbolId, shapeIndex, symbolId);
        }

        var feature = layer.GetFeature(shapeIndex);
        EditViewMapViewModel.engineEditEvents_OnChangeFeature(feature);
        break;
      }
    }

    EditViewMapViewModel.MapToolsContainer.Refresh();
  }

  public void UpdateMissingObjObjectIdOnGeoObjects(int geoObjectPublicId, IObject newObject)
  {
    // For example, an id of 42 gives the filter "[GeoObjectId] = 42". It is used both to skip
    // layers with no match and to open the search cursor.
    var whereExpression = $"[GeoObjectId] = {geoObjectPublicId}";
    foreach (var layer in _slGeomTypeLayers.Values.OfType<IFeatureLayer>())
    {
      if (!MapUtils.IsEditable(layer) || layer.FeatureCount(whereExpression) == 0)
      {
        continue;
      }

      var featureCursor = layer.Search(whereExpression);
      var feature = featureCursor.NextFeature();
      while (feature != null)
      {
        if (feature.GetInt32(EditViewMapViewModel.IdxGeoObjectId) == geoObjectPublicId)
        {
          // Scanning of this layer ends at the first matching feature that already carries the new
          // object id. Matching features found before it are updated and reported to the map view
          // model one by one.
          if (feature.GetInt32(EditViewMapViewModel.IdxObjectId) == newObject.ObjectId)
          {
            break;
          }

          feature.SetInt32(EditViewMapViewModel.IdxObjectId, newObject.ObjectId);
          EditViewMapViewModel.engineEditEvents_OnChangeFeature(feature);
        }

        feature = featureCursor.NextFeature();
      }
    }
  }

  public void DeleteAllGeoObjects()
  {
    EditViewTocViewModel.DeleteAllGeoObjects();
  }


  /// <summary>
  /// Returns false and does nothing unless Intrasis object edit mode is on or the scene has target
  /// models. Otherwise it commits and clears the shape editor, then hands the layers, the new and
  /// changed sets, and the cache to the TOC. Only a successful save refreshes the tree, clears both
  /// sets and redraws the map. The finally block resets the in-save flag even when an exception
  /// escapes.
  /// </summary>
  public bool SaveObjects(bool startNewSession)
  {
    try
    {
      if (!EditViewMapViewModel.IntrasisObjectEditMode && (_editViewSceneViewModel == null || !_editViewSceneViewModel.TargetModels.Any()))
      {
        return false;
      }

      // Shape editor changes are written into the layers before the TOC reads them, and the editor
      // is cleared so the same edits are not kept as pending afterwards.
      EditViewMapViewModel.ShapeEditor.SaveChanges();
      EditViewMapViewModel.ShapeEditor.Clear();

      _inSaveObjects = true;
      var ok = EditViewTocViewModel.SaveObjects(_slGeomTypeLayers, _hsNewGeoObjects, _hsChangedGeoObjects, _slGeoObjectCache);
      if (ok)
      {
        EditViewTocViewModel.EditObjectTreeViewModel.RefreshGeoObjectsInTree();
        _hsChangedGeoObjects.Clear();
        _hsNewGeoObjects.Clear();
        _mapControl.Refresh();
      }

      // Editing restarts unless the map view model flagged that a database update was required.
      // That flag is reset on every save attempt that gets this far, whether or not it succeeded.
      if (!EditViewMapViewModel.UpdateDbWasRequired)
      {
        EditViewMapViewModel.StartEditing();
      }

      EditViewMapViewModel.UpdateDbWasRequired = false;
      // When startNewSession is true, the historic geo object layers are refreshed. Closing calls
      // this method with false.
      if (startNewSession)
      {
        EditViewMapViewModel.UpdateHistoricGeoObjectLayers();
      }

      if (ok)
      {
        // The point-to-multipoint flag is reset only after a successful save.
        EditViewMapViewModel.GeometryUpdateFromPointToMultipoint = false;
      }

      return ok;
    }
    finally
    {
      _inSaveObjects = false;
    }
  }

  public void AddNewGeoObject(int publicId, IGeoObject geoObject, NetTopologySuite.Geometries.Geometry geometry)
  {
    EditViewTocViewModel.AddNewGeoObject(publicId, geoObject, geometry);
  }

  public void AddObjectNode(IObject obj)
  {
    EditViewTocViewModel.EditObjectTreeViewModel.AddObjectNode(obj);
  }

  public void AddHistoricGeoObjectsForObject(IObject obj)
  {
    var historicGeoObjectLayers = EditViewMapViewModel.AddHistoricGeoObjectsForObject(obj, out IGroupLayer groupLayer);
    if (historicGeoObjectLayers == null)
    {
      return;
    }

    EditViewTocViewModel.AddHistoricGeoObjectLayers(historicGeoObjectLayers, groupLayer);
  }

  public EditObjectTreeItemViewModel FindObjectNode(int? objectId, int? publicId = null)
  {
    return EditViewTocViewModel.FindObjectNode(objectId, publicId);
  }

  public List<EditObjectTreeItemViewModel> GetTargetItems()
  {
    return EditViewTocViewModel.EditObjectTreeViewModel.GetTargetItems();
  }

  public SortedList<GeoObjectType, ILayer> GetTargetLayers()
  {
    return _slGeomTypeLayers;
  }

  public void GeoObjectChanged(int geoObjectId)
  {
    _hsChangedGeoObjects.Add(geoObjectId);
  }

  public void NewGeoObject(IGeoObject geoObject)
  {
    _hsNewGeoObjects.Add(geoObject);
  }
  #endregion

  /// <summary>
  /// Works out editability first. A single object uses its class flag, and a selection node
  /// requires every child's class to be editable. A list of tree items uses the class node reached
  /// by walking up from the first item's parent, and a list of objects requires every class to be
  /// editable. Feature layers and external tables count as editable. Any other type returns early,
  /// with a debug log unless it is null.
  /// </summary>
  internal void AddData(object param)
  {
    bool editable;
    var obj = param as IObject;
    if (obj != null)
    {
      editable = obj.Class.IsUserEditable;
    }
    else
    {
      if (param is SelectionNodeTreeItemViewModel or List<ObjectTreeItemViewModel>)
      {
        var node = param as SelectionNodeTreeItemViewModel;
        if (node != null)
        {
          editable = node.Children.All(child => child.GetSourceObject().Class.IsUserEditable);
        }
        else
        {
          var list = param as List<ObjectTreeItemViewModel>;
          // Assumes the list is not empty and that its items lie under a class node. First throws
          // on an empty list.
          var classNode = list.First().Parent;
          while (classNode.NodeType != TreeItemNodeType.ClassNode)
          {
            classNode = classNode.Parent;
          }

          editable = classNode.GetSourceClass().IsUserEditable;
        }
      }
      else
      {
        var objList = param as List<IObject>;
        if (objList != null)
        {
          editable = objList.All(item => item.Class.IsUserEditable);
        }
        else if (param is IFeatureLayer)
        {
          editable = true;
        }
        else if (param is ExternalTable)
        {
          editable = true;
          Kernel32.DebugLog("Editing table");
        }
        else
        {
          if (param != null)
          {
            Kernel32.DebugLog("Unsupported data type added to Edit View!");
          }
          return;
        }
      }
    }

    // Because && binds tighter than ||, this reads as Guest || (InternalUser && !editable). Guests
    // are always refused, internal users are refused only for non-editable data, and other user
    // types pass.
    if (_dbSession.DbUser.UserType == ZentafenUserType.Guest || _dbSession.DbUser.UserType == ZentafenUserType.InternalUser && !editable)
    {
      var msg = string.Format(Strings.User_0_DontHaveRightsToEditThisObject, _dbSession.DbUser.Name);
      Service.DialogService.Instance.ShowMessageBox(this, msg, Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Error);
      return;
    }

    if (param is IObject oParam)
    {
      // Without a map control, items are queued for SetMapControl; with one, they are added right
      // away. Only this single-object path zooms the map, and only for the first object.
      if (_mapControl == null)
      {
        _addObjectsQueue.Enqueue(oParam);
      }
      else
      {
        var env = AddObject(oParam);
        if (_firstObject)
        {
          env.Expand(1.05, 1.05);
          _mapControl.Extents = env;
          _firstObject = false;
        }
      }
    }
    else
    {
      if (param is SelectionNodeTreeItemViewModel or List<ObjectTreeItemViewModel>)
      {
        IList<ObjectTreeItemViewModel> items;
        // A selection node contributes its children, and a list of tree items is used as it is. In
        // both cases each item's source object is added or queued.
        if (param is SelectionNodeTreeItemViewModel node)
        {
          items = node.Children;
        }
        else
        {
          items = param as List<ObjectTreeItemViewModel>;
        }

        foreach (var item in items)
        {
          if (_mapControl == null)
          {
            _addObjectsQueue.Enqueue(item.GetSourceObject());
          }
          else
          {
            AddObject(item.GetSourceObject());
          }
        }
      }
      else
      {
        var objects = param as List<IObject>;
        if (objects != null)
        {
          foreach (var objItem in objects)
          {
            if (_mapControl == null)
            {
              _addObjectsQueue.Enqueue(objItem);
            }
            else
            {
              AddObject(objItem);
            }
          }
        }
        else
        {
          if (param is IFeatureLayer featureLayer)
          {
            if (_mapControl == null)
            {
              _addObjectsQueue.Enqueue(featureLayer);
            }
            else
            {
              AddFeatureLayer(featureLayer);
            }
          }
        }
      }
    }

    // Queued items are handled later by SetMapControl, so the "other" layers are refreshed and the
    // map redrawn here only when a map control exists.
    if (_mapControl == null)
    {
      return;
    }

    UpdateOtherGeoObjectLayers();
    _mapControl.Refresh();
  }

  public void SelectInMapByPublicId(HashSet<int> hsPublicIds, bool clearExistingSelections = true)
  {

  }

  public void SelectInMapByGeoObjectId(HashSet<int> hsGeoObjectIds)
  {

  }

  public void FlashObjectInMap(IList<IObject> objects)
  {
    MapUtils.FlashObjectInMap(_mapControl, objects);
  }

  public void FlashGeoObjectInMap(IGeoObject geoObject)
  {
    // Does nothing for a null geo object or for one without geometry.
    var geom = geoObject?.Geometry;
    if (geom != null)
    {
      MapUtils.FlashInMap(_mapControl, [geoObject.Geometry], 2, false);
    }
  }

  #region IObjectParentView

  public bool SupportAddTo
  {
    get
    {
      return false;
    }
  }

  public void AddToGisView(object parameter, GisViewContentType contentType, Zentafen.UIBase.BaseViewModel parentVm = null)
  {

  }

  public void AddToEditView(object parameter)
  {

  }


  public void AddToNewGraphView(int publicId)
  {
    
  }

  #endregion

  #region IMapParentView

  public tkUnitsOfMeasure GetMapUnit()
  {
    return EditViewMapViewModel.GetMapUnit();
  }

  public tkUnitsOfMeasure GetMapHeightUnit()
  {
    return EditViewMapViewModel.GetMapHeightUnit();
  }

  #endregion

  #region IDropTarget

  /// <summary>
  /// Offers copy or link for any object tree item, whatever its node type. Drop then handles only
  /// object and selection nodes and just logs the others.
  /// </summary>
  public void DragOver(IDropInfo dropInfo)
  {
    var sourceItem = dropInfo.Data as ObjectTreeItemViewModel;
    if ((sourceItem is ObjectTreeItemViewModel))
    {
      dropInfo.Effects = DragDropEffects.Copy | DragDropEffects.Link;
    }
    else
    {
      dropInfo.Effects = DragDropEffects.None;
    }
  }

  public void Drop(IDropInfo dropInfo)
  {
    if (dropInfo.Data is ObjectTreeItemViewModel sourceItem)
    {
      if (sourceItem.NodeType == TreeItemNodeType.ObjectNode)
      {
        // An object node passes its source object. A selection node passes the node itself, so
        // that AddData checks and adds all of its children.
        AddData(sourceItem.GetSourceObject());
      }
      else if (sourceItem.NodeType == TreeItemNodeType.SelectionNode)
      {
        AddData(sourceItem);
      }
      else
      {
        Kernel32.DebugLog($"EditViewViewModel.Drop() Unsupported ObjectTreeItemViewModel type: {sourceItem.NodeType}");
      }
    }
  }
  #endregion

  /// <summary>
  /// Reads MapBackground.xml from the Gisdata folder under the site path and returns null when
  /// there is no session or the file is missing or invalid. The first non-null layer extent starts
  /// the result, even if it is empty. Later non-null, non-empty extents are unioned into it.
  /// </summary>
  private Extents AddBackgroundLayers()
  {
    if (_dbSession == null)
    {
      return null;
    }
    var filename = Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata", "MapBackground.xml");
    if (!File.Exists(filename))
    {
      return null;
    }

    var background = MapBackground.Load(filename);
    if (!background.IsValid)
    {
      return null;
    }
    
    Extents env = null;
    foreach (var bgLayer in background.Layers)
    {
      var layerEnv = LoadBackgroundLayer(bgLayer);
      if (env == null)
      {
        env = layerEnv;
      }
      else if (layerEnv != null && !layerEnv.IsEmpty())
      {
        env.Union(layerEnv);
      }
    }

    return env;
  }

  /// <summary>
  /// Loads one configured background layer, applies its configured visibility, and appends it after
  /// all existing layers, at index LayerCount. It records the layer in the TOC, together with its
  /// OGC geometry type when it is a feature layer with a shapefile. An invisible layer returns a
  /// new empty extent instead of its real one.
  /// </summary>
  private Extents LoadBackgroundLayer(BackgroundLayer bgLayer)
  {
    var path = Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata");
    var layer = MapUtils.LoadBackgroundLayer(_mapControl, path, bgLayer, false, out _);
    if (layer == null)
    {
      return null;
    }

    OgcGeometryType? ogcGeometryType = null;
    layer.Visible = bgLayer.Visible;
    if (layer is Zentafen.Map.Interfaces.IFeatureLayer featureLayer)
    {
      // CI-Background layers are not selectable, they shall only be used as info / hints to the user.
      featureLayer.Selectable = false;
      if (featureLayer.Shapefile != null)
      {
        ogcGeometryType = featureLayer.Shapefile.ShapefileType.ToOgcGeometryType();
      }
      ((FeatureLayer)featureLayer).Validate();
    }
    EditViewMapViewModel.AddLayer(layer, index: EditViewMapViewModel.LayerCount);
    EditViewTocViewModel.AddBackgroundLayer(bgLayer, layer, ogcGeometryType);

    if (!bgLayer.Visible)
    {
      return new ExtentsClass();
    }
    return layer.Extents;
  }

  /// <summary>
  /// The first call creates an "Other" group at the end of the layer list. It then adds one grey,
  /// non-selectable layer per geometry type known to the GIS database, each showing the database's
  /// geo objects except those cached for this view. Later calls only update the filters. Exceptions
  /// are logged and swallowed, so a failure leaves whatever layers were already built.
  /// </summary>
  private void AddOtherGeoObjectLayers()
  {
    try
    {
      Kernel32.DebugLog("AddOtherGeoObjectLayers()");
      if (_otherGeoObjectsGroupLayer != null)
      {
        UpdateOtherGeoObjectLayers();
        return;
      }

      _otherGeoObjectsGroupLayer = new Zentafen.Map.Entities.GroupLayer() { Name = Strings.Other };
      EditViewMapViewModel.AddLayer(_otherGeoObjectsGroupLayer, index: EditViewMapViewModel.LayerCount);
      var dbaSession = DataAccess.DbaSession.GetDbaSession(_dbSession.ConnectionString, _dbSession.IdfFile.FileName);
      foreach (var geomType in _gisDb.GeometryClasses.Keys)
      {
        // Now we have got which gdb classes in that GeometryType
        var layerDef = new LayerDef(_dbSession.IdfFile.FileName, Strings.All, SpecialLayerQuery.AllGeoObjectsInDb)
        {
          GeometryType = geomType,
          GeoObjectType = geomType.ToGeoObjectType()
        };
        var ssGeoObjectIds = new SortedSet<int>();
        foreach (var list in _slGeoObjectCache.Values)
        {
          foreach (var geoObjectCache in list.Where(geoObjectCache => !ssGeoObjectIds.Contains(geoObjectCache.GeoObjectId)))
          {
            ssGeoObjectIds.Add(geoObjectCache.GeoObjectId);
          }
        }

        // Select all geoObjects except the ones that are in the edit view
        layerDef.FilterById = GetFilterGeoObjectIds();
        // The filter holds geo object ids, not public ids.
        layerDef.FilterByIdIsPublicId = false;

        var intrasisLayerSource = IntrasisLayerSource.CreateIntrasisLayerSource(dbaSession, layerDef, dbaSession.IdfFile.FileName, _gisDb.Srid,
                                                                                geomType);
        var lstClasses = _gisDb.GeometryClasses[geomType].Select(classId => _dbSession.DbFacade.Get<IClassDef>(classId)).ToList();
        // A unique-value symbol is built from the class symbols to create the layer. The grey
        // symbol set just below then replaces it as the layer's symbol, and SymbolId sorting
        // orders the shapes.
        var symbols = _gisDb.GetSymbolsForClasses(_gisDb.GeometryClasses[geomType], geomType);
        var uniqueValueSymbol = SymbolsUtils.MakeUniqueValueSymbol(lstClasses, symbols, geomType);
        var layer = intrasisLayerSource.AsMapLayer(_mapControl, uniqueValueSymbol, out _);
        layer.Shapefile.SortField = "SymbolId";
        layer.Shapefile.SortAscending = true;
        layer.Shapefile.UpdateSortField();
        layer.Selectable = false; // Other objects shall not be selectable
        // Make gray symbol
        var greySymbol = SymbolsUtils.MakeGreySymbol(geomType);
        layer.Symbol = greySymbol;
        _otherGeoObjectsGroupLayer.InsertLayerInGroup(layer);
        EditViewTocViewModel.AddOtherGeoObjectLayer(layer, layer.Shapefile.ShapefileType.ToOgcGeometryType());
      }
    }
    catch (Exception exception)
    {
      Kernel32.DebugLog(exception.ToString());
    }
  }

  /// <summary>
  /// Does nothing before the "Other" group exists. Otherwise it rebuilds the excluded-id list from
  /// the cache, and for each Intrasis feature layer in the group it sets the filter, reloads the
  /// layer from its source, and reapplies its symbol with the layer's transparency. Errors are
  /// logged and swallowed.
  /// </summary>
  private void UpdateOtherGeoObjectLayers()
  {
    try
    {
      if (_otherGeoObjectsGroupLayer == null)
      {
        return;
      }

      var ssGeoObjectIds = new SortedSet<int>();
      foreach (var list in _slGeoObjectCache.Values)
      {
        foreach (var geoObjectCache in list.Where(geoObjectCache => !ssGeoObjectIds.Contains(geoObjectCache.GeoObjectId)))
        {
          ssGeoObjectIds.Add(geoObjectCache.GeoObjectId);
        }
      }

      var lgeoObjectsIds = ssGeoObjectIds.ToList();

      for (var i = 0; i < _otherGeoObjectsGroupLayer.Count; i++)
      {
        var layer = _otherGeoObjectsGroupLayer.Layer[i];
        if (layer.IsIntrasisLayer())
        {
          if (layer is IFeatureLayer featureLayer)
          {
            if (featureLayer.LayerDef != null)
            {
              featureLayer.LayerDef.FilterById = lgeoObjectsIds;
              featureLayer.LayerDef.FilterByIdIsPublicId = false;
            }
            featureLayer.OgrLayer?.ReloadFromSource();
            featureLayer.Shapefile.SetSymbol(featureLayer.Symbol, featureLayer.Transparency);
          }
        }
      }
    }
    catch (Exception exception)
    {
      Kernel32.DebugLog(exception.ToString());
    }
  }

  /// <summary>
  /// Returns the union of the envelopes of the newly shown geometries. It returns null when the
  /// object is already shown, is raster-only, or yields no geometry. The object is reloaded by id
  /// through this view's cloned session. When that id belongs to the geo object meta class, the
  /// object related through the first geo object's first geo rel is used instead.
  /// </summary>
  internal Extents AddObject(IObject extSessionObj)
  {
    // Do not add the object if it is already added
    if (EditViewMapViewModel.HaveObject(extSessionObj.ObjectId))
    {
      return null;
    }

    var obj = _dbSession.DbFacade.Get<IObject>(extSessionObj.ObjectId);
    if (obj.ClassId == _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId))
    {
      obj = obj.GeoObject[0].GeoRels[0].Object;
    }

    // Evaluated after that substitution: true when any related geo object is raster. Raster geo
    // objects are never cached or drawn here.
    RasterGeoObjectFilteredOut = obj.GeoRels.Any(geoRel => geoRel.GeoObject.Meta.GeoObjectType == GeoObjectType.Raster);
    if (obj.GeoRels.Count > 0)
    {
      // EditView does not support editing of Raster 
      if (obj.GeoRels.All(geoRel => geoRel.GeoObject.Meta.GeoObjectType == GeoObjectType.Raster))
      {
        return null;
      }
    }

    Extents envelope = null;
    foreach (var geoRel in obj.GeoRels.Where(geoRel => geoRel.GeoObject.Meta.GeoObjectType != GeoObjectType.Raster))
    {
      // One cache list per object public id, with an entry for each non-raster geo object. These
      // entries hide the geo objects from the "other" layers at their next update.
      if (!_slGeoObjectCache.ContainsKey(obj.PublicId))
      {
        _slGeoObjectCache.Add(obj.PublicId, []);
      }
      _slGeoObjectCache[obj.PublicId].Add(new Zentafen.DataAccess.Entities.GeoObjectCache(geoRel.GeoObject as DataAccess.Entities.GeoObject, obj as Object));
    }

    var newItems = EditViewTocViewModel.AddData(obj);
    // New tree items are grouped by geo object type, so that each group is drawn on the target
    // layer of that type in one call.
    var dict = new SortedList<GeoObjectType, List<EditObjectTreeItemViewModel>>();
    if (newItems is { Count: > 0 })
    {
      foreach (var geoObjNode in newItems.Where(geoObjNode => geoObjNode.Geometry != null))
      {
        var env = geoObjNode.Geometry.EnvelopeInternal;
        // A single point has an empty envelope, so it is widened by 20 units for projected maps
        // (RoundFactor 3) or by 1E-5 otherwise. This widened envelope is what is unioned below.
        if (geoObjNode.Geometry.GeometryType == "Point")
        {
          env.ExpandBy(MapUtils.RoundFactor == 3 ? 20d : 1E-5);
        }

        if (envelope == null)
        {
          envelope = env.ToExtents();
        }
        else
        {
          envelope.Union(env.ToExtents());
        }

        if (!dict.ContainsKey(geoObjNode.GeoObject.Meta.GeoObjectType))
        {
          dict.Add(geoObjNode.GeoObject.Meta.GeoObjectType, []);
        }

        dict[geoObjNode.GeoObject.Meta.GeoObjectType].Add(geoObjNode);
      }

      foreach (var geomType in dict.Keys)
      {
        // Groups whose type has no target layer, for example when no session built the layers, are
        // not drawn.
        if (_slGeomTypeLayers.ContainsKey(geomType))
        {
          var layer = _slGeomTypeLayers[geomType];
          EditViewMapViewModel.AddGeoObjects(layer, dict[geomType]);
        }
      }
    }
    // Historic geo objects are registered with the TOC and also passed through
    // AddHistoricGeoObjectsForObject, which adds the map's historic layers to the TOC when there
    // are any.
    EditViewTocViewModel.AddHistoricGeoObjectsForObject(obj);
    AddHistoricGeoObjectsForObject(obj);
    return envelope;
  }

  /// <summary>
  /// Draws one geo object of an object already in the tree on the target layer for its type. The
  /// lookups throw when the object has no tree node or the type has no target layer.
  /// </summary>
  public void AddToMap(IObject obj, IGeoObject geoObject)
  {
    var geoObjTreeItem = EditViewTocViewModel.FindObjectNode(obj.ObjectId, obj.PublicId);
    var layer = _slGeomTypeLayers[geoObject.Meta.GeoObjectType];
    var geoObjNode = geoObjTreeItem.Children.FirstOrDefault(n => n.GeoObject == geoObject);
    if (geoObjNode == null)
    {
      Kernel32.DebugLog("geoObjNode is null!");
    }
    EditViewMapViewModel.AddGeoObjects(layer, new List<EditObjectTreeItemViewModel> { geoObjNode });

    EditViewTocViewModel.AddHistoricGeoObjectsForObject(obj);
    AddHistoricGeoObjectsForObject(obj);
  }

  private void AddFeatureLayer(IFeatureLayer featureLayer)
  {
    // The TOC returns null for a layer it does not take, and then nothing else happens. An
    // accepted layer is made editable in the map, listed as external, and triggers loading of the
    // background layers if they are not loaded yet.
    var tocSourceItem = EditViewTocViewModel.AddFeatureLayer(featureLayer);
    if (tocSourceItem == null)
    {
      return;
    }
    EditViewMapViewModel.AddLayerForEditing(featureLayer);
    EditViewTocViewModel.AddExternalLayer(featureLayer);

    if (!EditViewTocViewModel.BackgroundLayerLoaded)
    {
      _backGroundEnvelope = AddBackgroundLayers();
    }
  }

  private void EditViewTocViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
  {
    // Keeps the map view model's selected tree item in step with the TOC selection.
    if (e.PropertyName == Zentafen.IntrasisApp.EditView.ViewModels.EditViewTocViewModel.SelectedTreeItemProperty)
    {
      EditViewMapViewModel.SelectedObjectTreeItem = EditViewTocViewModel.SelectedTreeItem;
    }
  }

  /// <summary>
  /// Re-raises the map view model's map state, coordinate and status bar notifications under this
  /// document's property names, so that bindings to the forwarding properties update. The big-icons
  /// setting is copied to the scene view model when one is set.
  /// </summary>
  private void EditViewMapViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
  {
    if (e.PropertyName == MapStateProperty)
    {
      OnPropertyChanged(MapStateProperty);
    }

    if (e.PropertyName == EditViewMapViewModel.CoordinateXProperty)
    {
      OnPropertyChanged(CoordinateXProperty);
    }
    if (e.PropertyName == EditViewMapViewModel.CoordinateYProperty)
    {
      OnPropertyChanged(CoordinateYProperty);
    }

    if (e.PropertyName == EditViewMapViewModel.StatusBarTextProperty)
    {
      OnPropertyChanged(StatusBarTextProperty);
    }

    if (e.PropertyName == EditViewMapViewModel.UseBigIconsProperty)
    {
      if (_editViewSceneViewModel != null)
      {
        _editViewSceneViewModel.UseBigIcons = EditViewMapViewModel.UseBigIcons;
      }
    }
  }

  /// <summary>
  /// Makes sure a list exists for the object's public id. A null geo object replaces that list with
  /// an empty one, which drops the object's earlier entries, so its geo objects are no longer
  /// excluded at the next update of the "other" layers.
  /// </summary>
  internal void AddGeoObjectToCache(IObject obj, IGeoObject geoObject = null)
  {
    if (!_slGeoObjectCache.ContainsKey(obj.PublicId))
    {
      _slGeoObjectCache.Add(obj.PublicId, []);
    }

    if (geoObject == null)
    {
      _slGeoObjectCache[obj.PublicId] = [];
      return;
    }

    _slGeoObjectCache[obj.PublicId].Add(new Zentafen.DataAccess.Entities.GeoObjectCache(geoObject as DataAccess.Entities.GeoObject, obj as Object));
  }

  /// <summary>
  /// Collects the distinct geo object ids across all cache lists. For example, a cache of {7: [geo
  /// 10, geo 11], 9: [geo 11]} gives 10 and 11 once each, in hash set enumeration order.
  /// </summary>
  public List<int> GetFilterGeoObjectIds()
  {
    var hsGeoObjectIds = new HashSet<int>();
    foreach (var list in _slGeoObjectCache.Values)
    {
      foreach (var geoObjectCache in list.Where(geoObjectCache => !hsGeoObjectIds.Contains(geoObjectCache.GeoObjectId)))
      {
        hsGeoObjectIds.Add(geoObjectCache.GeoObjectId);
      }
    }
    return hsGeoObjectIds.ToList();
  }

  /// <summary>
  /// Asks the user only when the shape editor has pending changes. Yes runs the save command; No
  /// and Cancel both leave the edits as they are.
  /// </summary>
  public void NeedSaving()
  {
    if (EditViewMapViewModel.ShapeEditor.HasChanges)
    {
      var result = Service.DialogService.Instance.ShowMessageBox(this, Strings.EditViewSaveEditQuestion, Zentafen.Translations.Strings.SaveChanges, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
      if (result == MessageBoxResult.Yes)
      {
        EditViewMapViewModel.SaveEditsCommand.Execute(null);
      }
    }
  }

  /// <summary>
  /// Returns whether the view may close. During a save it returns true at once, and with no target
  /// layers it closes without saving. Otherwise the map view model decides both whether to close
  /// and whether edits need saving.
  /// </summary>
  internal bool Closing()
  {
    try
    {
      if (_inSaveObjects)
      {
        return true;
      }

      bool needSaveEdits;
      if (_slGeomTypeLayers == null)
      {
        needSaveEdits = false;
        _doClose = true;
      }
      else
      {
        _doClose = EditViewMapViewModel.Closing(_slGeomTypeLayers.Values, out needSaveEdits);
      }

      // When edits need saving, they are saved without starting a new session and the user is
      // warned on failure. The target layers are then released, and the update session and the
      // cloned session are both closed here.
      if (needSaveEdits)
      {
        if (!SaveObjects(false))
        {
          Service.DialogService.Instance.ShowMessageBox(this, Strings.DueToAnUnkownReasonTheEditsWasNotSaved, Strings.EditView,
                                                        MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        // Layers are released only in the save path; without pending edits the cloned session is
        // closed below once the view closes.
        _slGeomTypeLayers.Clear();
        _slGeomTypeLayers = null;
        if (_dbSession != null)
        {
          if (_dbSession.DbFacade.DataDAO.CurrentZentafenSession != null)
          {
            _dbSession.DbFacade.DataDAO.EndCurrentSession();
          }

          _dbSession.Close(false);
        }
      }

      if (!_doClose)
      {
        return false;
      }

      // Closing can run twice (the update path calls it before CloseEditView), so a session that
      // is already closed is left alone.
      if (!needSaveEdits && _dbSession != null && _dbSession.SessionState != SessionState.Closed)
      {
        if (_dbSession.DbFacade.DataDAO.CurrentZentafenSession != null)
        {
          _dbSession.DbFacade.DataDAO.EndCurrentSession();
        }

        _dbSession.Close(false);
      }

      // The map is emptied, its events unregistered and the map control disposed, in that order,
      // only once the close has been accepted.
      EditViewMapViewModel.EmptyMap();
      EditViewMapViewModel.UnregisterEvents();
      EditViewMapViewModel.MapControl?.DisposeAndCleanUp();
      return true;
    }
    catch (Exception exception)
    {
      Kernel32.DebugLog(exception.ToString());
      // Exceptions are logged and then rethrown, so the caller still receives them.
      throw;
    }
  }
}
