/*
 * A relation between a parent object and a child object under a relation definition, with a string
 * Key.
 */
namespace Zentafen.Db.Common
{
    public interface IObjectRel
    {
        int ChildId { get; }
        int MetaId { get; }
        int ParentId { get; }

        IObject Parent { get; }
        IObject Child { get; }
        IRelationDef Meta { get; }

        string Key { get; }

    }
}
