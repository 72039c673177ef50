/*
 * Holds one choice-list value as a row of "AlternativeDef" and builds its insert, update and
 * delete commands. Links to the attribute def, the Definition and the alternative members are read
 * from the DbCache on first use and kept in private fields. The insert writes MetaId as given and
 * draws no sequence value, so the Definition must have its key before this row is inserted.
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
    /// One value of a choice list of an attribute definition; its MetaId is its Definition's.
    /// </summary>
    public class AlternativeDef : Base, IAlternativeDef
    {
        public AlternativeDef(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        public AlternativeDef(DbaFacade dbFacade, string value) : this(dbFacade)
        {
            Value = value;
        }

        private DbCache DbCache { get; }

        public int MetaId { get; set; }
        public int AttributeDefId { get; set; }
        public string Value { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeDef _attributeDef;
        public AttributeDef AttributeDef
        {
            // Only a non-null lookup is kept; if the cache has no attribute def for the id, each
            // read asks it again.
            get { return _attributeDef ?? (_attributeDef = DbCache.GetAttributeDef(AttributeDefId)); }
            // Assigning null sets AttributeDefId to 0.
            set { _attributeDef = value; AttributeDefId = value?.MetaId ?? 0; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _definition;
        public Definition Definition
        {
            get { return _definition ?? (_definition = DbCache.GetDefinition(MetaId)); }
            // Assigning null sets MetaId to 0; an unsaved definition leaves MetaId unchanged until
            // its key arrives in the handler below.
            set
            {
                _definition = value;
                // An unsaved definition hands over its key when it is inserted.
                if (_definition != null && _definition.MetaId == 0)
                    _definition.ReceivedKey += Definition_ReceivedKey;
                else
                    MetaId = _definition?.MetaId ?? 0;
            }
        }

        private void Definition_ReceivedKey(EntitySavedEventArgs arg)
        {
            MetaId = arg.EntityIntKey;
            // Unsubscribing after the first key keeps later key events from overwriting MetaId.
            _definition.ReceivedKey -= Definition_ReceivedKey;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<AlternativeMember> _alternativeMembersBySelection;
        /// <summary>
        /// Takes every cached alternative member whose SelectionId equals this MetaId, where a null
        /// SelectionId never matches; the list is built once, with the MetaId of that moment, and
        /// is then kept, so AlternativeMember.ChangeSelection can edit it in place.
        /// </summary>
        public List<AlternativeMember> AlternativeMembersBySelection =>
            _alternativeMembersBySelection ?? (_alternativeMembersBySelection = DbCache.ListAlternativeMembers().Values.Where(am => am.SelectionId == MetaId).ToList());

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<AlternativeMember> _alternativeMembersByAlternativeDef;
        public List<AlternativeMember> AlternativeMembersByAlternativeDef =>
            _alternativeMembersByAlternativeDef ?? (_alternativeMembersByAlternativeDef = DbCache.ListAlternativeMembers().Values.Where(am => am.AlternativeDefId == MetaId).ToList());

        /// <summary>
        /// Each read copies the cached list, so adding to or removing from the returned list leaves
        /// the cached one unchanged.
        /// </summary>
        IList<IAlternativeMember> IAlternativeDef.AlternativeMembersBySelection => AlternativeMembersBySelection.Select(am => (IAlternativeMember)am).ToList();
        IList<IAlternativeMember> IAlternativeDef.AlternativeMembersByAlternativeDef => AlternativeMembersByAlternativeDef.Select(am => (IAlternativeMember)am).ToList();
        IAttributeDef IAlternativeDef.AttributeDef => AttributeDef;
        IDefinition IAlternativeDef.Definition => Definition;

        /// <summary>
        /// Equal only when MetaId, the attribute def's MetaId and Value all match and both sides
        /// have an attribute def; two values with MetaId 5 and Value "Red", one of them without an
        /// attribute def, compare unequal. Reading AttributeDef may load it from the cache.
        /// </summary>
        public bool IsEqual(IAlternativeDef altDef)
        {
            if (altDef == null || MetaId != altDef.MetaId) return false;
            if (AttributeDef == null || altDef.AttributeDef == null || AttributeDef.MetaId != altDef.AttributeDef.MetaId) return false;
            return Value == altDef.Value;
        }

        internal override object PrimaryKey
        {
            get { return MetaId; }
            set
            {
                // The unboxing cast throws InvalidCastException for a boxed value that is not an
                // int; the new key is then handed to SignalReceivedKey.
                MetaId = (int)value;
                SignalReceivedKey(MetaId, this);
            }
        }

        /// <summary>
        /// Saved after its Definition (0) and AttributeDef; deleted before the Definition (5).
        /// </summary>
        internal override int SaveOrderNo => 3;

        /// <summary>
        /// Deleted after the alternative members (order 0) that point at it.
        /// </summary>
        internal override int DeleteOrderNo => 3;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // The attribute def may have got its key after it was linked; its key is copied only
            // while AttributeDefId is still 0.
            if (AttributeDefId == 0 && _attributeDef != null) AttributeDefId = _attributeDef.MetaId;
            var cmd = connection.CreateDbCommand("INSERT INTO \"AlternativeDef\" (\"MetaId\", \"AttributeDefId\", \"Value\") VALUES(@p1, @p2, @p3);");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, AttributeDefId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, Value));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            // MetaId is only the WHERE key and is never changed by an update.
            var cmd = connection.CreateDbCommand("UPDATE \"AlternativeDef\" SET \"AttributeDefId\" = @p1, \"Value\" = @p2 WHERE \"MetaId\" = @p3;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, AttributeDefId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, MetaId));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("DELETE FROM \"AlternativeDef\" WHERE \"MetaId\" = @p1;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            return cmd;
        }

        internal override void Hydrate() { }

        public override void UpdateBaseObject(Base baseObj) { }

        /// <summary>
        /// A MetaId of 0, as left by an unsaved Definition, counts as no key.
        /// </summary>
        public override bool HavePrimaryKey => MetaId > 0;
    }
}
