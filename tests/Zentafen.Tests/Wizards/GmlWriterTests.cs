/*
 * Writes a small point shapefile to GML and reads the file back with LINQ to XML. A stub free-text
 * source supplies the note column and the object ids, and only selected shapes are written. A
 * field listed as boolean is written as true, a null cell becomes a nil element, and the bounding
 * box is written in Y,X order.
 */
using System.Xml.Linq;
using MapWinGIS;
using Xunit;
using Zentafen.Map.Gml;
using Zentafen.Map.Interfaces;

namespace Zentafen.Tests.Wizards
{
    // The export wizard's GML target: MapWinGIS shapefile -> GmlWriter -> file.
    public class GmlWriterTests
    {
        // Column 1 ("note") is a free-text column; its text is "text of <object id>".
        private sealed class FreeText : IFreeTextSource
        {
            /// <summary>
            /// Object ids run 100 + shape index, so shape 0's note is "text of 100".
            /// </summary>
            public string GetFreeText(int objectId, int fieldIndex) => "text of " + objectId;
            public void MapToLayerFields(IShapefile shapefile) { }
            public void MapToTableFields(ITable table) { }
            public bool IsFreeTextField(int fieldIndex) => fieldIndex == 1;
            /// <summary>
            /// This overload reports no id field (-1).
            /// </summary>
            public bool IsFreeTextField(int fieldIndex, out int idFieldIdx) { idFieldIdx = -1; return fieldIndex == 1; }
            public int GetObjectId(IShapefile shapefile, int shpIdx) => 100 + shpIdx;
            public int GetObjectId(ITable table, int shpIdx) => 100 + shpIdx;
            public List<int> GetObjectIds(ITable table, int fldIdx, int shpIdx) => new();
            public List<int> FieldIndexes { set { } }
            public void Dump() { }
        }

        [Fact]
        public void SelectedShapesAreWrittenWithGeometryAttributesFreeTextBooleansNilsAndAYxBoundingBox()
        {
            // A unique temp file, removed in finally whatever the outcome.
            var path = Path.Combine(Path.GetTempPath(), $"zentafen-{Guid.NewGuid():N}.gml");
            try
            {
                var sf = new Shapefile();
                sf.CreateNew("", ShpfileType.SHP_POINT);
                sf.EditAddField("name", FieldType.STRING_FIELD, 0, 20);
                sf.EditAddField("note", FieldType.STRING_FIELD, 0, 20);
                sf.EditAddField("found", FieldType.INTEGER_FIELD, 0, 5);
                // The second shape's name is null, to check the nil output.
                foreach (var (name, wkt) in new[] { ("A", "POINT (10 20)"), (null, "POINT (30 40)"), ("C", "POINT (50 60)") })
                {
                    var shape = new Shape();
                    shape.ImportFromWKT(wkt);
                    int i = sf.EditAddShape(shape);
                    sf.EditCellValue(0, i, name);
                    // Every shape's found is 1, which comes out as true since found is in the
                    // boolean field list.
                    sf.EditCellValue(2, i, 1);
                }
                // Shapes 0 and 1 are selected, so C at (50 60) stays out of the file and out of
                // the bounding box.
                sf.ShapeSelected[0] = true;
                sf.ShapeSelected[1] = true;

                Assert.True(new GmlWriter(tkWmsBoundingBoxOrder.bbo_YX).Write(sf, true, new FreeText(), path, "Finds", 3006, new List<string> { "found" }));

                XNamespace ogr = "http://ogr.maptools.org/", gml = "http://www.opengis.net/gml";
                var doc = XDocument.Load(path);
                var features = doc.Descendants(ogr + "Finds").ToList();
                Assert.Equal(2, features.Count);
                Assert.Equal("A", features[0].Element(ogr + "name").Value);
                Assert.Equal("text of 100", features[0].Element(ogr + "note").Value);
                Assert.Equal("true", features[0].Element(ogr + "found").Value);
                // The null name is written as an element with xsi:nil set to true.
                Assert.Equal("true", (string)features[1].Element(ogr + "name").Attribute(XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance") + "nil"));
                // The point's coordinate children come X then Y: 30 40.
                Assert.Equal("30 40", string.Join(" ", features[1].Descendants(gml + "coord").Single().Elements().Select(e => e.Value)));
                // The selected points span (10,20) to (30,40); in Y,X order that is 20,10 40,30.
                Assert.Equal("20,10 40,30", doc.Root.Element(gml + "boundedBy").Descendants(gml + "coordinates").Single().Value);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
