/*
 * Subscribes to the shared static database events and forwards them to one handler delegate. While
 * active, each dispatched event is passed alone and the queue cleared; while deactivated, events
 * pile up in the queue until Activate sends them as one batch. An update-needed signal drops the
 * queue and sends one UpdateDbRequired event instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.Db.Common
{
  public class DbEventListener
  {
    public delegate void DbEventUpdateHandler(IList<DispatchedEvent> e);

    #region Private

    private bool _isDisabled;
    private DbEventUpdateHandler _updateHandler;

    private readonly IList<DispatchedEvent> _queuedEvents;

    #endregion

    #region Public

    public DbEventListener(DbEventUpdateHandler updateHandler)
    {
      _isDisabled = false;
      _queuedEvents = new List<DispatchedEvent>();

      Register(updateHandler);
    }

    public void Activate()
    {
      _isDisabled = false;
      // All queued events go to the handler as one list, and the queue is emptied even when no
      // handler is set.
      if (_updateHandler != null && _queuedEvents.Any())
        _updateHandler(_queuedEvents);
      _queuedEvents.Clear();
    }

    public void Deactivate()
    {
      _isDisabled = true;
      _queuedEvents.Clear();
    }

    public void Register(DbEventUpdateHandler updateHandler)
    {
      _updateHandler = updateHandler;
      // Each call adds another subscription, so calling it again without Unregister delivers every
      // event to this listener twice.
      DbEventDispatchBase.DbEventDispatched += new DbEventDispatchBase.DbEventDispatchedHandler(DbEventDispatcher_DbEventDispatched);
      DbEventDispatchBase.DbUpdateNeeded += new EventHandler(DbEventDispatcher_DbUpdateNeeded);
    }

    public void Unregister()
    {
      _updateHandler = null;
      // A new delegate with the same target and method compares equal, so this removes the
      // subscription Register added.
      DbEventDispatchBase.DbEventDispatched -= new DbEventDispatchBase.DbEventDispatchedHandler(DbEventDispatcher_DbEventDispatched);
      DbEventDispatchBase.DbUpdateNeeded -= new EventHandler(DbEventDispatcher_DbUpdateNeeded);
      _queuedEvents.Clear();
    }

    public IList<DispatchedEvent> GetQueue() => _queuedEvents;

    public IList<IDeletedObject> GetDeletedObjectsFromQueue() => _queuedEvents.Where(e => e.DeletedObject != null).Select(e => e.DeletedObject).ToList();

    // Return only the edited objects whose last event is not DELETE, and not deleted
    public HashSet<int> GetEditedObjectsFromQueue() {
      // Example: an edit of {5, 7} then a delete of 5 gives {7}; a later event editing 5 adds it
      // back.
      HashSet<int> editedObjectIds = new HashSet<int>();
      foreach (DispatchedEvent dEvent in _queuedEvents) {
        // UnionWith adds every id of the event; ids already present are kept as they are.
        editedObjectIds.UnionWith(dEvent.EditedObjectIds); // Add all to set 
        if (dEvent.DeletedObject != null) {
          editedObjectIds.Remove(dEvent.DeletedObject.ObjectId);
        }
      }
      return editedObjectIds;
    }

    // Return all the edited objects whose last event is not DELETE, and not deleted
    public Dictionary<int, HashSet<EventType>> GetEditedObjectsWithTypeFromQueue() {
      // Each id maps to every event type seen for it; example: two events of different types
      // editing 3 map 3 to both types, and a later delete of 3 removes the entry.
      Dictionary<int, HashSet<EventType>> objectIdsWithEvent = new Dictionary<int, HashSet<EventType>>();
      foreach (DispatchedEvent dEvent in _queuedEvents) {
        foreach (int objectId in dEvent.EditedObjectIds) {
          if (!objectIdsWithEvent.TryGetValue(objectId, out HashSet<EventType>? eventTypes)) {
            objectIdsWithEvent.Add(objectId, new HashSet<EventType>() { dEvent.TypeOfEvent });
          } else {
            eventTypes.Add(dEvent.TypeOfEvent);
          }
        }
        if (dEvent.DeletedObject != null) {
          objectIdsWithEvent.Remove(dEvent.DeletedObject.ObjectId);
        }
      }
      return objectIdsWithEvent;
    }

    #endregion

    #region DbEventDispatcher event

    private void DbEventDispatcher_DbEventDispatched(DispatchedEvent e)
    {
      _queuedEvents.Add(e);

      if (_isDisabled)
        return;

      if (_updateHandler != null)
        _updateHandler(new List<DispatchedEvent> { e });
      _queuedEvents.Clear();
    }

    private void DbEventDispatcher_DbUpdateNeeded(object sender, EventArgs e)
    {
      // Runs even while deactivated, so queued events are discarded and the handler gets only the
      // update request.
      _queuedEvents.Clear();
      _updateHandler?.Invoke(new List<DispatchedEvent>{ new DispatchedEvent(EventType.UpdateDbRequired)});
    }
    #endregion
  }
}
