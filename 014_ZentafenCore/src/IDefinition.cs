/*
 * The common record behind metadata definitions. It holds editable descriptive text plus links to
 * the specific kind of definition (attribute, object, relation, relation type or alternative), its
 * version reference and its event links. CopyFrom and ChangeVersionReference change it in place,
 * and IsEqual sits beside the object Equals override.
 */
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
    public interface IDefinition
    {
        int MetaId { get; }
        string Description { get; set; }
        int? ExternalId { get; set; }
        string Help { get; set; }
        bool IsSystemDefinition { get; set; }
        string Name { get; set; }
        string ToolTip { get; set; }

        IAttributeDef AttributeDef { get; }
        IObjectDef ObjectDef { get; }
        IRelationDef RelationDef { get; }
        IRelationTypeDef RelationTypeDef { get; }
        IAlternativeDef AlternativeDef { get; }
        IVersionReference VersionReference { get; }
        IList<IAttributeDef> AttributeDefs { get; }
        IList<IDefinitionEventRel> DefinitionEventRels { get; }
        void CopyFrom(IDefinition source);
        void ChangeVersionReference(IVersionReference versionRef);
        string GetTypeName();
        bool Equals(object obj);
        bool IsEqual(IDefinition definition);
    }
}
