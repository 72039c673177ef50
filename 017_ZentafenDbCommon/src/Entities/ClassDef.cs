/*
 * Describes one class of objects by its MetaId, which is also the key for its definition, object
 * definition, subclass definitions and symbol definitions in DbCache. Each related entity is read
 * lazily on first access and cached in a private field. Assigning ObjectDef or InfoGroupDef also
 * copies the new entity's MetaId into the matching id property. IsEqual does a deep comparison of
 * the scalar fields and of the subclass, symbol and relation rule collections, and Equals
 * delegates to it. CompareTo orders classes by MetaId.
 */
using System;
using System.Diagnostics;
using Zentafen.Db.Common.Data;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Zentafen.Db.Common.Entities
{
    /// <summary>
    /// Db entity class for sys_class_def. Describes all the different available objects in the db. 
    /// </summary>
    public class ClassDef : IClassDef, IComparable
    {
        #region Default properties
        public int MetaId { get; set; }		//	no 	
        /// <summary>
        /// The class name is retrieved from the Definition table
        /// </summary>
        public string Name => _name ?? (_name = DbCache.GetDefinition(this.MetaId).Name);
        public bool CanAddSubclass { get; set; }	//	no 	Column Name: can_add_subclass
        public bool SpecialRegIsActive { get; set; }	//	no 	Column Name: special_reg_is_active
        public int InfoGroupDefId { get; set; }	//	no 	Column Name: use_st_owner
        public bool IsUserEditable { get; set; }	//	no 	Column Name: is_user_editable
        public bool GetHighId { get; set; }		//	no 	Column Name: get_high_id
        /// <summary>
        /// This is a public field, not a property; when it is null, ShowAsObjectInfo returns null.
        /// </summary>
        public int? ShowAsObjectInfoId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeDef _showAsObjectInfo;
        /// <summary>
        /// With no id nothing is cached, so the null result is worked out again on every read.
        /// </summary>
        public AttributeDef ShowAsObjectInfo => _showAsObjectInfo ?? (_showAsObjectInfo = ShowAsObjectInfoId.HasValue ? DbCache.GetAttributeDef(ShowAsObjectInfoId.Value) : null);
        public short ClassOrder { get; set; }		//	no 	Column Name: ordning
        public int? SubClassDesignatorId { get; set; }	//	yes 	Column Name: subclass_designator_id

        #endregion Default properties

        #region Navigation properties
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectDef _objectDef;
        /// <summary>
        /// The object definition is looked up by this class's own MetaId; assigning a non-null
        /// ObjectDef copies its MetaId here, while assigning null leaves MetaId unchanged so the
        /// next read reloads from DbCache.
        /// </summary>
        public ObjectDef ObjectDef { get => _objectDef ?? (_objectDef = DbCache.GetObjectDef(this.MetaId)); set { _objectDef = value; if (_objectDef != null) { MetaId = _objectDef.MetaId; } } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private InfoGroupDef _infoGroupDef;
        /// <summary>
        /// Uses the same pattern, keyed by InfoGroupDefId: a non-null assignment syncs the id.
        /// </summary>
        public InfoGroupDef InfoGroupDef { get => _infoGroupDef ?? (_infoGroupDef = DbCache.GetInfoGroupDef(this.InfoGroupDefId)); set { _infoGroupDef = value; if (_infoGroupDef != null) { InfoGroupDefId = _infoGroupDef.MetaId; } } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _subClassDesignator;

        public Definition SubClassDesignator
        {
            get
            {
                if (_subClassDesignator == null)
                {
                    if (this.SubClassDesignatorId.HasValue)
                    {
                        _subClassDesignator = DbCache.GetDefinition(SubClassDesignatorId.Value);
                    }
                }
                return _subClassDesignator;
            }
            set => _subClassDesignator = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<SubClassDef> _subClassDefs;
        public List<SubClassDef> SubClassDefs
        {
            get => _subClassDefs ?? (_subClassDefs = DbCache.ListSubClassDefs(this.MetaId).Values.ToList());
            set => _subClassDefs = value;
        }

        public List<object> Objects => null;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<SymbolDef> _symbolDefs;
        public List<SymbolDef> SymbolDefs { get => _symbolDefs ?? (_symbolDefs = DbCache.ListSymbolDefs(this.MetaId)); set => _symbolDefs = value; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<RelationRule> _relationRulesByChild;
        public List<RelationRule> RelationRulesByChild
        {
            // The whole cached rule set is scanned once, and the rules whose ChildId equals MetaId
            // are kept; rules added to the cache later are not seen until the property is set to
            // null.
            get => _relationRulesByChild ?? (_relationRulesByChild = DbCache.ListRelationRules().Values.Where(r => r.ChildId == this.MetaId).ToList());
            set => _relationRulesByChild = value;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<RelationRule> _relationRulesByParent;
        public List<RelationRule> RelationRulesByParent
        {
            // Matches ParentId instead, so a rule whose parent and child are both this class
            // appears in both lists.
            get => _relationRulesByParent ?? (_relationRulesByParent = DbCache.ListRelationRules().Values.Where(r => r.ParentId == this.MetaId).ToList());
            set => _relationRulesByParent = value;
        }

        /// <summary>
        /// Symbol definitions whose Code is null, or whose text form is empty or whitespace, count
        /// as defaults.
        /// </summary>
        public IEnumerable<SymbolDef> DefaultSymbolDefs => SymbolDefs.Where(sd => !sd.Code.HasValue || string.IsNullOrWhiteSpace(sd.Code.ToString()));

        #endregion Navigation properties

        public virtual bool IsEqual(IClassDef cd)
        {
            if (cd == null)
            {
                return false;
            }

            var thisNow = this;

            if (this.MetaId != cd.MetaId)
            {
                return false;
            }
            if (this.CanAddSubclass != cd.CanAddSubclass)
            {
                return false;
            }
            if (this.SpecialRegIsActive != cd.SpecialRegIsActive)
            {
                return false;
            }
            // Reading InfoGroupDef here loads it from DbCache if it is not already cached.
            if (this.InfoGroupDef.MetaId != cd.InfoGroupDefId)
            {
                return false;
            }
            if (this.IsUserEditable != cd.IsUserEditable)
            {
                return false;
            }
            if (this.GetHighId != cd.GetHighId)
            {
                return false;
            }

            // The count check guards the indexed lookup below: with equal counts, idx stays inside
            // both sorted lists.
            if (this.SubClassDefs.Count != cd.SubClassDefs.Count)
            {
                return false;
            }

            // Both lists are sorted by id, so the pairwise check ignores load order; ids [5, 2]
            // here and [2, 5] there both become [2, 5], then 2 is compared with 2 and 5 with 5.
            var scdWithCorrectId = thisNow.SubClassDefs.OrderBy(scd => scd.MetaId).ToList();
            var scdOtherWithCorrectId = cd.SubClassDefs.OrderBy(scd => scd.MetaId).ToList();
            // This Where overload pairs each element with the one at the same index in the other
            // sorted list, and Any stops at the first unequal pair.
            var scdWhichHaventBeenEquaInSameOrder = scdWithCorrectId.Where((t, idx) => !t.IsEqual(scdOtherWithCorrectId[idx]));

            if (scdWhichHaventBeenEquaInSameOrder.Any())
            {
                return false;
            }

            if (this.SymbolDefs.Count != cd.SymbolDefs.Count)
            {
                return false;
            }
            // Symbol definitions are paired by SymbolId in the same way.
            var scWithCorrectId = thisNow.SymbolDefs.OrderBy(sd => sd.SymbolId).ToList();
            var scOtherWithCorrectId = cd.SymbolDefs.OrderBy(sd => sd.SymbolId).ToList();
            var hitWhichHaventBeenEquaInSameOrder = scWithCorrectId.Where((t, idx) => !t.IsEqual(scOtherWithCorrectId[idx]));

            if (hitWhichHaventBeenEquaInSameOrder.Any())
            {
                return false;
            }

            if (this.RelationRulesByChild.Count != cd.RelationRulesByChild.Count)
            {
                return false;
            }
            var rrByChild = thisNow.RelationRulesByChild.OrderBy(rr => rr.Key).ToList();
            var rrByChildOther = cd.RelationRulesByChild.OrderBy(rr => rr.Key).ToList();
            var rrByChildWhichHaventBeenEqualInSameOrder = rrByChild.Where((t, idx) => !t.IsEqual(rrByChildOther[idx]));

            if (rrByChildWhichHaventBeenEqualInSameOrder.Any())
            {
                return false;
            }

            if (this.RelationRulesByParent.Count != cd.RelationRulesByParent.Count)
            {
                return false;
            }
            var rrByParent = thisNow.RelationRulesByParent.OrderBy(rr => rr.Key).ToList();
            var rrByParentOther = cd.RelationRulesByParent.OrderBy(rr => rr.Key).ToList();
            var rrByParentWhichHaventBeenEqualInSameOrder = rrByParent.Where((t, idx) => !t.Equals(rrByParentOther[idx]));

            if (rrByParentWhichHaventBeenEqualInSameOrder.Any())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Orders by MetaId; any argument that is not a ClassDef, null included, returns -1, so
        /// this instance sorts before it.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (!(obj is ClassDef otherClassDef))
            { return -1; }
            return this.MetaId.CompareTo(otherClassDef.MetaId);
        }

        /// <summary>
        /// Null passes the cast and IsEqual returns false, while an argument that is not an
        /// IClassDef makes the cast throw InvalidCastException.
        /// </summary>
        public virtual bool Equals(object inClassDef)
        {
            return this.IsEqual((IClassDef)inClassDef);
        }

        /// <summary>
        /// True when any attribute member of the object definition has the BLOB data type; each
        /// check runs Enum.Parse on DataType, which throws for a name that is not a
        /// ZentafenDataType member.
        /// </summary>
        public bool CanSaveBlobs => ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB) != null;



        IInfoGroupDef IClassDef.InfoGroupDef => InfoGroupDef;
        IObjectDef IClassDef.ObjectDef => ObjectDef;
        /// <summary>
        /// Assigning an IDefinition that is not a Definition stores null, because the as cast
        /// yields null.
        /// </summary>
        IDefinition IClassDef.SubClassDesignator { get => SubClassDesignator; set => SubClassDesignator = value as Definition; }
        /// <summary>
        /// These projections copy into new lists on each read, so changes to a returned list do not
        /// reach the cached collections.
        /// </summary>
        IList<ISubClassDef> IClassDef.SubClassDefs => SubClassDefs.Select(scd => (ISubClassDef)scd).ToList();
        IList<ISymbolDef> IClassDef.SymbolDefs => SymbolDefs.Select(sd => (ISymbolDef)sd).ToList();
        IEnumerable<ISymbolDef> IClassDef.DefaultSymbolDefs => DefaultSymbolDefs.Select(symDef => (ISymbolDef)symDef);
        IList<IRelationRule> IClassDef.RelationRulesByParent => RelationRulesByParent.Select(rr => (IRelationRule)rr).ToList();
        IList<IRelationRule> IClassDef.RelationRulesByChild => RelationRulesByChild.Select(rr => (IRelationRule)rr).ToList();
        IAttributeDef IClassDef.ShowAsObjectInfo => ShowAsObjectInfo;
    }
}
