/*
 * Represents a subclass: a row of the SubClassDef table that links an ObjectDef, whose MetaId it
 * shares, to the ClassDef given by ClassId. Class and ObjectDef load lazily from the DbCache by
 * id, and setting either one also copies its MetaId into ClassId or MetaId. Name reads through
 * ObjectDef.Definition, so reading it can cause two cache loads.
 */
using System.Data;
using System.Diagnostics;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// A subclass of a class; its MetaId is the MetaId of its ObjectDef (and Definition).
    /// </summary>
    public class SubClassDef : Base, ISubClassDef
    {
        public SubClassDef(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        /// <summary>
        /// A stand-in that is not in the database, for example MetaId -99 for "no subclass".
        /// </summary>
        public SubClassDef(DbaFacade dbFacade, int metaId) : this(dbFacade)
        {
            MetaId = metaId;
        }

        private DbCache DbCache { get; }

        public int MetaId { get; set; }

        public int ClassId { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ClassDef _class;
        public ClassDef Class
        {
            get { return _class ?? (_class = DbCache.GetClassDef(ClassId)); }
            // A null class sets ClassId to 0; a class with no key yet also leaves ClassId 0 until
            // insert fills it.
            set { _class = value; ClassId = value?.MetaId ?? 0; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectDef _objectDef;
        public ObjectDef ObjectDef
        {
            get { return _objectDef ?? (_objectDef = DbCache.GetObjectDef(MetaId)); }
            set { _objectDef = value; MetaId = value?.MetaId ?? 0; }
        }

        /// <summary>
        /// Reads ObjectDef.Definition.Name, loading either one from the cache when it is not yet
        /// set.
        /// </summary>
        public string Name => ObjectDef.Definition.Name;

        public void CopyFrom(SubClassDef source)
        {
            // Copies only the ObjectDef's data; MetaId and ClassId are unchanged.
            ObjectDef.CopyFrom(source.ObjectDef);
        }

        public bool IsEqual(ISubClassDef scd)
        {
            // Equality needs the same MetaId, Name, class id and ObjectDef id; reading Name and
            // Class can load them from the cache.
            if (scd == null || MetaId != scd.MetaId || Name != scd.Name) return false;
            if (Class == null || scd.Class == null || Class.MetaId != scd.Class.MetaId) return false;
            return ObjectDef != null && scd.ObjectDef != null && ObjectDef.MetaId == scd.ObjectDef.MetaId;
        }

        public override bool Equals(object inScd)
        {
            return IsEqual(inScd as ISubClassDef);
        }

        /// <summary>
        /// Uses MetaId alone, which any two equal subclasses share.
        /// </summary>
        public override int GetHashCode() => MetaId.GetHashCode();

        IClassDef ISubClassDef.Class => Class;

        IObjectDef ISubClassDef.ObjectDef => ObjectDef;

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
        /// Saved after its ObjectDef (order 2), whose MetaId it takes.
        /// </summary>
        internal override int SaveOrderNo => 3;

        internal override int DeleteOrderNo => 1;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // The ObjectDef and ClassDef may have got their keys after they were linked.
            if (MetaId == 0 && _objectDef != null) MetaId = _objectDef.MetaId;
            // Reads the fields, not the properties, so no cache lookup happens here, and an id
            // stays 0 if nothing was linked.
            if (ClassId == 0 && _class != null) ClassId = _class.MetaId;
            var cmd = connection.CreateDbCommand("INSERT INTO \"SubClassDef\" (\"MetaId\", \"ClassId\") VALUES(@p1, @p2);");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, ClassId));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("UPDATE \"SubClassDef\" SET \"ClassId\" = @p1 WHERE \"MetaId\" = @p2;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ClassId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, MetaId));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("DELETE FROM \"SubClassDef\" WHERE \"MetaId\" = @p1;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            return cmd;
        }

        internal override void Hydrate() { }

        public override void UpdateBaseObject(Base baseObj) { }

        /// <summary>
        /// A MetaId of zero or below counts as no key, so a subclass built with a negative id never
        /// has one.
        /// </summary>
        public override bool HavePrimaryKey => MetaId > 0;
    }
}
