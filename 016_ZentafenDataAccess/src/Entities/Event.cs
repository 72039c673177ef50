using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Data;
using System.Linq;
using Npgsql;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Properties;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// Клас за запис на събитие.
    /// </summary>
    public class Event : Base, IEvent
    {
        /// <summary>
        /// Делегат за известяване при създаване на събитие.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="eventType"></param>
        public delegate void EventNotificationHandler(Event e, EventType eventType);

        /// <summary>
        /// Издава се при създаване на събитие с известяване.
        /// </summary>
        public static event EventNotificationHandler OnEventNotification;

        /// <summary>
        /// Кешът на данните, получен от фасадата.
        /// </summary>
        private DbCache DbCache { get; }

        /// <summary>
        /// Първичен ключ на събитието.
        /// </summary>
        public int EventId { get; set; }

        /// <summary>
        /// Външният ключ към <see cref="Object"/>, който идентифицира, 
        /// към кой обект е записано събитието.
        /// </summary>
        public int ObjectId { get; set; }

        /// <summary>
        /// ISO дата, на станало събитието.
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// Текстово описание на събитието.
        /// </summary>
        public string Description { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Object _object;

        /// <summary>
        /// Връща обектът, за който е записано събитието.
        /// </summary>
        public Object Object { get { return _object ?? (_object = DbCache.GetObject(ObjectId)); } set { _object = value; } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<ObjectEventRel> _objectEventRels;

        /// <summary>
        /// Връща свързаните обекти, ако има такива.
        /// </summary>
        public IList<ObjectEventRel> ObjectEventRels
        {
            get
            {
                // The cache result is kept even when empty, so the lookup runs once per instance;
                // a null from the cache becomes an empty list, so callers never see null.
                return _objectEventRels ?? (_objectEventRels = DbCache.ListObjectEventRels( null, EventId) ?? new List<ObjectEventRel>());
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<DeletedObject> _deletedObjects;

        /// <summary>
        /// Съхранява обектите, които са изтрити при събитието.
        /// </summary>
        public IList<DeletedObject> DeletedObjects
        {
            get
            {
                return _deletedObjects ?? (_deletedObjects = DbCache.ListDeletedObjects(EventId) ?? new List<DeletedObject>());
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<IHistoricGeoObject> _historicGeoObjects;

        /// <summary>
        /// Съхранява изтегляния от историята, при връщане назад.
        /// </summary>
        public IList<IHistoricGeoObject> HistoricGeoObjects
        {
            get
            {
                return _historicGeoObjects ?? (_historicGeoObjects = DbCache.ListHistoricGeoObjectsByEvent(EventId) ?? new List<IHistoricGeoObject>());
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IList<DefinitionEventRel> _definitionEventRels;

        /// <summary>
        /// Съхранява обектите дефиниции, към който са се отнасяли събитията.
        /// </summary>
        public IList<DefinitionEventRel> DefinitionEventRels
        {
            get
            {
                return _definitionEventRels ?? (_definitionEventRels = DbCache.ListDefinitionEventRels(EventId, null) ?? new List<DefinitionEventRel>());
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DeletedMetaObject _deletedMetaObject;

        /// <summary>
        /// Съхранява изтрити събитията към обекти дефиниции.
        /// </summary>
        public DeletedMetaObject DeletedMetaObject
        {
            get { return _deletedMetaObject ?? (_deletedMetaObject = DbCache.GetDeletedMetaObject(EventId)); }
            set { _deletedMetaObject = value; }
        }

        /// <summary>
        /// Създава нов запис в базата данни. Подсигурява кеширането и издаването на събитие.
        /// </summary>
        /// <param name="dbFacade"></param>
        /// <param name="createEvent"></param>
        /// <param name="evenType"></param>
        public Event(DbaFacade dbFacade, bool createEvent, EventType evenType)
        {
            // The cache must be set before the notification fires, because listeners receive this
            // instance and may read its lazy properties.
            DbCache = dbFacade.GetDbCache();
            if (createEvent)
            {
                // Listeners run inside the constructor, so they see the event before the caller
                // has set Time, Description or ObjectId.
                OnEventNotification?.Invoke(this, evenType);
            }
        }

        /// <summary>
        /// Създава нов запис в базата данни.
        /// </summary>
        /// <param name="dbFacade"></param>
        public Event(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        IObject IEvent.Object => Object;

        /// <summary>
        /// Each call builds a new list, so adding to the returned list does not change the cached
        /// relations.
        /// </summary>
        IList<IObjectEventRel> IEvent.ObjectEventRels => ObjectEventRels.Select(oer => oer as IObjectEventRel).ToList();

        IList<IDeletedObject> IEvent.DeletedObjects => DeletedObjects.Select(dObj => dObj as IDeletedObject).ToList();

        IList<IHistoricGeoObject> IEvent.HistoricGeoObjects => HistoricGeoObjects;

        IList<IDefinitionEventRel> IEvent.DefinitionEventRels => DefinitionEventRels.Select(der => der as IDefinitionEventRel).ToList();

        internal override object PrimaryKey
        {
            get { return EventId; }
            set
            {
                // Throws if the key is not a boxed int; listeners on ReceivedKey get the new id
                // only after it is stored.
                EventId = (int)value;
                SignalReceivedKey(EventId, this);
            }
        }

        /// <summary>
        /// Events save after entities with a lower order number and delete after those with order
        /// 0.
        /// </summary>
        internal override int SaveOrderNo { get { return 2; } }
        internal override int DeleteOrderNo { get { return 1; } }

        /// <summary>
        /// Създава SQL команда за добавяне на един запис в базата данни.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // A zero ObjectId means the owning object got its key after this event was linked to
            // it, so the key is read from the linked object; reading Object here may also load it
            // from the cache.
            if (ObjectId == 0
                && Object != null)
            {
                ObjectId = Object.ObjectId;
            }
            var insertCmd = connection.CreateDbCommand(Resources.InsertIntoEvent);
            insertCmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ObjectId));
            insertCmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.DateTime, Time));
            // A null description is written as SQL NULL, unlike FreeText, which stores an empty
            // string.
            insertCmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, (object)Description ?? DBNull.Value));
            return insertCmd;
        }

        /// <summary>
        /// Създава SQL команда за обновяване на един запис в базата данни.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            var updateCmd = connection.CreateDbCommand(Resources.UpdateEvent);
            updateCmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ObjectId));
            updateCmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.DateTime, Time));
            updateCmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.String, (object)Description ?? DBNull.Value));
            updateCmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Int32, EventId));
            return updateCmd;
        }

        /// <summary>
        /// Създава SQL команда за изтриване на един запис в базата данни.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var deleteCmd = connection.CreateDbCommand("DELETE FROM \"Event\" WHERE \"EventId\" = @p1;");
            deleteCmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, EventId));
            return deleteCmd;
        }

        /// <summary>
        /// Обхожда капсулираните обекти в кеша, за да зареди в обекта нужните (tree traversal).
        /// </summary>
        internal override void Hydrate() { }

        /// <summary>
        /// Синхронизира кеширания обект в DbCache, със записания в БД след инсоерт. Позволява автогененерани ключове.
        /// </summary>
        /// <param name="baseObj"></param>
        public override void UpdateBaseObject(Base baseObj) { }

        /// <summary>
        /// Дали съдържа първичен ключ.
        /// </summary>
        public override bool HavePrimaryKey
        {
            // Keys of zero or below mean the row has not been inserted yet.
            get { return EventId > 0; }
        }
    }
}
