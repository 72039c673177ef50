using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for RelationTypeDef in a metadata template: groups relation definitions.
    /// </summary>
    public class RelationTypeDef : IRelationTypeDef
    {
        public int MetaId { get; set; }		//	no 	Column Name: MetaId
        public string Label { get; set; }		//	no 	Column Name: Label

        public Definition Definition => DbCache.GetDefinition(MetaId);
        public List<RelationDef> RelationDefs => DbCache.ListRelationDefs(MetaId);

        IDefinition IRelationTypeDef.Definition => Definition;
        IList<IRelationDef> IRelationTypeDef.RelationDefs => RelationDefs.Cast<IRelationDef>().ToList();
    }
}
