/*
 * Represents a version that definitions belong to, and writes it to the VersionReference table.
 * Unlike the other keys, VersionReferenceId comes from the database: insert takes it from the
 * versionreference_id_seq sequence and returns it with RETURNING, and the PrimaryKey setter stores
 * it and raises ReceivedKey through SignalReceivedKey. Update and delete pick the row by that id,
 * so they need the key first.
 */
using System.Collections.Generic;
using System.Data;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// The version (metadata template, import, ...) a definition belongs to.
    /// </summary>
    public class VersionReference : Base, IVersionReference
    {
        public VersionReference(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        public VersionReference(DbaFacade dbFacade, string name) : this(dbFacade)
        {
            Name = name;
        }

        private DbCache DbCache { get; }

        public int VersionReferenceId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }

        IList<IDefinition> IVersionReference.Definitions => new List<IDefinition>();

        public bool IsEqual(IVersionReference versionReference)
        {
            // Compares the id and every text column with ordinal string equality, so a null
            // Description and an empty one differ.
            return versionReference != null && VersionReferenceId == versionReference.VersionReferenceId && Name == versionReference.Name
                && Description == versionReference.Description && Type == versionReference.Type;
        }

        internal override object PrimaryKey
        {
            get { return VersionReferenceId; }
            set
            {
                // Must be a boxed int; a boxed long or decimal throws InvalidCastException.
                VersionReferenceId = (int)value;
                // Signals after storing the id, so listeners that read VersionReferenceId see the
                // new value.
                SignalReceivedKey(VersionReferenceId, this);
            }
        }

        /// <summary>
        /// Saved before the definitions that refer to it (order 0) and deleted after them.
        /// </summary>
        internal override int SaveOrderNo => -1;

        /// <summary>
        /// Deleted after SubClassDef and RelationRule (order 1) and RelationTypeDef (order 4).
        /// </summary>
        internal override int DeleteOrderNo => 6;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // The id column takes the next sequence value instead of VersionReferenceId, so an id
            // set beforehand is not sent; RETURNING hands the new id back to whoever runs the
            // command.
            var cmd = connection.CreateDbCommand("INSERT INTO \"VersionReference\" (\"VersionReferenceId\", \"Name\", \"Description\", \"Type\") " +
                                                 "VALUES(nextval('versionreference_id_seq'), @p1, @p2, @p3) RETURNING \"VersionReferenceId\";");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.String, Name));
            // Null Description and Type become SQL NULL; Name is passed as given.
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, (object)Description ?? System.DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, (object)Type ?? System.DBNull.Value));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("UPDATE \"VersionReference\" SET \"Name\" = @p1, \"Description\" = @p2, \"Type\" = @p3 WHERE \"VersionReferenceId\" = @p4;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.String, Name));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.String, (object)Description ?? System.DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, (object)Type ?? System.DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, VersionReferenceId));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("DELETE FROM \"VersionReference\" WHERE \"VersionReferenceId\" = @p1;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, VersionReferenceId));
            return cmd;
        }

        internal override void Hydrate() { }

        public override void UpdateBaseObject(Base baseObj) { }

        /// <summary>
        /// A new reference has id 0 and counts as having no key until the sequence id is set.
        /// </summary>
        public override bool HavePrimaryKey => VersionReferenceId > 0;
    }
}
