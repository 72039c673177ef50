/*
 * Represents one row of the "ClassDef" table, keyed by MetaId, with links to its object, info
 * group, subclass designator, subclasses, symbols and relation rules that are loaded lazily. When
 * a scalar property gets a different value, the inherited dirty state moves from UpToDate to
 * Changed. The Create…Command methods turn the current values into parameterized PostgreSQL
 * statements. Each linked object or list is fetched from the shared DbCache on its first read and
 * kept in a field until a setter replaces it. IsEqual compares two definitions field by field,
 * then collection by collection after sorting both sides by key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using System.Diagnostics;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// Sorting goes by MetaId through CompareTo, while equality runs through IsEqual, which also
    /// compares the loaded collections.
    /// </summary>
    [DebuggerDisplay("ClassDef({MetaId},  {Name})")]
    public class ClassDef : Base, IClassDef, IComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _metaId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _canAddSubclass;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _specialRegIsActive;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _infoGroupDefId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isUserEditable;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _getHighId;

        /// <summary>
        /// Public field, so assigning it does not touch the dirty state the way the property
        /// setters do.
        /// </summary>
        public int? ShowAsObjectInfoId;

        /// <summary>
        /// Cache for ShowAsObjectInfo; once filled, changing ShowAsObjectInfoId does not reload it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeDef _showAsObjectInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private short _classOrder;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _subClassDesignatorId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectDef _objectDef;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private InfoGroupDef _infoGroupDef;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _subClassDesignator;

        /// <summary>
        /// These four lists are loaded on first read for the MetaId current at that moment;
        /// changing MetaId later keeps the loaded lists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<SubClassDef> _subClassDefs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<SymbolDef> _symbolDefs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<RelationRule> _relationRulesByChild;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<RelationRule> _relationRulesByParent;

        /// <summary>
        /// Null when the public constructor gets a null facade; any lazy getter that still has to
        /// load then throws NullReferenceException.
        /// </summary>
        private DbCache DbCache { get; }

        /// <summary>
        /// Assigns the key through the MetaId setter, so the dirty-state rule below also applies to
        /// this first assignment.
        /// </summary>
        internal ClassDef(DbaFacade dbFacade, int metaId)            
        {
            this.DbCache = dbFacade.GetDbCache();
            this.MetaId = metaId;
        }

        public ClassDef(DbaFacade dbFacade)
        {
            if (dbFacade != null)
                this.DbCache = dbFacade.GetDbCache();
        }

        public int MetaId
        {
            get { return _metaId; }
            set
            {
                // Only a real change counts, and only UpToDate is moved to Changed; any other
                // state is left as it is. Every scalar setter below follows the same pattern.
                if (_metaId != value)
                {
                    if (this._dirtyState == DirtyState.UpToDate)
                        _dirtyState = DirtyState.Changed;
                }

                _metaId = value;
            }
        }

        public bool CanAddSubclass
        {
            get { return _canAddSubclass; }
            set
            {
                if (_canAddSubclass != value)
                {
                    if (this._dirtyState == DirtyState.UpToDate)
                        _dirtyState = DirtyState.Changed;
                }

                _canAddSubclass = value;
            }
        }

        public bool SpecialRegIsActive
        {
            get { return _specialRegIsActive; }
            set
            {
                if (_specialRegIsActive != value)
                {
                    if (this._dirtyState == DirtyState.UpToDate)
                        _dirtyState = DirtyState.Changed;
                }

                _specialRegIsActive = value;
            }
        }

        public int InfoGroupDefId
        {
            get { return _infoGroupDefId; }
            set
            {
                if (_infoGroupDefId != value)
                {
                    if (this._dirtyState == DirtyState.UpToDate)
                        _dirtyState = DirtyState.Changed;
                }

                _infoGroupDefId = value;
            }
        }

        public bool IsUserEditable
        {
            get { return _isUserEditable; }
            set
            {
                if (_isUserEditable != value)
                {
                    if (this._dirtyState == DirtyState.UpToDate)
                        _dirtyState = DirtyState.Changed;
                }

                _isUserEditable = value;
            }
        }

        public bool GetHighId
        {
            get { return _getHighId; }
            set
            {
                if (_getHighId != value)
                {
                    if (this._dirtyState == DirtyState.UpToDate)
                        _dirtyState = DirtyState.Changed;
                }

                _getHighId = value;
            }
        }

        /// <summary>
        /// With no ShowAsObjectInfoId the getter returns null and caches nothing, so it checks
        /// again on every read; a null result from the cache is also retried.
        /// </summary>
        public AttributeDef ShowAsObjectInfo => _showAsObjectInfo ?? (_showAsObjectInfo = ShowAsObjectInfoId.HasValue ? this.DbCache.GetAttributeDef(ShowAsObjectInfoId.Value) : null);

        public short ClassOrder
        {
            get { return _classOrder; }
            set
            {
                if (_classOrder != value)
                {
                    if (this._dirtyState == DirtyState.UpToDate)
                        _dirtyState = DirtyState.Changed;
                }

                _classOrder = value;
            }
        }

        public int? SubClassDesignatorId
        {
            get { return _subClassDesignatorId; }
            set
            {
                if (_subClassDesignatorId != value)
                {
                    if (this._dirtyState == DirtyState.UpToDate)
                        _dirtyState = DirtyState.Changed;
                }

                this._subClassDesignatorId = value;
            }
        }

        /// <summary>
        /// Read-only and taken lazily from the cached Definition with the same MetaId; the name is
        /// not part of the ClassDef row.
        /// </summary>
        public string Name => _name ?? (_name = DbCache.GetDefinition(this.MetaId).Name);

        public ObjectDef ObjectDef
        {
            get { return _objectDef ?? (_objectDef = this.DbCache.GetObjectDef(this.MetaId)); }
            set
            {
                // Linking an object definition copies its MetaId here, which marks this entity
                // changed if the key differs; assigning null only clears the cache, so the next
                // read loads again by MetaId.
                _objectDef = value;
                if (_objectDef != null)
                    this.MetaId = _objectDef.MetaId;
            }
        }

        public InfoGroupDef InfoGroupDef
        {
            get { return _infoGroupDef ?? (_infoGroupDef = this.DbCache.GetInfoGroupDef(this.InfoGroupDefId)); }
            set
            {
                // Same pattern as ObjectDef: a non-null group sets InfoGroupDefId, and null only
                // clears the cached group.
                _infoGroupDef = value;
                if (_infoGroupDef != null)
                    InfoGroupDefId = _infoGroupDef.MetaId;
            }
        }

        public Definition SubClassDesignator
        {
            get
            {
                // Loads only when an id is set; with no id it returns whatever was assigned,
                // possibly null.
                if (_subClassDesignator == null && _subClassDesignatorId != null)
                    _subClassDesignator = DbCache.GetDefinition(_subClassDesignatorId.Value);
                return _subClassDesignator;
            }
            // Setting the object leaves SubClassDesignatorId and the dirty state untouched.
            set { _subClassDesignator = value; }
        }

        public List<SubClassDef> SubClassDefs
        {
            // ListSubClassDefs returns a keyed collection; only its values are copied into a new
            // list.
            get { return this._subClassDefs ?? (_subClassDefs = DbCache.ListSubClassDefs(MetaId).Values.ToList()); }
            set { _subClassDefs = value; }
        }

        public List<SymbolDef> SymbolDefs
        {
            get { return this._symbolDefs ?? (_symbolDefs = this.DbCache.ListSymbolDefs(MetaId)); }
            set { this._symbolDefs = value; }
        }

        public List<RelationRule> RelationRulesByChild
        {
            // Scans every relation rule in the cache and keeps those whose ChildId is this MetaId;
            // RelationRulesByParent does the same on ParentId.
            get { return this._relationRulesByChild ?? (_relationRulesByChild = DbCache.ListRelationRules().Values.Where(r => r.ChildId == MetaId).ToList()); }
            set { _relationRulesByChild = value; }
        }

        public List<RelationRule> RelationRulesByParent
        {
            get { return this._relationRulesByParent ?? (_relationRulesByParent = DbCache.ListRelationRules().Values.Where(r => r.ParentId == MetaId).ToList()); }
            set { _relationRulesByParent = value; }
        }

        /// <summary>
        /// A symbol counts as default when its Code is absent or its text is empty or whitespace;
        /// this is re-evaluated on each enumeration over the loaded SymbolDefs list.
        /// </summary>
        public IEnumerable<SymbolDef> DefaultSymbolDefs => SymbolDefs.Where(sd => !sd.Code.HasValue || string.IsNullOrWhiteSpace(sd.Code.ToString()));

        /// <summary>
        /// Alias of ObjectDef, so its setter also changes MetaId.
        /// </summary>
        public ObjectDef Meta
        {
            get { return ObjectDef; }
            set { ObjectDef = value; }
        }

        internal override object PrimaryKey
        {
            get { return MetaId; }
            set
            {
                // The cast needs a boxed int; the key is set first so that SignalReceivedKey gets
                // the updated MetaId together with this entity.
                MetaId = (int)value;
                SignalReceivedKey(this.MetaId, this);
            }
        }

        /// <summary>
        /// Fixed positions of ClassDef when saves and deletes are ordered among entity types; only
        /// their relation to other entities' numbers matters.
        /// </summary>
        internal override int SaveOrderNo => 3;

        internal override int DeleteOrderNo => 2;

        #region Persistent Layer

        /// <summary>
        /// Reads the _objectDef field rather than the ObjectDef getter, so an unlinked entity with
        /// MetaId 0 does not start a cache lookup for key 0.
        /// </summary>
        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // The ObjectDef gets its key when it is inserted, after it was linked here.
            if (MetaId == 0 && _objectDef != null) MetaId = _objectDef.MetaId;
            // The INSERT has no column list, so p1 to p8 must follow the table's column order
            // exactly as bound below.
            ReliableNpgsqlCommand cmd =
                connection.CreateDbCommand(
                    "INSERT INTO \"ClassDef\" VALUES(@p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8);");

            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Boolean, CanAddSubclass));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Boolean, this.SpecialRegIsActive));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, this.InfoGroupDefId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Boolean, this.IsUserEditable));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.Boolean, this.GetHighId));
            // A missing ShowAsObjectInfoId is written as DBNull so the column gets SQL NULL.
            cmd.Parameters.Add(DbUtils.CreateParameter("@p7", DbType.Int32, this.ShowAsObjectInfoId.HasValue ? this.ShowAsObjectInfoId.Value : DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p8", DbType.Int16, this.ClassOrder));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            // MetaId serves only as the WHERE key, so an update cannot change the key; the other
            // seven columns are always overwritten, whether or not they changed.
            ReliableNpgsqlCommand cmd =
                connection.CreateDbCommand(
                    "UPDATE \"ClassDef\" SET " +
                    "\"CanAddSubclass\" = @p2, " +
                    "\"SpecialRegIsActive\" = @p3, " +
                    "\"InfoGroupDefId\" = @p4, " +
                    "\"IsUserEditable\" = @p5, " +
                    "\"GetHighId\" = @p6, " +
                    "\"ShowAsObjectInfo\" = @p7, " +
                    "\"ClassOrder\" = @p8 " +
                    "WHERE \"MetaId\" = @p1;");

            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Boolean, CanAddSubclass));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Boolean, SpecialRegIsActive));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, InfoGroupDefId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Boolean, IsUserEditable));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.Boolean, GetHighId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p7", DbType.Int32, ShowAsObjectInfoId.HasValue ? ShowAsObjectInfoId.Value : DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p8", DbType.Int16, ClassOrder));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            ReliableNpgsqlCommand cmd =
                connection.CreateDbCommand(
                    "DELETE FROM \"ClassDef\" WHERE \"MetaId\" = @p1;");

            // Removes only this row by key; this command does not touch rows in other tables that
            // refer to this MetaId.
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));

            return cmd;
        }

        internal override void Hydrate() { }

        #endregion

        public override void UpdateBaseObject(Base baseObj) { }

        /// <summary>
        /// A MetaId of zero or below means no key has been assigned yet, which is also the case the
        /// insert command fills from the linked ObjectDef.
        /// </summary>
        public override bool HavePrimaryKey => MetaId > 0;

        #region equals

        /// <summary>
        /// Checks if ClassDef object is the same.
        /// </summary>
        /// <param name="cd">The ClassDef object. If object is null method returns false.</param>
        /// <returns>True if ClassDef is equal</returns>
        public virtual bool IsEqual(IClassDef cd)
        {
            if (cd is null)
            {
                return false;
            }

            // Viewing this instance through IClassDef makes the collection reads below use the
            // explicit interface members, which give lists of interface types that compare with
            // those of cd.
            IClassDef t = this;
            if (MetaId != cd.MetaId)
            {
                return false;
            }

            if (CanAddSubclass != cd.CanAddSubclass)
            {
                return false;
            }

            if (SpecialRegIsActive != cd.SpecialRegIsActive)
            {
                return false;
            }

            // Reading InfoGroupDef may load the group from the cache; its MetaId is compared with
            // the other side's InfoGroupDefId.
            if (InfoGroupDef.MetaId != cd.InfoGroupDefId)
            {
                return false;
            }

            if (IsUserEditable != cd.IsUserEditable)
            {
                return false;
            }

            if (GetHighId != cd.GetHighId)
            {
                return false;
            }

            // Each collection is checked by count first, so the index-based pairing below never
            // runs past the other list. ClassOrder, ShowAsObjectInfoId and SubClassDesignatorId
            // take no part in the comparison.
            if (SubClassDefs.Count != cd.SubClassDefs.Count)
            {
                return false;
            }

            // Both sides are sorted by the same key and compared position by position; for example
            // MetaIds [7, 3] and [3, 7] both become [3, 7], so source order does not matter, and
            // items with equal keys keep their original order.
            List<ISubClassDef> sourceItems = t.SubClassDefs.OrderBy(scd => scd.MetaId).ToList();
            List<ISubClassDef> newItems = cd.SubClassDefs.OrderBy(scd => scd.MetaId).ToList();
            for (int i = 0; i < sourceItems.Count; i++)
            {
                if (!sourceItems[i].IsEqual(newItems[i]))
                {
                    return false;
                }
            }

            if (SymbolDefs.Count != cd.SymbolDefs.Count)
            {
                return false;
            }

            List<ISymbolDef> sourceSDs = t.SymbolDefs.OrderBy(sd => sd.SymbolId).ToList();
            List<ISymbolDef> newSDs = cd.SymbolDefs.OrderBy(sd => sd.SymbolId).ToList();
            // Where with an index pairs each sorted item with the item at the same position on the
            // other side, and Any stops at the first mismatch.
            if (sourceSDs.Where((t, idx) => !t.IsEqual(newSDs[idx])).Any())
            {
                return false;
            }

            if (RelationRulesByChild.Count != cd.RelationRulesByChild.Count)
            {
                return false;
            }

            // Relation rules are sorted by Key here, while the interface properties order them by
            // MetaId.
            List<IRelationRule> rrSource = t.RelationRulesByChild.OrderBy(rr => rr.Key).ToList();
            List<IRelationRule> rrByClass = cd.RelationRulesByChild.OrderBy(rr => rr.Key).ToList();
            if (rrSource.Where((t, idx) => !t.IsEqual(rrByClass[idx])).Any())
            {
                return false;
            }

            if (RelationRulesByParent.Count != cd.RelationRulesByParent.Count)
            {
                return false;
            }

            rrSource = t.RelationRulesByParent.OrderBy(rr => rr.Key).ToList();
            rrByClass = cd.RelationRulesByParent.OrderBy(rr => rr.Key).ToList();
            if (rrSource.Where((t, idx) => !t.IsEqual(rrByClass[idx])).Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A null argument yields false through IsEqual; an object that is not an IClassDef makes
        /// the cast throw InvalidCastException.
        /// </summary>
        public virtual bool Equals(object inClassDef) => IsEqual((IClassDef)inClassDef);

        #endregion

        /// <summary>
        /// True when any attribute member of the linked ObjectDef has the BLOB data type; this may
        /// load the ObjectDef from the cache.
        /// </summary>
        public bool CanSaveBlobs => ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB) != null;

        IInfoGroupDef IClassDef.InfoGroupDef => InfoGroupDef;

        IObjectDef IClassDef.ObjectDef => ObjectDef;

        /// <summary>
        /// The setter's as-cast stores null for an IDefinition that is not a Definition.
        /// </summary>
        IDefinition IClassDef.SubClassDesignator { get => SubClassDesignator; set => SubClassDesignator = value as Definition; }

        IAttributeDef IClassDef.ShowAsObjectInfo => ShowAsObjectInfo;

        /// <summary>
        /// Each read builds a new list, so adding to or removing from the result does not change
        /// the cached list.
        /// </summary>
        IList<ISubClassDef> IClassDef.SubClassDefs => SubClassDefs.Select(scd => (ISubClassDef)scd).ToList();

        IList<ISymbolDef> IClassDef.SymbolDefs => SymbolDefs.Select(sd => (ISymbolDef)sd).ToList();

        IEnumerable<ISymbolDef> IClassDef.DefaultSymbolDefs => DefaultSymbolDefs.Select(symDef => (ISymbolDef)symDef);

        /// <summary>
        /// Interface views of relation rules are sorted by MetaId, while the class properties keep
        /// the cache order.
        /// </summary>
        IList<IRelationRule> IClassDef.RelationRulesByParent => RelationRulesByParent.Select(rr => (IRelationRule)rr).OrderBy(rr => rr.MetaId).ToList();

        IList<IRelationRule> IClassDef.RelationRulesByChild => RelationRulesByChild.Select(rr => (IRelationRule)rr).OrderBy(rr => rr.MetaId).ToList();

        public int CompareTo(object obj)
        {
            // Null or any non-ClassDef returns -1; otherwise ascending MetaId decides.
            if (!(obj is ClassDef target))
            {
                return -1;
            }

            return MetaId.CompareTo(target.MetaId);
        }
    }
}
