using System;
using System.Diagnostics;
using System.Data;
using NetTopologySuite.Geometries;
using Npgsql;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.DataAccess.Properties;
using Zentafen.Db.Common.Data;
using System.Collections.Generic;

namespace Zentafen.DataAccess.Entities
{
    /// <summary>
    /// Представлява GeoObject таблицата в базата данни.
    /// </summary>
    public class GeoObject : Base, IGeoObject
    {
        /// <summary>
        /// Numbers instances in creation order within the process; the static counter is not
        /// thread-safe and is unrelated to ObjectId.
        /// </summary>
        public int InternId = _nextId++; private static int _nextId = 1;

        private DbCache DbCache { get; }

        /// <summary>
        /// Външен ключ, който сочи към Обекта, към което се отнася .
        /// </summary>
        public int ObjectId { get; set; }

        /// <summary>
        /// Външен ключ, който сочи към Мета обекта. (Дефиницията на географски обект)
        /// </summary>
        public int MetaId { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int? _symbolId;

        /// <summary>
        /// Външен ключ, който сочи към Символът за визуализация на обекти.
        /// </summary>
        public int? SymbolId
        {
            get { return _symbolId; }
            set
            {
                // The dirty check runs before the field is written, because the comparison needs
                // the old value.
                if (_symbolId != value
                    && DirtyState == DirtyState.Clean)
                {
                    SetDirtyChanged(
                       DirtyState.Changed);
                }
                _symbolId = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NetTopologySuite.Geometries.Geometry _geometry;

        /// <summary>
        /// Геометрията за визуализиране, като вектор.
        /// </summary>
        public NetTopologySuite.Geometries.Geometry Geometry
        {
            get { return _geometry; }
            set
            {
                _geometry = value;
                if (_dirtyState == DirtyState.Clean)
                {
                    _dirtyState = DirtyState.Changed;
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Raster _raster;
        /// <summary>
        /// Растерната графика за визуализиране на географския обект.
        /// </summary>
        public Raster Raster
        {
            get { return _raster; }
            set
            {
                _raster = value;
                if (_dirtyState == DirtyState.Clean)
                {
                    _dirtyState = DirtyState.Changed;
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Object _object;
        /// <summary>
        /// Дава достъп до обекта, който географския обект е дефиниция. Движи се с DB кеширане.
        /// </summary>
        public Object Object
        {
            get { return _object ?? (_object = DbCache.GetObject(ObjectId)); }
            set { _object = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GeoRel _geoRel;

        /// <summary>
        /// Дава достъп до обектите парент, с които е свързан ефиниция на географския обект. Движи се с DB кеширане.
        /// </summary>
        public GeoRel GeoRel
        {
            get { return _geoRel ?? (_geoRel = DbCache.GetGeoRel(ObjectId)); }
            set
            {
                _geoRel = value;
                // Only a relation with a stored key is pushed into the cache; when it points at
                // this geo object, it is linked back to this instance first.
                if (_geoRel != null
                    && _geoRel.GeoObjectId > 0)
                {
                    if (_geoRel.GeoObjectId == ObjectId)
                    {
                        _geoRel.GeoObject = this;
                    }
                    DbCache.UpdateObjectInCache(_geoRel, false);
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GeoObjectDef _geoObjectDef;

        /// <summary>
        /// Дава достъп до дефиницията. Движи се с DB кеширане.
        /// </summary>
        public GeoObjectDef GeoObjectDef
        {
            get { return _geoObjectDef ?? (_geoObjectDef = DbCache.GetGeoObjectDef(this.MetaId)); }
            set
            {
                _geoObjectDef = value;
                // Setting null keeps the old MetaId, so the definition reloads from the cache on
                // the next read.
                if (value != null)
                {
                    MetaId = value.MetaId;
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SymbolDef _symbolDef;

        /// <summary>
        /// Съдържа символа за визуализация на обекта. Ако е null се използва този от мета обекта по подразбиране.
        /// </summary>
        public SymbolDef Symbol
        {
            get
            {
                if (_symbolDef == null
                    && SymbolId.HasValue)
                {
                    _symbolDef = DbCache.GetSymbolDef(SymbolId.Value);
                }
                return _symbolDef;
            }
            set
            {

                // Only a first assignment on a clean entity marks it changed; replacing an
                // existing symbol relies on the SymbolId setter to mark the change.
                if (_symbolDef == null
                    && value != null
                    && DirtyState == DirtyState.Clean)
                {
                    SetDirtyChanged(
                       DirtyState.Changed);
                }
                _symbolDef = value;
                if (value != null)
                {
                    // Keeps SymbolId in step with the symbol, which also marks the entity changed
                    // when the id differs.
                    SymbolId = value.SymbolId;
                }
            }
        }

        /// <summary>
        /// Създава нов запис в базата данни.
        /// </summary>
        /// <param name="dbFacade"></param>
        public GeoObject(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        /// <summary>
        /// Създава нов запис в базата данни.
        /// </summary>
        /// <param name="dbFacade"></param>
        /// <param name="obj"></param>
        /// <param name="geoObjectDef"></param>
        /// <param name="symbolDef"></param>
        public GeoObject(DbaFacade dbFacade, Object obj, GeoObjectDef geoObjectDef, SymbolDef symbolDef)
        {
            DbCache = dbFacade.GetDbCache();
            _object = obj;
            ObjectId = obj.ObjectId;
            // A new object has no database key yet, so this instance subscribes to receive it once
            // the object is inserted.
            if (_object.DirtyState == DirtyState.New)
            {
                _object.ReceivedKey += object_ReceivedKey;
            }
            _geoObjectDef = geoObjectDef;
            MetaId = geoObjectDef.MetaId;
            _symbolDef = symbolDef;
            // A null symbol leaves SymbolId null, so the meta object's default symbol applies.
            SymbolId = symbolDef?.SymbolId;
        }

        /// <summary>
        /// Мета обекта за географски обект.
        /// </summary>
        public GeoObjectDef Meta
        {
            get { return GeoObjectDef; }
            set { GeoObjectDef = value; }
        }

        IList<IGeoRel> IGeoObject.GeoRels
        {
            get
            {
                if (GeoRel == null)
                {
                    return new List<IGeoRel>();
                }
                return new List<IGeoRel>(new[] { GeoRel });
            }
        }


        IGeoObjectDef IGeoObject.Meta
        {
            get { return Meta; }
        }


        int IGeoObject.GeoObjectParentPublicId
        {
            get
            {
                // Returns -1 when there is no parent relation.
                return (GeoRel != null ? GeoRel.Object.PublicId : -1);
            }
        }

        IObject IGeoObject.Object
        {
            get { return Object; }
        }

        ISymbolDef IGeoObject.Symbol
        {
            get { return Symbol; }
            set { ((IGeoObject)this).SetSymbol(value); }
        }

        /// <summary>
        /// Задава символ по подразбираме за границата.
        /// </summary>
        /// <param name="symbolDef"></param>
        void IGeoObject.SetSymbol(ISymbolDef symbolDef)
        {
            this.Symbol = symbolDef as SymbolDef;
            if (this.Symbol != null
                && SymbolId != this.Symbol.SymbolId)
            {
                SetDirtyChanged(
                       DirtyState.Changed);
            }
            if (this.Symbol != null)
            {
                SymbolId = this.Symbol.SymbolId;
            }
        }

        private void object_ReceivedKey(EntitySavedEventArgs arg)
        {
            ObjectId = arg.EntityIntKey;
            // Unsubscribes after the first key so a later save of the object does not overwrite
            // ObjectId again.
            _object.ReceivedKey -= object_ReceivedKey;
        }

        internal override object PrimaryKey
        {
            // The geo object shares its primary key with its Object row.
            get { return ObjectId; }
            set
            {

                ObjectId = (int)value;
                SignalReceivedKey(ObjectId, this);
                UpdateObjectIdOnSubObjects();
            }
        }

        private void UpdateObjectIdOnSubObjects()
        {
        }

        internal override int SaveOrderNo { get { return 2; } }
        internal override int DeleteOrderNo { get { return 1; } }



        /// <summary>
        /// Създава SQL команда за добавяне на един запис в базата данни.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal override ReliableNpgsqlCommand CreateInsertCommand(ReliableNpgsqlConnection connection)
        {
            var insertCmd = connection.CreateDbCommand(Resources.InsertIntoGeoObject);
            insertCmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ObjectId));
            insertCmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, MetaId));
            // A null symbol id is sent as SQL NULL.
            insertCmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Int32, SymbolId ?? (object)System.DBNull.Value));
            if (Geometry != null)
            {
                var wkb = GeometryConverter.ToPostGIS(Geometry);
                insertCmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Binary, wkb));
            }
            else
            {
                insertCmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Binary, DBNull.Value));
            }
            if (Raster != null)
            {
                // The raster goes through make_raster in SQL; without a raster the placeholder
                // becomes a literal null, so no @p5 parameter is added and the placeholder must
                // not appear anywhere else in the statement text.
                insertCmd.CommandText = insertCmd.CommandText.Replace("@p5", "make_raster(@p5)");
                insertCmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Binary, Raster.AsByteArray()));
            }
            else
            {
                insertCmd.CommandText = insertCmd.CommandText.Replace("@p5", "null");
            }
            // The command is prepared only after the text rewrite, since the text differs
            // depending on whether a raster is present.
            insertCmd.Prepare();
            return insertCmd;
        }

        /// <summary>
        /// Създава SQL команда за обновяване на един запис в базата данни.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal override ReliableNpgsqlCommand CreateUpdateCommand(ReliableNpgsqlConnection connection)
        {
            var updateCmd = connection.CreateDbCommand(Resources.UpdateGeoObject);
            updateCmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, MetaId));
            updateCmd.Parameters.Add(DbUtils.CreateParameter("@p2", DbType.Int32, SymbolId ?? (object)System.DBNull.Value));
            if (Geometry != null)
            {
                var wkb = GeometryConverter.ToPostGIS(Geometry);
                updateCmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Binary, wkb));
            }
            else
            {
                updateCmd.Parameters.Add(DbUtils.CreateParameter("@p3", DbType.Binary, DBNull.Value));
            }
            if (Raster != null)
            {
                // Same rewrite as on insert; @p5 is added afterwards as the key in the WHERE
                // clause, so replacing @p4 must not also match it.
                updateCmd.CommandText = updateCmd.CommandText.Replace("@p4", "make_raster(@p4)");
                updateCmd.Parameters.Add(DbUtils.CreateParameter("@p4", DbType.Binary, Raster.AsByteArray()));
            }
            else
            {
                updateCmd.CommandText = updateCmd.CommandText.Replace("@p4", "null");
            }
            updateCmd.Parameters.Add(DbUtils.CreateParameter("@p5", DbType.Int32, ObjectId));
            updateCmd.Prepare();
            return updateCmd;
        }

        /// <summary>
        /// Създава SQL команда за изтриване на един запис в базата данни.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        internal override ReliableNpgsqlCommand CreateDeleteCommand(ReliableNpgsqlConnection connection)
        {
            var deleteCmd = connection.CreateDbCommand("DELETE FROM \"GeoObject\" WHERE \"ObjectId\" = @p1;");
            deleteCmd.Parameters.Add(DbUtils.CreateParameter("@p1", DbType.Int32, ObjectId));
            return deleteCmd;
        }

        /// <summary>
        /// Обхожда капсулираните обекти в кеша, за да зареди в обекта нужните (tree traversal).
        /// </summary>
        internal override void Hydrate()
        {
            GeoRel geoRel = DbCache.GetGeoRel(ObjectId);
            // When the cached relation is the one already held, the object is treated as hydrated
            // and the Object reload below is skipped.
            if ((_geoRel == null && geoRel == null) || _geoRel == geoRel)
            {
                return;
            }
            _geoRel = geoRel;
            _geoRel?.Hydrate();

            Object obj = DbCache.GetObject(ObjectId);
            // Replaces the held object only when it differs from the cached one; a null from the
            // cache clears it.
            if ((Object != null || obj != null) && Object != obj)
            {
                Object = obj;
            }
            if (Object != null)
            {
                // The object is hydrated only when its geo object list is empty, so existing links
                // are not reloaded.
                if (Object.GeoObject == null
                    || Object.GeoObject.Count == 0)
                {
                    Object.Hydrate();
                }
            }
        }

        /// <summary>
        /// Синхронизира кеширания обект в DbCache, със записания в БД след инсоерт. Позволява автогененерани ключове.
        /// </summary>
        /// <param name="baseObj"></param>
        public override void UpdateBaseObject(Base baseObj)
        {
            // Throws if the saved instance is not a GeoObject; it copies only geometry and raster,
            // and these setters mark this entity changed if it was clean.
            GeoObject geoObject = (GeoObject)baseObj;
            this.Geometry = geoObject.Geometry;
            Raster = geoObject.Raster;
        }

        /// <summary>
        /// Дали съдържа първичен ключ.
        /// </summary>
        public override bool HavePrimaryKey
        {
            get { return ObjectId > 0; }
        }
    }

    /// <summary>
    /// Кеширано копие на географски обект.
    /// </summary>
    public class GeoObjectCache : IGeoObjectCache
    {
        /// <summary>
        /// Id на географския обект.
        /// </summary>
        public int GeoObjectId { get; set; }
        /// <summary>
        /// На кой обект е...
        /// </summary>
        public int PublicId { get; set; }
        /// <summary>
        /// Метаобекта (дефиниция за тип обновяване)
        /// </summary>
        public int MetaId { get; set; }
        /// <summary>
        /// Символ за визуализация.
        /// </summary>
        public int? SymbolId { get; set; }
        /// <summary>
        /// Свързания парент обект.
        /// </summary>
        public Object Object { get; set; }
        /// <summary>
        /// Геометрия
        /// </summary>
        public NetTopologySuite.Geometries.Geometry Geometry { get; set; }

        public GeoObjectCache(GeoObject geoObject, Object relObject)
        {
            GeoObjectId = geoObject.ObjectId;
            // Reads the related Object, which may load it from the cache; a missing object throws
            // here.
            PublicId = geoObject.Object.PublicId;
            MetaId = geoObject.MetaId;
            SymbolId = geoObject.SymbolId;
            Object = relObject;
            Geometry = geoObject.Geometry;
        }

        /// <summary>
        /// За търсене на кеширан обект.
        /// </summary>
        /// <param name="geoObject"></param>
        /// <returns></returns>
        public bool Equals(GeoObject geoObject)
        {
            // Compares meta, symbol and geometry only; ids and the parent object are ignored, so
            // two geo objects with the same content match.
            if (MetaId != geoObject.MetaId
                || SymbolId != geoObject.SymbolId)
            {
                return false;
            }
            // Throws if this cached geometry is null, or if the argument is null or not a
            // GeoObject.
            return Geometry.Equals(geoObject.Geometry);
        }

        IObject IGeoObjectCache.Object
        {
            get { return Object; }
            set { Object = value as Object; }
        }

        bool IGeoObjectCache.Equals(IGeoObject geoObject)
        {
            return this.Equals(geoObject as GeoObject);
        }
    }
}
