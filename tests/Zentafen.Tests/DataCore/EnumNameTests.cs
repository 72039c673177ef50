using Xunit;
using Zentafen.Db.Common;
using Zentafen.DbModel.Entities;

namespace Zentafen.Tests.DataCore
{
    /// <summary>
    /// The code stores, compares, lists and writes these enums by name, so each value has one.
    /// </summary>
    public class EnumNameTests
    {
        [Fact]
        public void StoredEnums_GiveEachValueOneName_TheOneTheDatabaseHolds()
        {
            foreach (var type in new[] { typeof(GeoObjectType), typeof(ZentafenDataType), typeof(PointSymbolStyle), typeof(LineSymbolStyle), typeof(FillSymbolStyle) })
                Assert.Equal(Enum.GetNames(type).Length, Enum.GetValues(type).Cast<object>().Distinct().Count());
            // GeoObjectDef."Type" holds these names; the edit view and the properties dialog compare with them.
            foreach (var (type, name) in new[] { (GeoObjectType.Multipoint, "Multipoint"), (GeoObjectType.Point, "Point"),
                         (GeoObjectType.Polyline, "Polyline"), (GeoObjectType.Polygon, "Polygon"), (GeoObjectType.Square, "Square"), (GeoObjectType.Raster, "Raster") })
            {
                Assert.Equal(name, type.ToString());
                Assert.Equal(type, new GeoObjectDef("X", name).GeoObjectType);
            }
            Assert.Equal("Decimal", new AttributeDef { ZentafenDataType = ZentafenDataType.Decimal }.DataType);
        }
    }
}
