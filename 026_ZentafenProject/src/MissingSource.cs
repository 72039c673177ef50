/*
 * Describes one missing file found by ZentafenProject.ValidateStoredPaths: Path is the path that
 * was checked (empty for a raster layer), and the constructor used decides which single owner
 * property is set. IdfMissing is always true for the database view, false for a GIS view, and
 * chosen by the caller for layers and tables.
 */
using Zentafen.Project.Tables;

namespace Zentafen.Project
{
    public class MissingSource
    {
        public MissingSource(string path, DatabaseViewContent dbViewContent)
        {
            Path = path;
            DatabaseViewContent = dbViewContent;
            IdfMissing = true;
        }

        public MissingSource(string path, GisViewContent gvContent)
        {
            Path = path;
            GisViewContent = gvContent;
        }

        public MissingSource(string path, GISLayer gisLayer, bool idfMissing = false)
        {
            Path = path;
            GisLayer = gisLayer;
            IdfMissing = idfMissing;
        }

        public MissingSource(string path, GISTable gisTable, bool idfMissing = false)
        {
            Path = path;
            GisTable = gisTable;
            IdfMissing = idfMissing;
        }

        public string Path { get; set; }
        public DatabaseViewContent DatabaseViewContent { get; set; }
        public GisViewContent GisViewContent { get; set; }
        public GISLayer GisLayer { get; set; }
        public GISTable GisTable { get; set; }
        public bool IdfMissing { get; set; }
    }
}
