/*
 * Writes the map frame of a page layout into an SVG document. Vector features are converted from
 * map projection coordinates to paper coordinates and drawn as SVG shapes and text, raster and WMS
 * layers are rendered to bitmaps and embedded as base64 PNG strips, and a grid of lines or ticks
 * with labels is placed over the map. AddToRoot is the entry point: it resets the id counters,
 * writes pattern definitions for hatched polygon fills, and then calls AddMap, which stores the
 * extent, scale and offset fields that ToSvgPoint and every layer writer read. Pattern keys are
 * written onto the fill symbols and into a static lookup, so the static ToSvgStyle can refer to a
 * pattern by its id. Features partly outside the extent are clipped with NetTopologySuite, and an
 * exception in one layer is logged while the loop moves on to the next layer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands.Grid;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using NetTopologySuite.LinearReferencing;
using NetTopologySuite.Operation.Linemerge;
using SvgNet.Elements;
using SvgNet.Types;
using Color = System.Drawing.Color;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using FontFamily = System.Windows.Media.FontFamily;
using MultiPoint = NetTopologySuite.Geometries.MultiPoint;
using Point = NetTopologySuite.Geometries.Point;
using Rectangle = System.Drawing.Rectangle;
using TopologyException = NetTopologySuite.Geometries.TopologyException;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    /// <summary>
    /// Holds one export's state. The id counters, scale factors and extent fields are filled by
    /// AddToRoot and AddMap, and the element writers below depend on them, so the writers only give
    /// correct output when reached through AddToRoot.
    /// </summary>
    public class LayoutMapControl
    {
        /// <summary>
        /// Document root that receives the pattern defs, the "Layers" group and the grid group.
        /// </summary>
        private readonly SvgSvgElement _root;
        private readonly LayoutViewModel _vm;
        /// <summary>
        /// Static, so one value is shared by every instance and by the static ScaleSize and
        /// AddPointSymbol helpers; each constructor call overwrites it with its own positive
        /// factor.
        /// </summary>
        private static double _pixelToMillimeterFactor;
        /// <summary>
        /// Default scale that ScaleSize applies to marker and fill border sizes.
        /// </summary>
        private const double _sizeFactor = 0.8;
        /// <summary>
        /// Multiplied by a character marker's size and the paper pixel factor to give its font size
        /// in points, when a paper factor is passed.
        /// </summary>
        private const double _svgSymbolSizeFactor = 0.04431;
        /// <summary>
        /// Top-left position of the map frame on the paper; grid coordinates are converted relative
        /// to it.
        /// </summary>
        private readonly BindablePoint _loc;
        /// <summary>
        /// Spatial reference id from the project database, passed on every conversion of a map
        /// shape to a NetTopologySuite geometry.
        /// </summary>
        private int _srid;
        /// <summary>
        /// Output resolution set by AddToRoot; it fixes the fill pattern tile size and the pixel
        /// width of rendered raster layers.
        /// </summary>
        private int _dpi;
        /// <summary>
        /// Grid line and grid label styles, built once by SetGridStyles from the first grid line
        /// and shared by all grid elements.
        /// </summary>
        private string _lineStyleString;
        private string _labelStyleString;

        /// <summary>
        /// Per-kind counters for element ids: the "g", "gl", "gt", "is", "lbl" and "pattern"
        /// prefixes. AddToRoot resets them to 1, so a repeated export numbers its elements the same
        /// way.
        /// </summary>
        private int _nextId;
        private int _nextGridLineId;
        private int _nextGridTextId;
        private int _nextImageStripId;
        private int _nextTextId;
        private int _nextPatternId;

        /// <summary>
        /// Twice the paper pixel factor; AddLabel divides a label's measured width by it to shift
        /// the text left.
        /// </summary>
        private readonly double _labelSizeFactor;
        /// <summary>
        /// Scale from map units to SVG units on each axis, set in AddMap and read by both
        /// ToSvgPoint overloads.
        /// </summary>
        private double _pixelPerProjectionX;
        private double _pixelPerProjectionY;
        /// <summary>
        /// Paper size in millimetres divided by paper size in pixels, per axis, set in AddMap.
        /// </summary>
        private double _widthFactor;
        private double _heightFactor;
        /// <summary>
        /// Size of the map frame in SVG units; raster strips are stretched to this width and the
        /// outline rectangle uses both values.
        /// </summary>
        private double _svgMapWidth;
        private double _svgMapHeight;
        /// <summary>
        /// SVG position of the frame's top-left corner, added to every converted point and used as
        /// the start of raster strips.
        /// </summary>
        private float _svgXOffset;
        private float _svgYOffset;

        /// <summary>
        /// Left and top edges of the map extent. ToSvgPoint measures x from _xMin and y downward
        /// from _yMax, because SVG y grows downward while map y grows upward.
        /// </summary>
        private double _xMin;
        private double _yMax;
        /// <summary>
        /// Extent kept in three forms: MapWinGIS extents for the map control, a MapWinGIS shape for
        /// the Contains, Crosses and Overlaps tests on shapefile shapes, and a NetTopologySuite
        /// polygon for clipping geometries.
        /// </summary>
        private Extents _extent;
        private Shape _extentShape;
        private Polygon _extentPolygon;
        /// <summary>
        /// Pixel-per-projection value read once with a null argument at construction; marker line
        /// intervals and offsets are divided by it.
        /// </summary>
        private readonly double _fromMapScale;
        /// <summary>
        /// Static map from a fill symbol key to its SVG pattern id, rebuilt by each AddDefs call
        /// and read by the static ToSvgStyle.
        /// </summary>
        private static SortedList<string, string> _slKeyToPatternId;
        private SvgGroupElement _labelsGroup;

        /// <summary>
        /// Throws on a null root or view model and on a factor that is zero or negative. The frame
        /// location and the scale used for marker lines are read from the view model here, so both
        /// reflect the layout at construction time, not at AddToRoot.
        /// </summary>
        public LayoutMapControl(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor)
        {
            _root = root ?? throw new ArgumentNullException(nameof(root));
            _vm = vm ?? throw new ArgumentNullException(nameof(vm));
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(pixelToMillimeterFactor);
            _pixelToMillimeterFactor = pixelToMillimeterFactor;
            _loc = _vm.LayoutMapControlViewModel.Location;
            HaveFont = true;
            // Example: a paper pixel factor of 3 gives 6, so a label measured 60 units wide is
            // shifted 10 units to the left.
            _labelSizeFactor = _vm.PaperPixelFactor * 2d;
            _fromMapScale = _vm.LayoutMapControlViewModel.GetPixelPerProjectionX(null); ;
        }

        public bool HaveFont { get; }

        public bool AddMapOutline { get; set; }

        /// <summary>
        /// Writes the whole map frame into the root. The order of steps is fixed: counters are
        /// reset, pattern defs are written, the map layers are added, and the grid is added last so
        /// it lies over the map.
        /// </summary>
        public void AddToRoot(int dpi, bool embedAllFonts)
        {
            _dpi = dpi;
            _nextId = 1;
            _nextGridLineId = 1;
            _nextGridTextId = 1;
            _nextImageStripId = 1;
            _nextTextId = 1;
            _nextPatternId = 1;
            // Reset static ID counters to 1 for each export
            CircleElement.Reset();
            EllipseElement.Reset();
            MarkerElement.Reset();
            NorthArrow.Reset();
            PolygonElement.Reset();
            PolylineElement.Reset();
            RectangleElement.Reset();
            TextElement.Reset();

            // Add SVG Pattern defs for Fill Symbols, must be called first, fill symbol added in AddMap()
            AddDefs();
            // AddMap catches and logs its own exceptions, so a failed map still lets the grid be
            // written.
            AddMap();

            // Without a visible grid, or with no grid line within the map, the map is the whole output.
            if (!_vm.LayoutMapControlViewModel.GridIsVisible || !_vm.LayoutMapControlViewModel.GridLines.Any())
            {
                return;
            }

            // Reads GridLines.First(), which is safe here only because the check above returns
            // when the list is empty.
            SetGridStyles();
            SvgGroupElement svgGridGroup = null;
            // A grid type other than the two cases leaves svgGridGroup null, and no grid group is
            // added.
            switch (_vm.LayoutMapControlViewModel.GridType)
            {
                case GridType.GridLines:
                    svgGridGroup = new SvgGroupElement("GridLines");
                    // Passing true draws the lines themselves as well as their labels.
                    AddGridLines(svgGridGroup, true);
                    break;
                case GridType.GridTicks:
                    svgGridGroup = new SvgGroupElement("GridTicks");
                    // Tick crosses are appended straight to the root, not to this group; only the
                    // tick labels end up inside the "GridTicks" group.
                    AddGridTicks(svgGridGroup);
                    break;
            }

            if (svgGridGroup is not null)
            {
                _root.AddChild(svgGridGroup);
            }
        }

        /// <summary>
        /// Walks the map's layers by index, and for each visible polygon layer with a single or
        /// unique-value symbol writes one pattern per hatched fill. The label group is created only
        /// when the map has layers. The defs element is appended to the root before the map group,
        /// so pattern ids are defined ahead of the polygons whose styles point at them.
        /// </summary>
        private void AddDefs()
        {
            // Rebuilt on each export, so keys from an earlier export cannot point at patterns that
            // are no longer written.
            _slKeyToPatternId = new SortedList<string, string>();
            var svgDefs = new SvgDefsElement();
            var gisMapControl = _vm.LayoutMapControlViewModel.GisMapControl;
            if (gisMapControl.LayerCount > 0)
            {
                _labelsGroup = new SvgGroupElement("Labels");
            }

            for (int i = 0; i < gisMapControl.LayerCount; i++)
            {
                // The loop index is a position in the map; the handle got here is what pattern
                // keys and GetLayer use.
                var layerHandle = gisMapControl.Map.get_LayerHandle(i);

                var lyr = gisMapControl.GetLayer(layerHandle);
                // Missing or hidden layers get no pattern.
                if (lyr is null || !lyr.Visible)
                {
                    continue;
                }

                if (lyr is IFeatureLayer { GeoObjectType: GeoObjectType.Polygon } featureLayer)
                {
                    if (featureLayer.Symbol is ISingleSymbol singleSymbol)
                    {
                        AddFillSymbolPattern(ref svgDefs, layerHandle, singleSymbol);
                    }
                    else if (featureLayer.Symbol is IUniqueValueSymbol uniqueSymbol)
                    {
                        foreach (var valueSymbol in uniqueSymbol.ValueStyles)
                        {
                            // Each value class gets its own pattern, keyed by the layer handle and
                            // the class value.
                            AddFillSymbolPattern(ref svgDefs, layerHandle, valueSymbol.Symbol as ISingleSymbol, valueSymbol);
                        }
                    }
                }
            }

            // Added before AddMap appends the map group, so the defs come first in the document.
            _root.AddChild(svgDefs);
        }

        /// <summary>
        /// Creates a pattern for a simple fill whose style is above Hollow in the enum order and
        /// registers it under a key. Example: layer handle 3 with a single symbol gives key "3"; a
        /// value class "Oak" on the same layer gives "3_Oak". The key is also stored on the symbol,
        /// which is how ToSvgStyle later finds the pattern id. SortedList.Add throws on a key that
        /// is already present.
        /// </summary>
        private void AddFillSymbolPattern(ref SvgDefsElement svgDefs, int layerHandle, ISingleSymbol symbol,
            ValueSymbol vSymbol = null)
        {
            if (symbol is ISimpleFillSymbol fillSymbol)
            {
                // Styles at or below Hollow in the enum order get no pattern and keep a plain fill
                // or none.
                if (fillSymbol.FillStyle <= FillSymbolStyle.Hollow)
                {
                    return;
                }

                var patternKey = vSymbol == null ? $"{layerHandle}" : $"{layerHandle}_{vSymbol.Value}";
                var svgPattern = CreateSymbolPattern(fillSymbol);

                // The type name that CreatePattern set as id is replaced by a numbered id such as
                // "pattern1", so two layers with the same hatch style still get distinct ids.
                svgPattern.Id = $"pattern{_nextPatternId++}";
                svgDefs.AddChild(svgPattern);
                symbol.Key = patternKey;
                _slKeyToPatternId.Add(patternKey, svgPattern.Id);
            }
            else
            {
                Kernel32.DebugLog($"AddFillSymbolPattern(): {symbol.SymbolType} not supported!");
            }
        }
        
        /// <summary>
        /// Builds a hatch tile whose size shrinks as dpi grows. The stroke colour is the fill
        /// symbol's RGB colour and the stroke width is 0.55 times the pixel to millimetre factor.
        /// Horizontal, vertical and both diagonal hatches share one horizontal line along the top
        /// of the tile, turned by the pattern transform; the two cross styles draw one horizontal
        /// and one vertical line through the tile centre. Styles outside the switch give null.
        /// </summary>
        private SvgPatternElement CreateSymbolPattern(ISimpleFillSymbol fillSymbol)
        {
            var strokeWidth = (float)(0.55 * _pixelToMillimeterFactor);
            var stroke = $"rgb({fillSymbol.Color.Color.R},{fillSymbol.Color.Color.G},{fillSymbol.Color.Color.B})";

            // Example: dpi 300 gives a density of 0.5 and a tile size of 2; dpi 600 gives density
            // 1 and tile size 1.
            var density = (_dpi / 600d) * 1;

            var patternSize = (float)(1 / density);

            // Rounded to three decimals; dpi 700 gives 600/700 = 0.857142… written as "0.857", and
            // a half of "0.429".
            var tile = Math.Round(patternSize, 3).ToString(CultureInfo.InvariantCulture).Replace(',', '.');
            var half = Math.Round(patternSize / 2, 3).ToString(CultureInfo.InvariantCulture).Replace(',', '.');

            // Generate the path data for each pattern type
            switch (fillSymbol.FillStyle)
            {
                case FillSymbolStyle.Horizontal:
                    // A line from the tile's top-left corner to its top-right corner; repeating
                    // tiles join these into continuous horizontal lines.
                    var path = "M0,0 L" + tile + ",0"; // horizontal line
                    return CreatePattern("Horizontal", path, patternSize, stroke, strokeWidth);
                case FillSymbolStyle.Vertical:
                    path = "M0,0 L" + tile + ",0"; // vertical line
                    // "90 2 2" is rotate(90) about the point (2, 2), which turns the horizontal
                    // line into a vertical one.
                    return CreatePattern("Vertical", path, patternSize, stroke, strokeWidth, "90 2 2");
                case FillSymbolStyle.BackwardDiagonal:
                    path = "M0,0 L" + tile + ",0"; // diagonal line
                    return CreatePattern("BackwardDiagonal", path, patternSize, stroke, strokeWidth, "-45 2 2");
                case FillSymbolStyle.ForwardDiagonal:
                    path = "M0,0 L" + tile + ",0"; // diagonal line
                    return CreatePattern("ForwardDiagonal", path, patternSize, stroke, strokeWidth, "45 2 2");
                case FillSymbolStyle.Cross:
                    // A horizontal line at half height and a vertical line at half width, so tiles
                    // meet as a square grid.
                    path = $"M 0 {half} l {tile} 0 M {half} 0 l 0 {tile}"; // cross
                    return CreatePattern("Cross", path, patternSize, stroke, strokeWidth);
                case FillSymbolStyle.DiagonalCross:
                    path = $"M 0 {half} l {tile} 0 M {half} 0 l 0 {tile}"; // cross
                    return CreatePattern("DiagonalCross", path, patternSize, stroke, strokeWidth, "45 2 2");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a pattern element holding one stroked path. With userSpaceOnUse the width and
        /// height are measured in the same units as the shapes being filled, not as fractions of
        /// their bounding box. A non-empty rotate value such as "45 2 2" becomes
        /// patternTransform="rotate(45 2 2)".
        /// </summary>
        private static SvgPatternElement CreatePattern(string id, string path, float size, string stroke, float width,
            string rotate = null)
        {
            var pattern = new SvgPatternElement();
            pattern.Id = id;
            pattern.Attributes.Add("patternUnits", "userSpaceOnUse");
            // Width and height are written with '.' as the decimal point, like the path values.
            pattern.Attributes.Add("width", size.ToString(CultureInfo.InvariantCulture));
            pattern.Attributes.Add("height", size.ToString(CultureInfo.InvariantCulture));
            if (!string.IsNullOrEmpty(rotate))
            {
                pattern.Attributes.Add("patternTransform", "rotate(" + rotate + ")");
            }
            
            var svgLinePath = new SvgPathElement();
            svgLinePath.Attributes.Add("d", path); // Set the path data
            svgLinePath.Attributes.Add("stroke", stroke);
            // Rounded to three decimals and written with a "px" unit.
            svgLinePath.Attributes.Add("stroke-width", Math.Round(width, 3).ToString(CultureInfo.InvariantCulture).Replace(',', '.') + "px"); // Adjust stroke width
            pattern.AddChild(svgLinePath);
            return pattern;
        }

        /// <summary>
        /// Writes each grid line and its label. With gridLineIsVisible false only the labels are
        /// written, which is how AddGridTicks adds labels next to its crosses. Horizontal lines are
        /// labelled at their start and the others at their end; all coordinates go through ToFloat
        /// with the paper pixel factor and the frame location. Labels with a LabelAngle of 0 stay
        /// level, any other angle turns them by 270 degrees.
        /// </summary>
        private void AddGridLines(SvgGroupElement svgGroup, bool gridLineIsVisible)
        {
            foreach (var gridLine in _vm.LayoutMapControlViewModel.GridLines)
            {
                if (gridLineIsVisible)
                {
                    // Add the actual grid line
                    var svgLine = new SvgLineElement
                    {
                        // Set coordinates for the grid line
                        X1 = gridLine.X1.ToFloat(_vm.PaperPixelFactor, _loc.X, true),
                        Y1 = gridLine.Y1.ToFloat(_vm.PaperPixelFactor, _loc.Y, true),
                        X2 = gridLine.X2.ToFloat(_vm.PaperPixelFactor, _loc.X, true),
                        Y2 = gridLine.Y2.ToFloat(_vm.PaperPixelFactor, _loc.Y, true),

                        Id = $"gl{_nextGridLineId++}",
                        Style = _lineStyleString
                    };
                    svgGroup.AddChild(svgLine);
                }

                // The start label is moved by fixed offsets from the label start point and the
                // left start margin.
                if (gridLine.GridLineIsHorizontal)
                {
                    var svgText = new SvgTextElement(gridLine.Label,
                        new SvgLength((gridLine.StartLabelX + gridLine.LabelMarginStart.Left - 9).ToFloat(
                            _vm.PaperPixelFactor, _loc.X, true)),
                        new SvgLength((gridLine.StartLabelY - 2).ToFloat(_vm.PaperPixelFactor, _loc.Y, true)))
                    {
                        Id = $"gt{_nextGridTextId++}",
                        Style = _labelStyleString
                    };

                    var textTransform = new SvgTransform();
                    // The pivot is the unshifted label start point, not the shifted text position,
                    // so the text turns about the grid line's label anchor.
                    textTransform.Matrix.RotateAt(gridLine.LabelAngle.Equals(0) ? 0 : 270,
                        new PointF(gridLine.StartLabelX.ToFloat(_vm.PaperPixelFactor, _loc.X, true),
                            gridLine.StartLabelY.ToFloat(_vm.PaperPixelFactor, _loc.Y, true)));
                    svgText.Transform.Add(textTransform.Matrix);

                    svgGroup.AddChild(svgText);
                }

                if (!gridLine.GridLineIsHorizontal)
                {
                    // The end label is placed from the end point and the left end margin, moved
                    // down by a fixed amount.
                    var svgText = new SvgTextElement(gridLine.Label,
                        new SvgLength(
                            (gridLine.EndLabelX + gridLine.LabelMarginEnd.Left - 0).ToFloat(_vm.PaperPixelFactor, _loc.X,
                                true)), new SvgLength((gridLine.EndLabelY + 14)
                            .ToFloat(_vm.PaperPixelFactor, _loc.Y, true)))
                    {
                        Id = $"gt{_nextGridTextId++}",
                        Style = _labelStyleString
                    };

                    var textTransform = new SvgTransform();
                    // As with the start label, the pivot is the unshifted end label point.
                    textTransform.Matrix.RotateAt(gridLine.LabelAngle.Equals(0) ? 0 : 270,
                        new PointF(gridLine.EndLabelX.ToFloat(_vm.PaperPixelFactor, _loc.X, true),
                            gridLine.EndLabelY.ToFloat(_vm.PaperPixelFactor, _loc.Y, true)));
                    svgText.Transform.Add(textTransform.Matrix);

                    svgGroup.AddChild(svgText);
                }
            }
        }

        /// <summary>
        /// Draws a small cross at every combination of distinct X1 and Y1 values found in
        /// GridTicks, then adds the grid labels without the lines. Example: three distinct x values
        /// and two distinct y values give six crosses, made of twelve line elements. GridTicks must
        /// hold at least one tick, or First() throws.
        /// </summary>
        private void AddGridTicks(SvgGroupElement svgGroup)
        {
            // Create list of all X and Y ticks for grid
            var distinctX = _vm.LayoutMapControlViewModel.GridTicks.Select(gt => gt.X1).Distinct().ToList();
            // Distinct values keep a coordinate shared by several ticks from producing stacked
            // duplicate crosses.
            var distinctY = _vm.LayoutMapControlViewModel.GridTicks.Select(gt => gt.Y1).Distinct().ToList();

            // We have estimated all X and Y ticks to have the same half grid tick size, so just take it from the first
            var tick = _vm.LayoutMapControlViewModel.GridTicks.First();

            // Add cross ticks on X/Y positions, tick size determined by tick.IsGridTickMajor (set to true for outer corner grid sections).
            distinctY.ForEach(y =>
            {
                // Each cross is one horizontal and one vertical line through (x, y), each running
                // from the negative half size to the positive half size around that point.
                distinctX.ForEach(x =>
                {
                    // Both lines share the "gl" counter with grid lines, so ids stay unique across
                    // lines and ticks.
                    _root.AddChildren(
                        new SvgLineElement
                        {
                            X1 = (x + tick.HalfGridTickSizeNegative).ToFloat(_vm.PaperPixelFactor, _loc.X, true),
                            Y1 = y.ToFloat(_vm.PaperPixelFactor, _loc.Y, true),
                            X2 = (x + tick.HalfGridTickSize).ToFloat(_vm.PaperPixelFactor, _loc.X, true),
                            Y2 = y.ToFloat(_vm.PaperPixelFactor, _loc.Y, true),

                            Id = $"gl{_nextGridLineId++}",
                            Style = _lineStyleString
                        },
                        new SvgLineElement
                        {
                            X1 = x.ToFloat(_vm.PaperPixelFactor, _loc.X, true),
                            Y1 = (y + tick.HalfGridTickSizeNegative).ToFloat(_vm.PaperPixelFactor, _loc.Y, true),
                            X2 = x.ToFloat(_vm.PaperPixelFactor, _loc.X, true),
                            Y2 = (y + tick.HalfGridTickSize).ToFloat(_vm.PaperPixelFactor, _loc.Y, true),

                            Id = $"gl{_nextGridLineId++}",
                            Style = _lineStyleString
                        });
                });
            });

            // Same label placement as in grid line mode, but without drawing the lines.
            AddGridLines(svgGroup, false);
        }

        /// <summary>
        /// Grid line and label styles come from the first grid line only. Labels use 80% of its
        /// font size, a stroke width of 0.4, weight "100" and no stroke colour.
        /// </summary>
        private void SetGridStyles()
        {
            var gridLine = _vm.LayoutMapControlViewModel.GridLines.First();

            _lineStyleString = new SvgStyleBuilder(_pixelToMillimeterFactor) { Stroke = gridLine.GridLineStroke }.Build();

            _labelStyleString = new SvgStyleBuilder(_pixelToMillimeterFactor)
            {
                Fill = gridLine.LabelForeground,
                FontSize = gridLine.FontSize * 0.8,
                StrokeWidth = 0.4,
                FontWeight = "100",
                FontFamily = gridLine.FontFamily,
                Stroke = null
            }.Build();
        }

        /// <summary>
        /// Sets the conversion fields and writes every visible layer into the "Layers" group,
        /// followed by the map graphics labels. Any exception, including the missing paper size
        /// below, is logged by the outer catch, which leaves whatever was written so far in the
        /// document.
        /// </summary>
        private void AddMap()
        {
            try
            {
                // Every later size and scale is divided from the paper size, so a zero width or
                // height stops the map here.
                if (_vm.PaperWidth == 0 || _vm.PaperHeight == 0)
                {
                    // CreateSvgDocument() will handle mm to pixel conversion
                    throw new ApplicationException("PaperSize not set (PaperWidth, PaperHeight)");
                }

                // These fields must be set before any layer is written, because ToSvgPoint and the
                // clipping tests read them.
                _srid = GisDb.LoadSrid(_vm.DbSession);
                _extent = _vm.LayoutMapControlViewModel.GetExtents();
                _extentShape = _extent.ToShape();
                _extentPolygon = _extentShape.ToGeometry(_srid) as Polygon;
                _xMin = _extent.xMin;
                _yMax = _extent.yMax;
                // Example: a paper 297 mm wide shown as 1122 px gives about 0.2647 mm per pixel,
                // so an outline 1000 px wide becomes about 264.7 SVG units.
                _widthFactor = _vm.PaperWidth / _vm.PaperPixelWidth;
                _heightFactor = _vm.PaperHeight / _vm.PaperPixelHeight;

                var svgWidth = _vm.LayoutMapControlViewModel.OutlineWidth * _widthFactor;
                var svgHeight = _vm.LayoutMapControlViewModel.OutlineHeight * _heightFactor;

                // The scale is asked for with the frame size in SVG units, on each axis
                // separately.
                _pixelPerProjectionX = _vm.LayoutMapControlViewModel.GetPixelPerProjectionX(_vm.LayoutMapControlViewModel.OutlineWidth *
                                                                _widthFactor * 1.0);
                _pixelPerProjectionY = _vm.LayoutMapControlViewModel.GetPixelPerProjectionY(_vm.LayoutMapControlViewModel.OutlineHeight *
                                                                _heightFactor * 1.0);

                // The frame position is taken from ToFloat with a value of 0, which yields just
                // the converted frame location.
                _svgXOffset = 0.0.ToFloat(_vm.PaperPixelFactor, _vm.LayoutMapControlViewModel.Location.X, true);
                _svgYOffset = 0.0.ToFloat(_vm.PaperPixelFactor, _vm.LayoutMapControlViewModel.Location.Y, true);
                _svgMapWidth = svgWidth * 1;
                _svgMapHeight = svgHeight * 1;

                var mapGroup = new SvgGroupElement("Layers");

                // Only drawn when AddMapOutline was set before AddToRoot.
                if (AddMapOutline)
                {
                    // add map element for outline
                    var mapRect = new SvgRectElement(_svgXOffset.ToSvgLength(), _svgYOffset.ToSvgLength(),
                        _svgMapWidth.ToSvgLength(), _svgMapHeight.ToSvgLength())
                    {
                        Id = "map",
                        Style = SvgStyleUtils.GetSvgLineStyle(Color.DarkGray, 0.4, LineSymbolStyle.Solid)
                    };
                    mapGroup.AddChild(mapRect);
                }

                // maps element is a place holder
                _root.AddChild(mapGroup);


                // Visible layers are walked in reverse so the first layer is added last and drawn on top.
                foreach (var ilayer in _vm.LayoutMapControlViewModel.GisMapControl.Layers.Where(lyr => lyr.Visible).Reverse())
                {
                    // Each layer has its own try, so an exception in one layer, such as an
                    // unsupported geometry type, is logged and the loop moves on.
                    try
                    {
                        if (ilayer is IGroupLayer groupLayer)
                        {
                            // Group layers become nested SVG groups with their own layers written
                            // inside.
                            var layerGroup = MakeLayerGroup(groupLayer.Name);
                            mapGroup.AddChild(layerGroup);
                            AddLayers(layerGroup, groupLayer);
                        }
                        else if (ilayer is IFeatureLayer ftLayer)
                        {
                            AddFeatureLayer(mapGroup, ftLayer);
                        }
                        else if (ilayer is IRasterLayer rasterLayer)
                        {
                            AddRasterLayer(mapGroup, rasterLayer);
                        }
                        else if (ilayer is IWMSMapLayer wmsMapLayer)
                        {
                            AddWmsRasterLayer(mapGroup, wmsMapLayer);
                        }
                        else if (ilayer is ILabelsLayer labelsLayer)
                        {
                            AddLabelsLayer(mapGroup, labelsLayer);
                        }
                        else
                        {
                            // Layer kinds other than the five handled are logged and skipped.
                            Kernel32.DebugLog($"Layer type: {ilayer.LayerType} not supported!");
                        }
                    }
                    catch (Exception ex)
                    {
                        Kernel32.DebugLog(ex.ToString());
                    }
                }

                // Add Map Graphics Labels, Shape Label is rendered not Map Graphic Label.
                var mapControl = _vm.LayoutMapControlViewModel.GisMapControl;
                // The text drawing layer holds labels placed as map graphics, separate from the
                // shapefile labels written with each layer.
                int textLayerHandle = mapControl.GetTextDrawingLayerHandle();
                // Map graphics labels are built into their own group, added last so it is drawn
                // on top of the layers.
                Labels labels = mapControl.Map.get_DrawingLabels(textLayerHandle);
                // Hidden map graphics labels produce no group.
                if (labels.Visible)
                {
                    var mgLblGroup = MakeLayerGroup("Map Graphics Labels");
                    AddVectorLayerLabels(labels, mgLblGroup);
                    mapGroup.AddChild(mgLblGroup);
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }
        
        /// <summary>
        /// Writes a group layer's visible children in reverse, recursing into nested groups the
        /// same way. Each child has its own try, so one failing child is logged and its siblings
        /// are still written.
        /// </summary>
        private void AddLayers(SvgGroupElement layersGroup, IGroupLayer groupLayer)
        {
            // Hidden layers are skipped inside groups, as at the top level.
            foreach (var ilayer in groupLayer.Layer.Where(lyr => lyr.Visible).Reverse())
            {
                try
                {
                    if (ilayer is IGroupLayer layer)
                    {
                        var layerGroup = MakeLayerGroup(layer.Name);
                        layersGroup.AddChild(layerGroup);
                        AddLayers(layerGroup, layer);
                    }
                    else if (ilayer is IFeatureLayer ftLayer)
                    {
                        AddFeatureLayer(layersGroup, ftLayer);
                    }
                    else if (ilayer is IRasterLayer rasterLayer)
                    {
                        AddRasterLayer(layersGroup, rasterLayer);
                    }
                    else if (ilayer is IWMSMapLayer wmsMapLayer)
                    {
                        AddWmsRasterLayer(layersGroup, wmsMapLayer);
                    }
                }
                catch (Exception ex)
                {
                    Kernel32.DebugLog(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Renders one raster layer to a bitmap at the export dpi and embeds it as a stack of PNG
        /// strips. Bitmap rows and paper height advance separately: each strip takes up to
        /// imageStripHeight rows of the bitmap but is drawn with a height taken from the map's
        /// pixel height. Example: paper 210 mm over 794 px, map width 600 px gives about 158.7 mm
        /// or 6.25 inches, so at 300 dpi the bitmap is about 1875 px wide.
        /// </summary>
        private void AddRasterLayer(SvgGroupElement layersGroup, IRasterLayer rasterLayer)
        {
            var imageStripHeightMax = (int)_vm.LayoutMapControlViewModel.MapHeight;

            // we need to keep relation between 96 pix/inch and 1 pix/mm:
            var widthFactor = _vm.PaperWidth / _vm.PaperPixelWidth;
            var mapWidthInch = _vm.LayoutMapControlViewModel.MapWidth * widthFactor / 25.4;
            var mapPixelWidthOnDpi = (int)Math.Round(_dpi * mapWidthInch, 0);

            var bmp = RenderMapLayerToBitmap(rasterLayer.LayerHandle, mapPixelWidthOnDpi);
            Kernel32.DebugLog($"AddRasterLayer({rasterLayer.Name}) bmp Width: {bmp.Width} Height: {bmp.Height}");

            // Strip heights are a tenth of the total, rounded to an even number. Example: a
            // 1234-row bitmap gives 1234 / 10 / 2 = 61.7, rounded to 62, times 2 = 124 rows; a map
            // height of 450 gives 22.5, rounded away from zero to 23, times 2 = 46.
            var imageStripHeight = (int)Math.Round(bmp.Height / 10d / 2, MidpointRounding.AwayFromZero) * 2;
            var imageStripHeightStart = (int)Math.Round(imageStripHeightMax / 10d / 2, MidpointRounding.AwayFromZero) * 2;
            var imageStripRenderHeight = 0;
            var imageHeightPos = 0;
            // The first strip starts 0.6 below the frame top.
            var svgImageYPos = _svgYOffset + 0.6;

            var layerGroup = MakeLayerGroup(rasterLayer.Name);
            layersGroup.AddChild(layerGroup);

            // With the numbers above, nine strips take 124 bitmap rows and 46 map pixels each; the
            // tenth takes the remaining 118 rows and the 36 map pixels left of 450, so both run
            // out after ten strips.
            while (imageHeightPos < bmp.Height)
            {
                // The drawn height is capped by what is left of the map height, so the strips
                // never stack past the frame's bottom.
                var renderHeightMax = Math.Min(imageStripHeightStart, imageStripHeightMax - imageStripRenderHeight);
                var height = Math.Min(imageStripHeight, bmp.Height - imageHeightPos);
                var cloneRect = new Rectangle(0, imageHeightPos, bmp.Width, height);
                Kernel32.DebugLog($"Image.Rect: {cloneRect}");

                Bitmap cloneImage = bmp.Clone(cloneRect, bmp.PixelFormat);
                cloneImage.SetResolution(_dpi, _dpi);

                // A short last strip is copied onto a transparent 32bpp ARGB bitmap of full strip
                // height, so every embedded strip has the same pixel height and the padding shows
                // nothing.
                if (cloneImage.Height < imageStripHeight)
                {
                    Bitmap heightFixImg = new Bitmap(bmp.Width, imageStripHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    using (var g = Graphics.FromImage(heightFixImg))
                    {
                        g.DrawImage(cloneImage, 0, 0, cloneImage.Width, cloneImage.Height);
                    }

                    cloneImage = heightFixImg;
                }

                // The strip is PNG-encoded and embedded as a data URI, so the SVG needs no
                // separate image files.
                var base64 = ImageUtils.ImageToBase64(cloneImage, System.Drawing.Imaging.ImageFormat.Png);

                var xRef = new SvgXRef("data:image/png;base64," + base64);

                var svgImage =
                    new SvgImageElement(_svgXOffset.ToSvgLength(), svgImageYPos.ToSvgLength(), xRef)
                    {
                        Width = _svgMapWidth.ToSvgLength(),
                        Height = (renderHeightMax * _heightFactor).ToSvgLength(),
                        Id = $"is{_nextImageStripId++}"
                    };

                layerGroup.AddChild(svgImage);

                imageHeightPos += height;
                imageStripRenderHeight += renderHeightMax;
                svgImageYPos += renderHeightMax * _heightFactor;
            }
        }

        /// <summary>
        /// Renders a WMS layer at the map's pixel width and embeds it in strips of at most 114
        /// rows. White is made transparent so the layers drawn beneath show through. Unlike
        /// AddRasterLayer, each strip is drawn with a height equal to its own row count times
        /// _heightFactor and starts at the frame top without an extra offset. Example: a 400-row
        /// bitmap gives strips of 114, 114, 114 and 58 rows.
        /// </summary>
        private void AddWmsRasterLayer(SvgGroupElement layersGroup, IWMSMapLayer wmsMapLayer)
        {
            var mapWidthPx = _vm.LayoutMapControlViewModel.MapWidth;

            var bmp = RenderMapLayerToBitmap(wmsMapLayer.LayerHandle, (int)mapWidthPx);
            bmp.MakeTransparent(Color.White);
            Kernel32.DebugLog($"AddWmsRasterLayer({wmsMapLayer.Name}) bmp Width: {bmp.Width} Height: {bmp.Height}");

            var imageStripHeight = 114; // max height in one image
            var imageHeightPos = 0;
            var svgImageYPos = _svgYOffset;


            var layerGroup = MakeLayerGroup(wmsMapLayer.Name);
            layersGroup.AddChild(layerGroup);

            int stripNumber = 1;
            while (imageHeightPos < bmp.Height)
            {
                var height = Math.Min(imageStripHeight, bmp.Height - imageHeightPos);
                var cloneRect = new Rectangle(0, imageHeightPos, bmp.Width, height);
                Kernel32.DebugLog($"Image.Rect: {cloneRect}");

                var base64 = ImageUtils.ImageToBase64(bmp.Clone(cloneRect, bmp.PixelFormat), System.Drawing.Imaging.ImageFormat.Png);

                var xRef = new SvgXRef("data:image/png;base64," + base64);

                var svgImage =
                    new SvgImageElement(_svgXOffset.ToSvgLength(), svgImageYPos.ToSvgLength(), xRef)
                    {
                        Width = _svgMapWidth.ToSvgLength(),
                        Height = (height * _heightFactor * 1.0).ToSvgLength(),
                        Id = $"is{_nextImageStripId++}"
                    };

                layerGroup.AddChild(svgImage);

                imageHeightPos += height;
                svgImageYPos += (float)(height * _heightFactor);
                stripNumber++;
            }
        }

        /// <summary>
        /// Writes the labels of each shapefile held by a labels layer into one group. The group is
        /// added even when no shapefile has a drawn label.
        /// </summary>
        private void AddLabelsLayer(SvgGroupElement layersGroup, ILabelsLayer labelsLayer)
        {
            List<IShapefile> shapeLabels = labelsLayer.GetLabelShapefiles();

            var layerGroup = MakeLayerGroup(labelsLayer.Name);

            foreach (var shapeLayer in shapeLabels)
            {
                AddVectorLayerLabels(shapeLayer.Labels, layerGroup);
            }

            layersGroup.AddChild(layerGroup);
        }

        /// <summary>
        /// Renders one layer alone to a bitmap. All other layers are hidden, tiles are requested
        /// for the current extent at the target width under the key "SVG_Snapshot", and the map is
        /// sized to the layout map and set to that extent before the capture. Afterwards the size,
        /// extent and layer visibility are put back, so the interactive map looks as before. The
        /// extent put back is a clone of _extent as read in AddMap.
        /// </summary>
        private Bitmap RenderMapLayerToBitmap(int layerHandle, int renderMapWidth)
        {
            var mapControl = _vm.LayoutMapControlViewModel.GisMapControl;
            mapControl.HideAllLayersExcept(layerHandle);
            var oldMapWidth = mapControl.Map.Width;
            var oldMapHeight = mapControl.Map.Height;
            var oldExtent = _extent.Clone();
            mapControl.Map.TilesLoaded += Map_TilesLoaded;
            var currentExtent = _vm.LayoutMapControlViewModel.GetExtents().Clone();
            mapControl.Map.LoadTilesForSnapshot(currentExtent, renderMapWidth, "SVG_Snapshot");
            mapControl.Map.Width = (int)_vm.LayoutMapControlViewModel.MapWidth;
            mapControl.Map.Height = (int)_vm.LayoutMapControlViewModel.MapHeight;
            mapControl.Map.Extents = currentExtent;
            var bitmap = MapUtils.GetBitmapImage(mapControl.Map, renderMapWidth);
            mapControl.Map.Width = oldMapWidth;
            mapControl.Map.Height = oldMapHeight;
            mapControl.Map.Extents = oldExtent;
            mapControl.RestoreAllLayersVisibleStatus();
            return bitmap.ToBitmap();
        }

        private void Map_TilesLoaded(object sender, AxMapWinGIS._DMapEvents_TilesLoadedEvent e)
        {
        }

        /// <summary>
        /// Dispatches on geometry type. The default throws, and AddMap or AddLayers catches it, so
        /// only the group for this layer is missing from the output.
        /// </summary>
        private void AddFeatureLayer(SvgGroupElement layersGroup, IFeatureLayer ftLayer)
        {
            switch (ftLayer.GeoObjectType)
            {
                case GeoObjectType.Point:
                    AddPointLayer(layersGroup, ftLayer);
                    break;
                case GeoObjectType.Multipoint:
                    AddMultipointLayer(layersGroup, ftLayer);
                    break;
                case GeoObjectType.Polyline:
                    AddPolylineLayer(layersGroup, ftLayer);
                    break;
                case GeoObjectType.Polygon:
                    AddPolygonLayer(layersGroup, ftLayer);
                    break;
                // Other geometry types throw, which the layer loop catches, so only this layer is
                // not written.
                default: throw new NotImplementedException($"GeoObjectType: {ftLayer.GeoObjectType}");
            }
        }

        /// <summary>
        /// Writes a point layer in one of two modes. With a value-based symbol, each shape fully
        /// inside the extent is drawn with the symbol chosen by its attribute value. With a rules
        /// symbol, each rule's filter selects shapes, which are drawn with the rule's symbol and an
        /// optional rotation from the rule's expression. Labels are written last, so they lie above
        /// the markers.
        /// </summary>
        private void AddPointLayer(SvgGroupElement layersGroup, IFeatureLayer ftLayer)
        {
            var shpFile = ftLayer.Shapefile;

            var fieldIdx = -1;
            var valueBasedSymbol = ftLayer.Symbol as IValueBasedSymbol;
            var rulesSymbol = ftLayer.Symbol as IRulesSymbol;
            ISingleSymbol singleSymbol = null;
            if (valueBasedSymbol != null)
            {
                // A missing value field is logged and the method returns before creating a group,
                // so nothing of this layer is written, not even its labels.
                fieldIdx = ftLayer.FindField(valueBasedSymbol.ValueField);
                if (fieldIdx == -1)
                {
                    Kernel32.DebugLog($"AddPointLayer({ftLayer.Name}) failed to find field: {valueBasedSymbol.ValueField}");
                    return;
                }
            }
            else if (rulesSymbol == null)
            {
                singleSymbol = ftLayer.Symbol as ISingleSymbol;
            }

            var layerGroup = MakeLayerGroup(ftLayer.Name);
            // Set opacity for Group, ",",  --> "."
            var opacity = (ftLayer.Transparency / 255d).ToString(CultureInfo.InvariantCulture).Replace(',', '.');
            layerGroup.Attributes.Add("style", "opacity:" + opacity);
            layersGroup.AddChild(layerGroup);

            if (fieldIdx != -1)
            {
                for (var i = 0; i < shpFile.NumShapes; i++)
                {
                    var shape = shpFile.Shape[i];
                    // In value mode only shapes the extent fully contains are drawn.
                    if (_extentShape.Contains(shape))
                    {
                        var pointGeometry = shape.ToGeometry(_srid);
                        var fieldValueString = Convert.ToString(shpFile.Table.CellValue[fieldIdx, i]);
                        // A value with no matching class gives a null symbol; AddPointSymbol's
                        // switch has no case for null, so such a point is drawn as nothing.
                        singleSymbol = valueBasedSymbol.GetSymbol(fieldValueString) as ISingleSymbol;
                        if (pointGeometry is Point point)
                        {
                            AddPointSymbol(layerGroup, point, singleSymbol);
                        }
                    }
                }
            }
            else if (rulesSymbol != null)
            {
                // Declared outside the rule loop, so a rotation expression parsed for one rule
                // stays set for the rules after it.
                IExpression expr = null;
                foreach (var rule in rulesSymbol.Rules)
                {
                    // The rule filter is turned into a table query; Query returns the matching
                    // shape indices as an int array in filterObj. A failed query or a result of
                    // any other type skips the rule.
                    var expression = rule.Filter.ProcessFilter();
                    var filterObj = new object();
                    var error = string.Empty;
                    if (!shpFile.Table.Query(expression, ref filterObj, ref error)) continue;

                    int[] qualifiedShapes = filterObj as int[];
                    if (qualifiedShapes == null) continue;

                    if (rule.Symbol is IMarkerSymbol markerSymbol1 && !string.IsNullOrWhiteSpace(markerSymbol1.RotationExpression))
                    {
                        var newExpr = new ExpressionClass();
                        newExpr.ParseForTable(markerSymbol1.RotationExpression.ProcessFilter(),
                            shpFile.Table);
                        expr = newExpr;
                    }

                    foreach (var shpIdx in qualifiedShapes)
                    {
                        var shape = shpFile.Shape[shpIdx];

                        var inside = _extentShape.Contains(shape);
                        var overlaps = inside || _extentShape.Crosses(shape);

                        if (!inside && !overlaps) continue; // compute point outside extents.

                        double? angle = null;
                        // The rotation is evaluated for the shape's table row; when evaluation
                        // fails the marker is drawn unrotated.
                        if (expr != null && expr.CalculateForTableRow2(shpIdx, out filterObj))
                        {
                            angle = (double)filterObj;
                        }

                        if (shape.ToGeometry(_srid) is Point point)
                        {
                            AddPointSymbol(layerGroup, point, rule.Symbol, null, angle);
                        }
                    }
                }
            }
            
            // Layer.Labels
            AddVectorLayerLabels(shpFile.Labels, layerGroup);
        }

        /// <summary>
        /// Converts the point to SVG coordinates and gives a default id of the form "g" plus the
        /// next counter value. The paper pixel factor is passed, so character markers are sized
        /// with _svgSymbolSizeFactor rather than ScaleSize.
        /// </summary>
        public void AddPointSymbol(SvgGroupElement group, Point pt, ISingleSymbol singleSymbol, string id = null, double? rotation = null)
        {
            AddPointSymbol(group, ToSvgPoint(pt.Coordinate), singleSymbol, id ?? $"g{_nextId++}", rotation, _vm.PaperPixelFactor);
        }

        /// <summary>
        /// Writes a multipoint layer with a single or value-based symbol. Shapes fully inside the
        /// extent are drawn whole; shapes that cross it keep only the points inside the extent
        /// polygon. A missing value field throws, which the layer loop catches and logs.
        /// </summary>
        private void AddMultipointLayer(SvgGroupElement layersGroup, IFeatureLayer ftLayer)
        {
            var shpFile = ftLayer.Shapefile;

            IValueBasedSymbol value = null;
            var fieldIdx = -1;
            ISingleSymbol singleSymbol = null;
            if (ftLayer.Symbol is IValueBasedSymbol valueBasedSymbol)
            {
                value = valueBasedSymbol;
                fieldIdx = ftLayer.FindField(valueBasedSymbol.ValueField);
                if (fieldIdx == -1)
                {
                    throw new ApplicationException($"Failed to find Field: {valueBasedSymbol.ValueField}");
                }
            }
            else
            {
                singleSymbol = ftLayer.Symbol as ISingleSymbol;
            }

            var layerGroup = MakeLayerGroup(ftLayer.Name);
            // Set opacity for Group, ",",  --> "."
            var opacity = (ftLayer.Transparency / 255d).ToString(CultureInfo.InvariantCulture).Replace(',', '.');
            layerGroup.Attributes.Add("style", "opacity:" + opacity);
            layersGroup.AddChild(layerGroup);

            for (var i = 0; i < shpFile.NumShapes; i++)
            {
                var shape = shpFile.Shape[i];

                var inside = _extentShape.Contains(shape);
                var overlaps = inside || _extentShape.Crosses(shape);
                if (!inside && !overlaps) continue; // compute point outside extents.

                // The cast throws for a shape whose geometry is not a multipoint.
                var mpGeometry = (MultiPoint)shape.ToGeometry(_srid);

                if (!inside)
                {
                    // Select points in Polygon
                    List<Point> points = new List<Point>();
                    foreach (var point in mpGeometry.Geometries.OfType<Point>())
                    {
                        if (!_extentPolygon.Contains(point)) continue;
                        points.Add(point);
                    }

                    // The rebuilt multipoint holds only inside points and can be empty, which the
                    // check below skips.
                    mpGeometry = new MultiPoint(points.ToArray());
                }


                // In value mode the symbol is looked up per shape from that shape's row.
                if (fieldIdx != -1)
                {
                    var fieldValueString = Convert.ToString(shpFile.Table.CellValue[fieldIdx, i]);
                    singleSymbol = value.GetSymbol(fieldValueString) as ISingleSymbol;
                }

                if (mpGeometry is null || mpGeometry.IsEmpty)
                {
                    continue;
                }

                foreach (var pt in mpGeometry.Geometries.OfType<Point>())
                {
                    AddPointSymbol(layerGroup, pt, singleSymbol);
                }
            }

            // Layer.Labels
            AddVectorLayerLabels(shpFile.Labels, layerGroup);
        }

        /// <summary>
        /// Writes a polyline layer. Single and value-based symbols go through every shape; a rules
        /// symbol draws only the shapes each rule's query selects. In both modes shapes outside the
        /// extent are skipped, and shapes not fully inside are passed with the clip flag set, so
        /// AddLineString cuts them to the extent. Labels are written after the lines.
        /// </summary>
        private void AddPolylineLayer(SvgGroupElement layersGroup, IFeatureLayer ftLayer)
        {
            var shpFile = ftLayer.Shapefile;
            
            var fieldIdx = -1;
            var valueBasedSymbol = ftLayer.Symbol as IValueBasedSymbol;
            var rulesSymbol = ftLayer.Symbol as IRulesSymbol;
            ISingleSymbol singleSymbol = null;
            if (valueBasedSymbol != null)
            {
                fieldIdx = ftLayer.FindField(valueBasedSymbol.ValueField);
                if (fieldIdx == -1)
                {
                    var fullPath = MapUtils.GetDataSourcePathFromLayer(ftLayer);
                    // It is fault to return here, since the layout might temporary render a missed ValueField layer
                    throw new ApplicationException($"AddPolylineLayer() Failed to find Field: {valueBasedSymbol.ValueField}");
                }
            }
            else if (rulesSymbol == null)
            {
                singleSymbol = ftLayer.Symbol as ISingleSymbol;
            }

            var layerGroup = MakeLayerGroup(ftLayer.Name);
            // Set opacity for Group, ",",  --> "."
            var opacity = (ftLayer.Transparency / 255d).ToString(CultureInfo.InvariantCulture).Replace(',', '.');
            layerGroup.Attributes.Add("style", "opacity:" + opacity);
            layersGroup.AddChild(layerGroup);

            if (singleSymbol != null || fieldIdx != -1) // Single-Symbol-Color or Value-Symbol-Color
            {
                for (int i = 0; i < shpFile.NumShapes; i++)
                {
                    var shape = shpFile.Shape[i];

                    var inside = _extentShape.Contains(shape);
                    var overlaps = inside || _extentShape.Crosses(shape);
                    if (!inside && !overlaps) continue; // compute points outside extents.

                    var geometry = shape.ToGeometry(_srid);
                    if (geometry is LineString lineString)
                    {
                        if (fieldIdx != -1)
                        {
                            var fieldValueString = Convert.ToString(shpFile.Table.CellValue[fieldIdx, i]);
                            singleSymbol = valueBasedSymbol.GetSymbol(fieldValueString) as ISingleSymbol;
                            if (singleSymbol == null) continue; // value without a symbol class is not drawn
                        }

                        // !inside marks a line that crosses the extent edge, which AddLineString
                        // clips before drawing.
                        AddLineString(layerGroup, lineString, !inside, singleSymbol);
                    }
                    else if (geometry is MultiLineString mLineString)
                    {
                        if (fieldIdx != -1)
                        {
                            var fieldValueString = Convert.ToString(shpFile.Table.CellValue[fieldIdx, i]);
                            singleSymbol = valueBasedSymbol.GetSymbol(fieldValueString) as ISingleSymbol;
                            if (singleSymbol == null) continue; // value without a symbol class is not drawn
                        }

                        AddMultiLineString(layerGroup, mLineString, !inside, singleSymbol);
                    }
                }
            }
            else if (rulesSymbol != null) // Multi-Symbol-Color
            {
                foreach (var rule in rulesSymbol.Rules)
                {
                    var expression = rule.Filter.ProcessFilter();
                    var filterObj = new object();
                    var error = string.Empty;
                    // As in the point layer, the rule query yields the indices of the shapes the
                    // rule applies to.
                    if (!shpFile.Table.Query(expression, ref filterObj, ref error)) continue;

                    int[] qualifiedShapes = filterObj as int[];
                    if (qualifiedShapes == null) continue;

                    foreach (var shpIdx in qualifiedShapes)
                    {
                        var shape = shpFile.Shape[shpIdx];

                        var inside = _extentShape.Contains(shape);
                        var overlaps = inside || _extentShape.Crosses(shape);
                        if (!inside && !overlaps) continue; // compute points outside extents.

                        var geometry = shape.ToGeometry(_srid);
                        if (geometry is LineString lineString)
                        {
                            AddLineString(layerGroup, lineString, !inside, rule.Symbol);
                        }
                        else if (geometry is MultiLineString mLineString)
                        {
                            AddMultiLineString(layerGroup, mLineString, !inside, rule.Symbol);
                        }
                    }
                }
            }

            // Layer.Labels
            AddVectorLayerLabels(shpFile.Labels, layerGroup);
        }

        /// <summary>
        /// Draws one line, clipping it to the extent first when crosses is set. A clipped result
        /// that is a single line replaces the input; a result in several pieces is drawn through
        /// AddMultiLineString without further clipping; any other result type throws, which stops
        /// the rest of the layer. After the main polyline, a marker line also places markers along
        /// the line, and a multi-layer line draws a second polyline over the first.
        /// </summary>
        private void AddLineString(SvgGroupElement layerGroup, LineString lineString, bool crosses, ISingleSymbol singleSymbol) 
        {
            if (crosses)
            {
                var intersectGeometry = lineString.Intersection(_extentPolygon);
                // Intersection() converts incorrectly a lineString inside the polygon into a polygon boundary... 
                if (intersectGeometry is LineString linesString)
                {
                    lineString = linesString;
                }
                else if (intersectGeometry is MultiLineString mLineString)
                {
                    AddMultiLineString(layerGroup, mLineString, false, singleSymbol);
                    return;
                }
                else
                {
                    throw new ApplicationException("Error!");
                }
            }

            // Each coordinate is converted to paper position by ToSvgPoint.
            var points = lineString.Coordinates.Select(ToSvgPoint).ToArray();

            var svgLine = new SvgPolylineElement(new SvgPoints(points))
            {
                Id = $"g{_nextId++}",
                Style = ToSvgStyle(singleSymbol)
            };
            layerGroup.AddChild(svgLine);

            // For a PerpendicularLine-Symbol add Symbol within layer-group
            IMarkerSymbol markerSymbol = null;
            double mapLength, along;
            LengthIndexedLine indexedLine;
            double markerInterval, offset;

            // Markers are placed along the line in map units. The interval comes from the symbol's
            // interval and the offset from a fixed 20, both divided by _fromMapScale and
            // multiplied by fixed constants. Only this branch returns early, so a marker line gets
            // no second polyline.
            if (singleSymbol is MarkerLineSymbol markerLineSymbol)
            {
                markerSymbol = markerLineSymbol.MarkerSymbol;
                mapLength = lineString.Length;
                indexedLine = new LengthIndexedLine(lineString);
                markerInterval = markerLineSymbol.Interval / _fromMapScale * 0.9938;
                offset = 20 / _fromMapScale * 0.36914;

                along = markerInterval / 10d;
                while (along <= mapLength)
                {
                    // The start point of the returned segment is the point on the line itself, so
                    // the marker sits on the line; its rotation is 180 minus the line's direction
                    // at that point.
                    var perp = PerpendicularLineLeft(lineString, indexedLine, along, offset, out var rotation);
                    this.AddPointSymbol(layerGroup, perp.StartPoint, markerSymbol as ISingleSymbol, 
                        $"gm{_nextId++}",
                        180 - rotation);
                    along += markerInterval;
                }

                return;
            }

            // Other symbol types end with the single polyline drawn above.
            if (singleSymbol is not MultiLayerLineSymbol multiLayerLineSymbol) 
            { 
                return;
            }
            
            // Same points as the first polyline, added after it so this style is drawn on top.
            svgLine = new SvgPolylineElement(new SvgPoints(points))
            {
                Id = $"g{_nextId++}",
                Style = SvgStyleUtils.GetSvgMultiLayerLineSymbol(multiLayerLineSymbol, 1)
            };
            layerGroup.AddChild(svgLine);
            return;
        }

        /// <summary>
        /// Finds the point at distanceAlong and the line's direction there, and returns a segment
        /// of the given length from that point at a right angle to the line. The direction is
        /// measured between points 0.001 before and after, clamped to the line's ends, so the first
        /// and last points still give a direction. The angle is returned in degrees through
        /// rotation.
        /// </summary>
        private static LineString PerpendicularLineLeft(LineString line, LengthIndexedLine indexedLine, 
            double distanceAlong, double length, out double rotation)
        {
            var pointOnLine = indexedLine.ExtractPoint(distanceAlong);
            var epsilon = 0.001; // small step along the line to compute tangent direction

            var segmentStartDist = Math.Max(0, distanceAlong - epsilon);
            var segmentEndDist = Math.Min(line.Length, distanceAlong + epsilon);

            var segmentStart = indexedLine.ExtractPoint(segmentStartDist);
            var segmentEnd = indexedLine.ExtractPoint(segmentEndDist);

            // Direction along the line
            var dx = segmentEnd.X - segmentStart.X;
            var dy = segmentEnd.Y - segmentStart.Y;

            // Normalize
            var dirLength = Math.Sqrt(dx * dx + dy * dy);
            // Dividing by the length gives a unit vector, so the segment's length equals the
            // length argument. Example: a step of (3, 4) has length 5 and becomes (0.6, 0.8).
            dx /= dirLength;
            dy /= dirLength;

            // Compute angle of line in degrees (0 = east, counterclockwise positive)
            rotation = Math.Atan2(dy, dx) * 180.0 / Math.PI;

            // Perpendicular direction (rotate 90 degrees counterclockwise)
            var xPerp = dy;
            // Example: a line heading east, (1, 0), gives a perpendicular of (0, -1), so the end
            // point lies length units lower in y; a line heading north gives 90 degrees.
            var yPerp = -dx;

            // Compute endpoint of perpendicular line segment
            var xEnd = pointOnLine.X + xPerp * length;
            var yEnd = pointOnLine.Y + yPerp * length;

            return line.Factory.CreateLineString(new[]
            {
                pointOnLine,
                new Coordinate(xEnd, yEnd)
            });
        }

        /// <summary>
        /// Draws each part of a multiline. When crossesIn is set, parts with no overlap with the
        /// extent are skipped, and both fully inside and crossing parts are passed on with the clip
        /// flag set. When crossesIn is false, as after clipping in AddLineString, every part is
        /// drawn as it is.
        /// </summary>
        private void AddMultiLineString(SvgGroupElement layerGroup, MultiLineString mLineString, bool crossesIn, ISingleSymbol singleSymbol)
        {
            foreach (var lineString in  mLineString.Geometries.OfType<LineString>())
            {
                var crosses = false;
                if (crossesIn)
                {
                    var inside = _extentPolygon.Contains(lineString);
                    crosses = inside || _extentPolygon.Crosses(lineString);
                    if (!inside && !crosses)
                    {
                        continue; // skip line and do NOT call AddLineString() needed if line owerlaps.
                    }
                }

                AddLineString(layerGroup, lineString, crosses, singleSymbol);
            }
        }

        /// <summary>
        /// Writes a polygon layer with the same modes as the polyline layer. Besides shapes inside
        /// the extent, shapes that cover the whole extent or overlap it are drawn and clipped. A
        /// value without a symbol class is logged and skipped. When the symbol is none of
        /// value-based, rules or single, only labels are written. Labels always follow the polygons
        /// of the same layer.
        /// </summary>
        private void AddPolygonLayer(SvgGroupElement layersGroup, IFeatureLayer ftLayer)
        {
            var shpFile = ftLayer.Shapefile;

            var fieldIdx = -1;
            IValueBasedSymbol value = null;
            ISingleSymbol singleSymbol = null;
            if (ftLayer.Symbol is IValueBasedSymbol valueBasedSymbol)
            {
                value = valueBasedSymbol;
                fieldIdx = ftLayer.FindField(valueBasedSymbol.ValueField);
                if (fieldIdx == -1)
                {
                    throw new ApplicationException($"AddPolygonLayer() Failed to find Field: {valueBasedSymbol.ValueField}");
                }
            }
            else if (ftLayer.Symbol is not IRulesSymbol)
            {
                singleSymbol = ftLayer.Symbol as ISingleSymbol;
            }

            var layerGroup = MakeLayerGroup(ftLayer.Name);
            // Set opacity for Group, ",",  --> "."
            var opacity = (ftLayer.Transparency / 255d).ToString(CultureInfo.InvariantCulture).Replace(',', '.');
            layerGroup.Attributes.Add("style", "opacity:" + opacity);
            layersGroup.AddChild(layerGroup);

            if (singleSymbol != null || fieldIdx != -1)
            {
                for (int i = 0; i < shpFile.NumShapes; i++)
                {
                    var shape = shpFile.Shape[i];

                    // A polygon that contains the whole extent is clipped to it, as one that overlaps it.
                    var inside = _extentShape.Contains(shape);
                    // Shapes that only touch the extent fail all tests and are skipped.
                    var overlaps = inside || shape.Contains(_extentShape) || _extentShape.Overlaps(shape);
                    // Example: a polygon covering the whole map view is not inside the extent, but
                    // shape.Contains makes it count as overlapping, so it is clipped to the extent
                    // rectangle.
                    if (!inside && !overlaps) continue; // compute points outside extents.

                    var geometry = shape.ToGeometry(_srid);
                    if (fieldIdx != -1)
                    {
                        // value based shape symbol
                        var fieldValueString = Convert.ToString(shpFile.Table.CellValue[fieldIdx, i]);
                        singleSymbol = value.GetSymbol(fieldValueString) as ISingleSymbol;
                        if (singleSymbol == null)
                        {
                            Kernel32.DebugLog($"AddPolygonLayer() symbol == null, value: {fieldValueString}");
                            continue;
                        }
                    }

                    if (geometry is Polygon polygon)
                    {
                        AddPolygon(layerGroup, polygon, !inside, singleSymbol);
                    }
                    else if (geometry is MultiPolygon mPolygon)
                    {
                        AddMultiPolygon(layerGroup, mPolygon, !inside, singleSymbol);
                    }
                }

                // Layer.Labels, after the fills so they are not covered
                AddVectorLayerLabels(shpFile.Labels, layerGroup);
                return;
            }

            // Reached when there is no single or value symbol; anything other than a rules symbol
            // gets labels only.
            if (ftLayer.Symbol is not IRulesSymbol ruleSymbol)
            {
                AddVectorLayerLabels(shpFile.Labels, layerGroup);
                return;
            }

            // Multi-Symbol-Color
            foreach (var rule in ruleSymbol.Rules)
            {
                var expression = rule.Filter.ProcessFilter();
                var filterObj = new object();
                var error = string.Empty;
                // A failed query skips the rule.
                if (!shpFile.Table.Query(expression, ref filterObj, ref error))
                {
                    continue;
                }

                int[] qualifiedShapes = filterObj as int[];
                if (qualifiedShapes == null)
                {
                    continue;
                }

                foreach (var shpIdx in qualifiedShapes)
                {
                    var shape = shpFile.Shape[shpIdx];

                    var inside = _extentShape.Contains(shape);
                    // Same inside and overlap tests as in the single and value branch.
                    var overlaps = inside || shape.Contains(_extentShape) || _extentShape.Overlaps(shape);
                    if (!inside && !overlaps) continue; // compute points outside extents.

                    var geometry = shape.ToGeometry(_srid);

                    if (geometry is Polygon polygon)
                    {
                        AddPolygon(layerGroup, polygon, !inside, rule.Symbol);
                    }
                    else if (geometry is MultiPolygon mPolygon)
                    {
                        AddMultiPolygon(layerGroup, mPolygon, !inside, rule.Symbol);
                    }
                }
            }

            AddVectorLayerLabels(shpFile.Labels, layerGroup);
        }

        /// <summary>
        /// Writes the labels the map control actually drew for a label set. Hidden or empty label
        /// sets are skipped, and font settings are read once for the whole set. The group is
        /// created on the first drawn label, so a set with no drawn label adds no empty group to
        /// the layer.
        /// </summary>
        private void AddVectorLayerLabels(Labels labels, SvgGroupElement layerGroup)
        {
            if (!labels.Visible || labels.Count == 0)
            {
                return;
            }

            SvgGroupElement labelGroup = null;

            // labels attributes
            var labelFontSize = labels.FontSize;
            var labelFontBold = labels.FontBold;
            var fontFamily = new FontFamily(labels.FontName);
            var fillBrush = new System.Windows.Media.SolidColorBrush(labels.FontColor.UintToColor());
            var fontStyle = labels.FontItalic ? "Italic".ToFontStyle() : "Normal".ToFontStyle();
            var fontWeight = labelFontBold ? "Bold".ToFontWeight() : "Normal".ToFontWeight();

            for (int i = 0; i < labels.Count; i++)
            {
                // Labels that the map did not draw, such as ones hidden by collision checks, are
                // left out, so the SVG shows the same labels as the map.
                if (!labels.LabelDrawnInMap[i])
                {
                    continue;
                }

                // Only the first part of each label is written.
                var label = labels.Label[i, 0];

                // Uses the shared "g" counter for its group name, so it stays unique across
                // layers.
                labelGroup ??= MakeLayerGroup($"shpSub_{_nextId++}");

                AddLabel(labelGroup, labelFontSize, labelFontBold, fontFamily, fillBrush, fontStyle, fontWeight, label);
            }

            if (labelGroup != null)
            {
                layerGroup.AddChild(labelGroup);
            }
        }

        /// <summary>
        /// Measures the text with the WPF font settings and places it so the text is shifted left
        /// from the label point by the measured width divided by _labelSizeFactor. The y position
        /// is the label point unchanged. Bold labels get weight 700 and others weight 100.
        /// </summary>
        private void AddLabel(SvgGroupElement labelGroup, double fontSize, bool bold, FontFamily fontFamily,
            System.Windows.Media.SolidColorBrush fillBrush, System.Windows.FontStyle fontStyle,
            System.Windows.FontWeight fontWeight, ILabel label)
        {
            var fsize = TextUtils.GetSize(
                label.Text,
                fontFamily,
                fontStyle,
                fontWeight,
                System.Windows.FontStretches.Normal,
                fontSize,
                fillBrush
            );
            var textLoc = ToSvgPoint(label.x, label.y);
            // original .Net code: 2.25, BUT libre svg-render have greater/additional horizontal offset than svg
            var x = textLoc.X - fsize.Width / _labelSizeFactor;
            var svgText = new SvgTextElement(label.Text,
                x.ToSvgLength(),
                textLoc.Y.ToSvgLength())
            {
                Style = new SvgStyleBuilder(_pixelToMillimeterFactor)
                {
                    FontSize = fontSize,
                    FontWeight = bold ? "700" : "100", // 700 Bold, 100 Normal
                    FontFamily = fontFamily,
                    Fill = fillBrush
                }.Build(),
                Id = $"lbl{_nextTextId++}"
            };

            labelGroup.AddChild(svgText);
        }

        /// <summary>
        /// Draws one polygon, clipped to the extent when overlaps is set. With a visible border,
        /// the fill and the border are drawn separately: the fill is clipped and its symbol is
        /// cloned with a border width of 0, while the exterior ring is clipped as a line so no
        /// border is drawn along the extent edge. Only the exterior ring becomes border lines. A
        /// TopologyException on an invalid polygon repairs it with GeometryFixer; a repaired
        /// polygon is drawn unclipped, and a repaired multipolygon goes through AddMultiPolygon
        /// with clipping.
        /// </summary>
        private void AddPolygon(SvgGroupElement layerGroup, Polygon polygon, bool overlaps ,ISingleSymbol singleSymbol)
        {
            var fillPolygon = true;
            ILineSymbol lineSymbol = null;
            MultiPolygon mPolygon = null;
            List<LineString> borderClips = new List<LineString>();
            // If polygon in Overlaps(_extentShape) ...
            if (overlaps)
            {
                try
                {
                    // Intersection with the extent polygon keeps only the part of the polygon
                    // inside the map frame.
                    var intersectGeometry = polygon.Intersection(_extentPolygon);
                    // Intersection() converts incorrectly a polygon boundary into a polygon immediately in the polygon... 
                    if (intersectGeometry is Polygon polygon2)
                    {
                        if (singleSymbol is IOutlineSymbol { BorderWidth: > 0 } outlineSymbol)
                        {
                            // Line-Boundaries must be clipped later, NetTopologySuite.Geometries.Utilities.LinearComponentExtracter
                            lineSymbol = outlineSymbol.AsLineSymbol(); // Symbol-Interface ICloneable
                            // The clone below leaves the layer's own symbol unchanged, so later
                            // shapes of the same layer still get their border.
                            if (lineSymbol.Color == null) Kernel32.DebugLog("Color is null!");

                            // Clone the symbol, border is rendered as polygonBoundaryClips
                            singleSymbol = singleSymbol.Clone() as ISingleSymbol;
                            if (singleSymbol is IOutlineSymbol outlineSymbol2) outlineSymbol2.BorderWidth = 0f;

                            // Clip polygon border 
                            var exteriorGeometry = polygon.ExteriorRing.Intersection(_extentPolygon);
                            // A ring that crosses the extent in one stretch clips to one line.
                            if (exteriorGeometry is LineString linesString) // value within polygon.
                            {
                                borderClips.Add(linesString);
                            }
                            else if (exteriorGeometry is MultiLineString multiLineString)
                            {
                                // Ring pieces that touch are joined back into longer lines, so the
                                // border is written as few polylines as possible.
                                var lineMerger = new LineMerger();
                                lineMerger.Add(multiLineString.Geometries);
                                var lineStrings1 = lineMerger.GetMergedLineStrings();
                                borderClips.AddRange(lineStrings1.OfType<LineString>());
                            }
                            // A hollow fill has nothing to fill, so only the border lines are
                            // written.
                            if (singleSymbol is ISimpleFillSymbol simpleFillSymbol && simpleFillSymbol.FillStyle == FillSymbolStyle.Hollow)
                            {
                                fillPolygon = false; // Draw border only
                            }
                        }

                        polygon = polygon2;
                    }
                    else if (intersectGeometry is MultiPolygon multiPolygon)
                    {
                        if (singleSymbol is IOutlineSymbol { BorderWidth: > 0 } outlineSymbol)
                        {
                            lineSymbol = outlineSymbol.AsLineSymbol(); // Symbol-Interface ICloneable
                            // Clone the symbol, border is rendered as polygonBoundaryClips
                            singleSymbol = singleSymbol.Clone() as ISingleSymbol;
                            if (singleSymbol is IOutlineSymbol outlineSymbol2) outlineSymbol2.BorderWidth = 0f;

                            // Clip polygon border 
                            var exteriorGeometry = polygon.ExteriorRing.Intersection(_extentPolygon);
                            if (exteriorGeometry is LineString linesString) // value within polygon.
                            {
                                borderClips.Add(linesString);
                            }
                            else if (exteriorGeometry is MultiLineString multiLineString)
                            {
                                var lineMerger = new LineMerger();
                                lineMerger.Add(multiLineString.Geometries);
                                var lineStrings1 = lineMerger.GetMergedLineStrings();
                                borderClips.AddRange(lineStrings1.OfType<LineString>());
                            }

                            if (singleSymbol is ISimpleFillSymbol simpleFillSymbol && simpleFillSymbol.FillStyle == FillSymbolStyle.Hollow)
                            {
                                fillPolygon = false; // Draw border only
                            }
                        }

                        // A polygon split by the extent into several parts is kept as a
                        // multipolygon and each part is drawn below.
                        mPolygon = multiPolygon;
                    }
                    else
                    {
                        // Any other result, for example an empty one, throws; only
                        // TopologyException is caught here, so this reaches the layer loop.
                        throw new ApplicationException("Not handled!");
                    }

                }
                catch (TopologyException)
                {
                    // A valid polygon that still raises TopologyException is drawn as it is,
                    // without clipping.
                    if (!polygon.IsValid)
                    {
                        var fixedGeometry = new NetTopologySuite.Geometries.Utilities.GeometryFixer(polygon).GetResult();

                        if (fixedGeometry is Polygon fixedPolygon)
                        {
                            polygon = fixedPolygon;
                        }
                        else if (fixedGeometry is MultiPolygon multiPolygon)
                        {
                            AddMultiPolygon(layerGroup, multiPolygon, true, singleSymbol);
                            return;
                        }
                    }
                }
            }

            // polygonBoundaryClips 
            if (borderClips.Count > 0)
            {
                // The border pieces are drawn before the fill, with the line style taken from the
                // original symbol's outline.
                foreach (var lineString in borderClips)
                {
                    var points = lineString.Coordinates.Select(ToSvgPoint).ToArray();

                    var svgLine = new SvgPolylineElement(new SvgPoints(points))
                    {
                        Id = $"g{_nextId++}", // id must be unique.
                        Style = ToSvgStyle(lineSymbol as ISingleSymbol)
                    };

                    layerGroup.AddChild(svgLine);
                }              
            }
            
            // Only boundaries if value within polygon.
            if (!fillPolygon)
            {
                return; // Skip filled Polygon, boundaries were pre-rendered as Line-Symbol
            }

            // Polygon
            if (mPolygon != null)
            {
                foreach (var pl in mPolygon.Geometries.OfType<Polygon>())
                {
                    CreateAddSvgPolygon(layerGroup, pl, singleSymbol);
                }
            }
            else
            {
                CreateAddSvgPolygon(layerGroup, polygon, singleSymbol);
            }
        }

        /// <summary>
        /// Writes a polygon without holes as a polygon element. A polygon with holes becomes one
        /// path: the exterior ring and each hole are closed subpaths, and the evenodd fill rule
        /// leaves the holes unfilled. Example: a square with one hole gives a path of the form
        /// "M…L…Z M…L…Z".
        /// </summary>
        private void CreateAddSvgPolygon(SvgGroupElement layerGroup, Polygon polygon, ISingleSymbol singleSymbol)
        {
            // polygon  with no inner rings
            if (polygon.InteriorRings.Length == 0)
            {
                // All coordinates of the ring are used, the repeated closing point included.
                var svgPolygon =
                    new SvgPolygonElement(
                        new SvgPoints(polygon.Coordinates.Select(ToSvgPoint).ToArray()))
                    {
                        Style = ToSvgStyle(singleSymbol)
                    };
                svgPolygon.Id = $"g{_nextId++}";
                layerGroup.AddChild(svgPolygon);
                return;
            }

            // polygon with inner rings.

            string PointToPathData(PointF[] pts) {
                // Builds "M" for the first point and "L" for each later point, with invariant
                // culture numbers, and closes the subpath with " Z". An empty array gives an empty
                // string.
                if (pts == null || pts.Length == 0) return string.Empty;
                var s = new StringBuilder();
                for (int i = 0; i < pts.Length; i++)
                {
                    var cmd = i == 0 ? "M" : "L";
                    var x = pts[i].X.ToString(CultureInfo.InvariantCulture);
                    var y = pts[i].Y.ToString(CultureInfo.InvariantCulture);
                    s.Append(cmd).Append(x).Append(',').Append(y);
                    if (i < pts.Length - 1) s.Append(' ');
                }
                s.Append(" Z");
                return s.ToString();
            }

            var svgPath = new StringBuilder();

            // exterior
            var exteriorPts = polygon.ExteriorRing.Coordinates.Select(ToSvgPoint).ToArray();
            // The exterior ring is written first; the holes follow in order.
            svgPath.Append(PointToPathData(exteriorPts));

            // interiors (holes)
            for (int k = 0; k < polygon.InteriorRings.Length; k++)
            {
                // Holes that yield no points are skipped, so no empty subpath is written.
                var ptsArr = polygon.InteriorRings[k].Coordinates.Select(ToSvgPoint).ToArray();
                if (ptsArr.Length == 0) continue;

                svgPath.Append(' ');
                svgPath.Append(PointToPathData(ptsArr));
            }

            var svgPathEle = new SvgPathElement();
            svgPathEle.Id = $"g{_nextId++}";
            svgPathEle.Style = ToSvgStyle(singleSymbol);
            svgPathEle.Attributes.Add("d", svgPath.ToString());
            // Both fill and clip rules are evenodd, so a point inside one hole counts as outside
            // the shape.
            svgPathEle.Attributes.Add("fill-rule", "evenodd");
            svgPathEle.Attributes.Add("clip-rule", "evenodd");
            layerGroup.AddChild(svgPathEle);
        }

        /// <summary>
        /// Draws each polygon of a multipolygon. With crossesIn false every part is drawn
        /// unclipped. Parts fully inside the extent get the clip flag false and are drawn whole.
        /// </summary>
        private void AddMultiPolygon(SvgGroupElement layerGroup, MultiPolygon mPolygon, bool crossesIn, ISingleSymbol singleSymbol)
        {
            foreach (var polygon in mPolygon.Geometries.OfType<Polygon>())
            {
                var crosses = false;
                if (crossesIn)
                {
                    // Parts that overlap or cover the extent are clipped, parts fully inside are
                    // drawn as they are, and all other parts are skipped.
                    var inside = _extentPolygon.Contains(polygon);
                    crosses = polygon.Contains(_extentPolygon) || _extentPolygon.Overlaps(polygon);
                    if (!inside && !crosses)
                    {
                        continue; // skip polygon and do NOT call AddPolygon() needed if polygon owerlaps.
                    }
                }

                AddPolygon(layerGroup, polygon, crosses, singleSymbol);
            }
        }

        /// <summary>
        /// Makes a group named after the layer, replacing '-', ' ', '(' and ')' with '_' in the id;
        /// example: "Roads (main)" becomes "Roads__main_". The unchanged name goes into
        /// inkscape:label, and inkscape:groupmode="layer" makes Inkscape show the group as a layer.
        /// </summary>
        private static SvgGroupElement MakeLayerGroup(string name)
        {
            var layerGroup = new SvgGroupElement(name.Replace("-", "_").Replace(" ", "_").Replace("(", "_").Replace(")", "_") ?? "");
            layerGroup.Attributes.Add("inkscape:label", name);
            layerGroup.Attributes.Add("inkscape:groupmode", "layer");
            return layerGroup;
        }

        /// <summary>
        /// Scales a size by the given scale and the static pixel to millimetre factor, rounded to
        /// one decimal away from zero. Example: size 5, scale 0.8 and factor 0.5 give 2.0. The
        /// factor is the one set by the most recent constructor call.
        /// </summary>
        public static float ScaleSize(float size, double scale = _sizeFactor)
        {
            return (float)Math.Round(size * scale * _pixelToMillimeterFactor, 1, MidpointRounding.AwayFromZero);
        }
        
        /// <summary>
        /// Same as the float overload but rounds to two decimals. Example: 1.25 × 0.8 × 0.2646 =
        /// 0.2646, rounded to 0.26.
        /// </summary>
        public static float ScaleSize(double size, double scale = _sizeFactor)
        {
            return (float)Math.Round(size * scale * _pixelToMillimeterFactor, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Converts a map coordinate to SVG units: x measured from the extent's left edge, y
        /// measured down from its top edge, each times its axis scale, plus the frame offset.
        /// Example: xMin 1000, yMax 5000, scales 0.5, offsets (10, 20): the point (1100, 4800)
        /// becomes (60, 120).
        /// </summary>
        private PointF ToSvgPoint(Coordinate coordinate)
        {
            var x = (float)((coordinate.X - _xMin) * _pixelPerProjectionX);
            var y = (float)((_yMax - coordinate.Y) * _pixelPerProjectionY);
            return new PointF(x + _svgXOffset, y + _svgYOffset);
        }

        /// <summary>
        /// Same conversion for separate x and y values, used for label positions.
        /// </summary>
        private PointF ToSvgPoint(double x, double y)
        {
            var svgX = (float)((x - _xMin) * _pixelPerProjectionX);
            var svgY = (float)((_yMax - y) * _pixelPerProjectionY);
            return new PointF(svgX + _svgXOffset, svgY + _svgYOffset);
        }
        
        /// <summary>
        /// Adds one point symbol at an SVG position. Circles and polygon shapes come from simple
        /// markers, glyphs from character markers; a picture marker throws, and any other symbol,
        /// null included, adds nothing. The id and rotation are optional; rotation is applied only
        /// to character markers.
        /// </summary>
        public static void AddPointSymbol(SvgGroupElement group, PointF svgPoint, ISingleSymbol singleSymbol, string id = null, 
            double? rotation = null, double? paperPixelFactor = null)
        {
            switch (singleSymbol)
            {
                case ISimpleMarkerSymbol sms:

                    switch (sms.Style)
                    {
                        case PointSymbolStyle.Circle:
                            // The radius is half the scaled size; example: size 8 with a factor of
                            // 1 gives 8 × 0.5 = 4.0.
                            var radius = ScaleSize(sms.Size, 0.5).ToSvgLength();
                            var svgCircle = new SvgEllipseElement(
                                svgPoint.X.ToSvgLength(),
                                svgPoint.Y.ToSvgLength(),
                                radius, radius
                            );
            
                            svgCircle.Style = ToSvgStyle(sms);
                            if (id != null) svgCircle.Id = id;
                            group.AddChild(svgCircle);
                            break;
            
                        case PointSymbolStyle.Cross:
                        case PointSymbolStyle.Star:
                        case PointSymbolStyle.Square:
                        case PointSymbolStyle.Triangle:
                        case PointSymbolStyle.Diamond:
                            // The shape outline is scaled by _sizeFactor and its points come from
                            // ToSymbolPoints.
                            var size = ScaleSize(sms.Size, _sizeFactor);
                            var svgPolygon =
                                new SvgPolygonElement(ToSymbolPoints(svgPoint, size, sms.Style));
                            svgPolygon.Style = ToSvgStyle(sms);
                            if (id != null) svgPolygon.Id = id;
                            group.AddChild(svgPolygon);
                            break;
            
                        default:
                            // Other simple marker styles throw, which ends the layer being
                            // written.
                            throw new NotImplementedException($"ToSymbolPoints() simpleMarkerSymbol.Style: {sms.Style}");
                    }
                    break;

                case ICharacterMarkerSymbol cms:
                    string uniCode;
                    // CharacterIndex wins over UnicodeValue; ConvertFromUtf32 also accepts code
                    // points above 0xFFFF and gives a surrogate pair for them.
                    if (cms.CharacterIndex != null)
                    {
                        uniCode = ((char)cms.CharacterIndex).ToString(); // same as UniCode
                    }
                    else
                    {
                        // Glyph, unicode marke, \u0900 to \u1EFF
                        if (cms.UnicodeValue != null)
                        {
                            uniCode = char.ConvertFromUtf32(cms.UnicodeValue.Value);
                        }
                        else
                        {
                            throw new ApplicationException("Invalid CharacterMarkerSymbol, CharacterIndex and UnicodeValue is null.");
                        }
                    }
                    var svgX = svgPoint.X.ToSvgLength();
                    var svgY = svgPoint.Y.ToSvgLength();
                    if (uniCode == "Æ")
                    {
                        Kernel32.DebugLog(uniCode);
                    }
                    var textSymbol = new SvgTextSymbolElement(uniCode,
                        svgX,
                        svgY,
                        rotation == null);
                    // With a paper factor the font size is size × 0.04431 × factor points;
                    // example: size 20 and factor 3 give about 2.66 pt. Without one it is
                    // ScaleSize(size, 1.4) points.
                    var fontSize = paperPixelFactor.HasValue
                        ? (cms.Size * _svgSymbolSizeFactor * paperPixelFactor.Value).ToSvgLength(SvgLengthType.SVG_LENGTHTYPE_PT)
                        : ScaleSize(cms.Size, 1.4).ToSvgLength(SvgLengthType.SVG_LENGTHTYPE_PT);
                    textSymbol.Style = SvgStyleUtils.GetStyle(
                        cms.Color,
                        null,
                        0,
                        fontSize,
                        cms.Font);

                    if (rotation != null)
                    {
                        // rotate(angle, x, y) turns the glyph about its own anchor point; the
                        // numbers use '.' as the decimal point.
                        textSymbol.Transform = $"rotate({rotation.Value.ToString(CultureInfo.InvariantCulture).Replace(',', '.')}, {svgX.Value.ToString(CultureInfo.InvariantCulture).Replace(',', '.')}, {svgY.Value.ToString(CultureInfo.InvariantCulture).Replace(',', '.')})";
                    }

                    if (id != null) textSymbol.Id = id;
                    group.AddChild(textSymbol);
                    break;

                case IPictureMarkerSymbol:
                    throw new NotSupportedException("IPictureMarkerSymbol not supported!");
            }
        }

        /// <summary>
        /// Returns a closed outline around the centre point, with the first point repeated at the
        /// end. Cross and Star share one plus-shaped outline of 13 points whose arms reach size
        /// from the centre and are 2 × size / 3.5 wide. Triangle, Square and Diamond use half the
        /// size, so a square has sides equal to size. Other styles are logged and throw.
        /// </summary>
        public static PointF[] ToSymbolPoints(PointF svgPt, float size, PointSymbolStyle style)
        {
            List<PointF> pf = new List<PointF>();
            var half = size / 2;
            switch (style)
            {
                case PointSymbolStyle.Cross:
                case PointSymbolStyle.Star:
                    // Example: size 7 gives third 2, so the arms run out to ±7 and are 4 wide.
                    var third = size / 3.5f;
                    pf.Add(svgPt.OffsetPoint(-third, size));
                    pf.Add(svgPt.OffsetPoint(third, size));
                    pf.Add(svgPt.OffsetPoint(third, third));
                    pf.Add(svgPt.OffsetPoint(size, third));
                    pf.Add(svgPt.OffsetPoint(size, -third));
                    pf.Add(svgPt.OffsetPoint(third, -third));
                    pf.Add(svgPt.OffsetPoint(third, -size));
                    pf.Add(svgPt.OffsetPoint(-third, -size));
                    pf.Add(svgPt.OffsetPoint(-third, -third));
                    pf.Add(svgPt.OffsetPoint(-size, -third));
                    pf.Add(svgPt.OffsetPoint(-size, third));
                    pf.Add(svgPt.OffsetPoint(-third, third));
                    pf.Add(svgPt.OffsetPoint(-third, size));
                    break;
                case PointSymbolStyle.Triangle: // up vector, first is up vector
                    // The tip at (0, half) is followed by two base corners at -half, and the tip
                    // is repeated to close the outline.
                    pf.Add(svgPt.OffsetPoint(0, half));
                    pf.Add(svgPt.OffsetPoint(-half, -half));
                    pf.Add(svgPt.OffsetPoint(half, -half));
                    pf.Add(svgPt.OffsetPoint(0, half));
                    break;
                case PointSymbolStyle.Square:
                    // Corners in order around the square, ending on the first corner again.
                    pf.Add(svgPt.OffsetPoint(-half, half));
                    pf.Add(svgPt.OffsetPoint(half, half));
                    pf.Add(svgPt.OffsetPoint(half, -half));
                    pf.Add(svgPt.OffsetPoint(-half, -half));
                    pf.Add(svgPt.OffsetPoint(-half, half));
                    break;
                case PointSymbolStyle.Diamond:
                    // Four points, one half size from the centre on each axis, then the first
                    // again.
                    pf.Add(svgPt.OffsetPoint(0, half));
                    pf.Add(svgPt.OffsetPoint(half, 0));
                    pf.Add(svgPt.OffsetPoint(0, -half));
                    pf.Add(svgPt.OffsetPoint(-half, 0));
                    pf.Add(svgPt.OffsetPoint(0, half));
                    break;
                default:
                    Kernel32.DebugLog($"ToSymbolPoints() Style: {style}");
                    throw new NotImplementedException($"ToSymbolPoints() Style: {style}");
            }

            return pf.ToArray();
        }
        
        /// <summary>
        /// Maps a symbol to an SVG style. Markers get half their border width; lines get their
        /// width scaled by 0.8 × 2.5 = 2; fills use their registered pattern when the symbol's key
        /// is found in the static lookup, else their colour, or no fill when hollow. Marker lines
        /// and multi-layer lines have their own style builders. Any other symbol, null included,
        /// throws.
        /// </summary>
        public static SvgStyle ToSvgStyle(ISingleSymbol singleSymbol, float opacity = 1)
        {
            switch (singleSymbol)
            {
                case ISimpleMarkerSymbol m:
                    // Example: a marker border width of 2 gives a stroke of 1; no border width
                    // gives 0.
                    var pointSymbolBorderWidth = m.BorderWidth.HasValue ? (float)(m.BorderWidth.Value * 0.5) : 0f;
                    return SvgStyleUtils.GetSvgPolygonStyle(m.Color, m.BorderColor, pointSymbolBorderWidth, opacity);

                case ISimpleLineSymbol lineSymbol:
                    return SvgStyleUtils.GetSvgLineStyle(lineSymbol.Color.DrawColor,
                        ScaleSize(lineSymbol.Width, _sizeFactor * 2.5),
                        lineSymbol.LineStyle, opacity);

                case SimpleFillSymbol fillSymbol:
                    switch (fillSymbol.FillStyle)
                    {
                        // Solid and hollow fills pass without logging; other styles are logged but
                        // still styled, normally through their pattern.
                        case FillSymbolStyle.Hollow or FillSymbolStyle.Solid:
                            // continue executing
                            break;
                        default:
                            Kernel32.DebugLog($"FillStyle: {fillSymbol.FillStyle}");
                            break;
                    }

                    var borderWidth = ScaleSize(fillSymbol.BorderWidth, _sizeFactor);

                    // >0 is rendered by border style instead of setting LineSymbol-BorderWidth=0 => Can be draw also in LegendItem
                    if (borderWidth == 0)
                    {
                        // A border that is positive but scales to 0 is kept visible at 0.2.
                        // Example: width 0.05 with factor 0.1 gives 0.004, which rounds to 0 and
                        // becomes 0.2.
                        borderWidth = fillSymbol.BorderWidth > 0 ? 0.2f : 0;
                    }

                    // The key was written onto the symbol by AddFillSymbolPattern; a key with a
                    // pattern makes the style point at the pattern id.
                    if (!string.IsNullOrWhiteSpace(fillSymbol.Key) &&_slKeyToPatternId.TryGetValue(fillSymbol.Key, out var patternId))
                    {
                        return SvgStyleUtils.GetSvgPolygonStyle(patternId, fillSymbol.BorderColor, borderWidth, opacity);
                    }
                    else
                    {
                        // Without a pattern, a hollow fill gets no fill colour and every other
                        // style its plain colour.
                        return SvgStyleUtils.GetSvgPolygonStyle(fillSymbol.FillStyle != FillSymbolStyle.Hollow ? fillSymbol.Color : null,
                            fillSymbol.BorderColor, borderWidth, opacity);
                    }

                case MarkerLineSymbol lineSymbol:
                    return SvgStyleUtils.GetSvgMarkerLineSymbol(lineSymbol);

                case MultiLayerLineSymbol lineSymbol:
                    return SvgStyleUtils.GetSvgMultiLayerLineSymbol(lineSymbol);

                default:
                    throw new ApplicationException($"Unhandled symbol: {singleSymbol}");
                    
            }
        }
}

}
