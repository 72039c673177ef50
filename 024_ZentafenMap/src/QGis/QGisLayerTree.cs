using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Zentafen.Db.Common;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;

namespace Zentafen.Map.QGis;

/// <summary>
/// An item of a QGIS layer tree: a layer-tree-group or a layer-tree-layer element.
/// </summary>
[Serializable]
[DesignerCategory("code")]
public abstract class QGisAbstractLayer
{
    internal const string Checked = "Qt::Checked";
    internal const string Unchecked = "Qt::Unchecked";

    /// <summary>The id of a tree layer (its maplayer's id); a group has none.</summary>
    [XmlAttribute("id")]
    public string Id { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }

    /// <summary>"1" or "0".</summary>
    [XmlAttribute("expanded")]
    public string expanded { get; set; }

    [XmlIgnore]
    public bool Expanded => QGisUtils.ConvertQGisValueToBool(expanded);

    [XmlIgnore]
    public abstract bool Visible { get; }
}

/// <summary>
/// The layer-tree-group element: a group of tree layers and groups, in drawing order of the table
/// of contents. groupLayer holds the .qlr file a group was loaded from.
/// </summary>
[Serializable]
[DesignerCategory("code")]
[XmlType("layer-tree-group")]
public class QGisLayerTreeGroup : QGisAbstractLayer
{
    [XmlAttribute("checked")]
    public string checkedValue { get; set; }

    [XmlAttribute("groupLayer")]
    public string groupLayer { get; set; }

    [XmlElement("layer-tree-layer", typeof(QGisLayerTreeGroupLayerTreeLayer))]
    [XmlElement("layer-tree-group", typeof(QGisLayerTreeGroup))]
    public List<QGisAbstractLayer> Layers { get; set; } = new();

    [XmlElement("custom-order")]
    public QGisCustomOrder CustomOrder { get; set; }

    public override bool Visible => checkedValue == Checked;

    /// <summary>The group is this one or lies somewhere inside it.</summary>
    public bool Contains(QGisLayerTreeGroup group) =>
        group != null && (ReferenceEquals(group, this) || Layers.OfType<QGisLayerTreeGroup>().Any(g => g.Contains(group)));

    /// <summary>The tree layers of this group whose source is a WMS service.</summary>
    private IEnumerable<QGisLayerTreeGroupLayerTreeLayer> WmsLayers =>
        Layers.OfType<QGisLayerTreeGroupLayerTreeLayer>().Where(l => l.IsWms);

    /// <summary>True when the group holds tree layers and all of them are WMS layers.</summary>
    [XmlIgnore]
    public bool IsWmsGroup => Layers.Count > 0 && Layers.All(l => l is QGisLayerTreeGroupLayerTreeLayer { IsWms: true });

    /// <summary>The number of different WMS service URLs among the group's tree layers.</summary>
    [XmlIgnore]
    public int WmsUrlCount => WmsLayers.Select(l => QGisUtils.GetUrlFromSource(l.source)).Distinct().Count();

    /// <summary>
    /// Takes the check state of the live group and its layers (matched by the GUID in the tree
    /// layer id, else by the map layer name) into this tree group and its sub-groups.
    /// </summary>
    public void CopyProperties(QGisProjectLayersMapLayer[] mapLayers, IGroupLayer groupLayer)
    {
        if (groupLayer == null)
            return;
        checkedValue = groupLayer.Visible ? Checked : Unchecked;
        foreach (var item in Layers)
        {
            if (item is QGisLayerTreeGroup subGroup)
            {
                subGroup.CopyProperties(mapLayers, groupLayer.Layer.OfType<IGroupLayer>().FirstOrDefault(g => g.Name == subGroup.Name));
            }
            else if (item is QGisLayerTreeGroupLayerTreeLayer treeLayer)
            {
                var guid = QGisUtils.GetGuidFromId(treeLayer.Id);
                var layerName = mapLayers?.FirstOrDefault(m => m.id == treeLayer.Id)?.layername ?? treeLayer.Name;
                var layer = groupLayer.Layer.FirstOrDefault(l => l.UniqueId == guid) ?? groupLayer.Layer.FirstOrDefault(l => l.Name == layerName);
                if (layer != null)
                    treeLayer.@checked = layer.Visible ? Checked : Unchecked;
            }
        }
    }
}

/// <summary>
/// The layer-tree-layer element: one map layer in the layer tree, pointing at its maplayer by id.
/// </summary>
[Serializable]
[DesignerCategory("code")]
[XmlType("layer-tree-layer")]
public class QGisLayerTreeGroupLayerTreeLayer : QGisAbstractLayer
{
    [XmlAttribute("checked")]
    public string @checked { get; set; }

    [XmlAttribute]
    public string source { get; set; }

    [XmlAttribute]
    public string providerKey { get; set; }

    public override bool Visible => @checked == Checked;

    [XmlIgnore]
    public bool IsWms => providerKey == "wms" || (source != null && QGisUtils.IsWmsSource(source));

    private void SetCommon(ILayer layer, string id, string layerSource, string provider)
    {
        Id = id;
        Name = layer.Name;
        source = layerSource;
        providerKey = provider;
        @checked = layer.Visible ? Checked : Unchecked;
        expanded = "0";
    }

    /// <summary>A database layer of the open session.</summary>
    public void SetLayerTreeLayer(IFeatureLayer featureLayer, IDbSession dbSession, string id)
    {
        bool fromDb = featureLayer.LayerDef != null && !string.IsNullOrEmpty(dbSession?.ConnectionString);
        SetCommon(featureLayer, id, fromDb ? QGisUtils.GetDatasource(dbSession, featureLayer) : featureLayer.GetDataSource(), fromDb ? "postgres" : "ogr");
    }

    /// <summary>A layer written to (or read from) the file at path.</summary>
    public void SetLayerTreeLayer(IFeatureLayer featureLayer, IDbSession dbSession, string id, string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            SetLayerTreeLayer(featureLayer, dbSession, id);
            return;
        }
        SetCommon(featureLayer, id, MapUtils.IsGpkgPath(path) ? QGisUtils.GetQGisGpkgSource(path) : path, "ogr");
    }

    /// <summary>A layer of another database.</summary>
    public void SetLayerTreeLayer(GisDb gisDb, LayerDef layerDef, IFeatureLayer featureLayer, string id)
    {
        SetCommon(featureLayer, id, QGisUtils.GetDatasource(gisDb, featureLayer), "postgres");
    }

    /// <summary>A raster or labels layer.</summary>
    public void SetLayerTreeLayer(ILayer layer, string id)
    {
        switch (layer)
        {
            case RasterLayer rasterLayer:
                SetCommon(layer, id, rasterLayer.Filename, "gdal");
                break;
            case IDataSourceLayer dataSourceLayer:
                SetCommon(layer, id, dataSourceLayer.GetDataSource(), "ogr");
                break;
            default:
                SetCommon(layer, id, null, null);
                break;
        }
    }

    /// <summary>One layer of a WMS service.</summary>
    public void SetLayerTreeLayer(WmsCapLayer wmsCapLayer, WMSMapLayer mapLayer, string id)
    {
        SetCommon(mapLayer, id, QGisUtils.GetDatasource(mapLayer, wmsCapLayer?.Name, mapLayer.WmsSource.GetQGISDatasource(false, true), true), "wms");
        if (!string.IsNullOrEmpty(wmsCapLayer?.Name))
            Name = wmsCapLayer.Name;
    }
}

/// <summary>The custom-order element of the layer tree: layer ids in drawing order.</summary>
[Serializable]
[DesignerCategory("code")]
public class QGisCustomOrder
{
    public QGisCustomOrder()
    {
    }

    public QGisCustomOrder(bool enabled)
    {
        this.enabled = enabled ? "1" : "0";
    }

    [XmlAttribute]
    public string enabled { get; set; }

    [XmlElement("item")]
    public string[] Items { get; set; }
}

/// <summary>A layer element of the layerorder list.</summary>
[Serializable]
[DesignerCategory("code")]
[XmlType("layer")]
public class QGisLayerOrderLayer
{
    public QGisLayerOrderLayer()
    {
    }

    public QGisLayerOrderLayer(string id)
    {
        this.id = id;
    }

    [XmlAttribute]
    public string id { get; set; }
}

/// <summary>The layerorder element: the project's layers in drawing order.</summary>
[Serializable]
[DesignerCategory("code")]
public class QGisLayerOrder
{
    [XmlElement("layer")]
    public QGisLayerOrderLayer[] Layers { get; set; }
}

/// <summary>
/// Finding layers and groups in a layer tree (a loaded .qgs or .qlr tree).
/// </summary>
public static class QgisExtension
{
    /// <summary>
    /// The group that directly holds the tree layer with this id, and its index there; null and -1
    /// when no group holds it.
    /// </summary>
    public static QGisLayerTreeGroup FindParentLayerAndIndex(this QGisLayerTreeGroup group, string id, out int index)
    {
        return FindParent(group, l => l is QGisLayerTreeGroupLayerTreeLayer t && t.Id == id, out index);
    }

    /// <summary>As FindParentLayerAndIndex, matching tree layers and groups by name.</summary>
    public static QGisLayerTreeGroup FindParentLayerAndIndexByName(this QGisLayerTreeGroup group, string name, out int index)
    {
        return FindParent(group, l => l.Name == name, out index);
    }

    /// <summary>The tree layer (at any depth) whose id holds this layer GUID, or null.</summary>
    public static QGisAbstractLayer FindSubLayer(this QGisLayerTreeGroup group, string guid)
    {
        return FindParent(group, l => l is QGisLayerTreeGroupLayerTreeLayer t && QGisUtils.GetGuidFromId(t.Id) == guid, out int index) is { } parent
            ? parent.Layers[index]
            : null;
    }

    /// <summary>
    /// The tree layer or group named as the WMS capability layer (name, else title); recursive:
    /// also in sub-groups.
    /// </summary>
    public static QGisAbstractLayer FindSubLayerByName(this QGisLayerTreeGroup group, WmsCapLayer capLayer, bool recursive)
    {
        if (group?.Layers == null || capLayer == null)
            return null;
        var name = string.IsNullOrEmpty(capLayer.Name) ? capLayer.Title : capLayer.Name;
        foreach (var item in group.Layers)
        {
            if (item.Name == name)
                return item;
            if (recursive && item is QGisLayerTreeGroup sub && sub.FindSubLayerByName(capLayer, true) is { } found)
                return found;
        }
        return null;
    }

    /// <summary>True when the group's tree layers are all WMS layers.</summary>
    public static bool IsWmsGroupLayer(this QGisLayerTreeGroup group) => group?.IsWmsGroup == true;

    private static QGisLayerTreeGroup FindParent(QGisLayerTreeGroup group, Func<QGisAbstractLayer, bool> match, out int index)
    {
        index = -1;
        if (group?.Layers == null)
            return null;
        for (int i = 0; i < group.Layers.Count; i++)
        {
            if (match(group.Layers[i]))
            {
                index = i;
                return group;
            }
            if (group.Layers[i] is QGisLayerTreeGroup sub && FindParent(sub, match, out index) is { } parent)
                return parent;
        }
        return null;
    }
}
