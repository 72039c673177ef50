/*
 * Pairs a map layer with a scene layer of the same geo object type so that a selection made in one
 * is copied to the other. An initial object owns a table of child links. ConnectGisLayer and
 * ConnectSceneLayer route each layer to the child for its LayerDef.GeoObjectType, creating that
 * child on first use. A child stores the layer, the layer's table id and a back-reference on the
 * layer. SelectOidsFromGisLayer and SelectOidsFromSceneLayer then push id sets across, running the
 * selection on the WPF dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.Project.Scene;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;
using Table = Zentafen.Project.Tables.Table;

namespace Zentafen.Project;

[DataContract(Name = "SelectionLinkObject", Namespace = Defines.IntrasisNamespace)]
public class SelectionLinkObject
{
  /// <summary>
  /// Set only on initial objects and keyed by LinkedId. The initial object's own entry maps each
  /// geo object type to its child link, and every child also gets an entry of its own that maps its
  /// type to itself.
  /// </summary>
  private readonly SortedList<string, SortedList<GeoObjectType, SelectionLinkObject>>? _selLinkObjects;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private GISLayer? _gisLayer;

  /// <summary>
  /// With initialObject false the table stays null, so the connect methods bind layers directly to
  /// this object instead of routing them to children.
  /// </summary>
  public SelectionLinkObject(bool initialObject = true)
  {
    LinkedId = Guid.NewGuid().ToString();
    InitialObject = initialObject;
    // NotSet marks an initial object that has no geo object type of its own.
    GeoObjectType = GeoObjectType.NotSet;

    if (initialObject)
    {
      _selLinkObjects = new SortedList<string, SortedList<GeoObjectType, SelectionLinkObject>>();
      _selLinkObjects.Add(LinkedId, new SortedList<GeoObjectType, SelectionLinkObject>());
    }
  }

  public SelectionLinkObject(GeoObjectType geoObjectType)
  {
    LinkedId = Guid.NewGuid().ToString();
    GeoObjectType = geoObjectType;
  }

  [DataMember]
  public string LinkedId { get; internal set; }
  [System.Xml.Serialization.XmlIgnore]
  public GeoObjectType GeoObjectType { get; set; }
  [DataMember]
  public string? GisLayerId { get; internal set; }
  [DataMember]
  public string? SceneLayerId { get; internal set; }
  [System.Xml.Serialization.XmlIgnore]
  internal bool InitialObject { get; set; }
  [System.Xml.Serialization.XmlIgnore]
  internal bool Initialized => GisLayer != null && SceneLayer != null && !string.IsNullOrWhiteSpace(LinkedId);
  [System.Xml.Serialization.XmlIgnore]
  public GISLayer? GisLayer
  {
    get => _gisLayer;
    internal set
    {
      _gisLayer = value;
      var dummy = _gisLayer?.GISTable;
    }
  }
  [System.Xml.Serialization.XmlIgnore]
  public SceneLayer? SceneLayer { get; internal set; }

  /// <summary>
  /// The copy shares only GeoObjectType. It gets a fresh LinkedId, no layers and no child table, so
  /// it acts as a leaf.
  /// </summary>
  public SelectionLinkObject Clone()
  {
    return new SelectionLinkObject(GeoObjectType);
  }

  public void ConnectGisLayer(GISLayer gisLayer)
  {
    if (_selLinkObjects != null)
    {
      if (_selLinkObjects.ContainsKey(LinkedId))
      {
        // Example: the first map layer of type T creates child C and adds the entry C.LinkedId →
        // {T: C}. It then binds the layer through C's leaf branch and adds T → C under this
        // object's id. A later layer of type T goes to the else branch and rebinds C.
        if (!_selLinkObjects[LinkedId].ContainsKey(gisLayer.LayerDef.GeoObjectType))
        {
          var selLinkObject = new SelectionLinkObject(gisLayer.LayerDef.GeoObjectType);
          _selLinkObjects.Add(selLinkObject.LinkedId, new SortedList<GeoObjectType, SelectionLinkObject>());
          _selLinkObjects[selLinkObject.LinkedId].Add(selLinkObject.GeoObjectType, selLinkObject);
          selLinkObject.ConnectGisLayer(gisLayer);
          _selLinkObjects[LinkedId].Add(selLinkObject.GeoObjectType, selLinkObject);
        }
        else
        {
          _selLinkObjects[LinkedId][gisLayer.LayerDef.GeoObjectType].ConnectGisLayer(gisLayer);
        }
      }
      else
      {
        Kernel32.DebugLog("Error _selLinkObjects does not contain LinkedId: {{0}}", LinkedId);
      }
    }
    else
    {
      // Leaf branch: the link is two-way, because the layer's SelectionLinkObject points back
      // here. The table id is kept as a data member, while GisLayer itself is not.
      GisLayer = gisLayer;
      GisLayerId = gisLayer.GISTable.TableId;
      gisLayer.SelectionLinkObject = this;
    }
  }
  /// <summary>
  /// Same routing as ConnectGisLayer, so a map layer and a scene layer with equal geo object type
  /// end up on the same child.
  /// </summary>
  public void ConnectSceneLayer(SceneLayer sceneLayer)
  {
    if (_selLinkObjects != null)
    {
      if (_selLinkObjects.ContainsKey(LinkedId))
      {
        if (!_selLinkObjects[LinkedId].ContainsKey(sceneLayer.LayerDef.GeoObjectType))
        {
          var selLinkObject = new SelectionLinkObject(sceneLayer.LayerDef.GeoObjectType);
          _selLinkObjects.Add(selLinkObject.LinkedId, new SortedList<GeoObjectType, SelectionLinkObject>());
          _selLinkObjects[selLinkObject.LinkedId].Add(selLinkObject.GeoObjectType, selLinkObject);
          selLinkObject.ConnectSceneLayer(sceneLayer);
          _selLinkObjects[LinkedId].Add(selLinkObject.GeoObjectType, selLinkObject);
        }
        else
        {
          _selLinkObjects[LinkedId][sceneLayer.LayerDef.GeoObjectType].ConnectSceneLayer(sceneLayer);
        }
      }
      else
      {
        Kernel32.DebugLog("Error _selLinkObjects does not contain LinkedId: {{0}}", LinkedId);
      }
    }
    else
    {
      SceneLayer = sceneLayer;
      SceneLayerId = sceneLayer.TableId;
      sceneLayer.SelectionLinkObject = this;
    }
  }

  public void Disconnect(SceneLayer sceneLayer)
  {
    // Only the scene side is cleared, and only when the given layer is the connected one. GisLayer
    // and SceneLayerId are left as they are.
    if (SceneLayer == sceneLayer)
    {
      SceneLayer = null;
    }
  }

  public void SelectOidsFromGisLayer(IList<int> oids)
  {
    try
    {
      // Without a scene layer there is nothing to copy to, so the call returns before any work.
      if (SceneLayer == null) return;

      // Negative ids are only logged and stay in the set passed on.
      if (oids.Any(oid => oid < 0))
      {
        Kernel32.DebugLog("Invalid OID!");
      }

      var hsOids = oids.ToHashSet();

      // Ignore OIDs that already have been selected
      var offset = SceneLayer.SceneTable.FirstFtOid;
      // Scene ids are offset by FirstFtOid from the map ids. When SelectedObjectIds is null, null
      // compares unequal to the count, so the selection counts as changed.
      var selectionChanged = SceneLayer.SceneTable.SelectedObjectIds?.Count != hsOids.Count;
      
      if (!selectionChanged)
      {
        // With equal counts, each scene id minus the offset must be in the new set. Example:
        // offset 1, scene selection {2, 3} and oids {1, 2} give 1 and 2, both present, so no
        // reselect happens.
        foreach (int id in SceneLayer.SceneTable.SelectedObjectIds)
        {
          if (!hsOids.Contains(id - offset))
          {
            selectionChanged = true;
            break;
          }
        }
      }

      if (selectionChanged && SceneLayer != null)
      {
        // Off the UI thread, Dispatcher.Invoke runs the selection on it and blocks until done. The
        // set passed with Replace holds the unshifted map ids.
        if (!Application.Current.Dispatcher.CheckAccess())
        {
          Application.Current.Dispatcher.Invoke(() =>
          {
            SceneLayer.SelectObjects(SelectionMethod.Replace, hsOids);
          });
        }
        else
        {
          SceneLayer.SelectObjects(SelectionMethod.Replace, hsOids);
        }
      }
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
    }
  }
  
  public void SelectOidsFromSceneLayer(IEnumerable<int> oids)
  {
    try
    {
      if (_gisLayer == null) return;

      var hsOids = oids.ToHashSet();

      // The shapefile and the table rows are changed on the dispatcher thread. Invoke waits for
      // completion and rethrows exceptions from the delegate, which the catch below logs.
      if (!Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(() =>
        {
          InternalSelectOidsFromSceneLayer(hsOids);
        });
      }
      else
      {
        InternalSelectOidsFromSceneLayer(hsOids);
      }
    }
    catch (Exception e)
    {
      Kernel32.DebugLog(e.ToString());
    }
  }

  private void InternalSelectOidsFromSceneLayer(HashSet<int> hsOids)
  {
    var fl = _gisLayer.Layer as IFeatureLayer;
    // Layers that are not feature layers are left unchanged.
    if (fl == null) return;

    // The ids are used as shape indexes. The earlier shapefile selection is cleared first, so the
    // result replaces it.
    fl.Shapefile.SelectNone();
    fl.Shapefile.SelectByIndex(hsOids);

    // Table rows numbered from 1 are one above the shape index. Example: indexes {0, 4} become row
    // oids {1, 5}. The shapefile selection above still used the unshifted set.
    if (_gisLayer.GISTable.FirstRowOid == 1)
      hsOids = hsOids.Select(oid => oid + 1).ToHashSet();

    // When the table's SelectionBoosterDelegate is set, it takes the whole set at once. Otherwise
    // every row's IsSelected is assigned, which also clears rows not in the set.
    if (_gisLayer.GISTable.SelectionBoosterDelegate != null)
      _gisLayer.GISTable.SelectionBoosterDelegate(hsOids, false, false);
    else
    {
      foreach (var tr in _gisLayer.GISTable.Rows.UnwrappedItems)
      {
        tr.IsSelected = hsOids.Contains(tr.Oid);
      }
    }
  }

  private void GISTable_OnSelectionChanged(Table table, SortedList<int, HashSet<int>> slClassPublicIds, SelectionChange selectionChange, bool selectionChangedFromMap)
  {
    var hsOids = new HashSet<int>();
    // The per-class id sets are merged into one set, so an id present in several classes appears
    // once.
    foreach (var oids in slClassPublicIds.Values)
    {
      foreach (int oid in oids.Where(oid => !hsOids.Contains(oid)))
      {
        hsOids.Add(oid);
      }
    }
    
    // Added extends and Removed unselects the scene selection, and ReplaceSelectionForClass goes
    // to the scene table's delegate. Any other change value does nothing.
    switch (selectionChange)
    {
      case SelectionChange.Added:
        SceneLayer.SelectObjects(SelectionMethod.Extend, hsOids);
        break;
      case SelectionChange.Removed:
        SceneLayer.SelectObjects(SelectionMethod.Unselect, hsOids);
        break;
      case SelectionChange.ReplaceSelectionForClass:
        SceneLayer.SceneTable.SelectionBoosterDelegate(hsOids, false, false);
        break;
    }
  }

  private void GISTable_OnRowSelectionChanged(Table table, TableRow tableRow, bool selectionChangedFromMap)
  {
    Kernel32.DebugLog("GISTable_OnRowSelectionChanged)=");
  }

  private void SceneTable_OnSelectionChanged(Table table, SortedList<int, HashSet<int>> slClassPublicIds, SelectionChange selectionChange, bool selectionChangedFromMap)
  {
    // The delegate receives only the first class's id set, while the row loop marks a row selected
    // if its Oid is in any class set.
    if (_gisLayer.GISTable.SelectionBoosterDelegate != null)
      _gisLayer.GISTable.SelectionBoosterDelegate(slClassPublicIds.Values.First(), false, false);
    else
    {
      foreach (var row in _gisLayer.GISTable.Rows.UnwrappedItems)
      {
        row.IsSelected = slClassPublicIds.Values.Any(hs => hs.Contains(row.Oid));
      }
    }
  }
}
