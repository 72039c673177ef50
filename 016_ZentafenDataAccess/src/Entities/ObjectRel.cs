/*
 * Represents one "ObjectRel" row that ties a parent and a child object under a relation
 * definition, with the three ids as its whole key. Parent, child and relation definition are
 * loaded from the DbCache on first read; setting them leaves the ids untouched, and the insert
 * refreshes only the parent and child ids. Equality and hashing go by the three ids, so two
 * instances for the same row compare equal.
 */
using System.Data;
using System.Diagnostics;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// A relation of a relation definition (Meta) between a parent and a child object; keyed by
    /// the three ids.
    /// </summary>
    public class ObjectRel : Base, IObjectRel
    {
        public ObjectRel(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        private DbCache DbCache { get; }

        public int ChildId { get; set; }
        public int MetaId { get; set; }
        public int ParentId { get; set; }

        /// <summary>
        /// MetaId 7, ParentId 12 and ChildId 40 give "7_12_40".
        /// </summary>
        public string Key => $"{MetaId}_{ParentId}_{ChildId}";

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Object _parent;
        public Object Parent
        {
            get { return _parent ?? (_parent = DbCache.GetObject(ParentId)); }
            set { _parent = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Object _child;
        public Object Child
        {
            get { return _child ?? (_child = DbCache.GetObject(ChildId)); }
            set { _child = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RelationDef _meta;
        public RelationDef Meta
        {
            get { return _meta ?? (_meta = DbCache.GetRelationDef(MetaId)); }
            // MetaId is not taken from Meta, here or on insert, so it must be set on its own.
            set { _meta = value; }
        }

        IObject IObjectRel.Parent => Parent;
        IObject IObjectRel.Child => Child;
        IRelationDef IObjectRel.Meta => Meta;

        public override bool Equals(object obj)
        {
            // The type check makes an instance of a derived class unequal to an ObjectRel with the
            // same ids.
            return obj is ObjectRel o && o.GetType() == GetType() && o.ChildId == ChildId && o.MetaId == MetaId && o.ParentId == ParentId;
        }

        public override int GetHashCode()
        {
            // With ChildId 40, MetaId 7 and ParentId 12: 19*0+40 = 40, 19*40+7 = 767, 19*767+12 =
            // 14585; unchecked lets larger ids wrap instead of throwing.
            int hashCode = 0;
            unchecked
            {
                hashCode = 19 * hashCode + ChildId.GetHashCode();
                hashCode = 19 * hashCode + MetaId.GetHashCode();
                hashCode = 19 * hashCode + ParentId.GetHashCode();
            }
            return hashCode;
        }

        internal override object PrimaryKey
        {
            get { return Key; }
            // The value given is ignored; the key string built from the ids is signalled instead.
            set { SignalReceivedKey(Key, this); }
        }

        /// <summary>
        /// Saved after both objects (order 0) and deleted before them.
        /// </summary>
        internal override int SaveOrderNo => 3;

        internal override int DeleteOrderNo => 0;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // The objects may have got their keys after the relation was made.
            if (_parent != null) ParentId = _parent.ObjectId;
            if (_child != null) ChildId = _child.ObjectId;
            var cmd = connection.CreateDbCommand("INSERT INTO \"ObjectRel\" (\"ParentId\", \"ChildId\", \"MetaId\") VALUES(@p1, @p2, @p3);");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ParentId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, ChildId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, MetaId));
            return cmd;
        }

        /// <summary>
        /// A relation has only key columns, so it is never updated.
        /// </summary>
        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection) => null;

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            // All three ids go into the WHERE clause, as together they form the row's key.
            var cmd = connection.CreateDbCommand("DELETE FROM \"ObjectRel\" WHERE \"ParentId\" = @p1 AND \"ChildId\" = @p2 AND \"MetaId\" = @p3;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ParentId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, ChildId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, MetaId));
            return cmd;
        }

        internal override void Hydrate() { }

        public override void UpdateBaseObject(Base baseObj) { }

        /// <summary>
        /// Each of the three ids must be set for the row to count as keyed.
        /// </summary>
        public override bool HavePrimaryKey => MetaId > 0 && ParentId > 0 && ChildId > 0;
    }
}
