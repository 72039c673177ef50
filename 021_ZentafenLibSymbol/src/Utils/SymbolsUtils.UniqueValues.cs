/*
 * Turns the database symbol definitions of a set of classes into one value-based symbol for one
 * geometry type. Definitions are filtered by geometry type and optional ids, and reduced to one
 * per symbol id. Each survivor is converted by MakeSymbol into a point, line or fill symbol. The
 * entries key on the program-added symbol id field.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Symbol;

namespace Zentafen.LibSymbol.Utils;

public static partial class SymbolsUtils
{
    /// <summary>
    /// The database symbols of the classes for one geometry type, as one value entry per symbol id
    /// on the layer's symbol id field, labelled "Class (Definition)". With symbolIds, only those
    /// symbols are taken. Null when no symbol is found.
    /// </summary>
    public static UniqueValueSymbol MakeUniqueValueSymbol(List<IClassDef> classDefs, HashSet<int> symbolIds, GeoObjectType geoObjectType)
    {
        // When several classes share a symbol id, the first definition in class order is kept, and
        // its class and definition names form the label. Sorting by id fixes the order of the
        // entries.
        var symbolDefs = classDefs.SelectMany(classDef => classDef.SymbolDefs)
            .Where(sd => sd.GeoDef.GeoObjectType.SoftCompare(geoObjectType) && (symbolIds == null || symbolIds.Contains(sd.SymbolId)))
            .GroupBy(sd => sd.SymbolId)
            .Select(group => group.First())
            .OrderBy(sd => sd.SymbolId);

        // The SpecialChar prefix marks the field as one the program adds to the layer's table.
        var field = SpecialChar + "SymbolId";
        var uniqueValueSymbol = new UniqueValueSymbol(field, field);
        foreach (var symbolDef in symbolDefs)
        {
            var symbol = MakeSymbol(symbolDef, geoObjectType);
            if (symbol != null)
                uniqueValueSymbol.AddValueStyle(symbolDef.SymbolId.ToString(), $"{symbolDef.Class.Name} ({symbolDef.Definition.Name})", symbol);
        }

        // The result is also null when every found definition converts to null.
        return uniqueValueSymbol.ValueCount > 0 ? uniqueValueSymbol : null;
    }

    public static UniqueValueSymbol MakeUniqueValueSymbol(List<IClassDef> classDefs, HashSet<int> symbolIds, GeometryType geometryType)
    {
        // Any other geometry type becomes NotSet, which MakeSymbol turns into a point marker.
        var geoObjectType = geometryType switch
        {
            GeometryType.Point => GeoObjectType.Point,
            GeometryType.MultiPoint => GeoObjectType.Multipoint,
            GeometryType.LineString or GeometryType.MultiLineString => GeoObjectType.Polyline,
            GeometryType.Polygon or GeometryType.MultiPolygon => GeoObjectType.Polygon,
            _ => GeoObjectType.NotSet
        };
        return MakeUniqueValueSymbol(classDefs, symbolIds, geoObjectType);
    }

    /// <summary>
    /// A database symbol as a symbol: the symbol index is the point, line or fill style, or for a
    /// font character its Unicode value.
    /// </summary>
    private static ISymbol MakeSymbol(ISymbolDef symbolDef, GeoObjectType geoObjectType)
    {
        var color = FromDbColor(symbolDef.Color);
        var borderColor = symbolDef.BorderColor.HasValue ? FromDbColor(symbolDef.BorderColor.Value) : null;
        // The same symbol index goes in as both the glyph index and the Unicode value. The Unicode
        // value wins when drawn (SymbolsUtils.Map.cs), so it selects the glyph.
        if (symbolDef.Type == nameof(CharacterMarkerSymbol))
            return new CharacterMarkerSymbol((float)symbolDef.SymbolSize, color, symbolDef.Font, symbolDef.SymbolIndex, (ushort)symbolDef.SymbolIndex, geoObjectType)
            {
                XOffset = symbolDef.OffsetX,
                YOffset = symbolDef.OffsetY
            };
        switch (geoObjectType)
        {
            case GeoObjectType.Point:
            case GeoObjectType.Multipoint:
            case GeoObjectType.NotSet:
                return new SimpleMarkerSymbol((float)symbolDef.SymbolSize, color, (PointSymbolStyle)symbolDef.SymbolIndex, geoObjectType)
                {
                    XOffset = symbolDef.OffsetX,
                    YOffset = symbolDef.OffsetY,
                    BorderWidth = symbolDef.BorderWidth,
                    BorderColor = borderColor
                };
            case GeoObjectType.Polyline:
                // For a line, the symbol size is its width.
                return new SimpleLineSymbol(symbolDef.SymbolSize, color, (LineSymbolStyle)symbolDef.SymbolIndex);
            case GeoObjectType.Polygon:
            case GeoObjectType.Square:
                // A fill without a border width gets 0.
                return new SimpleFillSymbol((float)(symbolDef.BorderWidth ?? 0), borderColor, color, (FillSymbolStyle)symbolDef.SymbolIndex);
            default:
                return null;
        }
    }
}
