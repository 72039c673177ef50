/*
 * A relation definition keyed by MetaId whose Definition, RelationTypeDef and RelationRules are
 * fetched lazily from DbCache on first read, unless a setter has supplied them. The explicit
 * IRelationDef members expose these same values through the interface types.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    public class RelationDef : IRelationDef
    {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _definition; 
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RelationTypeDef _relationTypeDef;
        private List<RelationRule> _relationRules; 
        #endregion

        #region Properties
        public int MetaId { get; set;}
        public string ParentText { get; set;}
        public string ChildText { get; set;}
        public bool Equal { get; set;}
        public int? RelationTypeDefId { get; set;}
        public Definition Definition
        {
            // Loaded once per instance; if the cache returns null, the lookup is repeated on the
            // next read.
            get { return _definition ?? (_definition = DbCache.GetDefinition(MetaId)); }
            set { _definition = value; }
        }
        public RelationTypeDef RelationTypeDef
        {
            get 
            {
                // With no RelationTypeDefId, this stays null and no lookup is done.
                if(_relationTypeDef == null)
                {
                    if (RelationTypeDefId.HasValue)
                        _relationTypeDef = DbCache.GetRelationTypeDef(RelationTypeDefId.Value);
                }
                return _relationTypeDef;
            }
            set { _relationTypeDef = value; }
        }
        public List<RelationRule> RelationRules
        {
            // The first read scans all cached relation rules and keeps those whose MetaId matches;
            // later reads return this same list.
            get { return _relationRules ?? (_relationRules = DbCache.ListRelationRules().Values.Where(r => r.MetaId == MetaId).ToList()); }
            set { _relationRules = value; }
        }
        #endregion

        #region Interface methods fields and properties
        IDefinition IRelationDef.Definition { get { return Definition; } }
        IRelationTypeDef IRelationDef.RelationTypeDef { get { return RelationTypeDef; } }
        IList<IObjectRel> IRelationDef.ObjectRels
        { 
            // Always null for this type.
            get { return null; }
        }
        /// <summary>
        /// Builds a new list on every call, so adding to or removing from it does not change the
        /// cached RelationRules.
        /// </summary>
        IList<IRelationRule> IRelationDef.RelationRules { get { return RelationRules.Select(rr => (IRelationRule)rr).ToList(); } }
        #endregion
    }
}
