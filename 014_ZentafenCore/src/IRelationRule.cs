/*
 * A parent-child class pairing for one relation definition. IsVisible and RelCode are settable,
 * while the ids and Key are read-only.
 */
namespace Zentafen.Db.Common
{
    public interface IRelationRule
    {
        int MetaId { get; }
        int ParentId { get; }
        int ChildId { get; }
        bool IsVisible { get; set; }
        string RelCode { get; set; }
        string Key { get; }

        IClassDef Parent { get; }
        IClassDef Child { get; }
        IRelationDef RelationDef { get; }

        bool IsEqual(IRelationRule relationRule);
    }
}
