/*
 * Exports the freehand line elements of a layout by checking its arguments and handing the work to
 * the shared PolygonBase, typed on the freehand line view model.
 */
using System;
using SvgNet.Elements;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
    public class FreehandLineElement
    {
        private readonly SvgSvgElement _root;
        private readonly LayoutViewModel _vm;
        private readonly double _pixelToMillimeterFactor;

        public FreehandLineElement(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor)
        {
            if (root == null) throw new ArgumentNullException("root");
            if (vm == null) throw new ArgumentNullException("vm");
            // A zero or negative factor fails here, before any SVG is built.
            if (pixelToMillimeterFactor <= 0) throw new ArgumentOutOfRangeException("pixelToMillimeterFactor");

            _root = root;
            _vm = vm;
            _pixelToMillimeterFactor = pixelToMillimeterFactor;
        }

        public void AddToRoot()
        {
            // Each call builds a fresh PolygonBase, and the two strings and the flag are passed
            // through unchanged.
            new PolygonBase<FreehandLineElementViewModel>(_root, _vm, _pixelToMillimeterFactor)
                .AddToRoot("FreehandLineElement", "freeLineElement", false);
        }
    }
}
