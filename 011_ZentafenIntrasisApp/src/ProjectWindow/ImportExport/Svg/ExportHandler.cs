/*
 * Turns a LayoutViewModel into one SVG document and writes it to a file. ToFile builds a root
 * element sized to the paper in millimetres and adds a title and metadata. It then hands the same
 * root, view model and pixel-to-millimetre factor to one exporter class per kind of layout
 * content, and each exporter appends its own groups. SVG paints in document order, so the sequence
 * of the AddToRoot calls sets the stacking: the paper background comes first and markers last. The
 * final root size is kept in two static properties, which each later export overwrites.
 */
using System;
using System.IO;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using SvgNet.Elements;
using SvgNet.Types;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
	public static class ExportHandler
	{
        /// <summary>
        /// These are static, so every caller shares them; they hold the root height and width from
        /// the most recent ToFile call and are set just before the file is written.
        /// </summary>
        public static double SvgDocumentHeight { get; private set; }
        public static double SvgDocumentWidth { get; private set; }

        public static void ToFile(LayoutViewModel layout, string filePath, int dpi, bool embedAllFonts)
        {
            // This is the inverse of the layout's paper pixel factor; for example, a factor of 4
            // gives 0.25, and every exporter below receives this same value.
            double pixelToMillimeterFactor = 1 / layout.PaperPixelFactor;
            
            SvgSvgElement root = new SvgSvgElement(
                layout.PaperWidth.ToSvgLength(SvgLengthType.SVG_LENGTHTYPE_MM),
                layout.PaperHeight.ToSvgLength(SvgLengthType.SVG_LENGTHTYPE_MM))
            {
                Id = "Layout",
            };

            // The viewBox uses the paper width and height as its extent, the same numbers given to
            // the millimetre width and height above.
            root.ViewBox = new SvgNumList(new float[] { 0, 0, (float)layout.PaperWidth, (float)layout.PaperHeight });
            

            root.Attributes.Add("version", "1.1");

            // The extra namespaces are held statically on SvgElement, so they are cleared first to
            // keep entries from an earlier export from carrying over.
            SvgElement.ResetExtraNamespaces();
            SvgElement.AddNamespace("inkscape", "http://www.inkscape.org/namespaces/inkscape");
            SvgElement.AddNamespace("rdf", "http://www.w3.org/1999/02/22-rdf-syntax-ns#");

            SvgGenericElement titleElement = new SvgGenericElement("title");
            titleElement.Id = "t1";
            
            SvgDescElement descriptionElement = new SvgDescElement(layout.Name);
            descriptionElement.Id = "title";

            titleElement.AddChild(descriptionElement);
            root.AddChild(titleElement);

            SvgMetadataElement matadataElement = new SvgMetadataElement();
            matadataElement.Title = layout.Name;
            matadataElement.Description = "Intrasis Legend";
            matadataElement.Date = DateTime.Now;
            matadataElement.Publisher = "Intrasis";
            matadataElement.Identifier = "Intrasis";
            root.AddChild(matadataElement);

            // Both are built before any content is added, so their HaveFont flags can decide
            // whether a style element is placed ahead of the drawn groups.
            LayoutMapControl mapControl =
                new LayoutMapControl(root, layout, pixelToMillimeterFactor);
            LayoutLegend legend =
                new LayoutLegend(root, layout, pixelToMillimeterFactor);

            if (embedAllFonts)
            {
                if (mapControl.HaveFont || legend.HaveFont)
                {
                    SvgStyleElement fontStyle = new SvgStyleElement();
                    root.AddChild(fontStyle);
                }
            }

            new Layout(root, layout, pixelToMillimeterFactor).AddToRoot();

            mapControl.AddToRoot(dpi, embedAllFonts);
            new NorthArrow(root, layout).AddToRoot();
            legend.AddToRoot();
            new Scalebar(root, layout, pixelToMillimeterFactor).AddToRoot();
            new LayoutGISViewScale(root, layout, pixelToMillimeterFactor).AddToRoot();
            new RectangleElement(root, layout, pixelToMillimeterFactor).AddToRoot();
            new CircleElement(root, layout, pixelToMillimeterFactor).AddToRoot();
            new EllipseElement(root, layout, pixelToMillimeterFactor).AddToRoot();
            new PolygonElement(root, layout, pixelToMillimeterFactor).AddToRoot();
            new PolylineElement(root, layout, pixelToMillimeterFactor).AddToRoot();
            new TextElement(root, layout, pixelToMillimeterFactor).AddToRoot();
            new FreehandLineElement(root, layout, pixelToMillimeterFactor).AddToRoot();
            new MarkerElement(root, layout, pixelToMillimeterFactor).AddToRoot();

            SvgDocumentHeight = root.Height.Value;
            SvgDocumentWidth = root.Width.Value;
            // Passing false to StreamWriter overwrites any existing file at filePath instead of
            // appending to it.
            using (var st = new StreamWriter(filePath, false))
                st.Write(root.WriteSVGString(false));
            
        }

    }
}
