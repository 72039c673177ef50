/*
 * Tests how SymbolsUtils.MakeUniqueValueSymbol turns the symbol definitions of database classes
 * into a unique-value symbol keyed on symbol id. The meta-model interfaces are produced by a
 * DispatchProxy subclass that answers each property getter from a dictionary. A helper builds
 * symbol definitions with a fixed size, colour, font and offsets. The tests check which
 * definitions a geometry type and an id set keep, and how the stored symbol index becomes a marker
 * style or a character code.
 */
using System.Reflection;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Xunit;

namespace Zentafen.Tests.LibSymbol
{
    // The database symbols of classes as the unique-value symbol of a layer.
    public class ClassSymbolTests
    {
        // An interface whose properties answer from a dictionary (the meta model has no plain classes).
        public class Fake : DispatchProxy
        {
            public Dictionary<string, object> Values = new();
            /// <summary>
            /// Strips the get_ prefix from the called method's name, so get_Name looks up the key
            /// Name; a setter or any name not in the dictionary returns null.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) =>
                Values.TryGetValue(method.Name.Replace("get_", ""), out var value) ? value : null;

            public static T Of<T>(params (string, object)[] values)
            {
                var proxy = Create<T, Fake>();
                // The proxy is cast through object to Fake to reach its dictionary; a key given
                // twice keeps its last value.
                foreach (var (name, value) in values) ((Fake)(object)proxy).Values[name] = value;
                return proxy;
            }
        }

        /// <summary>
        /// Colour 0x0000FF has red in the low byte, which is why a built marker reads back red 255.
        /// </summary>
        private static ISymbolDef Symbol(int id, GeoObjectType type, string typeName, short index, IClassDef cls) =>
            Fake.Of<ISymbolDef>(("SymbolId", id), ("GeoDef", Fake.Of<IGeoObjectDef>(("GeoObjectType", type))), ("Type", typeName),
                ("SymbolIndex", index), ("SymbolSize", 6.0), ("Color", 0x0000FF), ("Font", "Wingdings"), ("OffsetX", 0.0), ("OffsetY", 0.0),
                ("Class", cls), ("Definition", Fake.Of<IDefinition>(("Name", "Def"))));

        [Fact]
        public void ClassSymbolsOfTheGeometryBecomeOneValueEachBySymbolId()
        {
            var symbolDefs = new List<ISymbolDef>();
            // The class is made around an empty list and filled afterwards, because each symbol
            // definition points back at its class.
            var pit = Fake.Of<IClassDef>(("Name", "Pit"), ("SymbolDefs", symbolDefs));
            symbolDefs.Add(Symbol(12, GeoObjectType.Point, "CharacterMarkerSymbol", 65, pit));
            symbolDefs.Add(Symbol(11, GeoObjectType.Point, "SimpleMarkerSymbol", (short)PointSymbolStyle.Square, pit));
            symbolDefs.Add(Symbol(13, GeoObjectType.Polygon, "SimpleFillSymbol", 0, pit));
            symbolDefs.Add(Symbol(14, GeoObjectType.Point, "SimpleMarkerSymbol", 0, pit));
            symbolDefs.Add(Symbol(15, GeoObjectType.Multipoint, "SimpleMarkerSymbol", 0, pit));

            // Only ids 11, 12 and 13 and point geometry are admitted; 13 is a polygon and 14 and
            // 15 are outside the set, so two values remain, ordered 11 then 12 although 12 was
            // added first.
            var symbol = SymbolsUtils.MakeUniqueValueSymbol(new List<IClassDef> { pit }, new HashSet<int> { 11, 12, 13 }, GeoObjectType.Point);

            Assert.Equal("_SymbolId", symbol.Field);
            Assert.Equal(new[] { "11", "12" }, symbol.ValueStyles.Select(vs => vs.Value));
            Assert.Equal("Pit (Def)", symbol.ValueStyles[0].Label);
            // A simple marker's SymbolIndex is read as its PointSymbolStyle, while the character
            // marker's index 65 becomes its character code.
            var marker = (SimpleMarkerSymbol)symbol.GetSymbolByValue("11");
            Assert.Equal(PointSymbolStyle.Square, marker.Style);
            Assert.Equal(255, marker.Color.Red);
            Assert.Equal(65, ((CharacterMarkerSymbol)symbol.GetSymbolByValue("12")).UnicodeValue);
            // An id set that matches no definition yields null rather than an empty symbol.
            Assert.Null(SymbolsUtils.MakeUniqueValueSymbol(new List<IClassDef> { pit }, new HashSet<int> { 99 }, GeoObjectType.Point));
            // A class layer of multipoints (MapLayerTreeViewModel) takes the multipoint symbols, not the points'.
            Assert.Equal(new[] { "15" }, SymbolsUtils.MakeUniqueValueSymbol(new List<IClassDef> { pit }, null, Zentafen.Db.Common.Entities.GeometryType.MultiPoint).ValueStyles.Select(vs => vs.Value));
        }

        [Fact]
        public void SymbolFontCharactersAboveTheShortRangeKeepTheirCodePoint()
        {
            // The character editor stores a Wingdings glyph at U+F0A8 in the short SymbolIndex column.
            var symbolDefs = new List<ISymbolDef>();
            var pit = Fake.Of<IClassDef>(("Name", "Pit"), ("SymbolDefs", symbolDefs));
            // 0xF0A8 is 61608, above the short maximum of 32767, so the unchecked cast stores
            // -3928.
            symbolDefs.Add(Symbol(12, GeoObjectType.Point, "CharacterMarkerSymbol", unchecked((short)0xF0A8), pit));

            // With a null id set no id filter is applied, and the one point definition is used.
            var symbol = SymbolsUtils.MakeUniqueValueSymbol(new List<IClassDef> { pit }, null, GeoObjectType.Point);

            // The code point comes back as 0xF0A8, so the negative short is read as an unsigned
            // 16-bit value, not sign-extended.
            Assert.Equal(0xF0A8, ((CharacterMarkerSymbol)symbol.GetSymbolByValue("12")).UnicodeValue);
        }
    }
}
