/*
 * Represents one link between an Event and an Object, identified by the pair EventId and ObjectId
 * rather than by an id of its own. Related entities load lazily from DbCache. When an Event or
 * Object without a key is assigned, the link subscribes to its ReceivedKey event, copies the key
 * in once it arrives, then unsubscribes. The nested KeyObject carries the pair as the primary key
 * and parses the "EventId_ObjectId" form that Key produces. Inserts and deletes use both ids, and
 * there is no update.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using System;
using System.ComponentModel;
using System.Data;



namespace Zentafen.DataAccess.Entities
{
  public class ObjectEventRel : Base, IObjectEventRel
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Event _event;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Object _object;
    private KeyObject _keyObject;

    // Normally, properties is not allowed to be null but in the construtor is OK, as we don't want the developer to
    // have to remember to release the database context int the constructor. DataAccess should release it in the property.
    public ObjectEventRel(DbaFacade dbFacade)
    {
      DbCache = dbFacade.GetDbCache();
    }

    private DbCache DbCache { get; }

    public int EventId { get; set; }
    public int ObjectId { get; set; }

    /// <summary>
    /// EventId 5 and ObjectId 12 give "5_12", the form KeyObject(string) parses.
    /// </summary>
    public string Key => $"{EventId}_{ObjectId}";

    public Event Event
    {
      // Loaded once by EventId and kept; a null result is looked up again on the next read.
      get => _event ?? (_event = DbCache.GetEvent(EventId));

      set
      {
        _event = value;
        // Subscribes only when neither this link nor the assigned Event has a key yet; an Event
        // that already has one needs no handler.
        if (EventId <= 0 && _event is {EventId: 0})
        {
          _event.ReceivedKey += event_ReceivedKey;
        }
      }
    }

    public Object Object
    {
      get => _object ?? (_object = DbCache.GetObject(ObjectId));

      set
      {
        _object = value;
        if (ObjectId <= 0 && _object is {ObjectId: 0})
        {
          _object.ReceivedKey += object_ReceivedKey;
        }
      }
    }

    #region IObjectEventRel Members

    IEvent IObjectEventRel.Event => Event;

    IObject IObjectEventRel.Object => Object;

    #endregion

    #region Event Handlers

    /// <summary>
    /// Runs when the Object gets its key; it takes the key and removes itself, so it runs once.
    /// </summary>
    private void object_ReceivedKey(EntitySavedEventArgs arg)
    {
      ObjectId = arg.EntityIntKey;
      if (_object != null)
      {
        _object.ReceivedKey -= object_ReceivedKey;
      }
    }

    private void event_ReceivedKey(EntitySavedEventArgs arg)
    {
      EventId = arg.EntityIntKey;
      if (_event != null)
      {
        _event.ReceivedKey -= event_ReceivedKey;
      }
    }

    #endregion // Event Handlers

    #region Common ImsEntity Members

    internal override object PrimaryKey
    {
      // Returns only what the setter stored; it isn't built from EventId and ObjectId, so it stays
      // null until set.
      get => _keyObject;

      set
      {
        // A null key is ignored and nothing is signalled.
        if (value == null)
        {
          return;
        }

        if (value is KeyObject o)
        {
          _keyObject = o;
        }
        else
        {
          // Any other value goes through ToString and KeyObject's parser, so "5_12" gives EventId
          // 5 and ObjectId 12.
          string key = value.ToString();
          _keyObject = new KeyObject(key);
        }

        SignalReceivedKey(_keyObject, this);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override int SaveOrderNo => 3;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override int DeleteOrderNo => 1;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
    {
      // Falls back to the Event's key when the handler hasn't set EventId; reading Event here may
      // load it from the cache.
      if (EventId == 0 && Event != null)
      {
        EventId = Event.EventId;
      }

      ReliableNpgsqlCommand dbCommand = connection.CreateDbCommand(Properties.Resources.InsertIntoObjectEventRel);
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, EventId));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, ObjectId));
      return dbCommand;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
    {
      // Returns null, since the entity holds no values besides its two ids.
      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
    {
      // ObjectEventRel doesn't have an AutoId.

      ReliableNpgsqlCommand dbCommand =
        connection.CreateDbCommand("DELETE FROM \"ObjectEventRel\" " +
                                                                 "WHERE \"EventId\" = @p1 " +
                                                                 "AND \"ObjectId\" = @p2;");
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, EventId));
      dbCommand.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, ObjectId));
      return dbCommand;
    }

    internal override void Hydrate()
    {
      // No child references
    }

    public override void UpdateBaseObject(Base baseObj)
    {
      // Not required
    }

    /// <summary>
    /// Both ids must be positive; either one at 0 means no key.
    /// </summary>
    public override bool HavePrimaryKey => EventId > 0 && ObjectId > 0;

    #endregion // Common ImsEntity Members

    public class KeyObject
    {
      public KeyObject(int eventId, int objectId)
      {
        EventId = eventId;
        ObjectId = objectId;
      }

      public KeyObject(string key)
      {
        // "5_12" splits into 5 and 12; a string without exactly one '_' throws, and a non-numeric
        // part makes Convert.ToInt32 throw FormatException.
        string[] parts = key.Split('_');
        if (parts.Length != 2)
        {
          throw new ApplicationException("key string has invalid format: " + key);
        }

        EventId = Convert.ToInt32(parts[0]);
        ObjectId = Convert.ToInt32(parts[1]);
      }

      public int EventId { get; set; }
      public int ObjectId { get; set; }
    }
  }
}
