/*
 * An alternative value offered for an attribute, reaching its attribute, its definition and the
 * alternative members that refer to it through DbCache lookups by id. The two member lists are
 * filtered once from the full cached list and then kept, so later edits such as
 * AlternativeMember.ChangeSelection change the kept lists directly. Interface members hand out
 * copies.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common.Data;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for AlternativeDef in a metadata template: one value offered for an
    /// attribute.
    /// </summary>
    public class AlternativeDef : IAlternativeDef
    {
        public int MetaId { get; set; }		//	no 	Column Name: MetaId
        public int AttributeDefId { get; set; }	//	no 	Column Name: AttributeDefId
        public string Value { get; set; }		//	no 	Column Name: Value

        /// <summary>
        /// Looked up on every read, not kept.
        /// </summary>
        public AttributeDef AttributeDef => DbCache.GetAttributeDef(AttributeDefId);
        public Definition Definition => DbCache.GetDefinition(MetaId);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<AlternativeMember> _alternativeMembersBySelection;
        /// <summary>
        /// Filled on first read, then kept: the members whose SelectionId equals this MetaId.
        /// </summary>
        public List<AlternativeMember> AlternativeMembersBySelection =>
            _alternativeMembersBySelection ?? (_alternativeMembersBySelection = DbCache.ListAlternativeMembers().Values.Where(am => am.SelectionId == MetaId).ToList());

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<AlternativeMember> _alternativeMembersByAlternativeDef;
        /// <summary>
        /// Filled on first read, then kept: the members whose AlternativeDefId equals this MetaId.
        /// </summary>
        public List<AlternativeMember> AlternativeMembersByAlternativeDef =>
            _alternativeMembersByAlternativeDef ?? (_alternativeMembersByAlternativeDef = DbCache.ListAlternativeMembers().Values.Where(am => am.AlternativeDefId == MetaId).ToList());

        public bool IsEqual(IAlternativeDef altDef)
        {
            if (altDef == null || MetaId != altDef.MetaId) return false;
            // A missing attribute on either side makes them unequal, even when both are missing.
            if (AttributeDef == null || altDef.AttributeDef == null || AttributeDef.MetaId != altDef.AttributeDef.MetaId) return false;
            return Value == altDef.Value;
        }

        /// <summary>
        /// A new list on each call; adding to it leaves the kept list unchanged.
        /// </summary>
        IList<IAlternativeMember> IAlternativeDef.AlternativeMembersBySelection => AlternativeMembersBySelection.Cast<IAlternativeMember>().ToList();
        IList<IAlternativeMember> IAlternativeDef.AlternativeMembersByAlternativeDef => AlternativeMembersByAlternativeDef.Cast<IAlternativeMember>().ToList();
        IAttributeDef IAlternativeDef.AttributeDef => AttributeDef;
        IDefinition IAlternativeDef.Definition => Definition;
    }
}
