/*
 * Represents a kind of relation that groups relation definitions, and writes it to the
 * RelationTypeDef table keyed by MetaId, which it takes from its Definition. Setting an unsaved
 * Definition (MetaId 0) subscribes to that definition's ReceivedKey event, so the MetaId arrives
 * when the definition is saved; this has to happen before this row is inserted, since insert sends
 * MetaId as it stands. Definition and RelationDefs load lazily from the DbCache by MetaId.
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
    /// A kind of relation, grouping relation definitions; its MetaId is its Definition's.
    /// </summary>
    public class RelationTypeDef : Base, IRelationTypeDef
    {
        public RelationTypeDef(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        public RelationTypeDef(DbaFacade dbFacade, string label) : this(dbFacade)
        {
            Label = label;
        }

        private DbCache DbCache { get; }

        public int MetaId { get; set; }
        public string Label { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _definition;
        public Definition Definition
        {
            get { return _definition ?? (_definition = DbCache.GetDefinition(MetaId)); }
            set
            {
                _definition = value;
                // An unsaved definition has no key to copy yet, so the setter waits for its event;
                // otherwise it copies the MetaId, or 0 when the definition is cleared.
                if (_definition != null && _definition.MetaId == 0)
                    _definition.ReceivedKey += Definition_ReceivedKey;
                else
                    MetaId = _definition?.MetaId ?? 0;
            }
        }

        private void Definition_ReceivedKey(EntitySavedEventArgs arg)
        {
            MetaId = arg.EntityIntKey;
            // Unsubscribes after the first key, so a later key event on the same definition no
            // longer changes this MetaId.
            _definition.ReceivedKey -= Definition_ReceivedKey;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<RelationDef> _relationDefs;
        /// <summary>
        /// A null list from the cache becomes an empty list; the list is kept, is read with the
        /// MetaId current at first access, and keeps items added to it.
        /// </summary>
        public List<RelationDef> RelationDefs => _relationDefs ?? (_relationDefs = DbCache.ListRelationDefs(MetaId) ?? new List<RelationDef>());

        /// <summary>
        /// Builds a fresh list on each call, so changes to the returned list do not reach
        /// RelationDefs.
        /// </summary>
        IList<IRelationDef> IRelationTypeDef.RelationDefs => RelationDefs.Select(rd => (IRelationDef)rd).ToList();
        IDefinition IRelationTypeDef.Definition => Definition;

        internal override object PrimaryKey
        {
            get { return MetaId; }
            set
            {
                // The value must be a boxed int; any other boxed type throws InvalidCastException.
                MetaId = (int)value;
                SignalReceivedKey(MetaId, this);
            }
        }

        /// <summary>
        /// Saved before RelationRule (order 4) and deleted after it.
        /// </summary>
        internal override int SaveOrderNo => 1;

        internal override int DeleteOrderNo => 4;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("INSERT INTO \"RelationTypeDef\" (\"MetaId\", \"Label\") VALUES(@p1, @p2);");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, Label));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("UPDATE \"RelationTypeDef\" SET \"Label\" = @p1 WHERE \"MetaId\" = @p2;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.String, Label));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, MetaId));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("DELETE FROM \"RelationTypeDef\" WHERE \"MetaId\" = @p1;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            return cmd;
        }

        internal override void Hydrate() { }

        public override void UpdateBaseObject(Base baseObj) { }

        public override bool HavePrimaryKey => MetaId > 0;
    }
}
