/*
 * A relation type that groups relation definitions, with a label and a base definition.
 */
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
    public interface IRelationTypeDef
    {
        int MetaId { get; }
        string Label { get; }

        IList<IRelationDef> RelationDefs { get; }
        IDefinition Definition { get; }
    }
}
