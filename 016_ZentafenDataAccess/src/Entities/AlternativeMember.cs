/*
 * Stores one "AlternativeMember" row, which links an alternative to an optional selection and an
 * optional attribute member, and builds its commands. Linked entities are loaded from the DbCache
 * by id on first read, and a null id gives a null link without a lookup. ChangeSelection keeps the
 * cached member lists of the old and the new selection in step with the link before it marks the
 * row dirty. The key comes from the alternativememberid_seq sequence on insert, and the insert
 * first copies the ids of linked entities, which may have been saved in the meantime.
 */
using System.Data;
using System.Diagnostics;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// Connects an alternative to an attribute member; Selection is the alternative that an
    /// attribute value of that choice selects.
    /// </summary>
    public class AlternativeMember : Base, IAlternativeMember
    {
        public AlternativeMember(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
            // New members are visible unless set otherwise.
            IsVisible = true;
        }

        private DbCache DbCache { get; }

        public int AlternativeMemberId { get; set; }
        public int AlternativeDefId { get; set; }
        public int? SelectionId { get; set; }
        public int? AttributeMemberId { get; set; }
        public bool IsVisible { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AlternativeDef _alternativeDef;
        public AlternativeDef AlternativeDef
        {
            get { return _alternativeDef ?? (_alternativeDef = DbCache.GetAlternativeDef(AlternativeDefId)); }
            set { _alternativeDef = value; AlternativeDefId = value?.MetaId ?? 0; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AlternativeDef _selection;
        public AlternativeDef Selection
        {
            get { return _selection ?? (SelectionId == null ? null : _selection = DbCache.GetAlternativeDef(SelectionId.Value)); }
            // Assigning null clears SelectionId, which is then written as NULL.
            set { _selection = value; SelectionId = value?.MetaId; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AttributeMember _attributeMember;
        public AttributeMember AttributeMember
        {
            // A null AttributeMemberId returns null without asking the cache, as for Selection.
            get { return _attributeMember ?? (AttributeMemberId == null ? null : _attributeMember = DbCache.GetAttributeMember(AttributeMemberId.Value)); }
            set { _attributeMember = value; AttributeMemberId = value?.AttributeMemberId; }
        }

        /// <summary>
        /// The check compares references, so a separate AlternativeDef object with the same MetaId
        /// still counts as a change; a selection that is not an AlternativeDef makes the cast throw
        /// InvalidCastException. The old selection's list must be edited before Selection is
        /// reassigned, or the removal would reach the new one.
        /// </summary>
        public void ChangeSelection(IAlternativeDef selection)
        {
            if (Selection == selection) return;
            // Reading the list may first build it from the cache, and this member is then removed
            // from it.
            Selection?.AlternativeMembersBySelection.Remove(this);
            Selection = (AlternativeDef)selection;
            Selection?.AlternativeMembersBySelection.Add(this);
            SetDirtyChanged();
        }

        IAlternativeDef IAlternativeMember.Selection { get { return Selection; } set { Selection = (AlternativeDef)value; } }
        IAlternativeDef IAlternativeMember.AlternativeDef => AlternativeDef;
        IAttributeMember IAlternativeMember.AttributeMember => AttributeMember;

        /// <summary>
        /// AlternativeDef is compared only when both sides have one, while Selection and
        /// AttributeMember must be null on both sides or match by id; members with id 9, both
        /// visible, one with Selection 4 and one without, compare unequal.
        /// </summary>
        public bool IsEqual(IAlternativeMember am)
        {
            if (am == null || AlternativeMemberId != am.AlternativeMemberId || IsVisible != am.IsVisible) return false;
            if (AlternativeDef != null && am.AlternativeDef != null && AlternativeDef.MetaId != am.AlternativeDef.MetaId) return false;
            if ((Selection == null) != (am.Selection == null)) return false;
            if (Selection != null && Selection.MetaId != am.Selection.MetaId) return false;
            if (AttributeMember != null || am.AttributeMember != null)
            {
                if (AttributeMember == null || am.AttributeMember == null) return false;
                if (AttributeMember.AttributeMemberId != am.AttributeMember.AttributeMemberId) return false;
            }
            return true;
        }

        internal override object PrimaryKey
        {
            get { return AlternativeMemberId; }
            set
            {
                AlternativeMemberId = (int)value;
                SignalReceivedKey(AlternativeMemberId, this);
            }
        }

        /// <summary>
        /// Saved after its alternative and attribute member.
        /// </summary>
        internal override int SaveOrderNo => 4;

        /// <summary>
        /// Deleted first, before the alternatives (order 3) it points at.
        /// </summary>
        internal override int DeleteOrderNo => 0;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // The linked rows may have got their keys after they were linked.
            if (_alternativeDef != null) AlternativeDefId = _alternativeDef.MetaId;
            if (_selection != null) SelectionId = _selection.MetaId;
            if (_attributeMember != null) AttributeMemberId = _attributeMember.AttributeMemberId;
            // No key is set here; RETURNING hands back the number drawn from the sequence.
            var cmd = connection.CreateDbCommand("INSERT INTO \"AlternativeMember\" (\"AlternativeMemberId\", \"AlternativeDefId\", \"SelectionId\", \"IsVisible\", \"AttributeMemberId\") " +
                                                 "VALUES(nextval('alternativememberid_seq'), @p1, @p2, @p3, @p4) RETURNING \"AlternativeMemberId\";");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, AlternativeDefId));
            // A null SelectionId is sent as DBNull, that is SQL NULL; the same holds for
            // AttributeMemberId.
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, (object)SelectionId ?? System.DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Boolean, IsVisible));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, (object)AttributeMemberId ?? System.DBNull.Value));
            return cmd;
        }

        /// <summary>
        /// Unlike the insert, this does not refresh the ids from the linked entities.
        /// </summary>
        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("UPDATE \"AlternativeMember\" SET \"AlternativeDefId\" = @p1, \"SelectionId\" = @p2, \"IsVisible\" = @p3, \"AttributeMemberId\" = @p4 WHERE \"AlternativeMemberId\" = @p5;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, AlternativeDefId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, (object)SelectionId ?? System.DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Boolean, IsVisible));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, (object)AttributeMemberId ?? System.DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Int32, AlternativeMemberId));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("DELETE FROM \"AlternativeMember\" WHERE \"AlternativeMemberId\" = @p1;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, AlternativeMemberId));
            return cmd;
        }

        internal override void Hydrate() { }

        public override void UpdateBaseObject(Base baseObj) { }

        /// <summary>
        /// 0, the id of a new member, means unsaved.
        /// </summary>
        public override bool HavePrimaryKey => AlternativeMemberId > 0;
    }
}
