/*
 * Persists an information-group definition keyed by MetaId, with visibility and a short display
 * order. The related Definition, ClassDefs and Name are read lazily from the DbCache. Insert,
 * update and delete build parameterised SQL inline against "InfoGroupDef". Update can change only
 * IsVisible and InfoGroupOrder, since MetaId is the key. UpdateBaseObject does nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;

namespace Zentafen.DataAccess.Entities
{
    public class InfoGroupDef : Base, IInfoGroupDef
    {
        public InfoGroupDef(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        private DbCache DbCache { get; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _definition;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ClassDef> _classDefs;

        /// <summary>
        /// Cached apart from _definition, so Name and Definition can differ once either is assigned
        /// or loaded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private String _name;

        public int MetaId { get; set; }

        public bool IsVisible { get; set; }

        public short InfoGroupOrder { get; set; }

        public Definition Definition
        {
            get { return _definition ?? (_definition = DbCache.GetDefinition(MetaId)); }
            set { _definition = value; }
        }

        public List<ClassDef> ClassDefs
        {
            get { return _classDefs ?? (_classDefs = DbCache.ListClassDefs(MetaId)); }
            set { _classDefs = value; }
        }

        public string Name
        {
            // Reads the cache directly rather than the Definition property, so an assigned
            // Definition is ignored here. It throws NullReferenceException if the cache has no
            // definition for MetaId, and the name stays cached even if MetaId later changes.
            get { return _name ?? (_name = DbCache.GetDefinition(MetaId).Name); }
        }

        #region IInfoGroupDef
        IDefinition IInfoGroupDef.Definition => Definition;

        IList<IClassDef> IInfoGroupDef.ClassDefs => ClassDefs.Cast<IClassDef>().ToList();

        #endregion

        #region IBaseObject

        internal override object PrimaryKey
        {
            get { return MetaId; }
            set {
                // Unboxing requires a boxed int; any other boxed type throws InvalidCastException.
                MetaId = (int)value;
                SignalReceivedKey(MetaId, this);
            }
        }

        #endregion
        internal override int SaveOrderNo => 3;

        internal override int DeleteOrderNo => 2;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // The insert writes the caller's MetaId and does not generate one; HavePrimaryKey
            // treats only values above 0 as a key.
            var cmd = connection.CreateDbCommand("INSERT INTO \"InfoGroupDef\" (\"MetaId\", \"IsVisible\", \"InfoGroupOrder\") VALUES(@p1, @p2, @p3);");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Boolean, IsVisible));
            // DbType.Int16 matches the short InfoGroupOrder property.
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int16, InfoGroupOrder));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            var cmd =
                connection.CreateDbCommand(
                    "UPDATE \"InfoGroupDef\" SET \"IsVisible\" = @p1, \"InfoGroupOrder\" = @p2 WHERE \"MetaId\" = @p3;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Boolean, IsVisible));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int16, InfoGroupOrder));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, MetaId));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand("DELETE FROM \"InfoGroupDef\" WHERE \"MetaId\" = @p1;");
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            return cmd;
        }

        internal override void Hydrate()
        {
            throw new NotImplementedException();
        }
        public override void UpdateBaseObject(Base baseObj)
        {
        }

        public override bool HavePrimaryKey => MetaId > 0;
    }
}
