/*
 * Where exported data goes; ExistingGeodatabase is an alias of OtherGdb, both value 2, so they
 * compare equal.
 */
namespace Zentafen.IntrasisApp.Wizards.Export.ViewModels
{
    public enum ExportTargetType
    {
        NotSet = 0,
        DefaultGdb = 1,
        OtherGdb = 2,
        NewGdb = 3, 
        AddToGeoPackage = 4, 
        NewFile = 5,
        ExistingGeodatabase = OtherGdb
    }
}
