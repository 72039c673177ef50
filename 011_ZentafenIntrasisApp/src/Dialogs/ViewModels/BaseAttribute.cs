/*
 * Built-in object attributes such as id, name, creation data, class and symbol.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public enum BaseAttribute
    {
        Id,
        Name,
        Created,
        CreatedBy,
        Class,
        SubClass,
        Origin,
        GeoObjectType,
        SymbolCode
    }
}
