/*
 * Tests SymbolsUtils.SetSymbol, which writes library symbols into MapWinGIS drawing options. Each
 * layer is a new polygon shapefile with one field, Kind, and that field's type decides whether
 * category expressions quote their values. Unique-value and class-break symbols become one
 * category per value or break, each with an expression and its own drawing options. Single markers
 * and multi-layer lines are written straight into a ShapeDrawingOptions object.
 */
using MapWinGIS;
using Zentafen.Db.Common;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Xunit;

namespace Zentafen.Tests.LibSymbol
{
    // Symbols put on a layer of the map engine stand-in, which keeps the drawing options it is given.
    public class LayerSymbolTests
    {
        private static SymbolColor Rgb(byte r, byte g, byte b) => new SymbolColor { Red = r, Green = g, Blue = b };

        private static Shapefile Layer(FieldType fieldType)
        {
            var shp = new ShapefileClass();
            shp.CreateNew("", ShpfileType.SHP_POLYGON);
            var index = 0;
            // EditInsertField takes the insert position by ref; 0 puts Kind first, and Kind is the
            // field the category expressions name.
            shp.EditInsertField(new FieldClass { Name = "Kind", Type = fieldType }, ref index);
            return shp;
        }

        [Fact]
        public void UniqueValuesBecomeOneCategoryPerValueWithTheirColour()
        {
            var symbol = new UniqueValueSymbol("Kind", "Kind");
            // A null border colour with width 0 leaves the outline hidden, as LineVisible false
            // shows below.
            symbol.AddValueStyle("Pit", "Pits", new SimpleFillSymbol(new SimpleLineSymbol()) { Color = Rgb(1, 2, 3), FillStyle = FillSymbolStyle.Solid, BorderColor = null, BorderWidth = 0 });
            symbol.AddValueStyle("Wall", "Walls", new SimpleFillSymbol(new SimpleLineSymbol()) { Color = Rgb(4, 5, 6), FillStyle = FillSymbolStyle.Cross, BorderColor = Rgb(0, 0, 0), BorderWidth = 2 });
            var shp = Layer(FieldType.STRING_FIELD);

            // The 128 passed here becomes each category's FillTransparency.
            SymbolsUtils.SetSymbol(shp, symbol, 128f);

            Assert.Equal(2, shp.Categories.Count);
            var pits = shp.Categories.get_Item(0);
            Assert.Equal("Pits", pits.Name);
            // On a string field the value is wrapped in double quotes inside the expression.
            Assert.Equal("[Kind] = \"Pit\"", pits.Expression);
            // Rgb(1, 2, 3) becomes 0x030201, because the map engine also takes red in the low
            // byte.
            Assert.Equal(0x030201u, pits.DrawingOptions.FillColor);
            Assert.False(pits.DrawingOptions.LineVisible);
            Assert.Equal(128f, pits.DrawingOptions.FillTransparency);
            var walls = shp.Categories.get_Item(1).DrawingOptions;
            // A Cross fill style is drawn as a hatch with the cross pattern, not as a solid fill.
            Assert.Equal(tkFillType.ftHatch, walls.FillType);
            Assert.Equal(tkGDIPlusHatchStyle.hsCross, walls.FillHatchStyle);
            Assert.True(walls.LineVisible);
            Assert.Equal(2f, walls.LineWidth);
            // The layer's Key is set to the symbol type's enum name.
            Assert.Equal(LibSymbolType.UniqueValue.ToString(), shp.Key);
        }

        [Fact]
        public void NumericValuesAreNotQuotedAndClassBreaksCoverTheirRange()
        {
            var unique = new UniqueValueSymbol("Kind", "Kind");
            unique.AddValueStyle("7", "Seven", new SimpleLineSymbol());
            var shp = Layer(FieldType.INTEGER_FIELD);
            SymbolsUtils.SetSymbol(shp, unique);
            // On an integer field the value 7 is written without quotes.
            Assert.Equal("[Kind] = 7", shp.Categories.get_Item(0).Expression);

            var breaks = new ClassBreaksSymbol("Kind", "Kind", LibSymbolType.GraduateColor) { BreakCount = 2 };
            for (var i = 0; i < 2; i++)
            {
                // For i = 0 the break runs from 0 to 1.5, and for i = 1 it runs from 1.5 to 3.
                breaks.SetLowBreak(i, i * 1.5);
                breaks.SetBreak(i, (i + 1) * 1.5);
                breaks.SetLabel(i, $"class {i}");
                breaks.SetSymbol(i, new SimpleLineSymbol { Width = i + 1, LineStyle = LineSymbolStyle.Dashed });
            }
            SymbolsUtils.SetSymbol(shp, breaks);

            Assert.Equal(2, shp.Categories.Count);
            // Each break is closed below and open above, except the last, whose upper bound 3 is
            // included so that the largest value still falls in a category.
            Assert.Equal("[Kind] >= 0 AND [Kind] < 1.5", shp.Categories.get_Item(0).Expression);
            Assert.Equal("[Kind] >= 1.5 AND [Kind] <= 3", shp.Categories.get_Item(1).Expression);
            // Width i + 1 gives 2 for the second break, and its Dashed line style maps to dsDash.
            Assert.Equal(2f, shp.Categories.get_Item(1).DrawingOptions.LineWidth);
            Assert.Equal(tkDashStyle.dsDash, shp.Categories.get_Item(1).DrawingOptions.LineStipple);
        }

        [Fact]
        public void MarkersAndMultiLayerLinesGoIntoTheDrawingOptions()
        {
            var options = new ShapeDrawingOptionsClass();
            // The point character is the UnicodeValue 0xF0A8, not CharacterIndex 65; the colour
            // goes to FillColor, and 9 is red 9 with no green or blue.
            SymbolsUtils.SetSymbol(options, new CharacterMarkerSymbol { Size = 12, Color = Rgb(9, 0, 0), Font = "Wingdings", CharacterIndex = 65, UnicodeValue = 0xF0A8 });
            Assert.Equal(tkPointSymbolType.ptSymbolFontCharacter, options.PointType);
            Assert.Equal(0xF0A8, options.PointCharacter);
            Assert.Equal(9u, options.FillColor);

            var multi = new MultiLayerLineSymbol();
            multi.AddLayer(new SimpleLineSymbol { Width = 3, Color = Rgb(1, 0, 0) });
            multi.AddLayer(new SimpleLineSymbol { Width = 1, Color = Rgb(2, 0, 0) });
            // Each layer of the multi-layer line becomes one line of the line pattern in the order
            // added, and pattern drawing is switched on.
            SymbolsUtils.SetSymbol(options, multi);
            Assert.True(options.UseLinePattern);
            Assert.Equal(2, options.LinePattern.Count);
            Assert.Equal(3f, options.LinePattern.get_Line(0).LineWidth);
            Assert.Equal(2u, options.LinePattern.get_Line(1).Color);
        }

        [Fact]
        public void CircleMarkersDrawAsCircles()
        {
            var options = new ShapeDrawingOptionsClass();
            // The Circle style sets the point shape to a circle.
            SymbolsUtils.SetSymbol(options, new SimpleMarkerSymbol { Style = PointSymbolStyle.Circle, Size = 6, Color = Rgb(1, 2, 3) });
            Assert.Equal(tkPointShapeType.ptShapeCircle, options.PointShape);
        }
    }
}
