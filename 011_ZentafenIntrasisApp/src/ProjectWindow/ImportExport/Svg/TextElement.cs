/*
 * Writes each text element on the layout as an SVG group holding one text element. AddToRoot skips
 * scale items, gives every TextElementViewModel its own group named from a static counter, and
 * calls AddText. AddText puts the control location on the group as a translation. The inner text
 * gets a matrix that centres the text, rotates it and moves it to the control's centre. Each
 * "\n"-separated line becomes a tspan.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Drawing;
using System.Drawing.Drawing2D;
using SvgNet.Elements;
using SvgNet.Types;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
    public class TextElement : SvgExportBase
    {
        /// <summary>
        /// Static, so numbering is shared by all instances. It starts at 0, so names begin at
        /// TextElement0 until Reset sets the counter to 1.
        /// </summary>
        private static int _nextId = 0;

        public TextElement(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor) 
            : base(root, vm, pixelToMillimeterFactor)
        {
        }

        public static void Reset()
        {
            _nextId = 1;
        }

        public void AddToRoot()
        {
            foreach (var element in LayVm.LayoutElements)
            {
                // Scale items are excluded before the TextElementViewModel cast is tried.
                if (element is LayoutScaleViewModel)
                {
                       continue;
                }
                var textElement = element as TextElementViewModel;
                if (textElement != null)
                {
                    var svgGroup = new SvgGroupElement($"TextElement{_nextId++}");
                    Root.AddChild(svgGroup);
                    AddText(svgGroup, textElement);
                }
            }
        }

        public void AddText(SvgGroupElement svgGroup, TextElementViewModel vm)
        {
            var controlWidth = vm.ControlWidth.ToFloat(LayVm.PaperPixelFactor);
            var controlHeight = vm.ControlHeight.ToFloat(LayVm.PaperPixelFactor);
            var textWidth = vm.TextWidth.ToFloat(LayVm.PaperPixelFactor);
            var textHeight = vm.TextHeight.ToFloat(LayVm.PaperPixelFactor);

            // The steps are appended in order. First the text's centre moves to the origin,
            // shifted down by the line spacing plus half the font size. Then it is rotated by
            // Angle around the origin, then moved to the control's centre. With text 40×10, a
            // 60×20 control and angle 0, the text's corner lands at (10, 5) plus that shift.
            var matrix = new Matrix();
            matrix.Translate(- textWidth * 0.5f, 
                             - textHeight * 0.5f + vm.FontFamily.LineSpacing.ToFloat() +  vm.FontSize.ToFloat(LayVm.PaperPixelFactor) * 0.5f);
            matrix.RotateAt(vm.Angle.ToFloat(),new PointF(0,0), MatrixOrder.Append);
            matrix.Translate(controlWidth * 0.5f, controlHeight * 0.5f, MatrixOrder.Append);

            // Kept on the group rather than the text, so the location translation applies outside
            // the centring and rotation.
            var transformMatrix = new Matrix();
            transformMatrix.Translate(vm.Location.X.ToFloat(LayVm.PaperPixelFactor), vm.Location.Y.ToFloat(LayVm.PaperPixelFactor));

            var textElement = new SvgTextElement
                              {
                                  Style = new SvgStyleBuilder(PixelToMillimeterFactor)
                                          {
                                              FontFamily = vm.FontFamily,
                                              FontWeight = vm.FontWeight,
                                              FontSize = vm.FontSize,
                                              TextDecoration = vm.TextDecorations.ToSvgTextDecoration(),
                                              Fill = vm.Foreground,
                                          }.Build()
                              };
            // Splits on "\n" only; any "\r" stays in the line text.
            var splitelemts = vm.Text.Split("\n");
            for (int i = 0; i < splitelemts.Length; i++)
            {
                // X = 0 returns each line to the text's left edge.
                var tspan = new SvgTspanElement(splitelemts[i]) { X = new SvgLength(0)};
                if (i > 0)
                {
                    // Later lines move down by font size × line spacing × pixel-to-millimetre
                    // factor. For example, 12 × 1.15 × 0.5 gives "6.9", written with a dot in
                    // every culture.
                    tspan.Attributes["dy"] = (vm.FontSize*vm.FontFamily.LineSpacing*PixelToMillimeterFactor).ToString(CultureInfo.InvariantCulture);
                }
                textElement.AddChild(tspan);
            }

            textElement.Transform.Add(matrix);
            svgGroup.Transform.Add(transformMatrix);
            svgGroup.AddChild(textElement);
        }
    }
}
