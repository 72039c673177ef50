/*
 * A subclass under one class, with a name, a meta id and its object definition.
 */
namespace Zentafen.Db.Common
{
    public interface ISubClassDef
    {
        int MetaId { get; }
        string Name { get; }

        IClassDef Class { get; }
        IObjectDef ObjectDef { get; }

        bool Equals(object subClassDef);
        bool IsEqual(ISubClassDef subClassDef);
    }
}
