// Stand-in for the writing members of the MapWinGIS engine's OGR data source (Open2 for update and
// ImportShapefile), which the export to a file geodatabase or an Access geodatabase calls. There is
// no GDAL/OGR and no FileGDB driver here: both write nothing, return false and say so in
// GdalLastErrorMsg.
namespace MapWinGIS
{
    public partial class IOgrDatasource
    {
        /// <summary>Opens the data source; for update (to write) it is refused, as nothing here can write one.</summary>
        public bool Open2(string connectionString, bool forUpdate)
        {
            if (!forUpdate)
                return Open(connectionString);
            GdalLastErrorMsg = $"No OGR (FileGDB) driver here: {connectionString} cannot be opened for writing.";
            return false;
        }

        /// <summary>Would write the shapes and attributes of the shapefile as the layer newLayerName of the data source.</summary>
        public bool ImportShapefile(Shapefile shapefile, string newLayerName, string creationOptions, tkShapeValidationMode validationMode)
        {
            GdalLastErrorMsg = $"No OGR (FileGDB) driver here: the layer '{newLayerName}' of {shapefile.NumShapes} shapes cannot be written.";
            return false;
        }
    }
}
