using System.Collections.Generic;
using System.Linq;
using MapWinGIS;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Map.Interfaces;

namespace Zentafen.Map.Utils
{
    public static partial class MapUtils
    {
        /// <summary>
        /// Two wrappers are the same layer when they are of one kind and hold the same map layer
        /// (handle) with the same unique id.
        /// </summary>
        public static bool IsLayersEqual(this ILayer layer1, ILayer layer2)
        {
            if (ReferenceEquals(layer1, layer2))
                return true;
            if (layer1 == null || layer2 == null || layer1.GetType() != layer2.GetType())
                return false;
            return layer1.LayerHandle == layer2.LayerHandle && layer1.UniqueId == layer2.UniqueId;
        }

        /// <summary>
        /// Gives the fields of the target the names and aliases of the source's fields, by index.
        /// </summary>
        public static void CopyFieldNames(IShapefile from, IShapefile to)
        {
            if (from == null || to == null)
                return;
            for (var i = 0; i < from.NumFields && i < to.NumFields; i++)
            {
                to.get_Field(i).Name = from.get_Field(i).Name;
                to.get_Field(i).Alias = from.get_Field(i).Alias;
            }
        }

        public static void SetSelectionColor(IShapefile shp, uint color) => shp.SelectionColor = color;

        public static void SetSelectionColor(IShapefile shp, System.Windows.Media.Color color) => SetSelectionColor(shp, color.ColorToUInt());

        /// <summary>
        /// Gives every feature layer of the map the selection colour; with useNotSelColor selected shapes
        /// are drawn in that colour rather than with their own drawing options.
        /// </summary>
        public static void SetSelectionColor(Map.WpfMapControl mapControl, System.Windows.Media.Color color, bool useNotSelColor)
        {
            foreach (var layer in mapControl.GetAllLayers().OfType<Interfaces.IFeatureLayer>().Where(l => l.Shapefile != null))
            {
                SetSelectionColor(layer.Shapefile, color);
                if (useNotSelColor) layer.Shapefile.SelectionAppearance = tkSelectionAppearance.saSelectionColor;
            }
        }

        /// <summary>
        /// Columns of a layer's fields. The leading core fields are root columns, renamed with the
        /// special char; the rest are matched to the class attributes, then the subclass
        /// attributes, by label and named by their attribute keys. findFields and findAliasFields
        /// hold the field names and aliases by field index.
        /// </summary>
        public static List<Column> ReadFields(IList<AttributeDef> extClassAttributes, IList<AttributeDef> extSubclassAttributes, IShapefile shp,
            out List<string> findFields, out List<string> findAliasFields)
        {
            var classAttributes = extClassAttributes != null ? new List<AttributeDef>(extClassAttributes) : new List<AttributeDef>();
            var subclassAttributes = extSubclassAttributes != null ? new List<AttributeDef>(extSubclassAttributes) : new List<AttributeDef>();
            var columns = new List<Column>();
            findFields = new List<string>();
            findAliasFields = new List<string>();
            var first = true;
            for (var i = 0; i < shp.NumFields; i++)
            {
                var field = shp.get_Field(i);
                var name = field.Name.Length > 1 && field.Name[0] == TableFieldKeys.SpecialChar ? field.Name[1..] : field.Name;
                var column = new Column(name, columns.Count, AttributeType.None);
                column.SetColumnDataType(field.Type.ToColumnDataType());
                if (field.Alias == "")
                    field.Alias = name;
                if (first)
                {
                    switch (name)
                    {
                        case "GeoObjectId":
                        case "ObjectId":
                        case "PublicId":
                        case "SymbolId":
                        case "ClassId":
                        case "SubClassId":
                        case "SubClass":
                        case "Name":
                        case "Class":
                        case "OtherDbId":
                            column.AttributeType = AttributeType.Root;
                            break;
                        case "the_geom":
                        case "raster":
                            break;
                        default:
                            first = false;
                            break;
                    }
                }
                if (!first)
                {
                    var classAttr = classAttributes.FirstOrDefault(a => a.Label == name);
                    var subclassAttr = classAttr == null ? subclassAttributes.FirstOrDefault(a => a.Label == name) : null;
                    if (classAttr != null)
                    {
                        column.MetaId = classAttr.MetaId;
                        column.AttributeType = AttributeType.Class;
                        field.Name = TableFieldKeys.GetClassAttributeKey(classAttr.MetaId);
                        classAttributes.Remove(classAttr);
                    }
                    else if (subclassAttr != null)
                    {
                        column.MetaId = subclassAttr.MetaId;
                        column.AttributeType = AttributeType.SubClass;
                        field.Name = TableFieldKeys.GetSubclassAttributeKey(subclassAttr.MetaId);
                        subclassAttributes.Remove(subclassAttr);
                    }
                }
                if (column.AttributeType == AttributeType.Root)
                    field.Name = TableFieldKeys.SpecialChar + name;
                columns.Add(column);
                findFields.Add(field.Name);
                findAliasFields.Add(field.Alias);
            }
            return columns;
        }
    }
}
