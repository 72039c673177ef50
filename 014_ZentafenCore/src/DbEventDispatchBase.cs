using System;
using System.Collections.Generic;

namespace Zentafen.Db.Common
{
    /// <summary>
    /// Static events are shared by all dispatchers, so handlers receive events from every instance.
    /// </summary>
    public abstract class DbEventDispatchBase
    {
        #region Delegate

        /// <summary>
        /// This delagate signals that a DbEvent was dispatched. <b>DbEventDispatched</b> is triggered before DbTransactionCompleted.
        /// </summary>
        /// <param name="e">Dispatched Event</param>
        public delegate void DbEventDispatchedHandler(DispatchedEvent e);

        #endregion

        #region Const

        protected const string FORCED_EVENT_TAG = "FORCED EVENT. DON'T PERSIST.";
        protected const int UPDATE_COUNT_REQUIRING_DB_UPDATE = 33;

        #endregion

        #region Events

        /// <summary>
        /// This event is signaled for validated and purged DbEvents. The event handler can register for this event and may update itself.
        /// </summary>
        public static event DbEventDispatchedHandler DbEventDispatched;

        /// <summary>
        /// This event is signaled if a transaction was committed.
        /// </summary>
        public static event EventHandler DbTransactionCompleted;

        /// <summary>
        /// This event is signaled if the DB is changed by another process.
        /// </summary>
        public static event EventHandler DbUpdateNeeded;

        #endregion

        protected IList<Tuple<IEvent, EventType>> _events;

        public bool HaveDbEventDispatchedListner => DbEventDispatched != null;

        protected bool SignalDbUpdateNeeded()
        {
            // Returns whether any handler was listening, so callers can tell the signal was
            // received.
            if (DbUpdateNeeded != null)
            {
                DbUpdateNeeded(this, EventArgs.Empty);
                return true;
            }

            return false;
        }

        /// <summary>
        /// One callback per event, in list order.
        /// </summary>
        protected void SignalDbEventDispatched(IList<Tuple<IEvent, EventType>> validEvents)
        {
            foreach (var item in validEvents)
            {
                DbEventDispatched?.Invoke(new DispatchedEvent(item.Item1, item.Item2));
            }
        }

        protected void SignalDbTransactionCompleted()
        {
            // Raised with a null sender since the event is static.
            DbTransactionCompleted?.Invoke(null, EventArgs.Empty);
        }
    }
}
