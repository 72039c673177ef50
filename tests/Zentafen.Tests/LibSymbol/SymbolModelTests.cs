/*
 * Tests the symbol model apart from WPF. It covers colour packing and null-aware comparison,
 * unique-value lookups and cloning, and class-break symbols built from field values by
 * SymbolsUtils.MakeClassBreaksSymbol. It also covers the rounding of break values and labels, and
 * the translation of filter expressions between the map engine's syntax and QGIS's syntax. The
 * private Values class serves one numeric field of fixed values as a layer data source, so the
 * break builders read from a plain list.
 */
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Xunit;

namespace Zentafen.Tests.LibSymbol
{
    // The symbol classes take System.Windows.Media colours in their constructors and draw their
    // legend icons with WPF, so only the paths free of WPF types run here (no serialization, no
    // legend icons, no random colours).
    public class SymbolModelTests
    {
        private static SymbolColor Rgb(byte r, byte g, byte b) => new SymbolColor { Red = r, Green = g, Blue = b };

        [Fact]
        public void ColourPacksRedInTheLowByteAndComparesNullSafely()
        {
            var color = Rgb(1, 2, 3);
            // DbColor is a signed int and GisColor an unsigned one; both pack red lowest, so 1 | 2
            // << 8 | 3 << 16 gives 0x030201.
            Assert.Equal(0x030201, color.DbColor);
            Assert.Equal(0x030201u, color.GisColor);
            // Two nulls count as equal, but a colour never equals null.
            Assert.True(SymbolColorExtensions.AreEquals(null, null));
            Assert.False(SymbolColorExtensions.AreEquals(color, null));
            Assert.False(color.AreEquals(Rgb(1, 2, 4)));
            // A clone compares equal by value.
            Assert.True(color.AreEquals(color.Clone()));
        }

        [Fact]
        public void UniqueValuesLookUpByValueAndLabelAndFallBackToTheDefault()
        {
            var symbol = new UniqueValueSymbol("Class", "Class alias");
            foreach (var value in new[] { "Pit", "Wall" })
                symbol.AddValueStyle(value, value + " label", new SimpleLineSymbol { Width = 1 });
            var fallback = new SimpleLineSymbol { Width = 9 };
            symbol.DefaultSymbol = fallback;
            symbol.DefaultLabel = "Other";

            Assert.Equal(2, symbol.ValueCount);
            Assert.Same(symbol.ValueStyles[1].Symbol, symbol.GetSymbolByLabel("Wall label"));
            // An unknown value gives null while UseDefaultSymbol is off, even though a default
            // symbol is set.
            Assert.Null(symbol.GetSymbol("Ditch"));
            symbol.UseDefaultSymbol = true;
            Assert.Same(fallback, symbol.GetSymbol("Ditch"));

            var wall = new SimpleLineSymbol { Width = 3 };
            // ReplaceSymbol swaps the symbol of an existing value.
            symbol.ReplaceSymbol("Wall", wall);
            Assert.Same(wall, symbol.GetSymbolByValue("Wall"));
            var clone = (UniqueValueSymbol)symbol.Clone();
            Assert.True(symbol.Equals(clone));
            // Clone copies the value symbols as well, so the clone equals the source but holds a
            // different symbol instance for Wall.
            Assert.NotSame(wall, clone.GetSymbolByValue("Wall"));
        }

        [Fact]
        public void ClassBreaksFromFieldValues()
        {
            // Values 0 to 10 in five equal intervals have a width of (10 - 0) / 5 = 2, giving
            // breaks 2, 4, 6, 8 and 10, and the last class starts at 8.
            var values = Enumerable.Range(0, 11).Select(i => (double)i).ToList();
            // Polygon geometry makes a graduated-colour symbol of fill symbols.
            var symbol = SymbolsUtils.MakeClassBreaksSymbol("Depth", "Depth alias", new Values(values), ClassBreakMethod.EqualInterval, 5, 1, 0, GeoObjectType.Polygon);

            Assert.Equal(5, symbol.BreakCount);
            Assert.Equal(LibSymbolType.GraduateColor, symbol.SymbolType);
            // With a largest value of 10 the label has one decimal; with 7 as the largest value
            // further down, it has two.
            Assert.Equal("0.0 - 2.0", symbol.GetLabel(0));
            Assert.Equal(2, symbol.GetBreak(0));
            Assert.Equal(8, symbol.GetLowBreak(4));
            // The colours run from yellow (255, 255, 0) in the first class to dark red (139, 0, 0)
            // in the last.
            Assert.True(Rgb(255, 255, 0).AreEquals(((IFillSymbol)symbol.GetSymbol(0)).Color));
            Assert.True(Rgb(139, 0, 0).AreEquals(((IFillSymbol)symbol.GetSymbol(4)).Color));
        }

        [Fact]
        public void ClassBreaksCopyKeepsItsColourRampAndEqualsItsSource()
        {
            // As a layer is cloned (FeatureLayer.Clone clones its symbol); the QGIS export writes the ramp.
            var symbol = (ClassBreaksSymbol)SymbolsUtils.MakeClassBreaksSymbol("N", "N", new Values(new List<double> { 1, 5, 9 }), ClassBreakMethod.EqualInterval, 2, 1, 0, GeoObjectType.Polygon);
            // ColorRamp is set after the symbol is built, and Clone has to carry it over.
            symbol.ColorRamp = "Reds";

            var clone = (ClassBreaksSymbol)symbol.Clone();

            Assert.Equal("Reds", clone.ColorRamp);
            Assert.True(symbol.Equals(clone));
        }

        [Fact]
        public void PointClassBreaksGrowTheMarkerAndManualBreaksMakeNoSymbol()
        {
            var values = new Values(new List<double> { 3, 7, 3 });
            // Values 3, 7, 3 in two equal intervals have a width of (7 - 3) / 2 = 2, giving the
            // classes 3 to 5 and 5 to 7.
            var points = SymbolsUtils.MakeClassBreaksSymbol("N", "N", values, ClassBreakMethod.EqualInterval, 2, 1, 0, GeoObjectType.Point);
            // Point geometry makes a graduated-symbol type instead of graduated colour.
            Assert.Equal(LibSymbolType.GraduateSymbol, points.SymbolType);
            Assert.Equal("5.00 - 7.00", points.GetLabel(1));
            // Marker size grows by class, from 4 in the first to 6 in the second.
            Assert.Equal(4f, ((ISimpleMarkerSymbol)points.GetSymbol(0)).Size);
            Assert.Equal(6f, ((ISimpleMarkerSymbol)points.GetSymbol(1)).Size);

            // The Manual method builds nothing from the values and returns null.
            Assert.Null(SymbolsUtils.MakeClassBreaksSymbol("N", "N", values, ClassBreakMethod.Manual, 2, 1, 0, GeoObjectType.Point));
        }

        [Fact]
        public void BreakValuesAndLabelsRoundByTheLargestValue()
        {
            // The largest value, 1234.5678, leads to whole numbers, so 0.4 becomes 0, 123.456
            // becomes 123 and 1234.5678 becomes 1235.
            Assert.Equal(new[] { 0d, 123d, 1235d }, SymbolsUtils.RoundClassBreakValues(new[] { 0.4, 123.456, 1234.5678 }));
            // When the largest value is below 1, three decimals are kept, so 0.12345 becomes
            // 0.123.
            Assert.Equal(new[] { 0.123, 0.5 }, SymbolsUtils.RoundClassBreakValues(new[] { 0.12345, 0.5 }));
            Assert.Equal("1.50 - 2.25", SymbolsUtils.ToRoundedLabel(1.5, 2.25, 5));
        }

        [Fact]
        public void ExpressionsTranslateBetweenTheMapEngineAndQgis()
        {
            // Bracketed field names become double-quoted names, and double-quoted strings become
            // single-quoted.
            Assert.Equal("\"Class\" = 'Pit' AND \"N\" > 2", SymbolsUtils.ExpressionToQgisFilter("[Class] = \"Pit\" AND [N] > 2"));
            // The reverse direction also turns the || concatenation into +.
            Assert.Equal("[Name] + \" \" + [Id]", SymbolsUtils.ProcessFilter("\"Name\" || ' ' || \"Id\""));
            // The double-quoted field is found inside a function call, while a bare number holds
            // no field and gives false.
            Assert.True(SymbolsUtils.ExtractFieldName("coalesce('x', \"rot\")", out var field));
            Assert.Equal("rot", field);
            Assert.False(SymbolsUtils.ExtractFieldName("90", out _));
        }

        [Fact]
        public void MultiLayerAndPatternSymbolsPassColourAndWidthToTheirLines()
        {
            var line = new SimpleLineSymbol { Width = 2, Color = Rgb(9, 9, 9) };
            // Setting the marker line's width also sets the inner line's width, changing it from 2
            // to 4.
            var markerLine = new MarkerLineSymbol(line, null, 10) { Width = 4 };
            Assert.Equal(4, line.Width);
            var pattern = new LinePatternFillSymbol(line, 5);
            ((ISingleSymbol)pattern).Color = Rgb(1, 1, 1);
            Assert.True(Rgb(1, 1, 1).AreEquals(line.Color));
            Assert.Equal(GeoObjectType.Polyline, markerLine.GeoObjectType);
        }

        /// <summary>
        /// A layer data source with a single double field N at index 0. Every double read returns
        /// the given list, and unique reads drop duplicates. GetField and the int and string reads
        /// throw NotSupportedException.
        /// </summary>
        private class Values : ILayerDataSource
        {
            private readonly List<double> _values;
            public Values(List<double> values) => _values = values;
            /// <summary>
            /// Every name resolves to field 0.
            /// </summary>
            public int FindField(string name) => 0;
            public List<double> ReadAllValues(int index) => _values;
            public int Id => 0;
            public string Name => "values";
            public int FieldCount => 1;
            public bool IsSceneLayer => false;
            public Zentafen.Db.Common.Entities.GeometryType GeometryType => default;
            public SymbolType SymbolType => default;
            public ILayerDataField GetField(int index) => throw new NotSupportedException();
            public string GetFieldName(int index) => "N";
            public MapWinGIS.FieldType GetFieldType(int index) => MapWinGIS.FieldType.DOUBLE_FIELD;
            public List<int> ReadAllIntValues(int index) => throw new NotSupportedException();
            public List<double> ReadAllDoubleValues(int index) => _values;
            public List<int> ReadUniqueIntValues(int index) => throw new NotSupportedException();
            /// <summary>
            /// For 3, 7, 3 this gives 3, 7.
            /// </summary>
            public List<double> ReadUniqueDoubleValues(int index) => _values.Distinct().ToList();
            public List<string> ReadUniqueStringValues(int index, out bool haveNullValue, int? maxRows = null) => throw new NotSupportedException();
        }
    }
}
