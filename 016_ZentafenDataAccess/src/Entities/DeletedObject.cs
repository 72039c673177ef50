/*
 * Records an object deletion tied to an event as an insert-only Base entity. The insert writes the
 * event id, public id, object id, class and subclass, update throws NotSupportedException, and
 * delete removes rows by event. ObjectId serves as the primary key.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Properties;
using Npgsql;
using System;
using System.Data;

namespace Zentafen.DataAccess.Entities
{
    public class DeletedObject : Base, IDeletedObject
    {
        public DeletedObject(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }
        private DbCache DbCache
        {
            get;
        }
        
        public int EventId
        {
            get;
            set;
        }
        public string Class
        {
            get;
            set;
        }
        public string SubClass
        {
            get;
            set;
        }
        public int ObjectId
        {
            get;
            set;
        }
        public int PublicId
        {
            get;
            set;
        }
        public Event Event
        {
            get;
            set;
        }
        /// <summary>
        /// The setter uses as, so an IEvent that is not an Event stores null.
        /// </summary>
        IEvent IDeletedObject.Event 
        { 
            get { return Event; }
            set { Event = value as Event; }
        }

            #region Internal Implementation - Base
        internal override object PrimaryKey
        {
                get { return ObjectId; }
                set
                {
                    ObjectId = (int)value;
                    SignalReceivedKey(ObjectId, this);
                }
        }
        /// <summary>
        /// Saves in order 3 and deletes in order 4.
        /// </summary>
        internal override int SaveOrderNo
        {
                get { return 3; }
        }
        internal override int DeleteOrderNo
        {
                get { return 4; }
        }
        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // EventId is taken from Event only while still 0, when the command is built, so an
            // Event assigned earlier supplies whatever id it has by then.
            if (EventId == 0 && Event != null)
                EventId = Event.EventId;
            ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.InsertIntoDeletedObject);
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, EventId));
            command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, PublicId));
            command.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, ObjectId));
            command.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.String, Class));
            // SubClass is optional and sent as DBNull.Value when null; Class is sent as is.
            command.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.String, (object)SubClass ?? DBNull.Value));
            return command;
        }
        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            throw new NotSupportedException("Update not supported on DeletedObject!");
        }
        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            // Deletes by EventId alone, so every DeletedObject row of that event is removed, not
            // only this object's.
            ReliableNpgsqlCommand command = connection.CreateDbCommand("DELETE FROM \"DeletedObject\" WHERE \"EventId\" = @p1;");
            command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, EventId));
            return command;
        }
        internal override void Hydrate()
        {
        }

        public override void UpdateBaseObject(Base baseObj)
        {
        }

        public override bool HavePrimaryKey
        {
                // An ObjectId of 0 or less means no key yet.
                get { return (ObjectId > 0); }
        }
        #endregion
    }
}
