/*
 * Builds a one-page PDF by rasterizing the layout. First the SVG exporter writes the layout as an
 * SVG file beside the target path. That SVG is rendered to a bitmap at the requested DPI and saved
 * as a PNG, also beside the target. The PNG is then drawn onto the page. The SVG and PNG share the
 * target's base name, carry their own extensions, and are left on disk. The page size comes from
 * the print ticket's media size, with A4 as the fallback.
 */
using System;
using System.IO;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using PdfSharp.Drawing;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Pdf
{
    public static class ExportHandler
    {
        private const string FileExtensionPng = "png";
        private const string FileExtensionSvg = "svg";

        public static void ToFile(LayoutViewModel layout, System.Drawing.Imaging.ImageFormat imageFormat, string filePath, int dpi, bool embedAllFonts)
        {
            var pdfDocument = new PdfSharp.Pdf.PdfDocument();
            var pdfPage = pdfDocument.AddPage();
            // An orientation value of 1 gives portrait; any other value gives landscape.
            pdfPage.Orientation = layout.Orientation == 1 ? PdfSharp.PageOrientation.Portrait : PdfSharp.PageOrientation.Landscape;
            pdfPage.Size = GetPageSize(layout?.CurrentPrintTicket?.PageMediaSize);
            var gfx = XGraphics.FromPdfPage(pdfPage);

            // For example, "out/map.pdf" becomes "out/map.svg". The SVG exporter writes this file,
            // and it is reopened right after.
            var svgFile = Path.ChangeExtension(filePath, FileExtensionSvg);
            Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.ExportHandler.ToFile(layout, svgFile, dpi, embedAllFonts);

            var svgDocument = global::Svg.SvgDocument.Open(svgFile);
            // Dividing by 25.4 and multiplying by dpi turns the SVG size into pixels, and the cast
            // truncates. For example, 297 at 300 dpi gives 297 / 25.4 × 300 ≈ 3507.9, which
            // becomes 3507.
            var widthInPixels = (int)((Svg.ExportHandler.SvgDocumentWidth / 25.4) * dpi);
            var heightInPixels = (int)((Svg.ExportHandler.SvgDocumentHeight / 25.4) * dpi);
            using var bitmap = svgDocument.Draw(widthInPixels, heightInPixels);
            var bitmapFile = Path.ChangeExtension(filePath, FileExtensionPng);
            // Storing the DPI in the bitmap lets XImage compute PointWidth and PointHeight as
            // pixels × 72 / dpi. For example, 3507 px at 300 dpi gives about 841.7 pt, so the
            // image keeps its physical size on the page.
            bitmap.SetResolution(dpi, dpi);
            bitmap.Save(bitmapFile, System.Drawing.Imaging.ImageFormat.Png);

            using var image = XImage.FromFile(bitmapFile);
            // The image is drawn at a 1-point offset from the page's top-left corner, at its
            // native point size.
            gfx.DrawImage(image, 1, 1, image.PointWidth, image.PointHeight);
            // The page's drawing context is released before the document is saved.
            gfx.Dispose();

            pdfDocument.Save(filePath);
        }

        /// <summary>
        /// Maps a print media size to a PdfSharp page size. A null media size, or any name not
        /// listed, yields A4. JIS B4 and B5 share the ISO B4 and B5 results, and the ISO B5
        /// envelope maps to B5.
        /// </summary>
        private static PdfSharp.PageSize GetPageSize(System.Printing.PageMediaSize pageMediaSize)
        {
            try
            {
                return pageMediaSize?.PageMediaSizeName switch
                {
                    System.Printing.PageMediaSizeName.ISOA2 => PdfSharp.PageSize.A2,
                    System.Printing.PageMediaSizeName.ISOA3 => PdfSharp.PageSize.A3,
                    System.Printing.PageMediaSizeName.ISOA4 => PdfSharp.PageSize.A4,
                    System.Printing.PageMediaSizeName.ISOA5 => PdfSharp.PageSize.A5,
                    System.Printing.PageMediaSizeName.ISOB2 => PdfSharp.PageSize.B2,
                    System.Printing.PageMediaSizeName.ISOB3 => PdfSharp.PageSize.B3,
                    System.Printing.PageMediaSizeName.ISOB4 or System.Printing.PageMediaSizeName.JISB4 => PdfSharp.PageSize.B4,
                    System.Printing.PageMediaSizeName.ISOB5Envelope or System.Printing.PageMediaSizeName.JISB5 => PdfSharp.PageSize.B5,
                    System.Printing.PageMediaSizeName.NorthAmericaLetter => PdfSharp.PageSize.Letter,
                    System.Printing.PageMediaSizeName.NorthAmericaLegal => PdfSharp.PageSize.Legal,
                    System.Printing.PageMediaSizeName.NorthAmericaTabloid => PdfSharp.PageSize.Tabloid,
                    _ => PdfSharp.PageSize.A4
                };
            }
            catch (Exception e)
            {
                // Any exception while reading the media size is logged, and the export goes on
                // with A4 instead of failing.
                Zentafen.SystemUtils.Kernel32.DebugLog(e.ToString());
                return PdfSharp.PageSize.A4;
            }
        }
    }
}
