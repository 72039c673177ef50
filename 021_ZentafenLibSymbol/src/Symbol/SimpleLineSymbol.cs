/*
 * Provides a polyline symbol with a width, colour, line style and offset. The parameterless
 * constructor makes a 1-pixel black line, and the others set the same three values from a
 * SymbolColor or a WPF colour. GetSymbolInfo renders a preview 16 pixels wide whose height grows
 * with Width, drawing a horizontal line through the middle with DrawingGuidedLine; Dashed splits
 * it into two segments and Dotted shortens it. All three clone methods build the same copy, and
 * Equals compares style, width, offset and colour.
 */
using System;
using System.Collections.Generic;
using Zentafen.Db.Common;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using Pen = System.Windows.Media.Pen;
using Point = System.Windows.Point;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.LibSymbol.Symbol
{
    [DataContract(Name = "SimpleLineSymbol", Namespace = "http://www.heritage-agency.example/Zentafen")]
    public class SimpleLineSymbol : Symbol, ISimpleLineSymbol
    {
        /// <summary>
        /// LineStyle NotSet falls to the default case in the preview and draws as a solid line.
        /// </summary>
        public SimpleLineSymbol()
        {
            Width     = 1;
            Color     = new SymbolColor(System.Drawing.Color.Black);
            LineStyle = LineSymbolStyle.NotSet;
        }

        public SimpleLineSymbol(double width, SymbolColor color, LineSymbolStyle lineSymbolStyle = LineSymbolStyle.NotSet)
        {
            Width     = width;
            Color     = color;
            LineStyle = lineSymbolStyle;
        }

        /// <summary>
        /// Wraps the WPF colour in a new SymbolColor.
        /// </summary>
        public SimpleLineSymbol(double width, System.Windows.Media.Color color, LineSymbolStyle lineSymbolStyle = LineSymbolStyle.NotSet)
        {
            Width     = width;
            Color     = new SymbolColor(color);
            LineStyle = lineSymbolStyle;
        }

        [XmlIgnore]
        public override LibSymbolType SymbolType => LibSymbolType.SimpleLineSymbol;

        /// <summary>
        /// Always reports Polyline, and the setter ignores any value.
        /// </summary>
        [XmlIgnore]
        public override GeoObjectType GeoObjectType
        {
            get => GeoObjectType.Polyline;
            set { }
        }

        [DataMember(Name = "LineStyle")]
        public LineSymbolStyle LineStyle { get; set; }

        public override List<SymbolInfo> MakeSymbolInfos()
        {
            return new List<SymbolInfo>() { GetSymbolInfo() };
        }

        public override ISymbol Clone()
        {
            // Offset is copied as well, since Equals compares it. A null Color throws here.
            return new SimpleLineSymbol(Width, Color.Clone(), LineStyle) { Offset = Offset };
        }

        public override bool Equals(ISymbol symbol)
        {
            if (!(symbol is SimpleLineSymbol symbol1)) return false;
            if (LineStyle != symbol1.LineStyle) return false;
            // Width and Offset are matched within 0.001.
            if (Math.Abs(Width - symbol1.Width) > 0.001) return false;
            if (Math.Abs(Offset - symbol1.Offset) > 0.001) return false;
            if (!SymbolColorExtensions.AreEquals(Color, symbol1.Color)) return false;
            return true;
        }

        ILineSymbol ILineSymbol.Clone()
        {
            return new SimpleLineSymbol(Width, Color.Clone(), LineStyle) { Offset = Offset };
        }

        [DataMember(Name = "Width")]
        public double Width { get; set; }
        public float Offset { get; set; }

        [DataMember(Name="Color")]
        public SymbolColor Color { get; set; }


        [XmlIgnore]
        public string ValueField => null;

        /// <summary>
        /// Returns this same instance whatever the value.
        /// </summary>
        public SimpleLineSymbol GetPolylineStyle(string value)
        {
            return this;
        }

        string ISimpleLineSymbol.ValueField => ValueField;

        /// <summary>
        /// Forwards to the public Color, so writing through the interface changes this symbol's
        /// colour.
        /// </summary>
        SymbolColor ISimpleLineSymbol.Color
        {
            get => Color;
            set => Color = value;
        }

        ISimpleLineSymbol ISimpleLineSymbol.Clone()
        {
            return new SimpleLineSymbol(Width, Color.Clone(), LineStyle) { Offset = Offset };
        }

        public SymbolInfo GetSymbolInfo()
        {
            var width = 16;
            // Height is 2 plus twice the width, truncated; width 1 gives 4 pixels and width 2.5
            // gives 7.
            var height = (int)(2 + Width * 2);
            var dpiScale = 96;

            var bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height, dpiScale, dpiScale, System.Windows.Media.PixelFormats.Pbgra32);
            var brush = new System.Windows.Media.SolidColorBrush(Color.Color);
            var dv = new System.Windows.Media.DrawingVisual();
            // The context is not in a using block, so the dc.Close call below must run before
            // Render, or the drawing is not committed.
            var dc = dv.RenderOpen();
            // Centres the line vertically; a 4-pixel-high bitmap puts it at y=2.
            var h2 = bitmap.Height / 2d;
            var pen = new System.Windows.Media.Pen(brush, Width);
            switch (LineStyle)
            {
                case LineSymbolStyle.Solid:
                    DrawingGuidedLine(dc, pen, new System.Windows.Point(2, h2), new System.Windows.Point(bitmap.Width - 2, h2));
                    break;
                case LineSymbolStyle.Dashed:
                    {
                        // Splits the line into two segments: with a 16-pixel width, the first dash
                        // runs from x=2 to 6, then a 4-pixel gap, then the second from 10 to 14.
                        var dw = bitmap.Width / 4d;
                        DrawingGuidedLine(dc, pen, new System.Windows.Point(2, h2), new System.Windows.Point(2 + dw, h2));
                        DrawingGuidedLine(dc, pen, new System.Windows.Point(2 + dw + 4, h2), new System.Windows.Point(bitmap.Width - 2, h2));
                    }
                    break;
                case LineSymbolStyle.Dotted:
                    // Draws a single line from x=2 to 11, shorter than the solid line's 2 to 14.
                    DrawingGuidedLine(dc, pen, new System.Windows.Point(2, h2), new System.Windows.Point(bitmap.Width - 5, h2));
                    break;
                default:
                    DrawingGuidedLine(dc, pen, new System.Windows.Point(2, h2), new System.Windows.Point(bitmap.Width - 2, h2));
                    break;
            }
            dc.Close();
            bitmap.Render(dv);
            return new SymbolInfo(bitmap, "", this);
        }

        /// <summary>
        /// Places guidelines at both end points plus half the pen thickness to snap the line to
        /// pixels; a pen of 2 at y=3 gets a guideline at y=4. The set is popped right after
        /// drawing, so it affects only this line.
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
}
