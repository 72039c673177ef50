/*
 * Builds map layer styles for scene layers and draws single-symbol styles into small bitmaps. The
 * style factories choose a point, polyline or polygon symbol from the geometry type. They combine
 * these symbols into unique-value or class-break styles, reading field values through a layer data
 * source or table and symbol definitions through the database session. The bitmap helpers render
 * one WPF shape or line into a render target at 96 DPI, and the polyline case goes through
 * DrawingGuidedLine to get pixel-snapped output. SetStyleSize walks composite styles recursively
 * so that one size reaches every nested single symbol.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ColorMine.ColorSpaces;
using Zentafen.Common.Interfaces;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Entities;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using MapWinGIS;
using Brushes = System.Windows.Media.Brushes;
using Colors = System.Windows.Media.Colors;
using Ellipse = System.Windows.Shapes.Ellipse;
using Point = System.Windows.Point;
using Polygon = System.Windows.Shapes.Polygon;
using Rectangle = System.Windows.Shapes.Rectangle;
using Size = System.Windows.Size;
using Shape = System.Windows.Shapes.Shape;

namespace Zentafen.Project.Scene.Style;

public static class StyleUtils {
    /// <summary>
    /// Shared generator, created on the first call to GetRandomColor and reused afterwards so
    /// repeated calls continue one sequence.
    /// </summary>
    static Random? _random;

    /// <summary>
    /// Returns an opaque color with random red, green and blue channels; each channel is a full
    /// byte from 0 to 255.
    /// </summary>
    public static Color GetRandomColor()
    {
        if (_random == null)
        {
            // Seeded from the millisecond part of the clock, so the seed is always between 0 and
            // 999.
            _random = new Random(DateTime.Now.Millisecond);
        }
        // Three bytes are filled and used as R, G and B in that order; Color.FromRgb sets alpha to
        // fully opaque.
        byte[] rgba = new byte[3];
        _random.NextBytes(rgba);
        return Color.FromRgb(rgba[0], rgba[1], rgba[2]);
    }

    /// <summary>
    /// Makes a single-symbol style in one random color for the layer's geometry type, with size or
    /// width 2 for points and lines; geometry types other than the six listed end in an exception.
    /// </summary>
    public static Style MakeRandomStyle(SceneLayer sceneLayer)
    {
        Color randomColor = GetRandomColor();
        switch (sceneLayer.LayerDef.GeometryType)
        {
            case GeometryType.Point:
            case GeometryType.MultiPoint:
                return new SinglePointStyle(size: 2, randomColor, PointShape.Sphere);
            case GeometryType.LineString:
            case GeometryType.MultiLineString:
                return new SinglePolylineStyle(width: 2, randomColor);
            case GeometryType.Polygon:
            case GeometryType.MultiPolygon:
                return new SinglePolygonStyle(0, null, randomColor);
            default:
                throw new ApplicationException($"Unsupported GeometryType: {sceneLayer.LayerDef.GeometryType}");
        }
    }

    /// <summary>
    /// Builds a unique-value style on the subclass field with one entry per subclass, colored from
    /// that subclass's object definition. Only subclasses whose names actually occur in the layer's
    /// data are included when those values can be read. The default "no subclass" symbol is turned
    /// on when some features may carry no listed subclass.
    /// </summary>
    public static UniqueValueStyle MakeSubClassColorStyle(IDbSession dbSession, SceneLayer sceneLayer)
    {
        var geoObjectType = sceneLayer.LayerDef.GeoObjectType;
        // Picks the first geo object definition whose type matches the layer; it may be null if
        // none matches, and it is passed on unchanged to the database queries below.
        var sceneLayerGeoDef = dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().FirstOrDefault(god => god.GeoObjectType == geoObjectType);
        var subClasses = new List<ISubClassDef>();

        // With no fixed subclass on the scene table, every visible subclass of the class that has
        // geometry is listed, sorted by name so the legend order is stable; otherwise the single
        // fixed subclass is the only entry.
        if (sceneLayer.SceneTable.SubClassDef == null)
        {
            int? classId = sceneLayer.SceneTable.ClassDef?.MetaId;
            subClasses = dbSession.DbFacade.ListSubClassesWithGeometry(classId, sceneLayerGeoDef)
                .Where(scd => scd.ObjectDef.IsVisible)
                .OrderBy(scd => scd.Name)
                .ToList();
        }
        else
        {
            subClasses.Add(sceneLayer.SceneTable.SubClassDef);
        }

        var uvs = new UniqueValueStyle(TableFieldKeys.SubClass, Strings.Subclass);
        if (sceneLayer.SceneTable is ExternalSceneTable ext)
        {
            // External scene tables name the column without underscores, so the field key is
            // adjusted to match their data.
            uvs.Field = uvs.Field.Replace("_", "");
        }

        var lds = new LayerDataSource(sceneLayer);
        var idxer = lds.FindField(TableFieldKeys.SubClass);
        // Falls back to the literal column name when the keyed field is not found; if both lookups
        // fail the index stays -1 and is still passed on.
        if (idxer == -1) idxer = lds.FindField("SubClass");
        // The distinct subclass names present in the data; a null result means no filtering, and
        // dataIsCorrupted is used further down when choosing the default symbol.
        var percentSubClasses = lds.ReadUniqueStringValues(idxer, out var dataIsCorrupted);

        // A subclass is kept when the value set is null or contains its name, so a subclass with
        // no features in the layer gets no legend entry.
        foreach (var subClassDef in subClasses.Where(scs => percentSubClasses == null || percentSubClasses.Contains(scs.Name)))
        {
            var colorInt = subClassDef.ObjectDef.Color;
            ISingleStyle? singleValueStyle = null;
            // The symbol kind follows the geometry type of the data source rather than the layer
            // definition; any other geometry type leaves the symbol null, and that subclass is
            // skipped.
            switch (lds.GeometryType)
            {
                case GeometryType.Point:
                case GeometryType.MultiPoint:
                    singleValueStyle = new SinglePointStyle(5, new StyleColor(colorInt), PointShape.SquareBox);
                    break;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    singleValueStyle = new SinglePolylineStyle(1, new StyleColor(colorInt));
                    break;
                case GeometryType.Polygon:
                case GeometryType.MultiPolygon:
                    singleValueStyle = new SinglePolygonStyle(1, new StyleColor(colorInt));
                    break;
            }

            if (singleValueStyle != null)
            {
                var cls = subClassDef.Name;
                // The subclass name serves as both the matched value and the label.
                uvs.AddValueStyle(cls, cls, singleValueStyle);
            }
        }

        // A fixed subclass means every feature has that subclass, so no fallback symbol is needed.
        if (sceneLayer.SceneTable.SubClassDef != null)
        {
            uvs.UseDefaultSymbol = false;
        }
        //If we got a column from the LayerDataSource without values
        else if (dataIsCorrupted || //or if we have some odd "column"
                 sceneLayer.SceneTable.ClassDef == null || //or we are dealing with ClassDef-less scene object
                 dbSession.DbFacade.HasSubclassLessObjectWithGeometry(sceneLayer.SceneTable.ClassDef.MetaId, sceneLayerGeoDef) //or we have subclass-less objects
            )
        {
            // The fallback symbol uses color 0 and the same sizes as the per-subclass symbols,
            // except that points are drawn as spheres.
            uvs.DefaultLabel = Strings.NoSubclass_brackets;
            uvs.UseDefaultSymbol = true;
            switch (lds.GeometryType)
            {
                case GeometryType.Point:
                case GeometryType.MultiPoint:
                    uvs.DefaultStyle = new SinglePointStyle(size: 5, new StyleColor(0), PointShape.Sphere);
                    break;
                case GeometryType.LineString:
                case GeometryType.MultiLineString:
                    uvs.DefaultStyle = new SinglePolylineStyle(1, new StyleColor(0));
                    break;
                case GeometryType.Polygon:
                case GeometryType.MultiPolygon:
                    uvs.DefaultStyle = new SinglePolygonStyle(1, new StyleColor(0));
                    break;
            }
        }
        else
        {
            uvs.UseDefaultSymbol = false;
        }

        return uvs;
    }

    /// <summary>
    /// Returns a neutral grey style for the geometry type: 0x505050 for historic objects and
    /// 0x808080 otherwise; multipoints that are not historic use 0x606060 squares. Unlisted
    /// geometry types give null.
    /// </summary>
    public static Style? MakeGreyStyle(GeometryType geomType, bool isHistoricObjects)
    {
        int greyColorHex = isHistoricObjects ? 0x505050 : 0x808080;

        switch (geomType)
        {
            case GeometryType.Point:
                return new SinglePointStyle(size: 4, new StyleColor(greyColorHex), PointShape.Sphere);
            case GeometryType.MultiPoint:
                StyleColor Color = (isHistoricObjects ? new StyleColor(greyColorHex) : new StyleColor(0x606060));
                return new SinglePointStyle(size: 4, Color, PointShape.SquareBox);
            case GeometryType.LineString:
            case GeometryType.MultiLineString:
                return new SinglePolylineStyle(2, new StyleColor(greyColorHex));
            case GeometryType.Polygon:
            case GeometryType.MultiPolygon:
                // Historic polygons use the three-argument constructor with 0 and null, unlike the
                // border-width-1 form used for current polygons.
                return isHistoricObjects 
                    ? new SinglePolygonStyle(0, null, new StyleColor(greyColorHex)) 
                    : new SinglePolygonStyle(1, new StyleColor(greyColorHex));
            default:
                return null;
        }
    }

    /// <summary>
    /// Builds a graduated style from the numeric values of one field. Points, or an unset type, get
    /// growing point symbols in one color; other types get one color per class from a stored color
    /// ramp. Returns null when no class can be formed or when any step throws.
    /// </summary>
    public static IClassBreaksStyle? MakeClassBreaksStyle(string fieldName, ILayerDataSource layerDataSource, ClassBreakMethod cbMethod, int breakCount, int minBreakCount, int colorRampIndex, GeoObjectType geoObjectType)
    {
        try
        {
            var idx = layerDataSource.FindField(fieldName);
            List<double> values = layerDataSource.ReadAllValues(idx);
            var cb = new ClassBreaks(breakCount, values, false);
            cb.CalculateMinMax(false);
            // The breaks are class boundaries, so n classes need n+1 values, and class i spans
            // breaks[i] to breaks[i+1].
            double[] breaks = cb.CalculateBreaks(cbMethod).ToArray();

            // When the first two boundaries coincide, the empty first class is dropped; for
            // example [0, 0, 5, 10] becomes [0, 5, 10], giving two classes.
            if (breaks.Length > 2 && Math.Abs(breaks[0] - breaks[1]) < 1e-10)
            {
                var rb = new double[breaks.Length - 1];
                for (int i = 1; i < breaks.Length; i++) { rb[i - 1] = breaks[i]; }
                breaks = rb;
            }
            // Taken before rounding and passed to the label formatter as the upper end of the
            // whole range.
            var maxValue = breaks.Max();

            bool isRealClassBreak = true;
            var breakCount0 = 0;
            // Too few boundaries came back. If the count of distinct values equals minBreakCount,
            // each distinct value becomes its own class; for example values {1, 2, 3} with
            // minBreakCount 3 give three classes labelled "1", "2" and "3". Otherwise the usual
            // count of boundaries minus one applies.
            if (breaks.Length <= breakCount)
            {
                var uniqueValues = values.Distinct().ToArray();
                if (uniqueValues != null && uniqueValues.Length == minBreakCount)
                {
                    breaks = uniqueValues;
                    breakCount0 = breaks.Length;
                    isRealClassBreak = false;
                }
                else
                    breakCount0 = breaks.Length != 0 ? breaks.Length - 1 : 0;
            }
            else
                breakCount0 = breaks.Length - 1;

            // Zero classes happen when there are no boundaries or just one.
            if (breakCount0 == 0)
            {
                Kernel32.DebugLog("MakeClassBreaksStyle() BreakCount is 0, can't make Style with no breaks!");
                return null;
            }

            // Rounding is applied after the class count is fixed, so it changes only the values
            // and labels.
            breaks = SymbolsUtils.RoundClassBreakValues(breaks);
            IClassBreaksStyle classBreaksStyle;
            switch (geoObjectType)
            {
                case GeoObjectType.NotSet:
                case GeoObjectType.Point:
                    classBreaksStyle = new GraduateSymbolStyle();
                    classBreaksStyle.Field = fieldName;
                    classBreaksStyle.BreakCount = breakCount0;

                    // All classes share one color and differ only in size.
                    var randomColor = ImgUtils.GetPseudoRandomColor();
                    var symbolSize = 4f;
                    // Symbol sizes grow by 2 per class, starting at 4: with three classes the
                    // sizes are 4, 6 and 8.
                    var sizeIncFactor = 2f;

                    for (int i = 0; i < classBreaksStyle.BreakCount; i++)
                    {
                        if (isRealClassBreak)
                        {
                            // In range mode the upper boundary is the break value and the lower
                            // boundary is set at the end of the loop, so class i covers breaks[i]
                            // to breaks[i+1].
                            classBreaksStyle.SetBreak(i, breaks[i + 1]);
                            // A class whose two ends are both zero within 1e-10 gets the label "0"
                            // instead of a range label.
                            bool isZero = Math.Abs(breaks[i] - 0) < 1e-10 && Math.Abs(breaks[i + 1] - 0) < 1e-10;
                            if (isZero)
                            {
                                //special case 1; F.ex.: class 'Length of foot-path with handicap access' when Length is 0.  
                                classBreaksStyle.SetLabel(i, "0");
                            }
                            else
                            {
                                var labelText = SymbolsUtils.ToRoundedLabel(breaks[i], breaks[i + 1], maxValue);
                                classBreaksStyle.SetLabel(i, labelText);
                            }
                        }
                        else
                        {
                            // In distinct-value mode each class matches one value, so the break
                            // and the low break are both that value and the label is its
                            // invariant-culture text.
                            classBreaksStyle.SetBreak(i, breaks[i]);
                            var isZero = Math.Abs(breaks[i] - 0) < 1e-10;
                            classBreaksStyle.SetLabel(i, (isZero ? "0" : breaks[i].ToString(CultureInfo.InvariantCulture)));
                        }

                        classBreaksStyle.SetLowBreak(i, breaks[i]);
                        var sp = new SinglePointStyle(symbolSize, randomColor);
                        classBreaksStyle.SetSymbol(i, sp);
                        symbolSize += sizeIncFactor;
                    }
                    break;
                default:
                    classBreaksStyle = new GraduateColorStyle();
                    classBreaksStyle.Field = fieldName;
                    classBreaksStyle.BreakCount = breakCount0;

                    var colorRamps = new StoredColorRamps();
                    IColorRamp colorRamp;
                    // Index 0 selects the yellow-to-dark-red ramp and any other index selects the
                    // random ramp; First throws if no stored ramp matches, and the catch then
                    // returns null.
                    if (colorRampIndex == 0)
                        colorRamp = colorRamps.First(cr => cr.Name.Contains("Yellow to Dark Red"));
                    else
                        colorRamp = colorRamps.First(cr => cr.Name.Contains("Random"));

                    // The ramp size is set to the class count before any color is taken, so each
                    // NextColor call in the loop gives the next of exactly that many colors.
                    colorRamp.Size = classBreaksStyle.BreakCount;

                    for (int i = 0; i < classBreaksStyle.BreakCount; i++)
                    {
                        if (isRealClassBreak)
                        {
                            classBreaksStyle.SetBreak(i, breaks[i + 1]);
                            var isZero = Math.Abs(breaks[i] - 0) < 1e-10 && Math.Abs(breaks[i + 1] - 0) < 1e-10;
                            if (isZero)
                            {
                                //special case 1
                                classBreaksStyle.SetLabel(i, $"0");
                            }
                            else
                            {
                                var labelText = SymbolsUtils.ToRoundedLabel(breaks[i], breaks[i + 1], maxValue);
                                classBreaksStyle.SetLabel(i, labelText);
                            }
                        }
                        else
                        {
                            classBreaksStyle.SetBreak(i, breaks[i]);
                            var isZero = Math.Abs(breaks[i] - 0) < 1e-10;
                            classBreaksStyle.SetLabel(i, (isZero ? "0" : breaks[i].ToString(CultureInfo.InvariantCulture)));
                        }

                        classBreaksStyle.SetLowBreak(i, breaks[i]);
                        var StrokeColor = colorRamp.NextColor().ToColor();
                        // Only the listed object types get a symbol; for any other type the class
                        // keeps its break and label but gets no symbol here.
                        switch (geoObjectType)
                        {
                            case GeoObjectType.NotSet:
                            case GeoObjectType.Point:
                                var pStyle = new SinglePointStyle(3, StrokeColor);
                                classBreaksStyle.SetSymbol(i, pStyle);
                                break;
                            case GeoObjectType.Polyline:
                                var lStyle = new SinglePolylineStyle(1, StrokeColor);
                                classBreaksStyle.SetSymbol(i, lStyle);
                                break;
                            case GeoObjectType.Polygon:
                            case GeoObjectType.MapGrid:
                                // Polygons and map grids are filled with the ramp color and given
                                // a black border of width 1.
                                var pgStyle = new SinglePolygonStyle(1, Colors.Black, StrokeColor);
                                classBreaksStyle.SetSymbol(i, pgStyle);
                                break;
                        }
                    }
                    break;
            }
            return classBreaksStyle;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// Builds a unique-value style from the symbol definitions of the given classes, keyed and
    /// sorted by SymbolId. Without useSymbolId there is one symbol per class, chosen by MapUtils;
    /// with it, every visible symbol of the matching kind is taken, limited to symbolIds when that
    /// set is given.
    /// </summary>
    public static UniqueValueStyle? MakeUniqueValueStyle(List<IClassDef> classDefs, HashSet<int>? symbolIds, GeometryType geometryType, bool useSymbolId)
    {
        var symbolDefs = new SortedList<int, ISymbolDef>();
        if (geometryType == GeometryType.Point || geometryType == GeometryType.MultiPoint)
        {
            if (!useSymbolId)
            {
                foreach (var classDef in classDefs)
                {
                    var symbolDef = MapUtils.GetSymbolDefForClassDef(classDef, geometryType);
                    // SortedList.Add throws on a duplicate key, so two classes resolving to the
                    // same SymbolId end this method with an exception.
                    symbolDefs.Add(symbolDef.SymbolId, symbolDef);
                }
            }
            else
            {
                // Marker symbols are selected by a type name ending in "MarkerSymbol". The
                // ContainsKey check runs lazily while the loop adds, so a SymbolId shared by
                // several classes is added only once.
                foreach (var symbolDef in classDefs
                 .SelectMany(classDef => classDef.SymbolDefs.Where(s => s.Type.EndsWith("MarkerSymbol") && s.GeoDef.IsVisible), (classDef, symbolDef) => new { classDef, symbolDef })
                 .Where(c => !symbolDefs.ContainsKey(c.symbolDef.SymbolId) && (symbolIds == null || symbolIds.Contains(c.symbolDef.SymbolId)))
                 .Select(c => c.symbolDef))
                {
                    symbolDefs.Add(symbolDef.SymbolId, symbolDef);
                }
            }
        }
        else if (geometryType == GeometryType.LineString || geometryType == GeometryType.MultiLineString)
        {
            if (!useSymbolId)
            {
                foreach (var classDef in classDefs)
                {
                    var symbolDef = MapUtils.GetSymbolDefForClassDef(classDef, geometryType);
                    symbolDefs.Add(symbolDef.SymbolId, symbolDef);
                }
            }
            else
            {
                // Line layers take SimpleLineSymbol definitions only, with the same lazy duplicate
                // check as for points.
                foreach (var symbolDef in classDefs
                .SelectMany(classDef => classDef.SymbolDefs.Where(s => s.Type == SymbolType.SimpleLineSymbol.ToString() && s.GeoDef.IsVisible), (classDef, symbolDef) => new { classDef, symbolDef })
                .Where(c => !symbolDefs.ContainsKey(c.symbolDef.SymbolId) && (symbolIds == null || symbolIds.Contains(c.symbolDef.SymbolId)))
                 .Select(c => c.symbolDef))
                {
                    symbolDefs.Add(symbolDef.SymbolId, symbolDef);
                }
            }
        }
        else if (geometryType == GeometryType.Polygon || geometryType == GeometryType.MultiPolygon)
        {
            if (!useSymbolId)
            {
                foreach (var classDef in classDefs)
                {
                    var symbolDef = MapUtils.GetSymbolDefForClassDef(classDef, geometryType);
                    symbolDefs.Add(symbolDef.SymbolId, symbolDef);
                }
            }
            else
            {
                // Polygon layers take SimpleFillSymbol definitions only, with the same lazy
                // duplicate check.
                foreach (var symbolDef in classDefs
                 .SelectMany(classDef => classDef.SymbolDefs.Where(s => s.Type == SymbolType.SimpleFillSymbol.ToString() && s.GeoDef.IsVisible), (classDef, symbolDef) => new { classDef, symbolDef })
                 .Where(c => !symbolDefs.ContainsKey(c.symbolDef.SymbolId) && (symbolIds == null || symbolIds.Contains(c.symbolDef.SymbolId)))
                 .Select(c => c.symbolDef))
                {
                    symbolDefs.Add(symbolDef.SymbolId, symbolDef);
                }
            }
        }

        // No matching symbols, including for unlisted geometry types, gives null rather than an
        // empty style.
        if (!symbolDefs.Any())
        {
            return null;
        }

        // The field is "_SymbolId" when matching on symbol ids and "_ClassId" otherwise.
        var scsf = '_' + "SymbolId";
        var symbolIdField = $"{scsf}";
        var scf = '_' + "ClassId";
        var classIdField = $"{scf}";

        return new UniqueValueStyle(useSymbolId ? symbolIdField : classIdField, symbolDefs.Values);
    }

    /// <summary>
    /// Builds a unique-value style on the "SymbolId" field for one object type, using the symbol
    /// ids found in the table or, when the table has no such column, the symbols the GIS database
    /// lists for the geometry's classes.
    /// </summary>
    public static UniqueValueStyle? MakeUniqueValueStyle(ITable table, GisDb gisDb, IDbSession dbSession, GeometryType geometryType, GeoObjectType geoObjectType)
    {
        //Try get symbolId from the data and restrict search for the given info
        var idx = table.FindField(TableFieldKeys.SymbolId);
        HashSet<int>? symbolIds = null;
        if (idx != -1)
        {
            symbolIds = [];
            for (var i = 0; i < table.NumRows; i++)
            {
                // Every row is read and each id is kept once.
                var symbolId = Convert.ToInt32(table.get_CellValue(idx, i));
                if (!symbolIds.Contains(symbolId))
                    symbolIds.Add(symbolId);
            }
        }

        var symbolDefs = new SortedList<int, ISymbolDef>();
        var symbols = symbolIds ?? gisDb.GetSymbolsForClasses(gisDb.GeometryClasses[geometryType], geometryType);
        // Symbol definitions are kept only when their object type matches softly and their id is
        // in the chosen set; Add would throw if the entity list held the same SymbolId twice.
        foreach (var symbolDef in dbSession.DbFacade.ListEntitiesOfIType<ISymbolDef>().Where(sd => sd.GeoDef.GeoObjectType.SoftCompare(geoObjectType) && symbols.Contains(sd.SymbolId)))
        {
            symbolDefs.Add(symbolDef.SymbolId, symbolDef);
        }
        return new UniqueValueStyle("SymbolId", symbolDefs.Values);
    }

    /// <summary>
    /// Draws the point symbol at the top-left of a transparent bitmap of imgSize; the shape is laid
    /// out in a size-by-size box, so any part beyond the bitmap is cut off. Returns null if drawing
    /// throws.
    /// </summary>
    public static BitmapSource? StyleToBitmapImage(this ISinglePointStyle ptStyle, System.Drawing.Size imgSize, int? backColor)
    {
        try
        {
            // Pbgra32 at 96 DPI, so one device-independent unit is one pixel.
            var image = new RenderTargetBitmap(imgSize.Width, imgSize.Height, 96, 96, PixelFormats.Pbgra32);
            var brush = new SolidColorBrush(ptStyle.Color.Color);
            var size = ptStyle.Size;
            Shape shape;
            switch (ptStyle.PointShape)
            {
                case PointShape.Sphere:
                    shape = new Ellipse();
                    break;
                case PointShape.Pyramid:
                    // A triangle with its apex at the top center and its base along the bottom of
                    // the size box; the last point repeats the first.
                    shape = new Polygon
                    {
                        Points = new PointCollection {
                            new Point(size / 2d,0),
                            new Point(0,size),
                            new Point(size,size),
                            new Point(size / 2d,0)
                        }
                    };
                    break;
                case PointShape.SquareBox:
                    shape = new Rectangle();
                    break;
                case PointShape.Diamond:
                    var diamond = new Rectangle();
                    // A square rotated by 45 degrees through the layout transform, so layout makes
                    // room for the rotated bounds.
                    diamond.LayoutTransform = new RotateTransform(-45);
                    shape = diamond;
                    break;
                case PointShape.Plus:
                    // The bars of the plus run from one third to two thirds of the size; for size
                    // 12, d is 2, x1 and y6 are 4, and x2 and y4 are 8.
                    float d = size / 6;
                    float x0 = size / 3;

                    float x1 = x0;
                    float x2 = x0 + d * 2;

                    float y2 = size;
                    float y1 = size;
                    float y4 = x0 + d * 2;
                    float y6 = x0;

                    // The twelve vertices trace the cross clockwise from the bottom of the
                    // vertical bar; y2 equals size and also serves as the right edge on the x
                    // axis.
                    shape = new Polygon {
                        Points = new PointCollection {
                            new Point(x1,  y1),
                            new Point(x2,  y2),
                            new Point(x2,  y4),
                            new Point(y2,  y4),
                            new Point(y2,  y6),
                            new Point(x2,  y6),

                            new Point(x2,  0),
                            new Point(x1,  0),

                            new Point(x1,  y6),
                            new Point(0,   y6),
                            new Point(0,   y4),
                            new Point(x1,  y4),
                        }
                    };
                    break;
                default:
                    throw new ApplicationException($"Unsupported PointShape: {ptStyle.PointShape}");
            }
            shape.SnapsToDevicePixels = true;
            shape.Fill = brush;
            // Measure and Arrange must run before Render, since a shape that is not laid out is
            // drawn with no size.
            shape.Measure(new Size(size, size));
            shape.Arrange(new System.Windows.Rect(0, 0, size, size));
            image.Render(shape);

            return image;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// Draws the polyline symbol as one horizontal line of the style's width and color, across the
    /// bitmap at half its height. Returns null if drawing throws.
    /// </summary>
    public static BitmapSource? StyleToBitmapImage(this ISinglePolylineStyle polylineStyle, System.Drawing.Size imgSize, int? backColor)
    {
        try
        {
            float width = polylineStyle.Width;
            var image = new RenderTargetBitmap(imgSize.Width, imgSize.Height, 96, 96, PixelFormats.Pbgra32);
            var brush = new SolidColorBrush(polylineStyle.Color.Color);

            var drawingVisual = new DrawingVisual();

            /// To anti-alias we use 'RectangleGeometry'
            /// or if we want to draw a line
            /// DrawingGuidedLine extra level of precision by producing guidelines that are intrinsically tied all pixel of a visual
            /// DrawingLine line will also be drawn to correct width, but fuzzy

            var drawingContext = drawingVisual.RenderOpen();
            // A 2-pixel margin at each end keeps the line ends inside the bitmap; for a
            // 32-pixel-wide image the line runs from x 2 to x 30.
            var p1 = new Point(2, imgSize.Height / 2d);
            var p2 = new Point(imgSize.Width - 2, imgSize.Height / 2d);
            DrawingGuidedLine(drawingContext, new Pen(brush, width), p1, p2);
            // The drawing context must be closed before the visual is rendered, or its content is
            // not committed.
            drawingContext.Close();
            image.Render(drawingVisual);

            return image;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    /// <summary>
    /// Draws the polygon symbol as a square that is filled and, when the style has a border color
    /// and a positive width, outlined. Returns null if drawing throws.
    /// </summary>
    public static BitmapSource? StyleToBitmapImage(this ISinglePolygonStyle polygonStyle, System.Drawing.Size imgSize, int? backColor)
    {
        try
        {
            // Both sides of the square come from the image width, so a 20-pixel-wide image gives a
            // 16-by-16 square at the top-left.
            var imgSizeLess = imgSize.Width - 4; // One point on left and one right side + 1 on each side for stroke.

            var image = new RenderTargetBitmap(imgSize.Width, imgSize.Height, 96, 96, PixelFormats.Pbgra32);
            // With no fill color the brush stays null and the square is transparent inside.
            var brush = polygonStyle.FillColor != null ? new SolidColorBrush(polygonStyle.FillColor.Color) : null;
            var rect = new Rectangle();
            rect.SnapsToDevicePixels = true;
            rect.Fill = brush;
            if (polygonStyle.BorderColor != null && polygonStyle.BorderWidth > 0)
            {
                rect.Stroke = new SolidColorBrush(polygonStyle.BorderColor.Color);
                rect.StrokeThickness = polygonStyle.BorderWidth;
            }
            rect.Measure(new Size(imgSizeLess, imgSizeLess));
            rect.Arrange(new System.Windows.Rect(0, 0, imgSizeLess, imgSizeLess));
            image.Render(rect);

            return image;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
            return null;
        }
    }

    ///Specialized for Pen(squareLine) and is only used for LineStyle
    internal static void DrawingGuidedLine(DrawingContext dc, Pen pen, Point pt1, Point pt2)
    {
        //while Pen in DrawingContext uses pen center to define thickness
        //   PColor -  @ only
        //   @@@@@@@
        //   @@@@@@@
        //   PColor -  @ only
        //GuidelineSetsProvider uses inner pen edge
        //  @@@@@@@@@
        //  @PColor@@
        //  @@@@@@@@@
        // so we have to offset the GuidelineSet to use the same Pen in code here as for DrawingContext
        // NB: when rendering that pen is using inside guideline as reference
        //but when comparing with DrawingContext one has to use middle of Pen
        var shift = pen.Thickness / 2;

        // One guideline per end point on each axis, shifted by half the pen thickness; for a
        // 2-pixel pen at y 8 the horizontal guideline sits at 9.
        GuidelineSet guideLineSet = new GuidelineSet();
        guideLineSet.GuidelinesX.Add(pt1.X + shift);
        guideLineSet.GuidelinesX.Add(pt2.X + shift);
        guideLineSet.GuidelinesY.Add(pt1.Y + shift);
        guideLineSet.GuidelinesY.Add(pt2.Y + shift);

        // The guideline set applies only to drawing done before the matching Pop, so later drawing
        // on the same context is not snapped.
        dc.PushGuidelineSet(guideLineSet);
        dc.DrawLine(pen, pt1, pt2);
        dc.Pop();
    }

    /// <summary>
    /// Sets one size on a style and on every symbol nested inside it: point size, line width, or
    /// polygon border width. A nested symbol that is not a Style becomes null after the cast and
    /// matches no branch, so it is left unchanged.
    /// </summary>
    public static void SetStyleSize(Style style, float size)
    {
        if (style is IClassBreaksStyle cbs)
        {
            for (var i = 0; i < cbs.BreakCount; i++)
            {
                // Recurses into each class-break symbol, so nested composite styles are handled
                // too.
                SetStyleSize(cbs.GetSymbol(i) as Style, size);
            }
        }
        else if (style is UniqueValueStyle uv)
        {
            foreach (var valueStyle in uv.ValueStyles)
            {
                SetStyleSize(valueStyle.Style as Style, size);
            }
        }
        else if (style is IPointStyle pointStyle)
        {
            pointStyle.Size = size;
        }
        else if (style is IPolylineStyle polylineStyle)
        {
            polylineStyle.Width = size;
        }
        else if (style is IPolygonStyle polygonStyle && polygonStyle.BorderColor != null)
        {
            polygonStyle.BorderWidth = size;
        }
    }
}
