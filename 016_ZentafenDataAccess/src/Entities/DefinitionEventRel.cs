/*
 * Links one event to one definition as a row whose key is the pair EventId and DefinitionId. The
 * key travels as a KeyObject or as its string form, and the PrimaryKey setter spreads it into both
 * id properties. Event and Definition resolve the linked entities from the DbCache by id.
 * Assigning an Event that has no key yet subscribes to its ReceivedKey, so that EventId is filled
 * in once that event gets one. Rows are only inserted or deleted, never updated.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Properties;
using Npgsql;

namespace Zentafen.DataAccess.Entities
{
    public class DefinitionEventRel : Base, IDefinitionEventRel
    {
            #region Private Members
        /// <summary>
        /// Set only through the PrimaryKey setter, so it can be null while EventId and DefinitionId
        /// already hold values.
        /// </summary>
        private KeyObject _keyObject;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Event _event;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Definition _definition;
            #endregion
        public class KeyObject
        {
            public KeyObject(int eventId, int definitionId)
            {
                EventId = eventId;
                DefinitionId = definitionId;
            }
            /// <summary>
            /// Parses "eventId_definitionId": "12_34" gives EventId 12 and DefinitionId 34; "12" or
            /// "12_34_5" throw ApplicationException, and a non-numeric part makes Convert.ToInt32
            /// throw.
            /// </summary>
            public KeyObject(string key)
            {
                var items = key.Split('_');
                if (items.Length != 2)
                    throw new ApplicationException("key string has invalid format: " + key);
                EventId = Convert.ToInt32(items[0]);
                DefinitionId = Convert.ToInt32(items[1]);
            }
            public int EventId { get; set; }
            public int DefinitionId { get; set; }
        }
        public DefinitionEventRel(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }
        #region Private members
        private DbCache DbCache
        {
            get;
        }
        #endregion
        #region Public members
        public int EventId
        {
            get;
            set;
        }
        public int DefinitionId
        {
            get;
            set;
        }
        #endregion
        #region Read only properties
        public Event Event
        {
            get
            {
                // Resolved from the cache by EventId on first read and then kept until reassigned.
                return _event ?? (_event = DbCache.GetEvent(EventId));
            }
            set
            {
                // Detaches from the previous event first, so a key that event receives later
                // cannot overwrite EventId for the new one.
                if (_event != null)
                    _event.ReceivedKey -= event_ReceivedKey;
                _event = value;
                if (value != null)
                {
                    // With a key the id is copied now; without one, event_ReceivedKey fills
                    // EventId when the event signals its key.
                    if (value.HavePrimaryKey)
                        EventId = Convert.ToInt32(value.PrimaryKey);
                    else
                        value.ReceivedKey += event_ReceivedKey;
                }
            }
        }
        public Definition Definition
        {
            get
            {
                return _definition ?? (_definition = DbCache.GetDefinition(DefinitionId));
            }
            set
            {
                _definition = value;
                // Unlike Event, there is no subscription: assigning a Definition without a key
                // leaves DefinitionId as it was.
                if (value != null && value.HavePrimaryKey)
                    DefinitionId = Convert.ToInt32(value.PrimaryKey);
            }
        }
        IEvent IDefinitionEventRel.Event
        {
            get
            {
                return this.Event;
            }
        }
        IDefinition IDefinitionEventRel.Definition
        {
            get
            {
                return this.Definition;
            }
        }
        #endregion
        #region Methods
        private void object_ReceivedKey(EntitySavedEventArgs arg)
        {
        }
        private void event_ReceivedKey(EntitySavedEventArgs arg)
        {
            // One-shot: the handler removes itself from _event, which is still the event it was
            // registered on because the setter detaches before replacing it.
            EventId = arg.EntityIntKey;
            _event.ReceivedKey -= event_ReceivedKey;
        }
        #endregion

        #region Internal Implementation - Base
            internal override object PrimaryKey
            {
                get
                {
                    return _keyObject;
                }
                set
                {
                    // A null key is ignored; any value that is not a KeyObject is parsed from its
                    // ToString() form by the KeyObject string constructor.
                    if (value == null)
                        return;
                    var key = value as KeyObject;
                    if (key != null)
                    {
                        _keyObject = key;
                    }
                    else
                    {
                        var keyStr = value.ToString();
                        _keyObject = new KeyObject(keyStr);
                    }
                    EventId = _keyObject.EventId;
                    DefinitionId = _keyObject.DefinitionId;
                    SignalReceivedKey(_keyObject, this);
                }
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal override int SaveOrderNo
            {
                // Saves in order 3, after Definition's 0, and deletes in order 1, before
                // Definition's 5.
                get { return 3; }
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal override int DeleteOrderNo
            {
                get { return 1; }
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
            {
                ReliableNpgsqlCommand command = connection.CreateDbCommand(Resources.InsertIntoDefinitionEventRel);
                command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, EventId));
                command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, DefinitionId));
                return command;
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
            {
                // Both columns form the key, so there is nothing to update and no command is
                // returned.
                return null;
            }
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
            {
                // Deletes the single link identified by both ids.
                ReliableNpgsqlCommand command = connection.CreateDbCommand("DELETE FROM \"DefinitionEventRel\" WHERE \"EventId\" = @p1 AND \"DefinitionId\" = @p2;");
                command.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, EventId));
                command.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, DefinitionId));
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
                // Both ids must be positive; a link with either id still 0 counts as having no
                // key.
                get { return (EventId > 0) && (DefinitionId > 0); }
            }
        #endregion
    }
}
