/*
 * Provides a polygon fill symbol built from a fill colour with a hatch style, plus an optional
 * border colour and width. The constructors take these values directly, take WPF colours where
 * null means none, or derive the border from a line symbol. GetSymbolInfo renders a 16x12 preview:
 * the fill style selects a solid or tiled hatch brush, the border colour selects a pen, and both
 * draw one inset rectangle on an AliasedVisual so hatch lines stay crisp. Clone, the explicit
 * interface members and AsLineSymbol expose the same values in other forms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Zentafen.Db.Common;
using Brushes = System.Windows.Media.Brushes;
using Colors = System.Windows.Media.Colors;

namespace Zentafen.LibSymbol.Symbol
{
    [DataContract(Name = "SimpleFillSymbol", Namespace = "http://www.heritage-agency.example/Zentafen")]
    public class SimpleFillSymbol : Symbol, ISimpleFillSymbol
    {
        /// <summary>
        /// Defaults to a solid black fill with zero border width and no border colour.
        /// </summary>
        public SimpleFillSymbol()
        {
            BorderWidth = 0;
            Color       = new SymbolColor(Colors.Black);
            FillStyle   = FillSymbolStyle.Solid;
        }

        /// <summary>
        /// For a multi-layer line, the thinnest layer supplies the width and colour and becomes
        /// BorderLineSymbol; layers of width 3 and 1 give a border of width 1. Color is left unset
        /// and the style is Hollow, so the preview shows only the outline.
        /// </summary>
        public SimpleFillSymbol(ILineSymbol lineSymbol)
        {
            BorderLineSymbol = lineSymbol;
            if (lineSymbol is IMultiLayerLineSymbol multiLineS)
            {
                var simpleLine = multiLineS.Layers.OrderBy(lyr => lyr.Width).First();
                BorderWidth    = (float)simpleLine.Width;
                BorderColor    = simpleLine.Color;
                BorderLineSymbol = simpleLine;
            }
            else
            {
                BorderWidth    = (float)lineSymbol.Width;
                BorderColor    = lineSymbol.Color;
                BorderLineSymbol = lineSymbol;
            }
            FillStyle = FillSymbolStyle.Hollow;
        }

        public SimpleFillSymbol(float borderWidth, SymbolColor borderColor, SymbolColor fillColor, FillSymbolStyle fillSymbolStyle = FillSymbolStyle.Solid)
        {
            BorderWidth = borderWidth;
            BorderColor = borderColor;
            Color       = fillColor;
            FillStyle   = fillSymbolStyle;
        }

        /// <summary>
        /// A null WPF colour leaves the matching SymbolColor null, which the preview treats as no
        /// fill or no border.
        /// </summary>
        public SimpleFillSymbol(float borderWidth, System.Windows.Media.Color? borderColor, System.Windows.Media.Color? fillColor, FillSymbolStyle fillSymbolStyle = FillSymbolStyle.Solid)
        {
            BorderWidth = borderWidth;
            BorderColor = borderColor.HasValue ? new SymbolColor(borderColor.Value) : null;
            Color       = fillColor.HasValue ? new SymbolColor(fillColor.Value) : null;
            FillStyle   = fillSymbolStyle;
        }

        public override LibSymbolType SymbolType => LibSymbolType.SimpleFillSymbol;

        /// <summary>
        /// Always reports Polygon, and assignments are ignored.
        /// </summary>
        public override GeoObjectType GeoObjectType
        {
            get => GeoObjectType.Polygon;
            set { }
        }

        [DataMember]
        public FillSymbolStyle FillStyle { get; set; }

        public ILineSymbol BorderLineSymbol
        {
            get;
            set;
        }

        public override List<SymbolInfo> MakeSymbolInfos()
        {
            return new List<SymbolInfo>() { GetSymbolInfo() };
        }

        public override ISymbol Clone()
        {
            // BorderLineSymbol is not passed on, so the copy keeps only the plain width, colours
            // and style.
            return new SimpleFillSymbol(BorderWidth, BorderColor?.Clone(), Color?.Clone(), FillStyle);
        }

        /// <summary>
        /// BorderLineSymbol takes no part in the comparison, and border widths may differ by up to
        /// 0.0001.
        /// </summary>
        public override bool Equals(ISymbol symbol)
        {
            if (!(symbol is SimpleFillSymbol symbol1)) return false;
            if (FillStyle != symbol1.FillStyle) return false;
            if (Math.Abs(BorderWidth - symbol1.BorderWidth) > 0.0001) return false;
            if(!SymbolColorExtensions.AreEquals(Color,symbol1.Color)) return false;
            if (!SymbolColorExtensions.AreEquals(BorderColor, symbol1.BorderColor)) return false;
            return true;
        }

        [DataMember]
        public float BorderWidth { get; set; }


        [DataMember]
        public SymbolColor BorderColor { get; set; }

        [DataMember]
        public SymbolColor Color { get; set; }

        public string ValueField => null;

        /// <summary>
        /// Returns this same instance whatever the value.
        /// </summary>
        public SimpleFillSymbol GetPolygonStyle(string value)
        {
            return this;
        }

        /// <summary>
        /// These read-only interface members forward to the public properties of the same names.
        /// </summary>
        SymbolColor ISimpleFillSymbol.Color => Color;

        float ISimpleFillSymbol.BorderWidth => BorderWidth;

        SymbolColor ISimpleFillSymbol.BorderColor => BorderColor;

        ISimpleFillSymbol ISimpleFillSymbol.Clone()
        {
            return new SimpleFillSymbol(BorderWidth, BorderColor?.Clone(), Color?.Clone(), FillStyle);
        }


        public SymbolInfo GetSymbolInfo()
        {
            var width = 16;
            var height = 12;
            var dpiScale = 96;

            var bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height, dpiScale, dpiScale, System.Windows.Media.PixelFormats.Pbgra32);
            var dv = new AliasedVisual();
            using (var dc = dv.RenderOpen())
            {
                System.Windows.Media.Brush brush = null;
                System.Windows.Media.Pen pen     = null;
                // A null Color or the Hollow style leaves brush null, so only the border outline
                // is drawn.
                if (Color != null && FillStyle != FillSymbolStyle.Hollow)
                {
                    var brush1   = new System.Windows.Media.SolidColorBrush(Color.Color);
                    var size     = 5;

                    switch (FillStyle)
                    {
                        case FillSymbolStyle.Solid:
                            brush = brush1;
                            break;
                        // A line along the top edge of each tile gives horizontal stripes 5 pixels
                        // apart; Vertical uses the left edge instead.
                        case FillSymbolStyle.Horizontal:
                            {
                                var lineG = new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 0), new System.Windows.Point(size, 0));
                                var drawB = new System.Windows.Media.DrawingBrush(new System.Windows.Media.GeometryDrawing(null, new System.Windows.Media.Pen(brush1, 1.0), lineG));
                                drawB.TileMode = System.Windows.Media.TileMode.Tile;
                                drawB.Stretch = System.Windows.Media.Stretch.None;
                                drawB.Viewport = new System.Windows.Rect(0, 0, size, size);
                                drawB.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
                                brush = drawB;
                            }
                            break;
                        case FillSymbolStyle.Vertical:
                            {
                                var lineG = new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 0), new System.Windows.Point(0, size));
                                var drawB = new System.Windows.Media.DrawingBrush(new System.Windows.Media.GeometryDrawing(null, new System.Windows.Media.Pen(brush1, 1.0), lineG));
                                drawB.TileMode = System.Windows.Media.TileMode.Tile;
                                drawB.Stretch = System.Windows.Media.Stretch.None;
                                drawB.Viewport = new System.Windows.Rect(0, 0, size, size);
                                drawB.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
                                brush = drawB;
                            }
                            break;
                        // The tile's top-left to bottom-right diagonal; ForwardDiagonal mirrors it
                        // from top-right to bottom-left.
                        case FillSymbolStyle.BackwardDiagonal:
                            {
                                var lineG = new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 0), new System.Windows.Point(size, size));
                                var drawB = new System.Windows.Media.DrawingBrush(new System.Windows.Media.GeometryDrawing(null, new System.Windows.Media.Pen(brush1, 1.0), lineG));
                                drawB.TileMode = System.Windows.Media.TileMode.Tile;
                                drawB.Stretch = System.Windows.Media.Stretch.None;
                                drawB.Viewport = new System.Windows.Rect(0, 0, size, size);
                                drawB.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
                                brush = drawB;
                            }
                            break;
                        case FillSymbolStyle.ForwardDiagonal:
                            {
                                var lineG = new System.Windows.Media.LineGeometry(new System.Windows.Point(size, 0), new System.Windows.Point(0, size));
                                var drawB = new System.Windows.Media.DrawingBrush(new System.Windows.Media.GeometryDrawing(null, new System.Windows.Media.Pen(brush1, 1.0), lineG));
                                drawB.TileMode = System.Windows.Media.TileMode.Tile;
                                drawB.Stretch = System.Windows.Media.Stretch.None;
                                drawB.Viewport = new System.Windows.Rect(0, 0, size, size);
                                drawB.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
                                brush = drawB;
                            }
                            break;
                        // Combines the tile's left and top edges into a grid; DiagonalCross below
                        // combines both diagonals instead.
                        case FillSymbolStyle.Cross:
                            {
                                var lineG = new System.Windows.Media.GeometryGroup();
                                lineG.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 0), new System.Windows.Point(0, size)));
                                lineG.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 0), new System.Windows.Point(size, 0)));
                                var drawB = new System.Windows.Media.DrawingBrush(new System.Windows.Media.GeometryDrawing(null, new System.Windows.Media.Pen(brush1, 1.0), lineG));
                                drawB.TileMode = System.Windows.Media.TileMode.Tile;
                                drawB.Stretch = System.Windows.Media.Stretch.None;
                                drawB.Viewport = new System.Windows.Rect(0, 0, size, size);
                                drawB.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
                                brush = drawB;
                            }
                            break;
                        case FillSymbolStyle.DiagonalCross:
                            {
                                var lineG = new System.Windows.Media.GeometryGroup();
                                lineG.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(0, 0), new System.Windows.Point(size, size)));
                                lineG.Children.Add(new System.Windows.Media.LineGeometry(new System.Windows.Point(0, size), new System.Windows.Point(size, 0)));
                                var drawB = new System.Windows.Media.DrawingBrush(new System.Windows.Media.GeometryDrawing(null, new System.Windows.Media.Pen(brush1, 1.0), lineG));
                                drawB.TileMode = System.Windows.Media.TileMode.Tile;
                                drawB.Stretch = System.Windows.Media.Stretch.None;
                                drawB.Viewport = new System.Windows.Rect(0, 0, size, size);
                                drawB.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
                                brush = drawB;
                            }
                            break;
                    }
                }
                // Without a border colour the pen stays null and no outline is drawn, whatever
                // BorderWidth is.
                if (BorderColor != null)
                {
                    pen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush(BorderColor.Color), BorderWidth);
                }
                // Insets the rectangle by 2 pixels on each side, so the 16x12 bitmap gets a 12x8
                // rectangle at (2,2).
                dc.DrawRectangle(brush, pen, new System.Windows.Rect(2, 2, bitmap.Width - 4, bitmap.Height - 4));

                // Closing commits the drawing content before Render is called below.
                dc.Close();
            }
            bitmap.Render(dv);
            return new SymbolInfo(bitmap, "", this);
        }

        /// <summary>
        /// Falls back to the fill colour when there is no border colour; BorderLineSymbol itself is
        /// not consulted.
        /// </summary>
        public ILineSymbol AsLineSymbol()
        {
            return new SimpleLineSymbol(BorderWidth, BorderColor ?? Color);
        }


        /// <summary>
        /// Places guidelines at both end points plus half the pen thickness to snap the line to
        /// device pixels; a 1-pixel pen at y=5 gets a guideline at 5.5. The set is popped right
        /// after, so it affects only this line.
        /// </summary>
        internal static void DrawingGuidedLine(System.Windows.Media.DrawingContext dc, System.Windows.Media.Pen pen, System.Windows.Point pt1, System.Windows.Point pt2)
        {
            var offset = pen.Thickness / 2;
            var guidelines = new System.Windows.Media.GuidelineSet();
            guidelines.GuidelinesX.Add(pt1.X + offset);
            guidelines.GuidelinesX.Add(pt2.X + offset);
            guidelines.GuidelinesY.Add(pt1.Y + offset);
            guidelines.GuidelinesY.Add(pt2.Y + offset);
            dc.PushGuidelineSet(guidelines);
            dc.DrawLine(pen, pt1, pt2);
            dc.Pop();
        }
    }
    /// <summary>
    /// A DrawingVisual with aliased edge mode, so hatch lines and borders render as hard pixel
    /// edges without anti-aliasing.
    /// </summary>
    public class AliasedVisual : System.Windows.Media.DrawingVisual
    {
        public AliasedVisual()
        {
            VisualEdgeMode = System.Windows.Media.EdgeMode.Aliased;
        }
    }

}
