/*
 * Builds a read-only snapshot of a dispatched database event. It is either copied from an IEvent
 * with an EventType chosen by the caller, or built as an empty marker that carries only
 * EventType.UpdateDbRequired.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zentafen.Db.Common
{
    /// <summary>
    /// Describes a tuple of IEvent and EventType, where EventType is not the persistent type (DBEvent. Type).
    /// </summary>
    public class DispatchedEvent
    {
        public DispatchedEvent(IEvent dbEvent, EventType eventType)
        {
            TypeOfEvent = eventType;
            TimeOfEvent = dbEvent.Time;
            User = dbEvent.Object;

            // Only the first deleted object is kept, and it is null when the event deleted
            // nothing.
            DeletedObject = dbEvent.DeletedObjects.FirstOrDefault();
            EditedObjectIds = dbEvent.ObjectEventRels.Select(oer => oer.Object.ObjectId).ToList();
        }

        /// <summary>
        /// The marker form leaves TimeOfEvent at its default and User null, and it gives an empty
        /// id list so callers can still enumerate it.
        /// </summary>
        public DispatchedEvent(EventType eventType)
        {
            if (eventType != EventType.UpdateDbRequired)
            {
                throw new ApplicationException("DispatchedEvent(.) created with wrong EventType, EventType need to be UpdateDbRequired!");
            }

            TypeOfEvent = eventType;
            DeletedObject = null;
            EditedObjectIds = new List<int>();
        }

        public DateTime TimeOfEvent { get; private set; }

        public EventType TypeOfEvent { get; private set; }

        public IObject User { get; private set; }

        public IDeletedObject DeletedObject { get; private set; }

        public IList<int> EditedObjectIds { get; private set; }
    }
}
