/*
 * Captures one database event for listeners: its type, time, user object, first deleted object and
 * the ids of edited objects. A second constructor builds the payload-free UpdateDbRequired marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.Db.Common
{
  public class DispatchedEvent
  {
    public DispatchedEvent(IEvent dbEvent, EventType eventType) {
      TypeOfEvent = eventType;
      TimeOfEvent = dbEvent.Time;
      User = dbEvent.Object;
      // Only the first deleted object is kept, so an event that deletes several reports one.
      DeletedObject = dbEvent.DeletedObjects.FirstOrDefault();
      EditedObjectIds = dbEvent.ObjectEventRels.Select(oer => oer.Object.ObjectId).ToList();
    }
    public DispatchedEvent(EventType eventType) {
      // Any other type throws ApplicationException; TimeOfEvent and User keep their default
      // values.
      if (eventType != EventType.UpdateDbRequired) {
        throw new ApplicationException("DispatchedEvent(.) created with wrong EventType, EventType need to be UpdateDbRequired!");
      }
      TypeOfEvent = eventType;
      DeletedObject = null;
      EditedObjectIds = new List<int>();
    }

    public DateTime TimeOfEvent { get; private set; }
    public EventType TypeOfEvent { get; private set; }
    public IObject? User { get; private set; }
    public IDeletedObject? DeletedObject { get; private set; }
    public IList<int>? EditedObjectIds { get; private set; }
  }
}
