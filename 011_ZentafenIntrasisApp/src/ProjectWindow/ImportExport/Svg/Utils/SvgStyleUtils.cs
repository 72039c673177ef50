/*
 * Builds SVG styles and CSS strings for map symbols. Three GetSvgPolygonStyle overloads differ
 * only in where the fill comes from: a SymbolColor, a pattern reference or a System.Drawing.Color.
 * They share the rule that a stroke is set only when a stroke colour exists and the width is
 * positive. Line styles are built through a System.Drawing Pen, from which SvgNet takes the stroke
 * and dash attributes. The marker and multi-layer helpers scale the symbol width with
 * LayoutMapControl.ScaleSize before handing off to GetSvgLineStyle.
 */
using System;
using System.Drawing;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using Zentafen.LibSymbol;
using Zentafen.LibSymbol.Symbol;
using SvgNet.Elements;
using SvgNet.Types;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils
{
    public static class SvgStyleUtils
    {
        public static SvgStyle GetSvgPolygonStyle(SymbolColor? fillColor, SymbolColor? strokeColor, double strokeWidth, float opacity = 1.0f)
        {
            var svgStyle = new SvgStyle();
            // A null fill colour gives "none", leaving only the outline visible.
            svgStyle.Set("fill", fillColor == null ? "none" : new SvgColor(fillColor.DrawColor));
            // With no stroke colour, or a width of zero or less, no stroke attributes are written
            // at all.
            if (strokeColor != null && strokeWidth > 0)
            {
                svgStyle.Set("stroke", new SvgColor(strokeColor.DrawColor));
                svgStyle.Set("stroke-width", strokeWidth);
            }
            svgStyle.Set("opacity", opacity);
            return svgStyle;
        }

        public static SvgStyle GetSvgPolygonStyle(string patternId, SymbolColor? strokeColor, double strokeWidth, float opacity = 1.0f)
        {
            var svgStyle = new SvgStyle();
            // The id must match a pattern defined in the document; for example, "hatch1" gives
            // url(#hatch1).
            svgStyle.Set("fill", $"url(#{patternId})");
            if (strokeColor != null && strokeWidth > 0)
            {
                svgStyle.Set("stroke", new SvgColor(strokeColor.DrawColor));
                svgStyle.Set("stroke-width", strokeWidth);
            }
            svgStyle.Set("opacity", opacity);
            return svgStyle;
        }

        public static SvgStyle GetSvgPolygonStyle(Color? fillColor, Color? strokeColor, double strokeWidth, float opacity = 1.0f)
        {
            var svgStyle = new SvgStyle();
            svgStyle.Set("fill", fillColor == null ? "none" : new SvgColor(fillColor.Value));
            if (strokeColor != null && strokeWidth > 0)
            {
                svgStyle.Set("stroke", new SvgColor(strokeColor.Value));
                svgStyle.Set("stroke-width", strokeWidth);
            }
            svgStyle.Set("opacity", opacity);
            return svgStyle;
        }

        public static SvgStyle GetSvgLineStyle(Color color, double strokeWidth, Zentafen.Db.Common.LineSymbolStyle lineSymbolStyle, float opacity = 1.0f)
        {
            // The pen width is half the stroke width; for example, 2.0 gives 1.0.
            var pen = new Pen(color, (float)(strokeWidth * 0.5));

            switch (lineSymbolStyle)
            {
                // Any style value not listed falls through to Solid, because the default label
                // shares that case.
                default:
                case Zentafen.Db.Common.LineSymbolStyle.Solid:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    break;
                case Zentafen.Db.Common.LineSymbolStyle.Dashed:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    break;
                case Zentafen.Db.Common.LineSymbolStyle.Dotted:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    break;
                case Zentafen.Db.Common.LineSymbolStyle.DashDot:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                    break;
                case Zentafen.Db.Common.LineSymbolStyle.DashDotDot:
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                    break;
            }

            // SvgNet builds the style's stroke attributes from the pen's colour, width and dash
            // style.
            var svgStyle = new SvgStyle(pen);
            svgStyle.Set("opacity", opacity);

            return svgStyle;
        }

        public static string GetStyle(SymbolColor fillColor, SymbolColor strokeColor, double strokeWidth, SvgLength fontSize, string fontFamily)
        {
            // A null colour becomes "none"; otherwise the SymbolColor's ToString text is used as
            // the CSS colour.
            var fill = fillColor != null ? fillColor.ToString() : "none";
            var stroke = strokeColor != null ? strokeColor.ToString() : "none";
            // For example, a stroke colour with width 1.5 gives ";stroke-width:1.5px", while a
            // missing stroke colour gives ";stroke-width:0px". The weight, style, stretch and
            // variant are always written as normal.
            var strokeWidthSvg = (strokeColor != null && strokeWidth > 0) ? $";stroke-width:{strokeWidth}px" : ";stroke-width:0px";
            return $"fill:{fill};stroke:{stroke}{strokeWidthSvg};font-family:{fontFamily};font-weight:normal;font-style:normal;font-stretch:normal;font-variant:normal;font-size:{fontSize}";
        }

        public static SvgStyle GetSvgMarkerLineSymbol(MarkerLineSymbol markerLineSymbol)
        {
            // A null symbol throws ArgumentNullException.
            ArgumentNullException.ThrowIfNull(markerLineSymbol);

            var simpleLineSymbol = markerLineSymbol.SimpleLineSymbol;
            // A missing line symbol, a missing colour or a width of zero or less returns a style
            // with fill none only: no stroke and no opacity.
            if (simpleLineSymbol?.Color == null || simpleLineSymbol.Width <= 0)
            {
                var svgStyle = new SvgStyle();
                svgStyle.Set("fill", "none");
                return svgStyle;
            }

            // The width is scaled by ScaleSize with 0.8, and GetSvgLineStyle then halves it again
            // for the pen.
            var width = LayoutMapControl.ScaleSize(simpleLineSymbol.Width, 0.8);
            return GetSvgLineStyle(simpleLineSymbol.Color.DrawColor, width, simpleLineSymbol.LineStyle);
        }

        public static SvgStyle GetSvgMultiLayerLineSymbol(MultiLayerLineSymbol multiLayerLineSymbol, int? layerIndex = null)
        {
            ILineSymbol lineSymbol = null;
            if (layerIndex != null)
            {
                // ElementAtOrDefault returns null for an index out of range, negative ones
                // included, and the next line then falls back to the first layer.
                lineSymbol = multiLayerLineSymbol.Layers.ElementAtOrDefault(( int )layerIndex);
            }
            // An empty Layers collection makes First throw InvalidOperationException.
            lineSymbol ??= multiLayerLineSymbol.Layers.First();

            var width = LayoutMapControl.ScaleSize(lineSymbol.Width, 2.0);
            // The layer's colour is used, but the line is always drawn solid, whatever line style
            // the layer has.
            return GetSvgLineStyle(lineSymbol.Color.DrawColor, width, Zentafen.Db.Common.LineSymbolStyle.Solid);
        }
    }
}
