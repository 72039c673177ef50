// Stand-in for NetTopologySuite.IO.ShapeFile (no registry serves it): ShapefileDataWriter as the
// code calls it, writing the features through NetTopologySuite.IO.Esri.Shapefile.
using System.Collections.Generic;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;

namespace NetTopologySuite.IO
{
    public class ShapefileDataWriter
    {
        private readonly string filename;

        public ShapefileDataWriter(string filename, GeometryFactory geometryFactory) => this.filename = filename;

        public DbaseFileHeader Header { get; set; }

        public void Write(IEnumerable<IFeature> features) => Esri.Shapefile.WriteAllFeatures(features, filename);
    }
}
