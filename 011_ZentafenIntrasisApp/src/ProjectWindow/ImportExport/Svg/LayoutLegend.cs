/*
 * Draws every legend on a layout into the SVG root: a background rectangle, a title, and for each
 * layer a column of wrapped text lines with that layer's symbol beside them. AddLegend works from
 * top to bottom. It keeps a running y in layout units that advances by the measured height of each
 * text line, and it converts the text and symbol positions to output units as it goes. AddSymbol
 * and AddText append to the group for each layer. The id counters live on the instance, so ids
 * keep counting across all legends drawn by one LayoutLegend.
 */
using System;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using SvgNet.Elements;
using SvgNet.Types;
using System.Collections.Generic;
using System.Drawing;
using SvgRectElement = SvgNet.Elements.SvgRectElement;
using System.Windows;
using System.Windows.Media;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
    public class LayoutLegend : SvgExportBase
    {
        #region fields

        /// <summary>
        /// These sizes and gaps are in output units and are added to coordinates already converted
        /// by ToFloat; a _symbolSize of 2 gives a half size of 1.
        /// </summary>
        private const float _symbolSize = 2;
        private const float _symbolToLeftSpacing = 1;
        private const float _symbolToTextSpacing = 4;
        private const float _textSpacing = 4.5f;

        private BindablePoint _loc;
        /// <summary>
        /// Each counter starts at 1 and only grows, so ids such as txt1 and txt2 stay distinct
        /// within one instance, even across several legends.
        /// </summary>
        private int _nextPolygonId;
        private int _nextPolylineId;
        private int _nextTextId;
        private int _nextPointId;
        private int _nextLegendLayerId;

        #endregion // fields

        #region props

        /// <summary>
        /// This is set once in the constructor, and ExportHandler reads it to decide whether to add
        /// a style element.
        /// </summary>
        public bool HaveFont { get; private set; }

        private float _symbolHalfSize
        {
            get { return _symbolSize / 2; }
        }

        #endregion // props

        public LayoutLegend(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor)
            : base(root, vm, pixelToMillimeterFactor)
        {
            _nextPolygonId = 1;
            _nextPolylineId = 1;
            _nextTextId = 1;
            _nextPointId = 1;
            _nextLegendLayerId = 1;

            HaveFont = true;
        }

        public void AddToRoot()
        {
            foreach (var layoutElementModel in LayVm.LayoutElements)
            {
                var legendElement = layoutElementModel as LayoutLegendViewModel;
                if (legendElement != null)
                    AddLegend(legendElement);
            }
        }

        public void AddLegend(LayoutLegendViewModel vm)
        {
            _loc = vm.Location;

            SvgGroupElement legendGroup = new SvgGroupElement("Legend");

            var style = new SvgStyleBuilder(PixelToMillimeterFactor)
            {
                Fill = vm.LegendBackgroundColor,
                Opacity = vm.LegendBackgroundOpacity
            };

            // The rectangle starts half a thumb above and to the left of the location, and its
            // height gains half a thumb so it still covers the content moved by that offset.
            SvgRectElement backgroundRectElement = new SvgRectElement(
                0d.ToFloat(LayVm.PaperPixelFactor, _loc.X - vm.HalfThumbSize, true),
                0d.ToFloat(LayVm.PaperPixelFactor, _loc.Y - vm.HalfThumbSize, true), 
                vm.LegendBackgroundWidth.ToFloat(LayVm.PaperPixelFactor, false), 
                (vm.LegendBackgroundHeight + vm.HalfThumbSize).ToFloat(LayVm.PaperPixelFactor, false))
            {
                Id = "legBackground",
                Style = style.Build()
            };

            legendGroup.AddChild(backgroundRectElement);

            // Measuring the title gives the height used to place its baseline and to start the
            // layer rows; the cast throws InvalidCastException if the title brush is not a
            // SolidColorBrush.
            var ts = TextUtils.GetSize(
                vm.Title, 
                vm.FontFamilyTitle, 
                TextUtils.ToFontStyle(vm.FontStyleTitle), 
                TextUtils.ToFontWeight(vm.FontWeightTitle),
                default(FontStretch), 
                vm.FontSizeTitle, 
                (SolidColorBrush)vm.ForegroundTitle, 
                0);

            var t = new SvgTextElement(
                vm.Title, 
                0d.ToFloat(LayVm.PaperPixelFactor, _loc.X, true),
                0d.ToFloat(LayVm.PaperPixelFactor, _loc.Y + ts.Height * 0.5 + vm.HalfThumbSize, true))
            {
                Id = "legTitle",
                Style = new SvgStyleBuilder(PixelToMillimeterFactor)
                {
                    Fill = vm.ForegroundTitle,
                    FontFamily = vm.FontFamilyTitle,
                    FontSize = vm.FontSizeTitle,
                    StrokeWidth = 0.5,
                    FontWeight = vm.FontWeightTitle.ToSvgFontWeight(),
                    TextDecoration = vm.TextDecorationsTitle.ToSvgTextDecoration()
                }.Build()
            };
            legendGroup.AddChild(t);


            // Item rows begin 17 units to the right of the location and below the title height,
            // the title's bottom margin and a full thumb size.
            double x = _loc.X + _symbolSize + 15;
            double y = _loc.Y + ts.Height + vm.MarginTitle.Bottom + vm.ThumbSize;

            var fontStyle = TextUtils.ToFontStyle(vm.FontStyleItem);
            var fontWeight = TextUtils.ToFontWeight(vm.FontWeightItem);
            var fontStretch = default(FontStretch);
            var fontBrush = (SolidColorBrush)vm.ForegroundItem;

            foreach (var lay in vm.Layers)
            {
                SvgGroupElement symbolLayerGroup = new SvgGroupElement("leg_layer" + _nextLegendLayerId++);

                // lx is pulled back 1 unit and ly pushed 4.5 units down from the converted running
                // position; tx and ty keep the first line's position for the symbol.
                var lx = x.ToFloat(LayVm.PaperPixelFactor, true) - 1;
                var ly = y.ToFloat(LayVm.PaperPixelFactor, true) + _textSpacing;

                var tx = lx;
                var ty = ly;

                var layoutVm = vm.GetWrappingInfo(lay);
                foreach (string s in layoutVm.Lines)
                {
                    AddText(symbolLayerGroup, s, lx, ly,
                        vm);

                    // Each line's measured height moves y down, and ly is rebuilt from it so the
                    // next line sits one row lower.
                    var size = TextUtils.GetSize(s, vm.FontFamilyItem, fontStyle, fontWeight, fontStretch,
                        vm.FontSizeItem, fontBrush, 0);
                    y += size.Height;
                    ly = y.ToFloat(LayVm.PaperPixelFactor, true) + _textSpacing;
                }

                y += _textSpacing;
                var ly2 = ly - _textSpacing;

                // h spans from the first line to the last. For example, a ty of 10 and a final ly
                // of 22 give an ly2 of 17.5 and an h of 7.5, so a wrapped layer's symbol sits at
                // 13.75, midway down its lines.
                double h = ly2 - ty;

                if (layoutVm.Lines.Count <= 1)
                    AddSymbol(symbolLayerGroup, lay.Symbol, tx, ty);
                else
                    AddSymbol(symbolLayerGroup, lay.Symbol, tx, ty + (float)h / 2.0f);

                legendGroup.AddChild(symbolLayerGroup);
            }

            Root.AddChild(legendGroup);
        }

        private void AddSymbol(SvgGroupElement layerGroup, SymbolInfoEx symbolInfo,
            float lx, float ly)
        {
            // The cast throws InvalidCastException for a symbol that is not an ISingleSymbol, and
            // a symbol that matches none of the three branches below adds nothing.
            var s = (ISingleSymbol)symbolInfo.Symbol;

            // Character markers are moved 1 unit left and 0.7 units down before the shared point
            // is taken.
            if (s is ICharacterMarkerSymbol)
            {
                lx -= _symbolHalfSize;
                ly += 0.7f;
            }

            var p = new PointF(lx, ly - _symbolHalfSize); // symbols remain center top point

            if (s is IMarkerSymbol)
            {
                LayoutMapControl.AddPointSymbol(layerGroup, p, s, "ps" + _nextPointId++);
            }
            else if (s is IFillSymbol)
            {
                List<PointF> points = new List<PointF>();

                float vertOff = 1;

                // These points form a 4 by 2 rectangle centred on p, and the first corner is
                // repeated to close the outline.
                points.Add(p.OffsetPoint(-2, vertOff));
                points.Add(p.OffsetPoint(2, vertOff));

                points.Add(p.OffsetPoint(2, -vertOff));
                points.Add(p.OffsetPoint(-2, -vertOff));

                points.Add(p.OffsetPoint(-2, vertOff));

                SvgPolygonElement se = new SvgPolygonElement(points.ToArray())
                {
                    Style = LayoutMapControl.ToSvgStyle(s, 1),
                    Id = "poly" + _nextPolygonId++,
                };

                layerGroup.AddChild(se);
            }
            else if (s is ISimpleLineSymbol)
            {
                // The stroke is horizontal and 2 units long, centred on lx at the same height as
                // p.
                var ty = ly - _symbolHalfSize;
                SvgPolylineElement se = new SvgPolylineElement(new[]
                {
                    new PointF(lx - _symbolHalfSize, ty),
                    new PointF(lx + _symbolHalfSize, ty)
                }) { Style = LayoutMapControl.ToSvgStyle(s, 1), Id = "pl" + _nextPolylineId++, };

                layerGroup.AddChild(se);
            }
        }

        private void AddText(SvgGroupElement layerGroup, string text, float lx, float ly, LayoutLegendViewModel vm)
        {
            // The text starts 4 units to the right of lx, which leaves room for the symbol on its
            // left.
            SvgTextElement t = new SvgTextElement(text, lx + _symbolToTextSpacing, ly)

            {
                Style = new SvgStyleBuilder(PixelToMillimeterFactor)
                {
                    Fill = vm.ForegroundItem,
                    FontFamily = vm.FontFamilyItem,
                    FontSize = vm.FontSizeItem,
                    FontWeight = vm.FontWeightItem.ToSvgFontWeight(),
                    TextDecoration = vm.TextDecorationsItem.ToSvgTextDecoration()
                }.Build(),
                Id = "txt" + _nextTextId++
            };

            layerGroup.AddChild(t);
        }
    }
}
