// Stand-in for the writing members of the MapWinGIS engine's OGR datasource (Open2 for update and
// ImportShapefile), which the export to a file geodatabase or an Access geodatabase calls. There is
// no GDAL/OGR and no FileGDB driver here: ImportShapefile writes nothing and says so, throwing
// NotSupportedException that names the layer and the target.
using System;

namespace MapWinGIS
{
    public static class OgrDatasourceWriting
    {
        /// <summary>Opens the datasource at the path, for update when asked (the stand-in opens as Open does).</summary>
        public static bool Open2(this IOgrDatasource datasource, string connectionString, bool forUpdate) => datasource.Open(connectionString);

        /// <summary>Would write the shapes and attributes of the shapefile as the layer newLayerName of the datasource.</summary>
        public static bool ImportShapefile(this IOgrDatasource datasource, Shapefile shapefile, string newLayerName, string creationOptions, tkShapeValidationMode validationMode) =>
            throw new NotSupportedException($"No OGR (FileGDB) driver here: the layer '{newLayerName}' of {shapefile.NumShapes} shapes and {shapefile.NumFields} fields cannot be written to a geodatabase.");
    }
}
