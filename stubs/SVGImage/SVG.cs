// Stand-in for DotNetProjects.SVGImage's SVGImage.SVG: SVGRender.LoadDrawing turns the path
// elements of an SVG document into a WPF drawing (black fill, no styles or transforms); SVG is
// named only so the library's version can be shown.
using System.IO;
using System.Windows.Media;
using System.Xml.Linq;

namespace SVGImage.SVG
{
    public class SVG { }

    public class SVGRender
    {
        public DrawingGroup LoadDrawing(Stream stream)
        {
            var group = new DrawingGroup();
            foreach (var path in XDocument.Load(stream).Descendants().Where(e => e.Name.LocalName == "path"))
            {
                var d = (string)path.Attribute("d");
                if (!string.IsNullOrWhiteSpace(d))
                    group.Children.Add(new GeometryDrawing(Brushes.Black, null, Geometry.Parse(d)));
            }
            return group;
        }
    }
}
