/*
 * Translates between two names for the same geometry kinds. SymbolTypeToType maps symbol type text
 * such as "mappoint" to a geo object type name, and GeoObjectTypeToSymbolType maps that name to
 * the SymbolType enum. Both lower-case their input first, so the match ignores case. Unrecognised
 * text falls back to Point.
 */
using System;
using Zentafen.Db.Common;
using NetTopologySuite.Utilities;

namespace Zentafen.Converter.Lib
{
    internal class DefaultGeoObjectDef
    {
        public int MetaId { get; set; }
        public string Code { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// For example, "MapArea" lowers to "maparea" and returns "Boundary". A null argument
        /// throws on ToLower.
        /// </summary>
        internal static string SymbolTypeToType(string symbolType)
        {
            symbolType = symbolType.ToLower();
            if (symbolType == "mappoint")
            {
                return "Point";
            }
            else if (symbolType == "mapline")
            {
                return "Line";
            }
            else if (symbolType == "maparea")
            {
                return "Boundary";
            }
            // Any other value, including an empty string, gives "Point".
            return "Point";
        }

        /// <summary>
        /// Takes the names that SymbolTypeToType returns, so "LINE" gives SymbolType.Line.
        /// </summary>
        internal static SymbolType GeoObjectTypeToSymbolType(string geoObjectType)
        {
            geoObjectType = geoObjectType.ToLower();
            if (geoObjectType == "point")
            {
                return SymbolType.Point;
            }
            else if (geoObjectType == "line")
            {
                return SymbolType.Line;
            }
            else if (geoObjectType == "boundary")
            {
                return SymbolType.Boundary;
            }
            return SymbolType.Point;
        }
    }
}
