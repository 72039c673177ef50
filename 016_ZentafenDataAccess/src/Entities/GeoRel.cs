/*
 * Persists the link between a geo object and a data object as a row keyed by both ids, and takes
 * part in the Base save cycle through dirty state, save and delete order and command builders. Id
 * setters and navigation setters move an Unchanged entity to Changed. StoreOriginalValues
 * snapshots both ids so that deletion and UpdateBaseObject(null) can still reach the stored row
 * after the current ids change or drop to 0. Hydrate and UpdateBaseObject resync the referenced
 * objects from the DbCache or from another GeoRel.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Npgsql;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Properties;

namespace Zentafen.DataAccess.Entities
{
    public class GeoRel : Base, IGeoRel
    {
        /// <summary>
        /// Shared by all instances: each new GeoRel takes the next number, starting at 1, as its
        /// InternId; the number is not written by the commands here.
        /// </summary>
        static int _nextId = 1;
        public int InternId = _nextId++;

        /// <summary>
        /// Ids go through the public setters, which only change the dirty state when it is
        /// Unchanged; a null geoObject or obj throws a NullReferenceException.
        /// </summary>
        public GeoRel(DbaFacade dbFacade, GeoObject geoObject, Object obj)
        {
            _geoObject = geoObject;
            GeoObjectId = geoObject.ObjectId;
            _object = obj;
            ObjectId = obj.ObjectId;
            DbCache = dbFacade.GetDbCache();
        }

        public GeoRel(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        private DbCache DbCache { get; }

        private int _origGeoObjectId;
        private int _origObjectId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _geoObjectId;
        public int GeoObjectId
        {
            get { return _geoObjectId; }
            set
            {
                // Assigning the current value leaves the dirty state alone; New, Deleted and
                // DontSave are never overwritten here.
                if (_geoObjectId == value)
                    return;
                _geoObjectId = value;
                if (_dirtyState == DirtyState.Unchanged)
                    _dirtyState = DirtyState.Changed;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _objectId;
        public int ObjectId
        {
            get { return _objectId; }
            set
            {
                if (_objectId == value)
                    return;
                _objectId = value;
                if (_dirtyState == DirtyState.Unchanged)
                    _dirtyState = DirtyState.Changed;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Object _object;
        public Object Object
        {
            get { return _object ?? (_object = DbCache.GetObject(ObjectId)); }
            set
            {
                // Returns early when the id already matches, even if nothing is cached yet;
                // assigning null sets the id to 0 and marks the link Changed.
                if (value != null && _objectId == value.ObjectId)
                    return;
                _object = value;
                _objectId = _object?.ObjectId ?? 0;
                if (_dirtyState == DirtyState.Unchanged)
                    _dirtyState = DirtyState.Changed;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GeoObject _geoObject;
        public GeoObject GeoObject
        {
            get { return _geoObject ?? (_geoObject = DbCache.GetGeoObject(GeoObjectId)); }
            set
            {
                // Unlike the Object setter, this also requires a cached instance before skipping,
                // so a first assignment with a matching id still stores the reference.
                if (value != null && _geoObjectId == value.ObjectId && _geoObject != null)
                    return;
                _geoObject = value;
                _geoObjectId = _geoObject?.ObjectId ?? 0;
                if (_dirtyState == DirtyState.Unchanged)
                    _dirtyState = DirtyState.Changed;
            }
        }

        public class KeyObject
        {
            public KeyObject(int objectId, int geoObjectId)
            {
                ObjectId = objectId;
                GeoObjectId = geoObjectId;
            }

            /// <summary>
            /// Splitting on '_' must give exactly three parts: the first is ObjectId, the second
            /// GeoObjectId, and the third is not used. "7_42_a" gives 7 and 42, "7_42" throws
            /// ApplicationException, and non-numeric parts make Convert.ToInt32 throw.
            /// </summary>
            public KeyObject(string key)
            {
                var keys = key.Split('_');
                if (keys.Length != 3)
                    throw new ApplicationException(string.Format("key string has invalid format: {0}", key));
                ObjectId = Convert.ToInt32(keys[0]);
                GeoObjectId = Convert.ToInt32(keys[1]);
            }

            public int ObjectId { get; set; }
            public int GeoObjectId { get; set; }
        }

        #region IGeoRel
        IObject IGeoRel.Object => Object;

        IGeoObject IGeoRel.GeoObject => GeoObject;
        #endregion

        internal int OrigObjectId => _origObjectId;
        internal int OrigGeoObjectId => _origGeoObjectId;

        /// <summary>
        /// Snapshot of the ids as stored; CreateDeleteCommand, SetDirtyChanged and the null branch
        /// of UpdateBaseObject fall back on these values.
        /// </summary>
        internal void StoreOriginalValues()
        {
            _origObjectId = _objectId;
            _origGeoObjectId = _geoObjectId;
        }

        KeyObject _keyObject;
        internal override object PrimaryKey
        {
            get { return _keyObject; }
            // A null value is ignored. A KeyObject is used as it is; any other value is parsed
            // from its ToString text with the three-part rule. In both cases the key is then
            // signalled to Base.
            set
            {
                if (value == null)
                    return;
                var keyObject = value as KeyObject;
                if (keyObject != null)
                    _keyObject = keyObject;
                else
                {
                    var keyString = value.ToString();
                    _keyObject = new KeyObject(keyString);
                }
                SignalReceivedKey(_keyObject, this);
            }
        }
        /// <summary>
        /// A Changed request applies only from Unchanged or Changed, so a New link stays New. A
        /// Deleted request becomes Deleted when either the current or the original id pair is fully
        /// non-zero, because a row may exist. Otherwise it becomes DontSave: with ObjectId 0,
        /// GeoObjectId 5 and originals 0/0 there is nothing to delete. Any other requested state is
        /// ignored.
        /// </summary>
        public override void SetDirtyChanged(DirtyState dirtyState = DirtyState.Changed)
        {
            if (dirtyState == DirtyState.Changed)
            {
                if (_dirtyState == DirtyState.Unchanged || _dirtyState == DirtyState.Changed)
                    _dirtyState = dirtyState;
            }
            else if (dirtyState == DirtyState.Deleted)
            {
                if (_dirtyState != DirtyState.DontSave)
                {
                    if ((ObjectId != 0 && GeoObjectId != 0) || (_origObjectId != 0 && _origGeoObjectId != 0))
                        _dirtyState = dirtyState;
                    else
                        _dirtyState = DirtyState.DontSave;
                }
            }
        }

        /// <summary>
        /// Ordering ranks for the Base save logic; HistoricGeoObject uses 4 and 2, and InfoGroupDef
        /// uses 3 and 2.
        /// </summary>
        internal override int SaveOrderNo => 3;

        internal override int DeleteOrderNo => 0;

        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            // Ids still at 0 are taken from the referenced objects, which can carry ids assigned
            // after this link was built. Going through the setters can mark the link Changed.
            if (ObjectId == 0 && Object != null)
                ObjectId = Object.ObjectId;
            if (GeoObjectId == 0 && GeoObject != null)
                GeoObjectId = GeoObject.ObjectId;

            // The resource SQL takes @p1 as ObjectId and @p2 as GeoObjectId.
            var cmd = connection.CreateDbCommand(Resources.InsertIntoGeoRel);
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ObjectId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, GeoObjectId));
            return cmd;
        }

        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            return null; // not updatable
        }

        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var cmd = connection.CreateDbCommand(@"DELETE FROM ""GeoRel"" WHERE ""ObjectId"" = @p1 AND ""GeoObjectId"" = @p2;");
            // Falls back to the original ids when a current id is 0 or less; for example, after
            // Object is set to null, ObjectId is 0 and the stored original id addresses the row.
            cmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ObjectId > 0 ? ObjectId : _origObjectId));
            cmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, GeoObjectId > 0 ? GeoObjectId : _origGeoObjectId));
            return cmd;
        }

        internal override void Hydrate()
        {
            // Resolves the geo object for the current id. It stops when both the cached and the
            // resolved instance are null or are the same instance, and it keeps a New geo object
            // that the cache does not know yet. Otherwise it replaces and hydrates the geo object,
            // then loads and hydrates the data object only when Object still reads null and the
            // cache has one.
            var geoObject = DbCache.GetGeoObject(GeoObjectId);

            if ((_geoObject == null && geoObject == null) || _geoObject == geoObject)
                return;

            if (_geoObject != null && _geoObject.DirtyState == DirtyState.New && geoObject == null)
                return;

            _geoObject = geoObject;
            _geoObject?.Hydrate();

            var dataObject = DbCache.GetObject(ObjectId);
            if (Object == null && dataObject != null)
            {
                Object = dataObject;
                Object.Hydrate();
            }
        }

        public override void UpdateBaseObject(Base baseObj)
        {
            // With a source, it copies references, ids and finally the source's dirty state,
            // overriding any change the id setters made. Without one, it restores the original
            // ids, reloads missing references from the cache and reverts a Deleted mark to
            // Unchanged.
            if (baseObj != null)
            {
                var geoRel = (GeoRel)baseObj;
                _geoObject = geoRel.GeoObject;
                GeoObjectId = geoRel.GeoObjectId;
                _object = geoRel.Object;
                ObjectId = geoRel.ObjectId;
                _dirtyState = baseObj.DirtyState;
            }
            else
            {
                // make sure we have correct ids even if baseObj has no data
                ObjectId = _origObjectId;
                GeoObjectId = _origGeoObjectId;
                if (Object == null)
                    Object = DbCache.GetObject(ObjectId);
                if (GeoObject == null)
                    GeoObject = DbCache.GetGeoObject(GeoObjectId);
                if (DirtyState == DirtyState.Deleted)
                    _dirtyState = DirtyState.Unchanged;
            }
        }
        /// <summary>
        /// Both ids must be positive; a link with only one side stored has no key yet.
        /// </summary>
        public override bool HavePrimaryKey => GeoObjectId > 0 && ObjectId > 0;
    }
}
