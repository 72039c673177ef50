using System;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.DbModel.Entities;
using Zentafen.SystemUtils;
using NHibernate;
using NHibernate.Transaction;

namespace Zentafen.DbModel.DAO
{
    public class DbEventDispatcher : DbEventDispatchBase, ISynchronization
    {
        private static ISession _mainSession;

        private ISession _currentSession;

        public void StartEventRegistration(ITransaction transaction, ISession currentSession)
        {
            #if !DEBUG
            try
            {
            #endif
                	if (!HaveDbEventDispatchedListner) return;

                    if (_currentSession != null)
                    {
                        throw new NotSupportedException();
                    }
                    _currentSession = currentSession;

                    transaction.RegisterSynchronization(this);
                    _events = [];
                    Zentafen.DbModel.Entities.Event.OnEventNotification += OnEventNotificationHandler;
            #if !DEBUG
            }
            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
            }
            #endif
        }

        public void BeforeCompletion()
        {
        }

        public void AfterCompletion(bool success)
        {
            #if !DEBUG
            try
            {
            #endif
                if (!HaveDbEventDispatchedListner)
                {
                    Zentafen.DbModel.Entities.Event.OnEventNotification -= OnEventNotificationHandler;
                    // Frees the memory held by _events, which matters for bulk event registration
                    _events = null;
                    _currentSession = null;
                    return;
                }

                if (_currentSession == null)
                {
                    throw new NotSupportedException();
                }

                Zentafen.DbModel.Entities.Event.OnEventNotification -= OnEventNotificationHandler;

                if (!success || _events.Count == 0)
                {
                    _events = null;
                    _currentSession = null;
                    return;
                }

                var events = _events.Where(e => e.Item1.EventId != 0 || e.Item2 == 0).ToList();
                var objectEventRels = _events.SelectMany(e => e.Item1.ObjectEventRels).DistinctBy(oer => oer.ObjectId).ToList();

                PublicIdManager.TryReleaseReservedIds(_mainSession.Connection as Npgsql.NpgsqlConnection, objectEventRels.Select(oer => oer.Object.PublicId).ToList());

                bool needDataBaseUpdate = false;
                if (_currentSession != _mainSession)
                {
                    // In the new session, updating is executed as a bulk event, and since each object is parsed and updated individually, I do not see the point.
                    if (objectEventRels.Count < UPDATE_COUNT_REQUIRING_DB_UPDATE)
                    {
                        foreach (var objectEventRel in objectEventRels)
                        {
                            IObject obj = _mainSession.Get<Zentafen.DbModel.Entities.Object>(objectEventRel.ObjectId);
                            if (obj == null)
                            {
                                continue;
                            }

                            _mainSession.Evict(obj);
                            _mainSession.Refresh(obj);

                            _mainSession.Evict(obj.GeoObject);
                            foreach (IGeoRel geoRel in obj.GeoRels)
                            {
                                _mainSession.Evict(geoRel.GeoObject);
                            }

                            foreach (var attribute in obj.Attributes)
                            {
                                _mainSession.Evict(attribute);
                                _mainSession.Refresh(attribute);
                                foreach (var attributeValue in attribute.AttributeValues)
                                {
                                    _mainSession.Evict(attributeValue);
                                    _mainSession.Refresh(attributeValue);
                                }

                                foreach (var freeText in attribute.FreeTexts)
                                {
                                    _mainSession.Evict(freeText);
                                    _mainSession.Refresh(freeText);
                                }
                            }
                        }
                    }
                    else
                    {
                        needDataBaseUpdate = SignalDbUpdateNeeded();
                    }
                }

                if (!needDataBaseUpdate)
                {
                    SignalDbEventDispatched(events);
                }

                _currentSession = null;
                _events = null;

                PublicIdManager.CleanupReservedIds(_mainSession.Connection as Npgsql.NpgsqlConnection, null);

                if (!needDataBaseUpdate)
                {
                    SignalDbTransactionCompleted();
                }
            #if !DEBUG
            }
            catch (Exception exception)
            {
                _currentSession = null;
                _events = null;
                Kernel32.DebugLog(exception.ToString());
            }
            #endif
        }

        public static void Force(IObject inObj)
        {
            if (inObj is not Entities.Object obj)
            {
                return;
            }

            Zentafen.DbModel.Entities.Event forcedEvent = new(true, EventType.Forced)
            {
                Description = "FORCED EVENT. DON'T PERSIST.",
                ObjectEventRels = { new Entities.ObjectEventRel() },
            };
            forcedEvent.ObjectEventRels[0].Object = obj;
            forcedEvent.ObjectEventRels[0].ObjectId = obj.ObjectId;
        }

        public static void SetMainSession(ISession session)
        {
            _mainSession = session;
        }

        private void OnEventNotificationHandler(Entities.Event sender, EventType eventType)
        {
            if (_currentSession == null) {
                throw new NotSupportedException();
            }
            _events.Add(new Tuple<IEvent, EventType>(sender, eventType));
        }
    }
}
