/*
 * Enumerations for the export wizard's export kind, output file format and graphics kind.
 */
namespace Zentafen.IntrasisApp.Wizards.Export
{
    public enum ExportType
    {
        None = 0,
        Layer = 1,
        Table = 2,
        Graphics = 3
    }
    /// <summary>
    /// FileType has no None member, so its default value is Accdb, 0.
    /// </summary>
    public enum FileType
    {
        Accdb = 0,
        DBF = 1,
        GDB = 2,
        GML = 3,
        GeoPackage = 4,
        MDB = 5,
        SHP = 6,
        TXT = 7,
        XLS = 8,
        Xlsx = 9,
    }
    public enum GraphicsType
    {
        /// <summary>
        /// NotSet is 0, so an unassigned GraphicsType reads as NotSet.
        /// </summary>
        NotSet = 0,
        Point = 1,
        Line = 2,
        Boundary = 3
    }
}
