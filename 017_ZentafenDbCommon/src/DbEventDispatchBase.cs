/*
 * Raises database notifications through static events shared by every instance, so one subscriber
 * hears every subclass. Subclasses collect event and type pairs in _events and call the protected
 * signal methods; DbEventListener subscribes to the dispatched and update-needed events.
 */
using System;
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
  public abstract class DbEventDispatchBase
  {
    #region Internal stuff

    internal delegate void DbEventDispatchedHandler(DispatchedEvent e);
    internal static event DbEventDispatchedHandler DbEventDispatched;

    #endregion

    #region Public member

    public static event EventHandler DbTransactionCompleted;

    public static event EventHandler DbUpdateNeeded;

    #endregion

    #region Protected

    protected const int UPDATE_COUNT_REQUIRING_DB_UPDATE = 33;

    public bool HaveDbEventDispatchedListner => DbEventDispatched != null;

    /// <summary>
    /// Returns whether any subscriber existed, so the caller can tell if the update request reached
    /// a handler.
    /// </summary>
    protected bool SignalDbUpdateNeeded()
    {
      if (DbUpdateNeeded != null)
      {
        DbUpdateNeeded(this, EventArgs.Empty);
        return true;
      }
      return false;
    }

    protected void SignalDbEventDispatched(IList<Tuple<IEvent, EventType>> validEvents)
    {
      // With no subscriber, ?.Invoke skips its argument, so no DispatchedEvent is built.
      foreach (var dbEventWithType in validEvents)
        DbEventDispatched?.Invoke(new DispatchedEvent(dbEventWithType.Item1, dbEventWithType.Item2));
    }

    protected void SignalDbTransactionCompleted()
    {
      DbTransactionCompleted?.Invoke(null, EventArgs.Empty);
    }

    protected const string FORCED_EVENT_TAG = "FORCED EVENT. DON'T PERSIST.";

    protected IList<Tuple<IEvent, EventType>> _events;

    #endregion
  }
}
