/*
 * Writes a layout as a raster image in two stages. It first exports the layout to an SVG file next
 * to the target path, then reopens that SVG. It renders it to a bitmap sized from the SVG
 * exporter's document width and height, converted to pixels at the requested dpi, and saves the
 * bitmap in the chosen format.
 */
using System.Drawing.Imaging;
using Svg;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.Utils.Extensions;
using System.Linq;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Image
{
    public class ExportHandler
    {
        private const string FileExtensionSvg = "svg";

        public static void ToFile(LayoutViewModel layout, ImageFormat imageFormat, string filePath, int dpi, bool embedAllFonts)
        {
            var pathArray = filePath.Split('.');
            var originalFileExtension = pathArray.ElementAt(pathArray.Length - 1).ToLower();
            // Replaces only the text after the last dot. For "plan.PNG" the extension is "png" and
            // the SVG path becomes "plan.svg".
            var svgFilePath = filePath.Substring(0, filePath.Length - originalFileExtension.Length) + FileExtensionSvg;
            Svg.ExportHandler.ToFile(layout, svgFilePath, dpi, embedAllFonts);
            var svgDocument = SvgDocument.Open(svgFilePath);
            var bitmap = svgDocument.Draw(Svg.ExportHandler.SvgDocumentWidth.ToPixels(dpi), Svg.ExportHandler.SvgDocumentHeight.ToPixels(dpi));
            bitmap.Save(filePath, imageFormat);   
        }
    }
}
