using Xunit;
using Zentafen.Db.Common;
using Zentafen.DbModel.Entities;

namespace Zentafen.Tests.DataCore
{
    public class SynonymTests
    {
        [Fact]
        public void DataTypeSynonyms_AreStoredUnderTheKindName_AndReadBackEqual()
        {
            // The converter's SQL looks for "DataType" = 'Date' and 'Counter'; callers set the kinds
            // under other names (DateTime, Int, Binary, Bool, FreeText).
            var def = new AttributeDef { ZentafenDataType = ZentafenDataType.DateTime };
            Assert.Equal("Date", def.DataType);
            foreach (var (synonym, stored) in new[] { (ZentafenDataType.Int, "Integer"), (ZentafenDataType.Binary, "BLOB"),
                         (ZentafenDataType.Bool, "Boolean"), (ZentafenDataType.FreeText, "Text") })
            {
                def.DataType = stored;
                Assert.Equal(synonym, def.ZentafenDataType);
                def.ZentafenDataType = synonym;
                Assert.Equal(stored, def.DataType);
            }
        }

        [Fact]
        public void GeoObjectDefType_ReadsBackTheNamesToNameWrites()
        {
            // GeoObjectDef."Type" holds "Line" and "Boundary" for polylines and polygons.
            Assert.Equal(GeoObjectType.Polygon, new GeoObjectDef("B", GeoObjectType.Polygon.ToName()).GeoObjectType);
            Assert.Equal(GeoObjectType.Polyline, new GeoObjectDef("L", GeoObjectType.Line.ToName()).GeoObjectType);
        }
    }
}
