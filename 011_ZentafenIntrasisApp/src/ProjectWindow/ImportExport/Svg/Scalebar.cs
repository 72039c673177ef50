/*
 * Writes every scalebar on the layout into one SVG group named "ScaleBar" under the root. For each
 * ScalebarViewModel, the children of its current scalebar drawing group are walked in order:
 * filled geometry drawings become rectangles, unfilled ones become vertical tick lines, and nested
 * drawing groups become text labels. The brush of the first filled drawing is reused as the stroke
 * colour for every part. The height of the first rectangle seen positions the tick lines, so lines
 * depend on a filled drawing having come before them. Positions are the view model location plus
 * each drawing's bounds, divided by the layout's paper pixel factor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SvgNet.Elements;
using SvgNet.Types;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
    public class Scalebar : SvgExportBase
    {
        /// <summary>
        /// These counters produce the ids "st1", "rc1" and "ln1" onwards, and AddToRoot restarts
        /// them at 1.
        /// </summary>
        private int _nextTextId;
        private int _nextRectId;
        private int _nextLineId;
        private Brush _strokeBrush;
        /// <summary>
        /// 0 means unset. It is filled once by the first rectangle and then kept for later
        /// scalebars and later AddToRoot calls on this instance.
        /// </summary>
        private double _horizontalRectangleHeight;

        public Scalebar(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor) 
            : base(root, vm, pixelToMillimeterFactor)
        {
        }

        public void AddToRoot()
        {
            _nextTextId = 1;
            _nextRectId = 1;
            _nextLineId = 1;
            // The group is added even when the layout has no scalebar, which leaves it empty.
            var svgGroup = new SvgGroupElement("ScaleBar");
            Root.AddChild(svgGroup);
            foreach (var element in LayVm.LayoutElements)
            {
                var scalebarViewModel = element as ScalebarViewModel;
                if (scalebarViewModel  != null)
                {
                    AddScaleBar(svgGroup, scalebarViewModel);
                }
            }
        }

        private void AddScaleBar(SvgGroupElement svgGroup, ScalebarViewModel vm)
        {
            // Every child before the first filled one must be a GeometryDrawing, or the cast
            // throws. At least one filled drawing must exist, or reading Brush below throws on
            // null.
            Drawing firstDrawing = null;
            foreach (Drawing drawing in vm.CurrentScalebarGroup.Children)
            {
                if (((GeometryDrawing) drawing).Brush != null)
                {
                    firstDrawing = drawing;
                    break;
                }
            }

            var firstGeometyDrawing = firstDrawing as GeometryDrawing;
            _strokeBrush = firstGeometyDrawing.Brush;

            foreach (Drawing drawing in vm.CurrentScalebarGroup.Children)
            {
                var lastSplitType = drawing.GetType().FullName;          
                // Matches on the simple type name only; any child that is not a GeometryDrawing is
                // cast to DrawingGroup.
                if (lastSplitType != null && lastSplitType.Split('.').Last() == "GeometryDrawing")
                {
                    var gd = (GeometryDrawing)drawing;
                    if (gd.Brush != null)
                    {
                        AddHorizontalRectangles(svgGroup, vm, gd);
                    }
                    else
                    {
                        AddVerticalLines(svgGroup, vm, gd);
                    }
                }
                else
                {
                    var dg = (DrawingGroup)drawing;
                    AddText(svgGroup,vm, dg);
                }
            }
        }

        private void AddHorizontalRectangles(SvgGroupElement svgGroup, ScalebarViewModel vm, GeometryDrawing gd)
        {
            if (_horizontalRectangleHeight == 0)
            {
                _horizontalRectangleHeight = gd.Bounds.Size.Height;
            }

            // x adds the drawing's bounds X to the scalebar location, but y uses only the
            // location's Y. With location (100, 40), bounds X 20, width 60 and factor 2, the
            // rectangle gets x 60, y 20 and width 30.
            var rect = new SvgRectElement( 
                0d.ToFloat(LayVm.PaperPixelFactor, vm.Location.X + gd.Bounds.Location.X),
                vm.Location.Y.ToFloat(LayVm.PaperPixelFactor),
                 gd.Bounds.Size.Width.ToFloat(LayVm.PaperPixelFactor),
                 gd.Bounds.Size.Height.ToFloat(LayVm.PaperPixelFactor))
            {
                Id = $"rc{_nextRectId++}",
                Style = new SvgStyleBuilder(PixelToMillimeterFactor)
                       {
                           Fill = gd.Brush,
                           Stroke = _strokeBrush
            
                       }.Build()
            };
            svgGroup.AddChild(rect);
        }

        private void AddVerticalLines(SvgGroupElement svgGroup, ScalebarViewModel vm, GeometryDrawing gd)
        { 
            // Only drawings whose bounds start at Y 0 become tick lines; the rest are dropped.
            if (gd.Bounds.Y != 0)
            {
                return;
            }
            // The tick's x is the horizontal centre of its bounds. remainerY is the bottom of the
            // rectangle row, in layout pixels.
            var positionX = vm.Location.X + gd.Bounds.Location.X + gd.Bounds.Width * 0.5;
            var remainerY = vm.Location.Y + _horizontalRectangleHeight;
            
            // The line runs upward from that bottom by the drawing's height. With location Y 40,
            // rectangle height 10 and tick height 6, it goes from 50 to 44 before the division by
            // the factor.
            var line = new SvgLineElement(
                0d.ToFloat(LayVm.PaperPixelFactor, positionX),
                0d.ToFloat(LayVm.PaperPixelFactor, remainerY),
                0d.ToFloat(LayVm.PaperPixelFactor, positionX),
                0d.ToFloat(LayVm.PaperPixelFactor, remainerY - gd.Bounds.Height))
                           {
                               Id = $"ln{_nextLineId++}",
                               Style = new SvgStyleBuilder(PixelToMillimeterFactor)
                               {
                                   Fill = _strokeBrush,
                                   Stroke = _strokeBrush
                               }.Build()
                           };
            svgGroup.AddChild(line);
        }

        private void AddText(SvgGroupElement svgGroup, ScalebarViewModel vm, DrawingGroup dg)
        {
            // The label's text drawn into a drawing group comes as glyph runs nested in groups.
            var str = string.Concat(GlyphRuns(dg).SelectMany(run => run.GlyphRun.Characters));

            // The label is placed at its bounds' top-left, shifted down by one layout pixel.
            var textElement = new SvgTextElement(
                str,
                new SvgLength(0d.ToFloat(LayVm.PaperPixelFactor, vm.Location.X + dg.Bounds.Location.X)),
                new SvgLength(0d.ToFloat(LayVm.PaperPixelFactor, vm.Location.Y + dg.Bounds.Location.Y + 1)))
            {
                Id = $"st{_nextTextId++}",
                Style = new SvgStyleBuilder(PixelToMillimeterFactor)
                        {
                            FontFamily = vm.FontFamily,
                            FontSize = vm.FontSize,
                            Fill = Brushes.Black
                        }.Build()
            };
            svgGroup.AddChild(textElement);
        }

        /// <summary>
        /// Flattens nested groups depth-first in child order; drawings that are neither groups nor
        /// glyph runs yield nothing.
        /// </summary>
        private static IEnumerable<GlyphRunDrawing> GlyphRuns(DrawingGroup group) =>
            group.Children.SelectMany(d => d is DrawingGroup g ? GlyphRuns(g) : d is GlyphRunDrawing run ? [run] : []);
    }
}
