/*
 * Holds one "RelationDef" row with its parent and child texts, the Equal flag and an optional
 * relation type, and builds its commands. Its Definition, relation type, object relations and
 * relation rules are read from the DbCache on first use and kept. MetaId is the Definition's key
 * and is written as given; while the Definition is unsaved, the key is taken over from its
 * ReceivedKey event.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// A relation between objects, read one way as ParentText and the other as ChildText; its
    /// MetaId is its Definition's.
    /// </summary>
    public class RelationDef : Base, IRelationDef
    {
        public RelationDef(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        public RelationDef(DbaFacade dbFacade, string parentText, string childText) : this(dbFacade)
        {
            ParentText = parentText;
            ChildText = childText;
        }

        private DbCache DbCache { get; }

        public int MetaId { get; set; }
        public string ParentText { get; set; }
        public string ChildText { get; set; }
        public bool Equal { get; set; }
        public int? RelationTypeDefId { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _definition;
        public Definition Definition
        {
            get { return _definition ?? (_definition = DbCache.GetDefinition(MetaId)); }
            set
            {
                // A definition with MetaId 0 is unsaved: MetaId stays as it is and the handler
                // takes the key when the definition is inserted; otherwise MetaId is copied at
                // once, and null gives 0.
                _definition = value;
                if (_definition != null && _definition.MetaId == 0)
                    _definition.ReceivedKey += Definition_ReceivedKey;
                else
                    MetaId = _definition?.MetaId ?? 0;
            }
        }

        private void Definition_ReceivedKey(EntitySavedEventArgs arg)
        {
            MetaId = arg.EntityIntKey;
            // Unsubscribing keeps later key events from overwriting MetaId.
            _definition.ReceivedKey -= Definition_ReceivedKey;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RelationTypeDef _relationTypeDef;
        public RelationTypeDef RelationTypeDef
        {
            // A null RelationTypeDefId yields null without a cache lookup; a non-null id whose
            // lookup returns null is looked up again on the next read.
            get { return _relationTypeDef ?? (RelationTypeDefId == null ? null : _relationTypeDef = DbCache.GetRelationTypeDef(RelationTypeDefId.Value)); }
            set { _relationTypeDef = value; RelationTypeDefId = value?.MetaId; }
        }

        /// <summary>
        /// Being internal, the field can be set or cleared by other code in the assembly; the
        /// property rebuilds the list when it is null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal List<ObjectRel> _objectRels;
        /// <summary>
        /// Never null: a null from the cache becomes an empty list, which is then kept.
        /// </summary>
        public List<ObjectRel> ObjectRels => _objectRels ?? (_objectRels = DbCache.ListObjectRelsByRelationDef(MetaId) ?? new List<ObjectRel>());

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<RelationRule> _relationRules;
        /// <summary>
        /// Filters every cached rule by this MetaId on first read and keeps the result.
        /// </summary>
        public List<RelationRule> RelationRules => _relationRules ?? (_relationRules = DbCache.ListRelationRules().Values.Where(r => r.MetaId == MetaId).ToList());

        IDefinition IRelationDef.Definition => Definition;
        IRelationTypeDef IRelationDef.RelationTypeDef => RelationTypeDef;
        /// <summary>
        /// Each read returns a new copy, so changes to it do not reach ObjectRels.
        /// </summary>
        IList<IObjectRel> IRelationDef.ObjectRels => ObjectRels.Select(or => (IObjectRel)or).ToList();
        IList<IRelationRule> IRelationDef.RelationRules => RelationRules.Select(rr => (IRelationRule)rr).ToList();

        internal override object PrimaryKey
        {
            get { return MetaId; }
            set
            {
                MetaId = (int)value;
                SignalReceivedKey(MetaId, this);
            }
        }

        /// <summary>
        /// Saved after its Definition (0) and relation type (1), before its rules.
        /// </summary>
        internal override int SaveOrderNo => 2;

        /// <summary>
        /// Deleted after the object relations (order 0) that refer to it.
        /// </summary>
        internal override int DeleteOrderNo => 3;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // The linked relation type may have got its key after it was linked, so its key is
            // copied now.
            if (_relationTypeDef != null) RelationTypeDefId = _relationTypeDef.MetaId;
            var cmd = connection.CreateDbCommand("INSERT INTO \"RelationDef\" (\"MetaId\", \"ParentText\", \"ChildText\", \"Equal\", \"RelationTypeDefId\") VALUES(@p1, @p2, @p3, @p4, @p5);");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, ParentText));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, ChildText));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Boolean, Equal));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Int32, (object)RelationTypeDefId ?? System.DBNull.Value));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            // RelationTypeDefId is written as it stands; only the insert refreshes it from the
            // link.
            var cmd = connection.CreateDbCommand("UPDATE \"RelationDef\" SET \"ParentText\" = @p1, \"ChildText\" = @p2, \"Equal\" = @p3, \"RelationTypeDefId\" = @p4 WHERE \"MetaId\" = @p5;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.String, ParentText));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, ChildText));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Boolean, Equal));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, (object)RelationTypeDefId ?? System.DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Int32, MetaId));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("DELETE FROM \"RelationDef\" WHERE \"MetaId\" = @p1;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            return cmd;
        }

        internal override void Hydrate() { }

        public override void UpdateBaseObject(Base baseObj) { }

        /// <summary>
        /// A MetaId of 0, as left while the Definition is unsaved, counts as no key.
        /// </summary>
        public override bool HavePrimaryKey => MetaId > 0;
    }
}
