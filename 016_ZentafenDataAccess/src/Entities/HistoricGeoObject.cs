/*
 * Stores a snapshot of a geo object tied to an event: object, meta and symbol ids, plus an
 * optional geometry and raster. Rows are only inserted and deleted through the Base save cycle. Id
 * becomes the key when PrimaryKey is set and signalled, the update builder throws, and Hydrate and
 * UpdateBaseObject do nothing. Event is resolved lazily from the DbCache by EventId.
 */
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using NetTopologySuite.Geometries;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Properties;
using Zentafen.Geometry;

namespace Zentafen.DataAccess.Entities
{
    public class HistoricGeoObject : Base, IHistoricGeoObject
    {
        public HistoricGeoObject(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        private DbCache DbCache { get; }

        public int Id { get; set; }

        /// <summary>
        /// ObjectId and SymbolId are nullable and are written as DBNull when empty.
        /// </summary>
        public int? ObjectId { get; set; }

        public int EventId { get; set; }

        public int MetaId { get; set; }

        public int? SymbolId { get; set; }

        public NetTopologySuite.Geometries.Geometry Geometry { get; set; }

        public Raster Raster { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Event _event;

        public Event Event
        {
            get { return _event ?? (_event = DbCache.GetEvent(EventId)); }
            set { _event = value; }
        }

        #region IHistoricGeoObject

        IEvent IHistoricGeoObject.Event
        {
            get { return Event; }
            // Because of the 'as' cast, assigning an IEvent that is not an Event clears the
            // reference.
            set { Event = value as Event; }
        }

        #endregion

        #region IBaseObject

        internal override object PrimaryKey
        {
            get { return Id; }
            set {
                // Unboxing requires a boxed int; a boxed long or a string throws
                // InvalidCastException.
                Id = (int)value;
                SignalReceivedKey(Id, this);
            }
        }

        /// <summary>
        /// Marks the record Deleted whatever its current state or Id.
        /// </summary>
        public override void SetDirtyDeleted()
        {
            _dirtyState = DirtyState.Deleted;
        }

        #endregion

        internal override int SaveOrderNo => 4;

        internal override int DeleteOrderNo => 2;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // A zero EventId is taken from the assigned Event, which may have received its id when
            // it was saved.
            if (EventId == 0 && Event != null)
                EventId = Event.EventId;

            var cmd = connection.CreateDbCommand(Resources.InsertIntoHistoricGeoObject);
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ObjectId ?? (object) System.DBNull.Value));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, EventId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, MetaId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, SymbolId ?? (object) System.DBNull.Value));
            if (Geometry != null)
            {
                // The geometry goes in as PostGIS binary from GeometryConverter; no geometry
                // writes DBNull.
                var bytea = GeometryConverter.ToPostGIS(Geometry);
                cmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Binary, bytea));
            }
            else
                cmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Binary, System.DBNull.Value));

            if (Raster != null)
            {
                // The @p6 placeholder in the SQL text is rewritten. With a raster it is wrapped as
                // make_raster(@p6) and bound to the raster bytes. Without one it becomes the
                // literal null and no @p6 parameter is added. Replace changes every "@p6" in the
                // text.
                cmd.CommandText = cmd.CommandText.Replace("@p6", "make_raster(@p6)");
                cmd.Parameters.Add(DbUtils.CreateParameter("@p6", DbType.Binary, Raster.AsByteArray()));
            }
            else
                cmd.CommandText = cmd.CommandText.Replace("@p6", "null");

            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            throw new System.NotImplementedException("HistoricGeoObject is never updateable!");
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand(@"DELETE FROM ""HistoricGeoObject"" WHERE ""Id"" = @p1;");
            // Deletion addresses the row by Id alone.
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, Id));
            return cmd;
        }

        internal override void Hydrate()
        {
        }
        public override void UpdateBaseObject(Base baseObj)
        {
        }
        public override bool HavePrimaryKey => Id > 0;
    }
}
