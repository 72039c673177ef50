/*
 * A relation definition with parent and child texts, an Equal flag, its relation type, and the
 * object relations and rules that use it.
 */
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
    public interface IRelationDef
    {
        int MetaId { get; }
        string ChildText { get; }
        string ParentText { get; }
        bool Equal { get; }

        IDefinition Definition { get; }
        IRelationTypeDef RelationTypeDef { get; }
        IList<IObjectRel> ObjectRels { get; }
        IList<IRelationRule> RelationRules { get; }
    }
}
