/*
 * Holds one allowed relation between a parent class and a child class under a relation definition,
 * and writes it as parameterized SQL to the RelationRule table. The three ids MetaId, ParentId and
 * ChildId together form the key: they make up Key, PrimaryKey and every WHERE clause, and
 * IsVisible and RelCode are the only columns an update changes. Parent, Child and RelationDef are
 * loaded from the DbCache by their ids on first read and then kept. No id is generated on insert,
 * so all three must be set beforehand.
 */
using System.Data;
using System.Diagnostics;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// Allows a relation definition between objects of a parent class and a child class; keyed
    /// by relation, parent and child together.
    /// </summary>
    public class RelationRule : Base, IRelationRule
    {
        public RelationRule(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
            // A new rule is visible unless a caller or a loaded row sets otherwise.
            IsVisible = true;
        }

        /// <summary>
        /// Sets only the cached ClassDef objects; ParentId and ChildId keep their values, so Key,
        /// HavePrimaryKey and the SQL still read the id properties.
        /// </summary>
        internal RelationRule(DbaFacade dbFacade, ClassDef parent, ClassDef child) : this(dbFacade)
        {
            Parent = parent;
            Child = child;
        }

        private DbCache DbCache { get; }

        public int MetaId { get; set; }
        public int ParentId { get; set; }
        public int ChildId { get; set; }
        public bool IsVisible { get; set; }
        public string RelCode { get; set; }

        /// <summary>
        /// Example: MetaId 7, ParentId 12 and ChildId 30 give "7_12_30".
        /// </summary>
        public string Key => $"{MetaId}_{ParentId}_{ChildId}";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassDef _parent;
        public ClassDef Parent
        {
            // The cache is asked only while the field is null; a null result is not kept, so the
            // next read asks again.
            get { return _parent ?? (_parent = DbCache.GetClassDef(ParentId)); }
            set { _parent = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassDef _child;
        public ClassDef Child
        {
            get { return _child ?? (_child = DbCache.GetClassDef(ChildId)); }
            set { _child = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RelationDef _relationDef;
        public RelationDef RelationDef
        {
            get { return _relationDef ?? (_relationDef = DbCache.GetRelationDef(MetaId)); }
            set { _relationDef = value; }
        }

        IClassDef IRelationRule.Parent => Parent;
        IClassDef IRelationRule.Child => Child;
        IRelationDef IRelationRule.RelationDef => RelationDef;

        public bool IsEqual(IRelationRule rr)
        {
            // Compares the key ids and both data columns, so two rules with the same Key but a
            // different RelCode or IsVisible are not equal.
            return rr != null && MetaId == rr.MetaId && ParentId == rr.ParentId && ChildId == rr.ChildId
                && IsVisible == rr.IsVisible && RelCode == rr.RelCode;
        }

        public override bool Equals(object inRelRule)
        {
            return IsEqual(inRelRule as IRelationRule);
        }

        public override int GetHashCode()
        {
            int hashCode = 0;
            // Hashes only the three key ids, which every equal pair shares. Example: ChildId 2,
            // MetaId 3 and ParentId 5 give 2, then 2*19+3 = 41, then 41*19+5 = 784.
            hashCode = (19 * hashCode) + ChildId.GetHashCode();
            hashCode = (19 * hashCode) + MetaId.GetHashCode();
            hashCode = (19 * hashCode) + ParentId.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// The key is the three ids; a rule gets no generated key.
        /// </summary>
        internal override object PrimaryKey
        {
            get { return Key; }
            // The value is ignored because the key already lies in the three ids; the setter only
            // announces Key to listeners.
            set { SignalReceivedKey(Key, this); }
        }

        /// <summary>
        /// Saved after RelationTypeDef (order 1) and among the first to be deleted (order 1).
        /// </summary>
        internal override int SaveOrderNo => 4;

        internal override int DeleteOrderNo => 1;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("INSERT INTO \"RelationRule\" (\"MetaId\", \"ParentId\", \"ChildId\", \"IsVisible\", \"RelCode\") VALUES(@p1, @p2, @p3, @p4, @p5);");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, ParentId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, ChildId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Boolean, IsVisible));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.String, (object)RelCode ?? System.DBNull.Value));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            // The ids serve only to pick the row, so after changing one, an update targets the row
            // with the new ids.
            var cmd = connection.CreateDbCommand("UPDATE \"RelationRule\" SET \"IsVisible\" = @p1, \"RelCode\" = @p2 WHERE \"MetaId\" = @p3 AND \"ParentId\" = @p4 AND \"ChildId\" = @p5;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Boolean, IsVisible));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, (object)RelCode ?? System.DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, ParentId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Int32, ChildId));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("DELETE FROM \"RelationRule\" WHERE \"MetaId\" = @p1 AND \"ParentId\" = @p2 AND \"ChildId\" = @p3;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, ParentId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, ChildId));
            return cmd;
        }

        internal override void Hydrate() { }

        public override void UpdateBaseObject(Base baseObj) { }

        /// <summary>
        /// An id of zero or below in any position means the rule has no full key yet.
        /// </summary>
        public override bool HavePrimaryKey => MetaId > 0 && ParentId > 0 && ChildId > 0;
    }
}
