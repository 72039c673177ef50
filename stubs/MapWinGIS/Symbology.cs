// Stand-in for the MapWinGIS engine (an ActiveX control no registry serves): labels, categories,
// drawing options, colour schemes and line patterns. Each keeps the settings the code makes and
// gives them back; nothing is drawn or placed.
using System;
using System.Collections.Generic;
using System.Linq;
using stdole;

namespace MapWinGIS
{
    public class IShapeDrawingOptions
    {
        public uint FillColor { get; set; }
        public uint FillColor2 { get; set; }
        public tkGDIPlusHatchStyle FillHatchStyle { get; set; }
        public double FillRotation { get; set; }
        public tkFillType FillType { get; set; }
        public bool FillVisible { get; set; } = true;
        public float FillTransparency { get; set; } = 255;
        public string FontName { get; set; } = "Arial";
        public uint LineColor { get; set; }
        public LinePattern LinePattern { get; set; }
        public bool LineVisible { get; set; } = true;
        public float LineWidth { get; set; } = 1;
        public tkDashStyle LineStipple { get; set; }
        public Image Picture { get; set; }
        public double PictureScaleX { get; set; } = 1;
        public double PictureScaleY { get; set; } = 1;
        public int PointCharacter { get; set; }
        public double PointRotation { get; set; }
        public tkPointShapeType PointShape { get; set; }
        public int PointSidesCount { get; set; } = 4;
        public float PointSidesRatio { get; set; } = 0.5f;
        public float PointSize { get; set; } = 8;
        public tkPointSymbolType PointType { get; set; }
        public string Tag { get; set; } = "";
        public bool UseLinePattern { get; set; }
        public float LineTransparency { get; set; } = 255;
        public bool DynamicVisibility { get; set; }
        public bool Visible { get; set; } = true;
        public ShapeDrawingOptions Clone() => (ShapeDrawingOptions)MemberwiseClone();
    }
    public class ShapeDrawingOptions : IShapeDrawingOptions { }
    public class ShapeDrawingOptionsClass : ShapeDrawingOptions { }

    public class LineSegment
    {
        public uint Color { get; set; }
        public float LineWidth { get; set; }
        public tkDashStyle LineStyle { get; set; }
    }

    public class LinePattern
    {
        private readonly List<LineSegment> lines = new List<LineSegment>();
        public int Count => lines.Count;
        public LineSegment get_Line(int Index) => Index >= 0 && Index < lines.Count ? lines[Index] : null;
        public void AddLine(uint Color, float Width, tkDashStyle style) => lines.Add(new LineSegment { Color = Color, LineWidth = Width, LineStyle = style });
        public void Clear() => lines.Clear();
    }
    public class LinePatternClass : LinePattern { }

    public class ShapefileCategory
    {
        public string Name { get; set; } = "";
        public string Expression { get; set; } = "";
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        public tkCategoryValue ValueType { get; set; }
        public ShapeDrawingOptions DrawingOptions { get; set; } = new ShapeDrawingOptionsClass();
        public bool Enabled { get; set; } = true;
    }
    public class ShapefileCategoryClass : ShapefileCategory { }

    /// <summary>Keeps the categories; ApplyExpressions does not evaluate them.</summary>
    public class ShapefileCategories
    {
        private readonly List<ShapefileCategory> items = new List<ShapefileCategory>();
        public int Count => items.Count;
        public string Key { get; set; } = "";
        public int ClassificationField { get; set; } = -1;
        [System.Runtime.CompilerServices.IndexerName("Category")] public ShapefileCategory this[int Index] => get_Item(Index);
        public ShapefileCategory get_Item(int Index) => Index >= 0 && Index < items.Count ? items[Index] : null;
        public ShapefileCategory Add(string Name) { var c = new ShapefileCategoryClass { Name = Name }; items.Add(c); return c; }
        public bool Add2(ShapefileCategory Category) { items.Add(Category); return true; }
        public bool Remove(int Index) { if (Index < 0 || Index >= items.Count) return false; items.RemoveAt(Index); return true; }
        public void Clear() => items.Clear();
        /// <summary>
        /// The engine evaluates each category's expression here and gives every shape its matching
        /// category, whereas in this stub a shape keeps whatever set_ShapeCategory gave it, -1 by
        /// default.
        /// </summary>
        public void ApplyExpressions() { }
    }
    public class ShapefileCategoriesClass : ShapefileCategories { }

    public class ILabel
    {
        public string Text { get; set; } = "";
        public double x { get; set; }
        public double y { get; set; }
        public double Rotation { get; set; }
        public int Category { get; set; } = -1;
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public bool Visible { get; set; } = true;
        public bool Selected { get; set; }
        public string Key { get; set; } = "";
        /// <summary>Nothing is drawn, so a label has no place on the screen.</summary>
        public Extents ScreenExtents => null;
        /// <summary>
        /// The argument is ignored and the box is the label's point alone, where the engine gives
        /// the extents of the drawn label frame in map units.
        /// </summary>
        public Extents get_MapExtents(double inversePixelPerProjection)
        {
            var ext = new ExtentsClass();
            ext.SetBounds(x, y, 0, x, y, 0);
            return ext;
        }
    }
    public class Label : ILabel { }

    public class ILabelCategory
    {
        public string Name { get; set; } = "";
        public string Expression { get; set; } = "";
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        public bool Enabled { get; set; } = true;
        public int Priority { get; set; }
        public tkLabelAlignment Alignment { get; set; }
        public tkLabelAlignment InboxAlignment { get; set; }
        public int LineOrientation { get; set; }
        public bool FontBold { get; set; }
        public uint FontColor { get; set; }
        public bool FontItalic { get; set; }
        public string FontName { get; set; } = "Arial";
        public uint FontOutlineColor { get; set; }
        public bool FontOutlineVisible { get; set; }
        public int FontOutlineWidth { get; set; }
        public int FontSize { get; set; } = 8;
        public int FontSize2 { get; set; } = 8;
        public bool FontStrikeOut { get; set; }
        public bool FontUnderline { get; set; }
        public uint FrameBackColor { get; set; }
        public uint FrameBackColor2 { get; set; }
        public int FrameGradientMode { get; set; }
        public uint FrameOutlineColor { get; set; }
        public tkDashStyle FrameOutlineStyle { get; set; }
        public int FrameOutlineWidth { get; set; } = 1;
        public int FramePaddingX { get; set; }
        public int FramePaddingY { get; set; }
        public int FrameTransparency { get; set; } = 255;
        public tkLabelFrameType FrameType { get; set; }
        public bool FrameVisible { get; set; }
        public uint HaloColor { get; set; }
        public int HaloSize { get; set; }
        public bool HaloVisible { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
        public string OffsetXField { get; set; } = "";
        public string OffsetYField { get; set; } = "";
        public uint ShadowColor { get; set; }
        public int ShadowOffsetX { get; set; }
        public int ShadowOffsetY { get; set; }
        public bool ShadowVisible { get; set; }
    }
    public class LabelCategory : ILabelCategory { }

    /// <summary>Keeps the labels and their categories; none is ever drawn in the map.</summary>
    public class ILabels : ILabelCategory
    {
        private readonly List<List<Label>> labels = new List<List<Label>>();
        private readonly List<LabelCategory> categories = new List<LabelCategory>();

        public ILabels()
        {
            // Always false in this stub, whatever the index, while the engine reports whether each
            // label was actually drawn in the last redraw.
            LabelDrawnInMap = new ComIndexer<int, bool>(_ => false);
            Label = new ComIndexer<int, int, Label>(get_Label);
        }

        public ComIndexer<int, bool> LabelDrawnInMap { get; }
        public ComIndexer<int, int, Label> Label { get; }
        public bool DynamicVisibility { get; set; }
        public double MinVisibleScale { get; set; }
        public double MaxVisibleScale { get; set; } = 100000000;
        public int MinVisibleZoom { get; set; }
        public int MaxVisibleZoom { get; set; } = 100;
        public int FontTransparency { get; set; } = 255;
        public tkTextRenderingHint TextRenderingHint { get; set; }
        public string VisibilityExpression { get; set; } = "";
        public string Key { get; set; } = "";
        public bool Visible { get; set; } = true;
        public int Count => labels.Count;
        public int NumCategories => categories.Count;
        public Label get_Label(int Index, int Part = 0) =>
            Index >= 0 && Index < labels.Count && Part >= 0 && Part < labels[Index].Count ? labels[Index][Part] : null;
        public LabelCategory get_Category(int Index) => Index >= 0 && Index < categories.Count ? categories[Index] : null;
        public LabelCategory AddCategory(string Name) { var c = new LabelCategory { Name = Name }; categories.Add(c); return c; }
        public void ClearCategories() => categories.Clear();

        public void AddLabel(string Text, double x, double y, double Rotation = 0, int Category = -1, double offsetX = 0, double offsetY = 0) =>
            labels.Add(new List<Label> { new Label { Text = Text, x = x, y = y, Rotation = Rotation, Category = Category, OffsetX = offsetX, OffsetY = offsetY } });

        public bool RemoveLabel(int Index)
        {
            if (Index < 0 || Index >= labels.Count) return false;
            labels.RemoveAt(Index);
            return true;
        }

        public void Clear() => labels.Clear();

        /// <summary>The labels (first parts) not drawn in the map whose point lies in the box; none is ever drawn here.</summary>
        public bool SelectNotDrawn(Extents BoundingBox, ref object Result)
        {
            var hits = Enumerable.Range(0, labels.Count).Where(i => labels[i].Count > 0 && labels[i][0].x >= BoundingBox.xMin && labels[i][0].x <= BoundingBox.xMax
                && labels[i][0].y >= BoundingBox.yMin && labels[i][0].y <= BoundingBox.yMax).ToArray();
            Result = hits;
            return hits.Length > 0;
        }
    }
    public class Labels : ILabels { }

    public class IPlacedLabels
    {
        private readonly int[] indexes;
        internal IPlacedLabels(int[] indexes) => this.indexes = indexes;
        public int NumIndex => indexes.Length;
        public int[] GetIndexes() => indexes;
    }
    public class PlacedLabels : IPlacedLabels { internal PlacedLabels(int[] indexes) : base(indexes) { } }

    public class ColorBreak
    {
        public double Value { get; set; }
        public uint Color { get; set; }
    }

    public class ColorScheme
    {
        private readonly List<ColorBreak> breaks = new List<ColorBreak>();
        public int NumBreaks => breaks.Count;
        public void AddBreak(double Value, uint Color) => breaks.Add(new ColorBreak { Value = Value, Color = Color });
        public double get_BreakValue(int Index) => breaks[Index].Value;
        public uint get_BreakColor(int Index) => breaks[Index].Color;
        public void Clear() => breaks.Clear();
    }
    public class ColorSchemeClass : ColorScheme { }

    public class GridColorBreak
    {
        public string Caption { get; set; } = "";
        public ColoringType ColoringType { get; set; }
        public GradientModel GradientModel { get; set; }
        public uint HighColor { get; set; }
        public double HighValue { get; set; }
        public uint LowColor { get; set; }
        public double LowValue { get; set; }
        public string Key { get; set; } = "";
        public bool Visible { get; set; } = true;
    }
    public class GridColorBreakClass : GridColorBreak { }

    public class IGridColorScheme
    {
        private readonly List<GridColorBreak> breaks = new List<GridColorBreak>();
        public double AmbientIntensity { get; set; } = 0.7;
        public uint NoDataColor { get; set; }
        public string Key { get; set; } = "";
        public int NumBreaks => breaks.Count;
        public GridColorBreak get_Break(int Index) => Index >= 0 && Index < breaks.Count ? breaks[Index] : null;
        public void InsertBreak(GridColorBreak BrkInfo) => breaks.Add(BrkInfo);
        public void DeleteBreak(int Index) { if (Index >= 0 && Index < breaks.Count) breaks.RemoveAt(Index); }
        public void Clear() => breaks.Clear();
        public void ApplyColoringType(ColoringType coloringType) => breaks.ForEach(b => b.ColoringType = coloringType);
        public void ApplyGradientModel(GradientModel gradientModel) => breaks.ForEach(b => b.GradientModel = gradientModel);
        /// <summary>
        /// Colours the breaks from the scheme: graduated takes break i of n from position i/n (to
        /// (i+1)/n within the category), random from random positions.
        /// </summary>
        public void ApplyColors(tkColorSchemeType type, ColorScheme colors, bool gradientWithinCategory)
        {
            var random = new System.Random();
            for (var i = 0; i < breaks.Count; i++)
            {
                double low = (double)i / breaks.Count, high = (double)(i + 1) / breaks.Count;
                if (type == tkColorSchemeType.ctSchemeRandom) { low = random.NextDouble(); high = random.NextDouble(); }
                breaks[i].LowColor = ColorAt(colors, low);
                breaks[i].HighColor = gradientWithinCategory ? ColorAt(colors, high) : breaks[i].LowColor;
            }
        }
        private static uint ColorAt(ColorScheme colors, double position)
        {
            var n = colors.NumBreaks;
            if (n == 0) return 0;
            var j = 1;
            while (j < n - 1 && colors.get_BreakValue(j) < position) j++;
            if (n == 1 || position <= colors.get_BreakValue(0)) return colors.get_BreakColor(0);
            if (position >= colors.get_BreakValue(n - 1)) return colors.get_BreakColor(n - 1);
            double v0 = colors.get_BreakValue(j - 1), v1 = colors.get_BreakValue(j);
            var t = v1 > v0 ? (position - v0) / (v1 - v0) : 0;
            uint c0 = colors.get_BreakColor(j - 1), c1 = colors.get_BreakColor(j), result = 0;
            for (var shift = 0; shift < 24; shift += 8)
            {
                double a = (c0 >> shift) & 0xFF, b = (c1 >> shift) & 0xFF;
                result |= (uint)System.Math.Round(a + (b - a) * t) << shift;
            }
            return result;
        }
    }
    public class GridColorScheme : IGridColorScheme { }
    public class GridColorSchemeClass : GridColorScheme { }

    public class SelectionList
    {
        private readonly List<(int layer, int shape)> items = new List<(int, int)>();
        public SelectionList()
        {
            LayerHandle = new ComIndexer<int, int>(get_LayerHandle);
            ShapeIndex = new ComIndexer<int, int>(get_ShapeIndex);
        }
        public ComIndexer<int, int> LayerHandle { get; }
        public ComIndexer<int, int> ShapeIndex { get; }
        public int Count => items.Count;
        public void AddShape(int LayerHandle, int ShapeIndex) => items.Add((LayerHandle, ShapeIndex));
        public int get_LayerHandle(int Index) => items[Index].layer;
        public int get_ShapeIndex(int Index) => items[Index].shape;
        public void Clear() => items.Clear();
    }
}
