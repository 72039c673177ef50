/*
 * Object properties an edit dialog can change, including class, symbol and relations.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public enum EditObjectProperty
    {
        Class,
        SubClass,
        ObjectId,
        Symbol,
        GeoObjectType,
        Relation,
        RelatedObjectId

    }
}
