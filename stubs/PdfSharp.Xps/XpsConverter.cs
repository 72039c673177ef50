// Stand-in for PdfSharp.Xps (XPS to PDF): opens an XPS package from a stream and writes the pages
// of one of its fixed documents into a PDF file, each page rendered at 300 dpi and placed at its
// own size.
using System.IO;
using System.IO.Packaging;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace PdfSharp.Xps.XpsModel
{
    public class XpsDocument
    {
        private readonly Package _package;
        private readonly Uri _uri;

        private XpsDocument(Package package)
        {
            _package = package;
            _uri = new Uri("pack://xps" + Guid.NewGuid().ToString("N") + ".xps");
            PackageStore.AddPackage(_uri, package);
            Document = new System.Windows.Xps.Packaging.XpsDocument(package, CompressionOption.NotCompressed, _uri.AbsoluteUri);
        }

        internal System.Windows.Xps.Packaging.XpsDocument Document { get; }

        public static XpsDocument Open(Stream stream)
        {
            stream.Seek(0, SeekOrigin.Begin);
            return new XpsDocument(Package.Open(stream, FileMode.Open, FileAccess.Read));
        }

        public void Close()
        {
            Document.Close();
            PackageStore.RemovePackage(_uri);
            _package.Close();
        }
    }
}

namespace PdfSharp.Xps
{
    public static class XpsConverter
    {
        private const double Dpi = 300;

        public static void Convert(XpsModel.XpsDocument xpsDocument, string pdfFilename, int docIndex)
        {
            var fixedDocument = xpsDocument.Document.GetFixedDocumentSequence().References[docIndex].GetDocument(false);
            var paginator = ((IDocumentPaginatorSource)fixedDocument).DocumentPaginator;
            using var pdf = new PdfDocument();
            for (int i = 0; i < paginator.PageCount; i++)
            {
                var page = paginator.GetPage(i);
                var size = page.Size;
                // This stub turns each page into a bitmap and places it in the PDF as one image,
                // so text in the result cannot be selected, whereas PdfSharp.Xps translates the
                // XPS page content into PDF drawing commands.
                var bitmap = new RenderTargetBitmap((int)Math.Ceiling(size.Width * Dpi / 96), (int)Math.Ceiling(size.Height * Dpi / 96), Dpi, Dpi, PixelFormats.Pbgra32);
                var white = new DrawingVisual();
                using (var dc = white.RenderOpen())
                    dc.DrawRectangle(Brushes.White, null, new System.Windows.Rect(size));
                bitmap.Render(white);
                bitmap.Render(page.Visual);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using var png = new MemoryStream();
                encoder.Save(png);
                png.Seek(0, SeekOrigin.Begin);

                // XPS sizes are in 1/96 inch, PDF sizes in points (1/72 inch).
                var pdfPage = pdf.AddPage();
                pdfPage.Width = XUnit.FromPoint(size.Width * 72 / 96);
                pdfPage.Height = XUnit.FromPoint(size.Height * 72 / 96);
                using var gfx = XGraphics.FromPdfPage(pdfPage);
                using var image = XImage.FromStream(png);
                gfx.DrawImage(image, 0, 0, pdfPage.Width.Point, pdfPage.Height.Point);
            }
            pdf.Save(pdfFilename);
        }
    }
}
