/*
 * Enumerations classifying the Add Data wizard's input kind, source kind, target and IDF data
 * kind, each numbered explicitly so stored or compared integers keep their meaning.
 */
namespace Zentafen.IntrasisApp.Wizards.AddData
{
    public enum AddDataInputDataType
    {
        None = 0,
        Layer = 1,
        Table = 2
    }
    public enum AddDataSourceDataType
    {
        None = 0,
        Database = 1,
        Wms = 2,
        File = 3,
        Gdb = 4,
        Mdb = 5,
        /// <summary>
        /// The leading underscore is needed because a C# identifier cannot start with a digit.
        /// </summary>
        _3DModel = 6,
        GeoPackage = 7,
        Other = 8
    }
    public enum AddDataTargetType
    {
        GisView = 0,
        DatabaseView = 1,
        Layer = 2,
        BackgroundLayer = 3,
        /// <summary>
        /// The underscore here has the same cause as _3DModel.
        /// </summary>
        _3DScene = 4,
        SceneLayer = 5,
        SceneModel = 6
    }
    public enum IdfDataType
    {
        Class = 0,
        SubClass = 1,
        Base = 2,
        Relation = 3
    }

}
