/*
 * Collects entity events raised during one database transaction and publishes them to listeners
 * once the transaction finishes. StartEventRegistration binds the dispatcher to a session and
 * hooks it into the transaction, so Commit or Rollback later calls AfterCompletion. It also
 * subscribes to the static event notification that fills _events. AfterCompletion unsubscribes and
 * discards everything on rollback or when nothing was recorded. Otherwise it releases reserved
 * public IDs, reloads the changed objects into the shared main session when the transaction ran on
 * another session, and then signals listeners. SetMainSession must have been called before
 * AfterCompletion or Force use the static main session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;

namespace Zentafen.DataAccess;

public class DbEventDispatcher : DbEventDispatchBase
{
    /// <summary>
    /// Shared by every dispatcher. It is the session whose cached copies are refreshed after other
    /// sessions commit, and whose connection is used for reserved-ID cleanup.
    /// </summary>
    private static DbaSession _mainSession;
    /// <summary>
    /// Non-null only from StartEventRegistration until AfterCompletion ends. It guards against a
    /// second registration and against notifications arriving outside a transaction.
    /// </summary>
    private DbaSession _currentSession;

    public void StartEventRegistration(DbTransaction transaction, DbaSession currentSession)
    {
        // Every failure here is only logged, including the NotSupportedException for a repeated
        // registration. A second call while registered therefore keeps the first registration and
        // subscribes nothing new.
        try
        {
            if (!HaveDbEventDispatchedListner)
            {
                return;
            }

            // One transaction per connection is allowed,
            // while in this transaction, we do not expect it to be replaced by another.
            if (_currentSession != null)
            {
                throw new NotSupportedException();
            }

            _currentSession = currentSession;

            // Makes the transaction call AfterCompletion from its Commit and Rollback.
            transaction.RegisterSynchronization(this);

            // The list is created before subscribing, because the handler adds to it as soon as a
            // notification fires.
            _events = [];

            Entities.Event.OnEventNotification += OnEventNotificationHandler;
        }
        catch (Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    public void AfterCompletion(bool success)
    {
        try
        {
            // With no listeners the subscription and state are still torn down, so the next
            // StartEventRegistration is not refused.
            if (!HaveDbEventDispatchedListner)
            {
                Entities.Event.OnEventNotification -= OnEventNotificationHandler;
                _events = null;
                _currentSession = null;
                return;
            }

            // One transaction per connection is allowed, StartEventRegistration is done from BeginTransaction so this should never be null
            if (_currentSession == null)
            {
                throw new NotSupportedException();
            }

            // From here on, notifications raised during the reload below no longer reach the
            // handler.
            Entities.Event.OnEventNotification -= OnEventNotificationHandler;

            // On rollback, or when no event was recorded, nothing is released, reloaded or
            // signalled.
            if (!success || _events.Count == 0)
            {
                _events = null;
                _currentSession = null;
                return;
            }

            // Distinct to fix bugs in NHibernate where same object can be added twice to the object list (bug in PrivilegeSet in client for example)
            var eventsValid = _events.Where(e => e.Item1.EventId != 0 || e.Item2 == EventType.Forced).ToList();
            // Valid events are those with a non-zero EventId or of Forced type, such as those
            // Force builds. Object relations, however, come from all recorded events and are
            // reduced to one per ObjectId; for example, relations for objects 5, 5 and 8 leave 5
            // and 8.
            var eventObjRels = _events.SelectMany(e => e.Item1.ObjectEventRels).DistinctBy(oer => oer.ObjectId).ToList();

            var mainObjIdsInChange = eventObjRels.Select(validOer => validOer.ObjectId).ToList();
            // The queue is seeded with the changed IDs; the reload loop below may append parent
            // and child IDs to it.
            var queValid = mainObjIdsInChange.ToQueue(false);

            // Public IDs of objects in this commit are removed from the reservation table and
            // cache. Relations without a loaded Object contribute nothing.
            PublicIdManager.TryReleaseReservedIds(_mainSession.Connection, eventObjRels.Where(oer => oer.Object != null).Select(oer => oer.Object.PublicId).ToList());

            var haveInvalidatedCaches = false;

            // The reload of cached copies runs only when the transaction belonged to a session
            // other than the main one.
            if (_currentSession != _mainSession)
            {
                // to avoid using this optimization when a lot of events happens at once, because then reload is faster.
                if (eventObjRels.Count < UPDATE_COUNT_REQUIRING_DB_UPDATE)
                {
                    // Records IDs already reloaded, so a parent or child reached from several
                    // changed objects is queued once.
                    var hsObjectIds = new HashSet<int>();

                    while (queValid.Any())
                    {
                        // Only IDs from the original change set expand to neighbours. If changed
                        // object 5 has parent 2 and child 9, the queue becomes 2, 9; reloading
                        // those adds nothing more, since they were not in the change set.
                        var objectId = queValid.Dequeue();

                        var o = _mainSession.DbFacade.Get<IObject>(objectId);
                        // IDs the main session cannot load are skipped.
                        if (o == null)
                        {
                            continue;
                        }

                        // Reads GeoObject while o is still attached, before the evict and refresh
                        // below.
                        _ = o.GeoObject;

                        // Evicting and then refreshing makes the main session drop its cached
                        // state and read the committed row. The same pair is applied to
                        // attributes, their values, free texts and relations that have no event.
                        _mainSession.DbFacade.Evict(o);
                        _mainSession.DbFacade.Refresh(o);

                        // Geo objects are only evicted, not refreshed.
                        _mainSession.DbFacade.Evict(o.GeoObject);

                        foreach (var oGeoRel in o.GeoRels)
                        {
                            _mainSession.DbFacade.Evict(oGeoRel.GeoObject);
                        }

                        foreach (var objectAttribute in o.Attributes)
                        {
                            _mainSession.DbFacade.Evict(objectAttribute);
                            _mainSession.DbFacade.Refresh(objectAttribute);

                            foreach (var attributeValue in objectAttribute.AttributeValues)
                            {
                                _mainSession.DbFacade.Evict(attributeValue);
                                _mainSession.DbFacade.Refresh(attributeValue);
                            }

                            foreach (var freeText in objectAttribute.FreeTexts)
                            {
                                _mainSession.DbFacade.Evict(freeText);
                                _mainSession.DbFacade.Refresh(freeText);
                            }
                        }

                        // Only relations with no Event are reloaded.
                        foreach (var objEvRel in o.ObjectEventRels.Where(objEvRel => objEvRel.Event == null))
                        {
                            _mainSession.DbFacade.Evict(objEvRel);
                            _mainSession.DbFacade.Refresh(objEvRel);
                        }

                        ((DbaFacade)_mainSession.DbFacade).Refresh(o);

                        hsObjectIds.Add(o.ObjectId);

                        // Check if need to check for edge cases, we have invalidated ParentObject and ChildObject
                        if (mainObjIdsInChange.Contains(objectId))
                        {
                            // Parent and Children may be null; neighbours already queued or
                            // reloaded are not added again.
                            if (o.Parent != null)
                            {
                                foreach (var objectRel in o.Parent)
                                {
                                    if (queValid.Contains(objectRel.ParentId) || hsObjectIds.Contains(objectRel.ParentId))
                                        continue;

                                    queValid.Enqueue(objectRel.ParentId);
                                }
                            }

                            if (o.Children != null)
                            {
                                foreach (var objectRel in o.Children)
                                {
                                    if (queValid.Contains(objectRel.ChildId) || hsObjectIds.Contains(objectRel.ChildId))
                                        continue;

                                    queValid.Enqueue(objectRel.ChildId);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Above the threshold, a single update signal replaces the per-object reload.
                    // When it returns true, the event and completion signals below are skipped.
                    haveInvalidatedCaches = SignalDbUpdateNeeded();
                }
            }

            if (!haveInvalidatedCaches)
            {
                SignalDbEventDispatched(eventsValid);
            }

            // Cleared before the final signal; the reserved-ID cleanup below runs whichever branch
            // was taken.
            _currentSession = null;
            _events = null;

            // A null user removes reservations older than three hours or already used by an
            // Object.
            PublicIdManager.CleanupReservedIds(_mainSession.Connection, null);

            if (!haveInvalidatedCaches)
            {
                SignalDbTransactionCompleted();
            }
        }
        catch (Exception ex)
        {
            // Any failure is logged and the subscription and state are reset, so a later
            // registration is not refused.
            Kernel32.DebugLog(ex.ToString());
            Entities.Event.OnEventNotification -= OnEventNotificationHandler;
            _currentSession = null;
            _events = null;
        }
    }

    /// <summary>
    /// Dispatch event for object that is not persisted.
    /// </summary>
    public static void Force(Db.Common.IObject inObj)
    {
        // Only Entities.Object instances are handled; any other IObject returns without effect.
        if (inObj is not Entities.Object obj)
            return;

        // EventType.Forced lets AfterCompletion keep this event whatever its EventId.
        var ev = new Entities.Event(_mainSession.DbFacade as DataAccess.DbaFacade, createEvent: true, evenType: EventType.Forced)
        {
            Description = "FORCED EVENT. DON'T PERSIST.",
            ObjectEventRels =
            {
                new Entities.ObjectEventRel(_mainSession.DbFacade as DataAccess.DbaFacade),
            },
        };

        // The single relation is linked to the object and its ID, which AfterCompletion uses to
        // pick the objects to reload.
        ev.ObjectEventRels[0].Object = obj;
        ev.ObjectEventRels[0].ObjectId = obj.ObjectId;
    }

    public static void SetMainSession(DbaSession session)
    {
        _mainSession = session;
    }

    private void OnEventNotificationHandler(IEvent sender, EventType eventType)
    {
        // Notifications are expected only while registered; outside that window this throws back
        // to the code raising the event.
        if (_currentSession == null)
        {
            throw new NotSupportedException();
        }

        _events.Add(new(sender, eventType));
    }
}
