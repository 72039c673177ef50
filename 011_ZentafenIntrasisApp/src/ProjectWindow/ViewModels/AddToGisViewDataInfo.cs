using MapWinGIS;
using Zentafen.Project;
using Zentafen.Map;
using Zentafen.Map.QGis;
using Zentafen.Map.GeoPackage.Entities;
using System.Collections.Generic;
using Zentafen.Map.Interfaces;
using System.Linq;
using Zentafen.Map.Entities;
using Zentafen.Import.Utils;
using Zentafen.Project.Tables;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// Provides information of objects to be added to GIS view.
    /// </summary>
    public class AddToGisViewDataInfo
    {
        /// <summary>
        /// Constructs an instance of AddToGisViewDataInfo class by specifying a parameter and a content type.
        /// </summary>
        /// <param name="parameter">The parameter object.</param>
        /// <param name="contentType">GisViewContentType</param>
        public AddToGisViewDataInfo(object parameter, GisViewContentType contentType)
        {
            Parameter = parameter;
            ContentType = contentType;
        }

        /// <summary>
        /// Constructs an instance of AddToGisViewDataInfo class by specifying a parameter, a content type and an extra parameter.
        /// </summary>
        /// <param name="parameter">The parameter object.</param>
        /// <param name="contentType">GisViewContentType</param>
        /// <param name="extraParameter">Extra parameter.</param>
        public AddToGisViewDataInfo(object parameter, GisViewContentType contentType, object extraParameter)
        {
            Parameter = parameter;
            ContentType = contentType;
            ExtraParameter = extraParameter;
        }

        /// <summary>
        /// The data info for content handed to a GIS view. An AddDataInfo names its kind by the
        /// properties set: one of a database (its session) is the parameter itself; one that
        /// carries a table, a summary table, a layer, an OGR or WMS layer or a WMS source hands
        /// that on as the parameter and goes along as the extra parameter, and one of a file alone
        /// has no parameter, so its file is opened. A table file's path is read into a table, with
        /// the path as the extra parameter.
        /// </summary>
        public static AddToGisViewDataInfo FromContent(object content, GisViewContentType contentType)
        {
            switch (content)
            {
                case AddDataInfo { ExternalDbSession: null } info:
                    return new AddToGisViewDataInfo(info.Table ?? info.SummarizeTable ?? info.Layer ?? info.OgrLayer ?? info.WmsLayer ?? (object)info.WmsSource,
                        contentType, info);
                case string tablePath:
                    return new AddToGisViewDataInfo(TableIO.FileToITable(tablePath), contentType, tablePath);
                default:
                    return new AddToGisViewDataInfo(content, contentType);
            }
        }

        /// <summary>
        /// Whether the view's table list takes the content: a table, or content asked for as table.
        /// </summary>
        public bool ForTables => ContentType is GisViewContentType.Table or GisViewContentType.TableAndLayer || IsTable;

        /// <summary>
        /// Whether the view's map takes the content: all but tables and content asked for as table
        /// only.
        /// </summary>
        public bool ForMap => ContentType != GisViewContentType.Table && !IsTable;

        private bool IsTable => Parameter is ITable or System.Data.DataTable or GISTable;

        /// <summary>
        /// Returns true only when ExtraParameter is an AddDataInfo carrying a QGIS layer tree group
        /// and Parameter is a group layer marked as coming from a QLR file; any other combination
        /// of parameter types gives false.
        /// </summary>
        public bool IsQlrRoot()
        {
            if (!(ExtraParameter is AddDataInfo extraParameter) || !(Parameter is IGroupLayer parameterLayer))
            {
                return false;
            }

            var treeRoot = extraParameter.LayerTreeGroup != null;
            var fromQlr = parameterLayer.IsQlrGroupLayer;
            return treeRoot && fromQlr;
        }

        /// <summary>
        /// Tells if <paramref name="addToGvInfo"/> is contained in the list.
        /// </summary>
        /// <param name="addToGvInfo"></param>
        /// <returns>True if <paramref name="addToGvInfo"/> is contained in the list.</returns>
        public bool Contains(AddToGisViewDataInfo addToGvInfo)
        {
            // Containment is judged only through the AddDataInfo held in ExtraParameter; an item
            // without one never contains anything, and neither is it contained.
            if (!(ExtraParameter is AddDataInfo thisInfo))
            {
                return false;
            }

            if (!(addToGvInfo.ExtraParameter is AddDataInfo otherInfo))
            {
                return false;
            }

            // root group layer
            if (thisInfo.GroupLayer.UniqueId == otherInfo.GroupLayer?.UniqueId)
            {
                return true;
            }

            // Without a QGIS map layer on the other item there is no id to look up in the layer
            // tree, so only the group match above can succeed.
            if (otherInfo.MapLayer == null)
            {
                return false;
            }

            // The map layer id is turned into a Guid so it can be searched for in this item's
            // layer tree group.
            var otherId = QGisUtils.GetGuidFromId(otherInfo.MapLayer.id);

            // This requires LayerTreeGroup to be set on this instance whenever the other item has
            // a map layer; the search covers sub-layers of the tree group.
            return thisInfo.LayerTreeGroup.FindSubLayer(otherId) != null;
        }

        /// <summary>
        /// Provides whether or not the list contains the <paramref name="addToGisAddDataInfo"/>.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="addToGisAddDataInfo"></param>
        /// <returns>True if the list contains the <paramref name="addToGisAddDataInfo"/> false otherwise.</returns>
        public static bool Contains(List<AddToGisViewDataInfo> list, AddToGisViewDataInfo addToGisAddDataInfo)
        {
            // First asks each list entry whether it covers the item through its layer tree, then
            // falls back to comparing group layers directly.
            if (list.Any(rootItem => rootItem.Contains(addToGisAddDataInfo)))
            {
                return true;
            }

            if (!(addToGisAddDataInfo.ExtraParameter is AddDataInfo addDataInfo))
            {
                return false;
            }

            // An item with no target group layer cannot be matched by group, so it counts as not
            // contained.
            if (addDataInfo.GroupLayer == null)
            {
                return false;
            }

            foreach (var item in list)
            {
                // Only entries whose Parameter is a group layer can cover the item in this
                // fallback; all other entries are skipped.
                if (!(item.Parameter is IGroupLayer itemGroupLayer))
                {
                    continue;
                }

                // check if top-level group layer
                if (itemGroupLayer?.UniqueId == addDataInfo.GroupLayer?.UniqueId)
                {
                    return true;
                }

                // A match is also found when the item's group layer is a direct member of the
                // entry group layer's Layer collection.
                if (itemGroupLayer.Layer.Contains(addDataInfo.GroupLayer))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Converts the object to a string.
        /// </summary>
        /// <returns>Returns a string for debugging purposes.</returns>
        public override string ToString()
        {
            // Each branch tests the Parameter type in turn; when a branch finds nothing to show,
            // the content type is used as the fallback text.
            var info = Parameter as AddDataInfo;

            if (info != null)
            {
                if (info.MapLayer != null)
                {
                    return "MapLayer: " + info.MapLayer.layername;
                }
            }
            else if (Parameter is IOgrLayer)
            {
                info = ExtraParameter as AddDataInfo;

                if (info != null)
                {
                    if (info.MapLayer != null)
                    {
                        return "MapLayer: " + info.MapLayer.layername;
                    }
                }
            }
            else if (Parameter is IGroupLayer groupLayer)
            {
                // QLR group layers report their source file name in place of the GroupLayerDone
                // flag.
                if (groupLayer.IsQlrGroupLayer)
                {
                    return $"GroupLayer: {groupLayer.Name} QlrFileName: {groupLayer.QlrFileName}";
                }

                info = ExtraParameter as AddDataInfo;

                if (info != null)
                {
                    return $"GroupLayer: {groupLayer.Name} GroupLayerDone: {info.GroupLayerDone}";
                }
                
                return "GroupLayer: " + groupLayer.Name;
            }
            else if (Parameter is QGisProjectLayersMapLayer mapLayer)
            {
                return "QGisProjectLayersMapLayer: " + mapLayer.layername;
            }
            else if (Parameter is WmsSource wms)
            {
                return "Wms " + wms.Name;
            }
            else
            {
                info = ExtraParameter as AddDataInfo;

                if (info?.MapLayer != null)
                {
                    return "MapLayer: " + info.MapLayer.layername;
                }
            }

            return $"ContentType: {ContentType}";
        }

        /// <summary>
        /// Gets or sets the parameter.
        /// </summary>
        public object Parameter { get; set; }
        /// <summary>
        /// Gets or sets extra parameter.
        /// </summary>
        public object ExtraParameter { get; set; }
        /// <summary>
        /// Gets or sets GIS view content type.
        /// </summary>
        public GisViewContentType ContentType { get; set; }

        public SelectionLinkObject SelectionLinkObject { get; set; }
    }
}
