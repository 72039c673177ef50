/*
 * Holds what every SVG shape exporter shares: the target root, the layout view model and the
 * pixel-to-millimetre factor. The constructor throws for a null root or view model, or for a
 * factor of zero or less.
 */
using System;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using SvgNet.Elements;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase
{
    public abstract class SvgExportBase
    {
        public readonly SvgSvgElement Root;
        public readonly LayoutViewModel LayVm;
        /// <summary>
        /// Subclasses pass this factor to SvgStyleBuilder when they build element styles.
        /// </summary>
        public readonly double PixelToMillimeterFactor;

        protected SvgExportBase(SvgSvgElement root, LayoutViewModel layVm, double pixelToMillimeterFactor)
        {
            Root = root ?? throw new ArgumentNullException(nameof(root));
            LayVm = layVm ?? throw new ArgumentNullException(nameof(layVm));
            if (pixelToMillimeterFactor <= 0)
                throw new ArgumentOutOfRangeException(nameof(pixelToMillimeterFactor));
            PixelToMillimeterFactor = pixelToMillimeterFactor;
        }
    }
}
