/*
 * Keeps lazily filled in-memory copies of the entity and definition tables that a DbaFacade reads,
 * one cache per database, and hands the cached instances themselves to callers. A static registry
 * keyed by parsed connection string lets GetDbCache share one cache per connection. Init binds a
 * facade, Close drops the registry entry, and Clear throws away the loaded collections. Most
 * collections start null and are read whole from the facade on first request, after which lookups
 * answer from memory; many parameterised list calls go straight to the facade and store nothing.
 * Relations between objects, geo objects and events are held in paired indexes, one per side,
 * which UpdateObjectInCache, LoadNew and both RemoveFromCache overloads keep in step; only the
 * registry itself is guarded by a lock.
 */
using Zentafen.Db.Common;
using System;
using Zentafen.DataAccess.Entities;
using Zentafen.SystemUtils;
using Object = Zentafen.DataAccess.Entities.Object;
using Attribute = Zentafen.DataAccess.Entities.Attribute;

namespace Zentafen.DataAccess
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// Instances come only from GetDbCache, since the constructor is private. The constructor also
    /// calls Init, so a new cache already has its facade and connection string when it is
    /// registered.
    /// </summary>
    internal class DbCache
    {
        /// <summary>
        /// Process-wide registry of caches, keyed by PgConnectionString so that matching follows
        /// that type's ordering rather than raw string text. It is read and written only under a
        /// lock on the list itself, in GetDbCache and Close.
        /// </summary>
        private static readonly SortedList<PgConnectionString, DbCache> DbCaches =
            new SortedList<PgConnectionString, DbCache>();

        /// <summary>
        /// Source of every load; set by Init. The internal getters that check it throw
        /// ApplicationException while it is null.
        /// </summary>
        private DbaFacade _facade;
        /// <summary>
        /// All objects by ObjectId. Filled whole on first use by ListObjects_Internal,
        /// GetObject_Internal or GetObjectByPublicId_Internal, then grown one object at a time by
        /// GetObject_Internal and UpdateObjectInCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, Object> _slObjects;
        /// <summary>
        /// The same Object instances keyed by PublicId. GetObjectByPublicId_Internal rebuilds it
        /// from _slObjects whenever it is null or its Count differs, so the two maps are expected
        /// to hold the same objects; UpdateObjectInCache and both removal paths edit both maps.
        /// </summary>
        private SortedList<int, Object> _slPubToObjects;
        /// <summary>
        /// PublicId to ClassId pairs read straight from the Object table by
        /// GetObjectClassByPublicId, independent of _slObjects; lookup misses are added one pair at
        /// a time.
        /// </summary>
        private SortedList<int, int> _slPublicIdToClassId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, Definition> _slDefinitions;
        /// <summary>
        /// Attributes by AttributeId. Unlike most maps here it is never bulk-loaded:
        /// GetAttribute_Internal and GetAttributes_Internal start it empty and add entries as they
        /// are fetched.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, Attribute> _slAttributes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, Event> _slEvents;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, Counter> _slCounters;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, VersionReference> _slVersionReferences;
        /// <summary>
        /// Flat list of all object relations as returned by ListObjectRels, kept apart from the two
        /// indexed maps. UpdateObjectInCache and RemoveFromCache touch it only once it has been
        /// loaded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ObjectRel> _objectRel;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, ClassDef> _slClassDefs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, SubClassDef> _slSubClassDefs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, ObjectDef> _slObjectDefs;
        /// <summary>
        /// Geo relations grouped under the key the facade returns, which this class uses as an
        /// object id throughout (ContainsKey(objectId), Remove(objectId)). ListGeoRels hands each
        /// list out as is, so edits to a list show up for every holder.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, List<GeoRel>> _slObjGeoRels;
        /// <summary>
        /// The same geo relations keyed by GeoObjectId, one per geo object; when several share a
        /// GeoObjectId during a bulk load, the first one met is kept.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, GeoRel> _slGeoRels;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, HistoricGeoObject> _slHistoricGeoObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, AttributeDef> _slAttributeDefs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, AttributeMember> _slAttributeMembers;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, AlternativeMember> _slAlternativeMembers;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, SymbolDef> _slSymbolDefs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, InfoGroupDef> _slInfoGroupDefs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, InvalidMeasureObject> _slInvalidMeasureObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, GeoObjectDef> _slGeoObjectDefs;
        /// <summary>
        /// Geo objects keyed by their ObjectId property; LoadNew, UpdateObjectInCache and
        /// RemoveFromCache all use that key.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, GeoObject> _slGeoObjects;
        /// <summary>
        /// Geo object id to the PublicId of its owning object, as loaded by the facade and added to
        /// by UpdateObjectInCache for GeoRel.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedDictionary<int, int> _slGeoObjectsParentId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<string, GeoObjectRule> _slGeoObjectRules;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, AlternativeDef> _slAlternativeDefs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, RelationDef> _slRelationDefs;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<string, RelationRule> _slRelationRules;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, RelationTypeDef> _slRelationTypeDefs;
        /// <summary>
        /// Indexed by child id: for an object id, the relations in which that object is the child,
        /// that is its links up to its parents. Filled together with _slChildObjectRels and
        /// de-duplicated by ObjectRel.Key.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, List<ObjectRel>> _slParentObjectRels;
        /// <summary>
        /// Mirror of the map above, indexed by parent id: the relations leading to an object's
        /// children. Each ObjectRel instance is placed in both maps.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, List<ObjectRel>> _slChildObjectRels;
        /// <summary>
        /// Object-event relations by ObjectId, paired with _slEvObjectEventRels, which holds the
        /// same instances by EventId. Both are built together by LoadObjectEventRels_Internal, and
        /// the code reloads both when either is missing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, List<ObjectEventRel>> _slObjObjectEventRels;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, List<ObjectEventRel>> _slEvObjectEventRels;
        /// <summary>
        /// All definition-event relations, loaded once and filtered in memory by
        /// ListDefinitionEventRels.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<DefinitionEventRel> _definitionEventRels;
        /// <summary>
        /// Deleted objects grouped by event id. This field and _slDeletedMetaObjects are not reset
        /// by Clear_Internal, so once loaded they stay until the instance is discarded.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, List<DeletedObject>> _slDeletedObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SortedList<int, DeletedMetaObject> _slDeletedMetaObjects;

        /// <summary>
        /// Feeds DbCacheId. The constructor is reachable only from GetDbCache inside its lock, so
        /// the increment happens under that lock and each cache gets a distinct number, starting at
        /// 1.
        /// </summary>
        private static int _nextId = 1;

        public int DbCacheId { get; }

        private DbCache(string connectionString, DbaFacade dbaFacade)
        {
            DbCacheId = _nextId++;
            Init(connectionString, dbaFacade);
        }

        /// <summary>
        /// Null after Close. Its parsed form is the registry key, and Close parses it again to find
        /// the entry to remove.
        /// </summary>
        public string ConnectionString { get; private set; }

        /// <summary>
        /// False after Close, until Init is called again.
        /// </summary>
        public bool InitDone => ConnectionString != null;

        /// <summary>
        /// Returns the registered cache for the connection string or builds one. With
        /// reuseMatchingCache false a fresh cache is always built, but it is registered only when
        /// no cache holds the key yet, so an existing entry keeps its place and the new cache stays
        /// outside the registry. When a registered cache is returned, the dbaFacade argument is not
        /// used.
        /// </summary>
        public static DbCache GetDbCache(string connectionString, DbaFacade dbaFacade, bool reuseMatchingCache = true)
        {
            var pgcm = new PgConnectionString(connectionString);
            DbCache ret;
            lock (DbCaches)
            {
                if (DbCaches.ContainsKey(pgcm) && reuseMatchingCache)
                    return DbCaches[pgcm];
                ret = new DbCache(connectionString, dbaFacade);
                if (!DbCaches.ContainsKey(pgcm)) DbCaches.Add(pgcm, ret);
            }
            return ret;
        }

        /// <summary>
        /// Rebinds the cache to a facade and connection string without touching the loaded
        /// collections, so entries read through an earlier facade remain until Clear. This is also
        /// what makes InitDone true again after Close.
        /// </summary>
        public void Init(string connectionString, DbaFacade dbaFacade)
        {
            _facade = dbaFacade;
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Removes this cache from the registry by parsing its current ConnectionString again, then
        /// clears that string so InitDone turns false. Loaded collections and the facade are kept,
        /// so lookups still answer from memory or from the old facade.
        /// </summary>
        public void Close()
        {
            var pgcm = new PgConnectionString(ConnectionString);
            lock (DbCaches)
            {
                if (DbCaches.ContainsKey(pgcm))
                    DbCaches.Remove(pgcm);
            }

            ConnectionString = null;
        }

        /// <summary>
        /// Drops the loaded collections so that each one is read again on next use. The facade and
        /// the connection string are kept, so Close still finds the cache's key.
        /// </summary>
        public void Clear()
        {
            Clear_Internal();
        }

        /// <summary>
        /// Drops one object and what hangs off it. Its attributes and their value lists are
        /// emptied, its geo relations and their geo objects are removed, its own keys in the parent
        /// and child relation indexes go, and finally it leaves both object maps. Does nothing when
        /// objects were never loaded or the id is absent.
        /// </summary>
        public void RemoveFromCache(int objectId)
        {
            if (_slObjects == null || !_slObjects.ContainsKey(objectId))
                return;
            var obj = _slObjects[objectId];
            // Each loop takes element 0 and removes it until the list is empty, so the list
            // instances are emptied in place and any other holder of them sees them empty too. A
            // null list makes the ?. comparison false and is skipped.
            while (obj.InternalAttributes?.Count > 0)
            {
                var attr = obj.InternalAttributes[0];
                while (attr.InternalAttributeValues?.Count > 0)
                {
                    var av = attr.InternalAttributeValues[0];
                    attr.InternalAttributeValues.Remove(av);
                }

                while (attr.InternalBinaryAttributeValues?.Count > 0)
                {
                    var bav = attr.InternalBinaryAttributeValues[0];
                    // Binary payloads are set to null before removal, so an instance still
                    // referenced elsewhere no longer holds its bytes.
                    bav.Value = null;
                    attr.InternalBinaryAttributeValues.Remove(bav);
                }

                while (attr.InternalFreeTexts?.Count > 0)
                {
                    var ft = attr.InternalFreeTexts[0];
                    attr.InternalFreeTexts.Remove(ft);
                }

                // The attribute also leaves the global attribute map, so a later GetAttribute for
                // its id queries the facade again.
                if (_slAttributes != null && _slAttributes.ContainsKey(attr.AttributeId))
                    _slAttributes.Remove(attr.AttributeId);
                obj.InternalAttributes.Remove(attr);
            }

            // geoObjects
            var geoRels = new List<GeoRel>();
            // The list is taken out of _slObjGeoRels before it is emptied; the loop below then
            // clears that same list instance, which ListGeoRels may already have handed out.
            if (_slObjGeoRels != null && _slObjGeoRels.ContainsKey(objectId))
            {
                geoRels = _slObjGeoRels[objectId];
                _slObjGeoRels.Remove(objectId);
            }

            while (geoRels.Count > 0)
            {
                var geoRel = geoRels[0];
                // Relations without a loaded GeoObject are only dropped from the list; those with
                // one also remove the geo object, its parent id entry and its Geometry.
                if (geoRel.GeoObject != null)
                {
                    if (_slGeoObjects.ContainsKey(geoRel.GeoObjectId))
                        _slGeoObjects.Remove(geoRel.GeoObjectId);
                    if (_slGeoObjectsParentId != null && _slGeoObjectsParentId.ContainsKey(geoRel.GeoObjectId))
                        _slGeoObjectsParentId.Remove(geoRel.GeoObjectId);
                    geoRel.GeoObject.Geometry = null;
                    // Recurses on the relation's ObjectId. When that is the object being removed,
                    // its _slObjGeoRels entry is already gone, so the nested call finds no geo
                    // relations, performs the remaining removals and returns, and the outer call's
                    // later removals become no-ops.
                    RemoveFromCache(geoRel.ObjectId);
                }

                geoRels.Remove(geoRel);
            }

            // Only this object's own index keys are removed; relations that list it under another
            // object's key stay in those lists.
            if (_slParentObjectRels != null && _slParentObjectRels.ContainsKey(objectId))
                _slParentObjectRels.Remove(objectId);
            if (_slChildObjectRels != null && _slChildObjectRels.ContainsKey(objectId))
                _slChildObjectRels.Remove(objectId);
            _slObjects.Remove(objectId);
            // When no PublicId map exists yet, an empty one is created instead. Its Count then
            // differs from _slObjects whenever objects remain, so GetObjectByPublicId_Internal
            // rebuilds it on next use.
            if (_slPubToObjects != null)
                _slPubToObjects.Remove(obj.PublicId);
            else
                _slPubToObjects = new SortedList<int, Object>();
        }

        /// <summary>
        /// Removes one entity from the cache: an Object goes through the full RemoveFromCache(int)
        /// cascade, an Attribute leaves only the attribute map and stays on its object, and null or
        /// any other type is ignored.
        /// </summary>
        public void Evict(Base baseObj)
        {
            if (baseObj == null)
                return;

            switch (baseObj)
            {
                case Object obj:
                    RemoveFromCache(obj.ObjectId);
                    break;

                case Attribute attr:
                    if (_slAttributes != null && _slAttributes.ContainsKey(attr.AttributeId))
                        _slAttributes.Remove(attr.AttributeId);
                    break;
            }
        }

        /// <summary>
        /// Reloads an object from the database by its PrimaryKey and pushes the new state into the
        /// cache and into the instance passed in. The switch compares the runtime class name as a
        /// string; the names in the second group are accepted without any action, and any other
        /// name is written to the debug log.
        /// </summary>
        public void Refresh(Base objBase)
        {
            var typeName = objBase.GetType().Name;
            switch (typeName)
            {
                case nameof(IObject):
                case nameof(Object):
                {
                    // PrimaryKey is cast to int, so for this case it must hold a boxed int. When
                    // the facade returns nothing, the cached copy and the passed instance are left
                    // as they were.
                    var newObjects = _facade.ListObjects((int) objBase.PrimaryKey);
                    if (newObjects == null || newObjects.Count <= 0)
                        break;
                    var newObj = newObjects.Values[0];
                    // The fresh instance is stored first (only when both object maps are loaded),
                    // then the caller's instance is updated from it, then the related collections
                    // are topped up for that object id, and the new instance is hydrated last.
                    UpdateObjectInCache(newObj);
                    objBase.UpdateBaseObject(newObj);
                    LoadNew(typeof(GeoRel), newObj.ObjectId);
                    LoadNew(typeof(GeoObject), newObj.ObjectId);
                    LoadNew(typeof(ObjectEventRel), newObj.ObjectId);
                    LoadNew(typeof(Event), newObj.ObjectId);
                    LoadNew(typeof(ObjectRel), newObj.ObjectId);
                    newObj.Hydrate();
                    break;
                }
                case "AlternativeDef":
                case "AttributeValue":
                case "IAlternativeDef":
                case "IAttributeValue":
                case "AttributeMember":
                case "RelationTypeDef":
                case "Attribute":
                case "IFreeText":
                case "IClassDef":
                case "GeoObject":
                case "ObjectDef":
                case "SymbolDef":
                case "IAttribute":
                case "Definition":
                case "IGeoObject":
                case "IObjectDef":
                case "ISymbolDef":
                case "FreeText":
                case "ClassDef":
                case "BinaryAttributeValue":
                case "IBinaryAttributeValue":
                case "AttributeDef":
                case "GeoObjectDef":
                case "InfoGroupDef":
                case "IRelationDef":
                case "ISubClassDef":
                case "IAttributeDef":
                case "IGeoObjectDef":
                case "IInfoGroupDef":
                case "IAttributeMember":
                case "IRelationTypeDef":
                case "VersionReference":
                case "Counter":
                case "IGeoRel":
                case "IDefinition":
                case "RelationDef":
                case "SubClassDef":
                case "Event":
                case "IEvent":
                case "GeoRel":
                case "HistoricGeoObject":
                case "IVersionReference":
                case "IHistoricGeoObject":
                    break;
                default:
                    Kernel32.DebugLog($"{nameof(DbCache)}.{nameof(Refresh)}() Unexpected type: {typeName}");
                    break;
            }
        }

        /// <summary>
        /// Pulls rows of one related type for an object, or for all objects when objectId is null,
        /// and merges them into the loaded collections while keeping existing entries. The one
        /// exception is geo relations: an object with no rows has its entry removed. Type names
        /// other than the five handled here are ignored.
        /// </summary>
        private void LoadNew(Type type, int? objectId = null)
        {
            switch (type.Name)
            {
                case nameof(GeoRel):
                    // Makes sure both geo relation maps exist before merging; ListGeoRels_Internal
                    // reads the whole table when the per-object map is missing.
                    if (_slGeoRels == null || _slObjGeoRels == null)
                        ListGeoRels_Internal();
                    var geoObjRels = _facade.ListGeoRels(objectId);
                    if (geoObjRels.Any())
                    {
                        foreach (int key in geoObjRels.Keys)
                        {
                            var geoRels = geoObjRels[key];
                            foreach (var geoRel in geoRels)
                            {
                                if (!_slGeoRels.ContainsKey(geoRel.GeoObjectId))
                                    _slGeoRels.Add(geoRel.GeoObjectId, geoRel);
                                if (_slObjGeoRels == null)
                                    _slObjGeoRels = _facade.ListGeoRels();
                                // A fetched list is attached only while no cached list yet holds a
                                // relation for objectId. Example: objectId 7 with two fetched
                                // relations under key 7 and nothing cached for 7: the first pass
                                // adds the facade's list under key 7, after which the check finds
                                // 7 and the second pass adds nothing.
                                if (!_slObjGeoRels.Values.Any(ges =>
                                    ges.Any(go => go.ObjectId == objectId)))
                                {
                                    if (_slObjGeoRels.ContainsKey(key))
                                        _slObjGeoRels[key].AddRange(geoRels);
                                    else
                                        _slObjGeoRels.Add(key, geoRels);
                                }
                            }
                        }
                    }
                    else if (objectId != null)
                    {
                        // With a given object and no rows from the facade, its per-object entry is
                        // dropped, so ListGeoRels then returns a new empty list for it.
                        if (_slObjGeoRels.ContainsKey(objectId.Value))
                            _slObjGeoRels.Remove(objectId.Value);
                    }

                    break;

                case nameof(GeoObject):
                    // Fetches only that object's geo objects when objectId is set, otherwise all
                    // of them. New ones are added only when the map is already loaded, and an
                    // existing entry with the same key is kept rather than replaced.
                    foreach (var geoObj in (objectId != null
                        ? _facade.ListGeoObjectsByObjectId(objectId.Value).Values
                        : _facade.ListGeoObjects().Values))
                    {
                        if (_slGeoObjects != null && !_slGeoObjects.ContainsKey(geoObj.ObjectId))
                            _slGeoObjects.Add(geoObj.ObjectId, geoObj);
                    }

                    break;

                case nameof(ObjectRel):
                    // Same double indexing as GetObjectRels_Internal: each relation goes under its
                    // ChildId in the parent map and under its ParentId in the child map, and is
                    // skipped where a relation with the same Key is already listed.
                    if (_slParentObjectRels == null || _slChildObjectRels == null)
                        GetObjectRels_Internal();
                    var objectRels = _facade.ListObjectRels(objectId);
                    foreach (var objectRel in objectRels.Values)
                    {
                        if (!_slParentObjectRels.ContainsKey(objectRel.ChildId))
                            _slParentObjectRels.Add(objectRel.ChildId, new List<ObjectRel>());
                        if (_slParentObjectRels[objectRel.ChildId].All(or => or.Key != objectRel.Key))
                            _slParentObjectRels[objectRel.ChildId].Add(objectRel);
                        if (!_slChildObjectRels.ContainsKey(objectRel.ParentId))
                            _slChildObjectRels.Add(objectRel.ParentId, new List<ObjectRel>());
                        if (_slChildObjectRels[objectRel.ParentId].All(or => or.Key != objectRel.Key))
                            _slChildObjectRels[objectRel.ParentId].Add(objectRel);
                    }

                    break;

                case nameof(ObjectEventRel):
                    if (_slObjObjectEventRels == null || _slEvObjectEventRels == null)
                        LoadObjectEventRels_Internal();
                    // The Where keeps only rows for objectId when one is given, whatever grouping
                    // the facade returns; the grouping is flattened first so each row can be filed
                    // under both its object and its event.
                    var objectEventRels = _facade.ListObjectEventRels(objectId)
                        .SelectMany(oer => oer.Value)
                        .ToList()
                        .Where(oer => !objectId.HasValue || oer.ObjectId == objectId.Value);
                    foreach (var oer in objectEventRels)
                    {
                        if (!_slObjObjectEventRels.ContainsKey(oer.ObjectId))
                            _slObjObjectEventRels.Add(oer.ObjectId, new List<ObjectEventRel>());
                        if (!_slEvObjectEventRels.ContainsKey(oer.EventId))
                            _slEvObjectEventRels.Add(oer.EventId, new List<ObjectEventRel>());
                        // Each index keeps at most one relation per partner: an object's list
                        // takes a relation only if it holds neither that instance nor another with
                        // the same EventId, and an event's list applies the same test by ObjectId.
                        // Example: object 3 already linked to event 10 ignores a second 3-10 row,
                        // even as a new instance.
                        if (!_slObjObjectEventRels[oer.ObjectId].Contains(oer)
                            && _slObjObjectEventRels[oer.ObjectId].All(
                                inOer => inOer.EventId != oer.EventId))
                        {
                            _slObjObjectEventRels[oer.ObjectId].Add(oer);
                        }

                        if (!_slEvObjectEventRels[oer.EventId].Contains(oer)
                            && _slEvObjectEventRels[oer.EventId].All(
                                inOer => inOer.ObjectId != oer.ObjectId))
                        {
                            _slEvObjectEventRels[oer.EventId].Add(oer);
                        }
                    }

                    break;

                case nameof(Event):
                    // While events are not loaded, objectId is passed as null, so the whole table
                    // is read and becomes the map. Once loaded, only the events the facade returns
                    // for objectId are read, and those not yet present are added.
                    var events = _facade.ListEvents(_slEvents == null ? null : objectId);
                    if (_slEvents == null)
                        _slEvents = events;
                    else
                        foreach (var ev in events.Values.Where(ev => !_slEvents.ContainsKey(ev.EventId)))
                            _slEvents.Add(ev.EventId, ev);
                    break;
            }
        }

        /// <summary>
        /// Replaces the symbol definitions with a fresh full read, whether or not they were loaded
        /// before.
        /// </summary>
        internal void ReloadClassSubclassSymbols()
        {
            _slSymbolDefs = _facade.ListSymbolDefs();
        }

        internal DbaFacade GetDbaFacade()
        {
            return _facade;
        }
        /// <summary>
        /// The parameterless List* methods below return the cached collection itself after loading
        /// it once. A caller that changes the returned collection changes the cache, and after
        /// Clear the next call reads from the facade again.
        /// </summary>
        public SortedList<int, Object> ListObjects()
        {
            return ListObjects_Internal();
        }

        public SortedList<int, AttributeDef> ListAttributeDefs()
        {
            return ListAttributeDefs_Internal();
        }

        public SortedList<int, AttributeMember> ListAttributeMembers()
        {
            return ListAttributeMembers_Internal();
        }

        public SortedList<int, Definition> ListDefinitions()
        {
            return ListDefinitions_Internal();
        }

        public SortedList<int, InfoGroupDef> ListInfoGroupDefs()
        {
            return ListInfoGroupDefs_Internal();
        }

        public SortedList<int, Event> ListEvents()
        {
            return ListEvents_Internal();
        }

        public SortedList<int, SymbolDef> ListSymbolDefs()
        {
            return ListSymbolDefs_Internal();
        }

        public SortedList<int, InvalidMeasureObject> ListInvalidMeasureObjects()
        {
            return ListInvalidMeasureObjects_Internal();
        }

        public SortedList<int, GeoObjectDef> ListGeoObjectDefs()
        {
            return ListGeoObjectDefs_Internal();
        }

        public SortedList<int, GeoObject> ListGeoObjects()
        {
            return ListGeoObjects_Internal();
        }

        public SortedList<string, GeoObjectRule> ListGeoObjectRules()
        {
            return ListGeoObjectRules_Internal();
        }

        public SortedList<int, AlternativeDef> ListAlternativeDefs()
        {
            return ListAlternativeDefs_Internal();
        }

        public SortedList<int, AlternativeMember> ListAlternativeMembers()
        {
            return ListAlternativeMembers_Internal();
        }

        public SortedList<string, RelationRule> ListRelationRules()
        {
            return ListRelationRules_Internal();
        }

        public SortedList<int, ClassDef> ListClassDefs()
        {
            return ListClassDefs_Internal();
        }

        public SortedList<int, RelationDef> ListRelationDefs()
        {
            return ListRelationDefs_Internal();
        }

        public SortedList<int, RelationTypeDef> ListRelationTypeDefs()
        {
            return ListRelationTypeDefs_Internal();
        }
        public SortedList<int, VersionReference> ListVersionReferences()
        {
            return ListVersionReferences_Internal();
        }


        public List<ObjectRel> ListObjectRels()
        {
            return ListObjectRels_Internal();
        }

        /// <summary>
        /// Delegates straight to the facade; nothing is stored in the cache maps here.
        /// </summary>
        public void LoadObjectAttributes(Object obj)
        {
            _facade.LoadObjectAttributes(obj);
        }

        /// <summary>
        /// Loads the attributes of every cached object of one class in a single facade call and
        /// attaches them with AddAttribute. Only objects already in the object map are touched, and
        /// attribute rows for other object ids are skipped. The work runs inside an AutoLogSession
        /// that ends when the using block exits.
        /// </summary>
        public void LoadClassAttributes(int classId, int attributeDefId)
        {
            using (new AutoLogSession($"{nameof(LoadClassAttributes)}({classId}, {attributeDefId})"))
            {
                var slObjects = ListObjects_Internal();
                // Builds a filtered local list keyed by ObjectId; its values are still the cached
                // Object instances, so AddAttribute below changes the cache.
                slObjects = slObjects.Values.Where(obj => obj.ClassId == classId).ToSortedList(obj => obj.ObjectId, obj => obj);
                var slAttributes = _facade.ListAttributesByClassId(classId);
                foreach (var objectId in slAttributes.Keys.Where(objectId => slObjects.ContainsKey(objectId)))
                {
                    var obj = slObjects[objectId];
                    foreach (var attr in slAttributes[objectId])
                    {
                        obj.AddAttribute(attr);
                    }
                }
            }
        }

        public Attribute GetAttribute(int attributeId)
        {
            return GetAttribute_Internal(attributeId);
        }

        public List<Attribute> GetAttributes(int objectId)
        {
            return GetAttributes_Internal(objectId);
        }

        public AttributeMember GetAttributeMember(int attributeMemberId)
        {
            return GetAttributeMember_Internal(attributeMemberId);
        }

        public Object GetObject(int objectId)
        {
            return GetObject_Internal(objectId);
        }

        public Object GetObjectByPublicId(int publicId)
        {
            return GetObjectByPublicId_Internal(publicId);
        }

        public Definition GetDefinition(int metaId)
        {
            return GetDefinition_Internal(metaId);
        }

        public DeletedMetaObject GetDeletedMetaObject(int eventId)
        {
            return GetDeletedMetaObject_Internal(eventId);
        }

        public Event GetEvent(int eventId)
        {
            return GetEvent_Internal(eventId);
        }

        public Counter GetCounter(int metaId)
        {
            return GetCounter_Internal(metaId);
        }

        public VersionReference GetVersionReference(int versionReferenceId)
        {
            return GetVersionReference_Internal(versionReferenceId);
        }

        public ClassDef GetClassDef(int metaId)
        {
            return GetClassDef_Internal(metaId);
        }

        public SubClassDef GetSubClassDef(int metaId)
        {
            return GetSubClassDef_Internal(metaId);
        }

        /// <summary>
        /// An id of -99 returns null without consulting or loading the object definitions.
        /// </summary>
        public ObjectDef GetObjectDef(int metaId)
        {
            if (metaId == -99)
                return null;
            return GetObjectDef_Internal(metaId);
        }

        /// <summary>
        /// With an object id, geo relations are loaded only if the flat map is missing, and the
        /// result is that object's stored list itself or a new empty list. Without one, the result
        /// is a new list copied from the flat map, one relation per geo object id in ascending id
        /// order.
        /// </summary>
        public List<GeoRel> ListGeoRels(int? objectId)
        {
            if (objectId != null)
            {
                if (_slGeoRels == null)
                    ListGeoRels_Internal();
                if (_slObjGeoRels == null || !_slObjGeoRels.ContainsKey((int) objectId))
                    return new List<GeoRel>();
                return _slObjGeoRels[(int) objectId];
            }
            if (_slGeoRels == null)
                ListGeoRels_Internal();
            if (_slGeoRels != null)
                return _slGeoRels.Values.ToList();
            return new List<GeoRel>();
        }

        public AttributeDef GetAttributeDef(int metaId)
        {
            return GetAttributeDef_Internal(metaId);
        }

        public AlternativeDef GetAlternativeDef(int metaId)
        {
            return GetAlternativeDef_Internal(metaId);
        }

        public SymbolDef GetSymbolDef(int metaId)
        {
            return GetSymbolDef_Internal(metaId);
        }

        public GeoRel GetGeoRel(int geoObjectId)
        {
            return GetGeoRel_Internal(geoObjectId);
        }

        public HistoricGeoObject GetHistoricGeoObject(int id)
        {
            return GetHistoricGeoObject_Internal(id);
        }

        public GeoObjectDef GetGeoObjectDef(int metaId)
        {
            return GetGeoObjectDef_Internal(metaId);
        }

        public int GetGeoObjectParentPublicId(int objectId)
        {
            return GetGeoObjectParentPublicId_Internal(objectId);
        }

        public GeoObject GetGeoObject(int geoObjectId)
        {
            return GetGeoObject_Internal(geoObjectId);
        }

        public InfoGroupDef GetInfoGroupDef(int metaId)
        {
            return GetInfoGroupDef_Internal(metaId);
        }

        public RelationDef GetRelationDef(int metaId)
        {
            return GetRelationDef_Internal(metaId);
        }

        public RelationTypeDef GetRelationTypeDef(int metaId)
        {
            return GetRelationTypeDef_Internal(metaId);
        }

        /// <summary>
        /// Relations in which objectId is the child, that is its links up to its parents. Both
        /// indexes are loaded when either is missing, and the stored list itself is returned, or a
        /// new empty list when the object has none.
        /// </summary>
        public List<ObjectRel> GetParentObjectRels(int objectId)
        {
            if (_slParentObjectRels == null || _slChildObjectRels == null)
                GetObjectRels_Internal();
            if (_slParentObjectRels == null || !_slParentObjectRels.ContainsKey(objectId))
                return new List<ObjectRel>();
            return _slParentObjectRels[objectId];
        }

        /// <summary>
        /// Relations in which objectId is the parent, leading to its children; the loading and
        /// return rules match GetParentObjectRels.
        /// </summary>
        public List<ObjectRel> GetChildObjectRels(int objectId)
        {
            if (_slParentObjectRels == null || _slChildObjectRels == null)
                GetObjectRels_Internal();
            if (_slChildObjectRels == null || !_slChildObjectRels.ContainsKey(objectId))
                return new List<ObjectRel>();
            return _slChildObjectRels[objectId];
        }

        /// <summary>
        /// Finds an object's class by PublicId without loading objects. The first call reads every
        /// PublicId/ClassId pair from the Object table; later misses run a single-row query, and a
        /// result that is not a boxed int returns null without recording the miss. A found id goes
        /// through GetClassDef, which can still return null for an unknown class.
        /// </summary>
        public IClassDef GetObjectClassByPublicId(int publicId)
        {
            if (_slPublicIdToClassId == null)
            {
                var reader = _facade.ExecuteReader("SELECT \"PublicId\", \"ClassId\" FROM \"Object\";");
                _slPublicIdToClassId = DbaFacade.ReadIdToIdMapping(reader);
            }

            if (_slPublicIdToClassId.ContainsKey(publicId))
                return GetClassDef(_slPublicIdToClassId[publicId]);

            var result = _facade.ExecuteScalar("SELECT \"ClassId\" FROM \"Object\" o WHERE o.\"PublicId\" = {0}", publicId);
            int id;
            if (result is int asInt)
                id = asInt;
            else
                return null;
            _slPublicIdToClassId.Add(publicId, id);

            return GetClassDef(id);
        }

        /// <summary>
        /// Flattens the per-key lists from the facade into one new list in ascending key order;
        /// nothing is cached.
        /// </summary>
        public List<Attribute> ListAttributes(int attributeDefId)
        {
            var dict = ListAttributes_Internal(attributeDefId);
            var list = new List<Attribute>();
            foreach (var listAttrs in dict.Values)
                list.AddRange(listAttrs);

            return list;
        }

        /// <summary>
        /// Reads from the facade on every call and does not fill _slAttributeMembers, unlike the
        /// parameterless ListAttributeMembers.
        /// </summary>
        public SortedList<int, AttributeMember> AttributeMembers(int attributeDefId)
        {
            return ListAttributeMembers_Internal(attributeDefId);
        }

        public SortedList<int, AlternativeMember> ListAlternativeMembers(int attributeMemberId)
        {
            return ListAlternativeMembers_Internal(attributeMemberId);
        }

        public SortedList<int, SubClassDef> ListSubClassDefs(int? metaId)
        {
            return ListSubClassDefs_Internal(metaId);
        }

        public List<ClassDef> ListClassDefs(int infoGroupDefId)
        {
            return ListClassDefs_Internal(infoGroupDefId);
        }

        /// <summary>
        /// Goes to the facade on each call; the objects returned are not merged into _slObjects or
        /// _slPubToObjects.
        /// </summary>
        public SortedList<int, Object> ListObjects(int classDefId, bool withValues)
        {
            return ListObjects_Internal(classDefId, withValues);
        }

        public List<SymbolDef> ListSymbolDefs(int classDefId)
        {
            return ListSymbolDefs_Internal(classDefId);
        }

        public SortedList<int, SymbolDef> ListSymbolDefsFromGeoObjectDef(int geoDefId)
        {
            return ListSymbolDefsFromGeoObjectDef_Internal(geoDefId);
        }

        public SortedList<string, GeoObjectRule> ListGeoObjectRules(int geoObjectDefId)
        {
            return ListGeoObjectRules_Internal(geoObjectDefId);
        }

        public SortedList<string, GeoObjectRule> ListGeoObjectRulesFromObjectDef(int objectDefId)
        {
            return ListGeoObjectRulesFromObjectDef_Internal(objectDefId);
        }

        public SortedList<int, GeoObject> ListGeoObjectsByObject(int objectId)
        {
            return ListGeoObjectsByGeoObjectId_Internal(objectId);
        }

        public List<HistoricGeoObject> ListHistoricGeoObjects(int objectId)
        {
            return ListHistoricGeoObjects_Internal(objectId);
        }

        public List<IHistoricGeoObject> ListHistoricGeoObjectsByEvent(int eventId)
        {
            return ListHistoricGeoObjectsByEvent_Internal(eventId);
        }

        public List<RelationDef> ListRelationDefs(int relationTypeDefId)
        {
            return ListRelationDefs_Internal(relationTypeDefId);
        }

        public List<ObjectRel> ListObjectRelsByRelationDef(int metaId)
        {
            return ListObjectRelsByRelationDef_Internal(metaId);
        }

        public List<DefinitionEventRel> ListDefinitionEventRels()
        {
            return ListDefinitionEventRels_Internal();
        }

        /// <summary>
        /// Filters the cached definition-event relations by at most one key. Setting both keys
        /// throws ArgumentException, checked only after the list is loaded. With neither key set
        /// the cached list itself comes back rather than a copy, and a single key gives a new
        /// filtered list.
        /// </summary>
        public List<DefinitionEventRel> ListDefinitionEventRels(int? eventId, int? metaId)
        {
            if (_definitionEventRels == null)
                ListDefinitionEventRels_Internal();
            if (_definitionEventRels == null)
                return new List<DefinitionEventRel>();
            if (eventId != null && metaId != null)
                throw new ArgumentException("Both eventId and metaId can't both bee set!");
            if (eventId != null)
                return _definitionEventRels.Where(der => der.EventId == (int) eventId).ToList();
            if (metaId != null)
                return _definitionEventRels.Where(der => der.DefinitionId == (int) metaId).ToList();
            return _definitionEventRels;
        }

        public List<DeletedObject> ListDeletedObjects(int eventId)
        {
            return ListDeletedObjects_Internal(eventId);
        }

        /// <summary>
        /// Serves object-event relations from the two in-memory indexes, loading them on first use.
        /// Exactly one of objectId or eventId picks the index, and both set throws
        /// ArgumentException. Neither set, or an eventId of 0, gives a new empty list, and a found
        /// list is the stored one, not a copy.
        /// </summary>
        public List<ObjectEventRel> ListObjectEventRels(int? objectId, int? eventId)
        {
            if (_slObjObjectEventRels == null || _slEvObjectEventRels == null)
                LoadObjectEventRels_Internal();

            if (objectId != null && eventId != null)
                throw new ArgumentException("Both parameters (objectId and eventId) can't be set, only one");

            if (_slObjObjectEventRels != null && objectId != null)
            {
                if (!_slObjObjectEventRels.ContainsKey((int) objectId))
                    return new List<ObjectEventRel>();
                return _slObjObjectEventRels[(int) objectId];
            }

            if (_slEvObjectEventRels != null && eventId != null && eventId != 0)
            {
                if (!_slEvObjectEventRels.ContainsKey((int) eventId))
                    return new List<ObjectEventRel>();

                return _slEvObjectEventRels[(int) eventId];
            }

            return new List<ObjectEventRel>();
        }

        /// <summary>
        /// Brings one changed or new entity into the cache according to its runtime type. Object,
        /// Attribute, GeoObject and Event updates are skipped when their map was never loaded, so
        /// the next load reads them from the database; GeoRel creates its flat map, and the two
        /// relation kinds load their indexes first. Only Object honours onlyAdd, keeping an already
        /// cached instance instead of replacing it.
        /// </summary>
        internal void UpdateObjectInCache(Base entObject, bool onlyAdd = false)
        {
            switch (entObject)
            {
                case Object obj:
                    if (_slObjects == null || _slPubToObjects == null)
                        return;

                    if (!_slObjects.ContainsKey(obj.ObjectId))
                        _slObjects.Add(obj.ObjectId, obj);
                    else if (!onlyAdd)
                        _slObjects[obj.ObjectId] = obj;

                    if (!_slPubToObjects.ContainsKey(obj.PublicId))
                        _slPubToObjects.Add(obj.PublicId, obj);
                    else if (!onlyAdd)
                        _slPubToObjects[obj.PublicId] = obj;
                    break;

                case Attribute attr:
                    if (_slAttributes == null)
                        return;
                    if (_slAttributes.ContainsKey(attr.AttributeId))
                        _slAttributes[attr.AttributeId] = attr;
                    else
                        _slAttributes.Add(attr.AttributeId, attr);
                    break;

                // Attribute values are neither stored nor hydrated here.
                case AttributeValue _:
                    break;

                case ObjectRel objRel:
                    if (_slParentObjectRels == null || _slChildObjectRels == null)
                        GetObjectRels_Internal();
                    if (!_slParentObjectRels.ContainsKey(objRel.ChildId))
                        _slParentObjectRels.Add(objRel.ChildId, new List<ObjectRel>());
                    if (_slParentObjectRels[objRel.ChildId].All(or => or.Key != objRel.Key))
                        _slParentObjectRels[objRel.ChildId].Add(objRel);

                    if (!_slChildObjectRels.ContainsKey(objRel.ParentId))
                        _slChildObjectRels.Add(objRel.ParentId, new List<ObjectRel>());
                    if (_slChildObjectRels[objRel.ParentId].All(or => or.Key != objRel.Key))
                        _slChildObjectRels[objRel.ParentId].Add(objRel);
                    // The flat list, when loaded, is matched by reference, while the indexes above
                    // match by Key.
                    if (_objectRel != null && !_objectRel.Contains(objRel))
                        _objectRel.Add(objRel);
                    break;

                // Only the flat map by GeoObjectId is updated here; the per-object lists in
                // _slObjGeoRels are left unchanged. The parent PublicId is recorded only when the
                // id is new to that map and the relation has an Object.
                case GeoRel geoRel:
                    if (_slGeoRels == null)
                        _slGeoRels = new SortedList<int, GeoRel>();
                    if (_slGeoRels.ContainsKey(geoRel.GeoObjectId))
                        _slGeoRels[geoRel.GeoObjectId] = geoRel;
                    else
                        _slGeoRels.Add(geoRel.GeoObjectId, geoRel);
                    geoRel.Hydrate();
                    if (_slGeoObjectsParentId != null && !_slGeoObjectsParentId.ContainsKey(geoRel.GeoObjectId) && geoRel.Object != null)
                        _slGeoObjectsParentId.Add(geoRel.GeoObjectId, geoRel.Object.PublicId);

                    break;

                // Keyed by ObjectId, as elsewhere for geo objects; the geo object is hydrated even
                // when the map is not loaded.
                case GeoObject geoObj:
                    if (_slGeoObjects != null)
                    {
                        if (_slGeoObjects.ContainsKey(geoObj.ObjectId))
                            _slGeoObjects[geoObj.ObjectId] = geoObj;
                        else
                            _slGeoObjects.Add(geoObj.ObjectId, geoObj);
                    }
                    geoObj.Hydrate();
                    break;
                // Applies the same load-if-missing step and one-relation-per-partner rule as the
                // ObjectEventRel case of LoadNew.
                case ObjectEventRel oer:
                    if (_slObjObjectEventRels == null || _slEvObjectEventRels == null)
                        LoadObjectEventRels_Internal();
                    if (!_slObjObjectEventRels.ContainsKey(oer.ObjectId))
                        _slObjObjectEventRels.Add(oer.ObjectId, new List<ObjectEventRel>());
                    if (!_slEvObjectEventRels.ContainsKey(oer.EventId))
                        _slEvObjectEventRels.Add(oer.EventId, new List<ObjectEventRel>());

                    if (!_slObjObjectEventRels[oer.ObjectId].Contains(oer)
                        && _slObjObjectEventRels[oer.ObjectId].All(
                            inOer => inOer.EventId != oer.EventId))
                    {
                        _slObjObjectEventRels[oer.ObjectId].Add(oer);
                    }

                    if (!_slEvObjectEventRels[oer.EventId].Contains(oer)
                        && _slEvObjectEventRels[oer.EventId].All(
                            inOer => inOer.ObjectId != oer.ObjectId))
                    {
                        _slEvObjectEventRels[oer.EventId].Add(oer);
                    }
                    break;
                case Event ev:
                    if (_slEvents == null)
                        return;
                    if (_slEvents.ContainsKey(ev.EventId))
                        _slEvents[ev.EventId] = ev;
                    else
                        _slEvents.Add(ev.EventId, ev);
                    break;
                // Any other entity is only hydrated; no collection changes.
                default:
                    entObject.Hydrate();
                    break;
            }
        }

        /// <summary>
        /// Removes one entity from the collections of its type. For an Object this overload clears
        /// only the two object maps, leaving its attributes, geo relations and relation index keys
        /// in place. Types with no case are written to the debug log.
        /// </summary>
        internal void RemoveFromCache(Base entObject)
        {
            switch (entObject)
            {
                case Object oo:
                    if (_slObjects != null && _slObjects.ContainsKey(oo.ObjectId))
                        _slObjects.Remove(oo.ObjectId);
                    if (_slPubToObjects != null && _slPubToObjects.ContainsKey(oo.PublicId))
                        _slPubToObjects.Remove(oo.PublicId);
                    break;
                case Attribute at:
                    if (_slAttributes == null)
                        return;
                    if (_slAttributes.ContainsKey(at.AttributeId))
                        _slAttributes.Remove(at.AttributeId);
                    break;
                case AttributeValue av:
                    if (av.Attribute?.InternalAttributeValues != null
                        && av.Attribute.InternalAttributeValues.Contains(av))
                        av.Attribute.InternalAttributeValues.Remove(av);

                    break;
                // Free texts and binary values are not removed one by one; when the item has an
                // owning attribute, that attribute unloads its values.
                case FreeText ft:
                    if (ft.HaveAttributeItem)
                        ft.Attribute.UnloadAttributeValues();
                    break;
                case BinaryAttributeValue bav:
                    if (bav.HaveAttributeItem)
                        bav.Attribute.UnloadAttributeValues();
                    break;
                case GeoObject geoObject:
                    if (_slGeoObjects != null && _slGeoObjects.ContainsKey(geoObject.ObjectId))
                        _slGeoObjects.Remove(geoObject.ObjectId);
                    if (_slGeoObjectsParentId != null && _slGeoObjectsParentId.ContainsKey(geoObject.ObjectId))
                        _slGeoObjectsParentId.Remove(geoObject.ObjectId);
                    break;
                case GeoRel geoRel:
                    // A zero id falls back to the matching Orig value, so the relation is looked
                    // up under the keys it carried before. Example: ObjectId 0 and OrigObjectId 12
                    // searches the list stored under 12.
                    var oId = geoRel.ObjectId != 0 ? geoRel.ObjectId : geoRel.OrigObjectId;
                    var goId = geoRel.GeoObjectId != 0 ? geoRel.GeoObjectId : geoRel.OrigGeoObjectId;
                    if (_slObjGeoRels != null && _slObjGeoRels.ContainsKey(oId))
                    {
                        var go = _slObjGeoRels[oId].FirstOrDefault(gr=>gr.GeoObjectId == goId);
                        if (go != null)
                            _slObjGeoRels[oId].Remove(go);
                    }

                    // The flat entry is removed only when the cached relation for goId has the
                    // same ObjectId as geoRel.ObjectId, which is compared as is rather than
                    // through the fallback oId.
                    if (_slGeoRels != null && _slGeoRels.ContainsKey(goId)
                                           && _slGeoRels[goId].ObjectId == geoRel.ObjectId)
                        _slGeoRels.Remove(goId); break;
                // The index lists drop this instance by reference, while the flat list drops the
                // first relation with the same Key.
                case ObjectRel objRel:
                    if (_slParentObjectRels != null && _slParentObjectRels.ContainsKey(objRel.ChildId))
                        _slParentObjectRels[objRel.ChildId].Remove(objRel);
                    if (_slChildObjectRels != null && _slChildObjectRels.ContainsKey(objRel.ParentId))
                        _slChildObjectRels[objRel.ParentId].Remove(objRel);
                    var foundObj = _objectRel?.FirstOrDefault(or => or.Key == objRel.Key);
                    if (foundObj != null)
                        _objectRel.Remove(foundObj);
                    break;
                // Removes the whole list stored under the object id and the whole list under the
                // event id, so every other relation of that object or event also leaves the
                // indexes.
                case ObjectEventRel oer:
                    if (_slObjObjectEventRels.ContainsKey(oer.ObjectId))
                        _slObjObjectEventRels.Remove(oer.ObjectId);
                    if (_slEvObjectEventRels.ContainsKey(oer.EventId))
                        _slEvObjectEventRels.Remove(oer.EventId);
                    break;
                case Event ev:
                    if (_slEvents.ContainsKey(ev.EventId))
                        _slEvents.Remove(ev.EventId);
                    break;
                case HistoricGeoObject hgo:
                    if (_slHistoricGeoObjects.ContainsKey(hgo.Id))
                        _slHistoricGeoObjects.Remove(hgo.Id);
                    break;
                case Definition def:
                    if (_slDefinitions.ContainsKey(def.MetaId))
                        _slDefinitions.Remove(def.MetaId);
                    break;
                case ObjectDef objectDef:
                    if (_slObjectDefs.ContainsKey(objectDef.MetaId))
                        _slObjectDefs.Remove(objectDef.MetaId);
                    break;
                case AttributeMember attrMember:
                    if (_slAttributeMembers.ContainsKey(attrMember.AttributeMemberId))
                        _slAttributeMembers.Remove(attrMember.AttributeMemberId);
                    break;
                case AlternativeMember altMember:
                    if (_slAlternativeMembers.ContainsKey(altMember.AlternativeMemberId))
                        _slAlternativeMembers.Remove(altMember.AlternativeMemberId);
                    break;
                case AttributeDef attrDef:
                    if (_slAttributeDefs.ContainsKey(attrDef.MetaId))
                        _slAttributeDefs.Remove(attrDef.MetaId);
                    break;
                case ClassDef classDef:
                    if (_slClassDefs.ContainsKey(classDef.MetaId))
                        _slClassDefs.Remove(classDef.MetaId);
                    break;
                case SubClassDef subClassDef:
                    if (_slSubClassDefs.ContainsKey(subClassDef.MetaId))
                        _slSubClassDefs.Remove(subClassDef.MetaId);
                    break;
                case InfoGroupDef infoGroupDefId:
                    if (_slInfoGroupDefs.ContainsKey(infoGroupDefId.MetaId))
                        _slInfoGroupDefs.Remove(infoGroupDefId.MetaId);
                    break;
                case RelationTypeDef relationTypeDef:
                    if (_slRelationTypeDefs.ContainsKey(relationTypeDef.MetaId))
                        _slRelationTypeDefs.Remove(relationTypeDef.MetaId);
                    break;
                case RelationDef relationDef:
                    if (_slRelationDefs.ContainsKey(relationDef.MetaId))
                        _slRelationDefs.Remove(relationDef.MetaId);
                    break;
                case RelationRule relationRule:
                    if (_slRelationRules.ContainsKey(relationRule.Key))
                        _slRelationRules.Remove(relationRule.Key);
                    break;
                default:
                    Kernel32.DebugLog($"Unsupported Entity type: {entObject.GetType().Name}");
                    break;
            }
        }

        /// <summary>
        /// Only sets fields to null, and the next call of each getter reloads from the facade.
        /// _slDeletedObjects and _slDeletedMetaObjects are left as they are.
        /// </summary>
        private void Clear_Internal()
        {
            _slObjects = null;
            _slPubToObjects = null;
            _slDefinitions = null;
            _slAttributes = null;
            _slEvents = null;
            _slCounters = null;
            _slVersionReferences = null;
            _slClassDefs = null;
            _slSubClassDefs = null;
            _slObjectDefs = null;
            _slObjGeoRels = null;
            _slGeoRels = null;
            _slAttributeDefs = null;
            _slAttributeMembers = null;
            _slAlternativeMembers = null;
            _slSymbolDefs = null;
            _slInfoGroupDefs = null;
            _slInvalidMeasureObjects = null;
            _slGeoObjectDefs = null;
            _slGeoObjects = null;
            _slGeoObjectsParentId = null;
            _slGeoObjectRules = null;
            _slAlternativeDefs = null;
            _slRelationDefs = null;
            _slRelationRules = null;
            _slRelationTypeDefs = null;
            _slParentObjectRels = null;
            _slChildObjectRels = null;
            _slObjObjectEventRels = null;
            _slEvObjectEventRels = null;
            _objectRel = null;
            _definitionEventRels = null;
            _slHistoricGeoObjects = null;
            _slPublicIdToClassId = null;
        }

        /// <summary>
        /// Lazy loader shape shared by the parameterless List*_Internal methods: return the stored
        /// collection if present, otherwise read it whole from the facade once and keep it. If the
        /// facade returns null, the field stays null and the next call reads again.
        /// </summary>
        private SortedList<int, Object> ListObjects_Internal()
        {
            if (_slObjects != null)
                return _slObjects;
            _slObjects = _facade.ListObjects();
            return _slObjects;
        }

        private SortedList<int, AttributeDef> ListAttributeDefs_Internal()
        {
            if (_slAttributeDefs != null)
                return _slAttributeDefs;
            _slAttributeDefs = _facade.ListAttributeDefs();
            return _slAttributeDefs;
        }

        private SortedList<int, AttributeMember> ListAttributeMembers_Internal()
        {
            if (_slAttributeMembers != null)
                return _slAttributeMembers;
            _slAttributeMembers = _facade.ListAttributeMembers();
            return _slAttributeMembers;
        }

        private SortedList<int, Definition> ListDefinitions_Internal()
        {
            if (_slDefinitions != null)
                return _slDefinitions;
            _slDefinitions = _facade.ListSlDefinitions();
            return _slDefinitions;
        }

        private SortedList<int, Event> ListEvents_Internal()
        {
            if (_slEvents != null)
                return _slEvents;
            _slEvents = _facade.ListEvents();
            return _slEvents;
        }

        private SortedList<int, SymbolDef> ListSymbolDefs_Internal()
        {
            if (_slSymbolDefs != null)
                return _slSymbolDefs;
            _slSymbolDefs = _facade.ListSymbolDefs();
            return _slSymbolDefs;
        }

        private SortedList<int, InfoGroupDef> ListInfoGroupDefs_Internal()
        {
            if (_slInfoGroupDefs != null)
                return _slInfoGroupDefs;
            _slInfoGroupDefs = _facade.ListInfoGroupDefs();
            return _slInfoGroupDefs;
        }

        private SortedList<int, InvalidMeasureObject> ListInvalidMeasureObjects_Internal()
        {
            if (_slInvalidMeasureObjects != null)
                return _slInvalidMeasureObjects;
            _slInvalidMeasureObjects = _facade.ListInvalidMeasureObjects();
            return _slInvalidMeasureObjects;
        }

        private SortedList<int, GeoObjectDef> ListGeoObjectDefs_Internal()
        {
            if (_slGeoObjectDefs != null)
                return _slGeoObjectDefs;
            _slGeoObjectDefs = _facade.ListGeoObjectDefs();
            return _slGeoObjectDefs;
        }

        private SortedList<int, GeoObject> ListGeoObjects_Internal()
        {
            if (_slGeoObjects != null)
                return _slGeoObjects;
            _slGeoObjects = _facade.ListGeoObjects();
            return _slGeoObjects;
        }

        private SortedList<string, GeoObjectRule> ListGeoObjectRules_Internal()
        {
            if (_slGeoObjectRules != null)
                return _slGeoObjectRules;
            _slGeoObjectRules = _facade.ListGeoObjectRules();
            return _slGeoObjectRules;
        }

        private SortedList<int, AlternativeDef> ListAlternativeDefs_Internal()
        {
            if (_slAlternativeDefs != null)
                return _slAlternativeDefs;
            _slAlternativeDefs = _facade.ListAlternativeDefs();
            return _slAlternativeDefs;
        }

        private SortedList<int, AlternativeMember> ListAlternativeMembers_Internal()
        {
            if (_slAlternativeMembers != null)
                return _slAlternativeMembers;
            _slAlternativeMembers = _facade.ListAlternativeMembers();
            return _slAlternativeMembers;
        }

        private SortedList<string, RelationRule> ListRelationRules_Internal()
        {
            if (_slRelationRules != null)
                return _slRelationRules;
            _slRelationRules = _facade.ListRelationRules();
            return _slRelationRules;
        }
        private SortedList<int, ClassDef> ListClassDefs_Internal()
        {
            if (_slClassDefs != null)
                return _slClassDefs;
            _slClassDefs = _facade.ListClassDefs();
            return _slClassDefs;
        }

        private SortedList<int, RelationDef> ListRelationDefs_Internal()
        {
            if (_slRelationDefs != null)
                return _slRelationDefs;
            _slRelationDefs = _facade.ListRelationDefs();
            return _slRelationDefs;
        }

        private SortedList<int, RelationTypeDef> ListRelationTypeDefs_Internal()
        {
            if (_slRelationTypeDefs != null)
                return _slRelationTypeDefs;
            _slRelationTypeDefs = _facade.ListRelationTypeDefs();
            return _slRelationTypeDefs;
        }
        private SortedList<int, VersionReference> ListVersionReferences_Internal()
        {
            if (_slVersionReferences != null)
                return _slVersionReferences;
            _slVersionReferences = _facade.ListVersionReferences();
            return _slVersionReferences;
        }
        private List<ObjectRel> ListObjectRels_Internal()
        {
            if (_objectRel != null)
                return _objectRel;
            // Passing null as the relation definition filter reads all object relations.
            _objectRel = _facade.ListObjectRelsByRelationDef(null);
            return _objectRel;
        }

        /// <summary>
        /// Fetches attributes one at a time and keeps each one found. A null result is not stored,
        /// so every later request for a missing id queries the facade again.
        /// </summary>
        private Attribute GetAttribute_Internal(int attributeId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            // Creating the empty map here also switches on the Attribute branch of
            // UpdateObjectInCache, which does nothing while this map is null.
            if (_slAttributes == null)
                _slAttributes = new SortedList<int, Attribute>();
            if (!_slAttributes.ContainsKey(attributeId))
            {
                var attribute = _facade.LoadAttribute(attributeId);
                if (attribute == null)
                    return null;
                _slAttributes.Add(attribute.AttributeId, attribute);
            }

            return _slAttributes[attributeId];
        }

        /// <summary>
        /// Always queries the facade for the object's attributes and caches only ids not already
        /// present. The returned list is the fresh one, so for ids that were cached before it holds
        /// different instances than GetAttribute returns. The result must contain objectId as a
        /// key, since the SortedList indexer throws KeyNotFoundException otherwise.
        /// </summary>
        private List<Attribute> GetAttributes_Internal(int objectId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slAttributes == null)
                _slAttributes = new SortedList<int, Attribute>();
            var results = _facade.LoadObjectAttributes(objectId);
            foreach (var attr in results[objectId].Where(attr => !_slAttributes.ContainsKey(attr.AttributeId)))
                _slAttributes.Add(attr.AttributeId, attr);

            return results[objectId];
        }

        /// <summary>
        /// Loads all objects on first use. An id still missing is then fetched alone and, when
        /// found, added to both object maps along with its object relations and geo relations.
        /// Returns null when the facade has no such object.
        /// </summary>
        private Object GetObject_Internal(int objectId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slObjects == null)
                _slObjects = _facade.ListObjects();
            if (!_slObjects.ContainsKey(objectId))
            {
                var tmp = _facade.ListObjects(objectId);
                // The property pattern is false for a null result as well as for an empty one.
                if (tmp is {Count: > 0})
                {
                    _slObjects.Add(tmp.Values[0].ObjectId, tmp.Values[0]);
                    if (_slPubToObjects != null)
                        _slPubToObjects[tmp.Values[0].PublicId] = tmp.Values[0];
                    // With both relation indexes already loaded this fetches only this object's
                    // relations; otherwise GetObjectRels_Internal reads all of them.
                    GetObjectRels_Internal(objectId);
                    // With _slObjGeoRels already loaded this merges this object's geo relations
                    // and loads its geo objects; otherwise the whole geo relation table is read.
                    ListGeoRels_Internal(objectId);
                }
            }

            if (!_slObjects.ContainsKey(objectId))
                return null;
            return _slObjects[objectId];
        }

        /// <summary>
        /// Builds the PublicId map from _slObjects when it is missing or its Count disagrees, then
        /// looks the id up. Duplicate PublicIds are logged and the later object wins; since
        /// _slObjects iterates in ObjectId order, objects 5 and 9 sharing PublicId 100 leave object
        /// 9 in the map.
        /// </summary>
        private Object GetObjectByPublicId_Internal(int publicId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slObjects == null)
                _slObjects = _facade.ListObjects();
            if (_slPubToObjects == null || _slObjects.Count != _slPubToObjects.Count)
            {
                _slPubToObjects = new SortedList<int, Object>();
                foreach (var obj in _slObjects.Values)
                {
                    if (!_slPubToObjects.ContainsKey(obj.PublicId))
                        _slPubToObjects.Add(obj.PublicId, obj);
                    else
                    {
                        Kernel32.DebugLog($"PublicId: {obj.PublicId} already exist cur ObjectId: {_slPubToObjects[obj.PublicId].ObjectId} this ObjectId: {obj.ObjectId}");
                        _slPubToObjects[obj.PublicId] = obj;
                    }
                }
            }
            if (!_slPubToObjects.ContainsKey(publicId))
                return null;
            return _slPubToObjects[publicId];
        }


        /// <summary>
        /// Get*_Internal lookups share this shape: require a facade, read the whole table on first
        /// use, then return the entry, or null for an unknown id.
        /// </summary>
        private Definition GetDefinition_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slDefinitions == null)
                _slDefinitions = _facade.ListSlDefinitions();
            if (!_slDefinitions.ContainsKey(metaId))
                return null;
            return _slDefinitions[metaId];
        }

        /// <summary>
        /// Keyed by event id; the full set is loaded once and unknown ids give null.
        /// </summary>
        private DeletedMetaObject GetDeletedMetaObject_Internal(int eventId)
        {
            if (_slDeletedMetaObjects == null)
                _slDeletedMetaObjects = _facade.ListDeletedMetaObjects();
            return !_slDeletedMetaObjects.ContainsKey(eventId) ? null : _slDeletedMetaObjects[eventId];
        }

        private Event GetEvent_Internal(int eventId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slEvents == null)
                _slEvents = _facade.ListEvents();
            if (!_slEvents.ContainsKey(eventId))
                return null;
            return _slEvents[eventId];
        }

        /// <summary>
        /// Counters are keyed by metaId, as the other definition-style maps are.
        /// </summary>
        private Counter GetCounter_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slCounters == null)
                _slCounters = _facade.ListCounters();
            if (!_slCounters.ContainsKey(metaId))
                return null;
            return _slCounters[metaId];
        }
        private VersionReference GetVersionReference_Internal(int versionReferenceId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slVersionReferences == null)
                _slVersionReferences = _facade.ListVersionReferences();
            if (!_slVersionReferences.ContainsKey(versionReferenceId))
                return null;
            return _slVersionReferences[versionReferenceId];
        }

        private ClassDef GetClassDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slClassDefs == null)
                _slClassDefs = _facade.ListClassDefs();
            if (!_slClassDefs.ContainsKey(metaId))
                return null;
            return _slClassDefs[metaId];
        }

        private SubClassDef GetSubClassDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slSubClassDefs == null)
                _slSubClassDefs = _facade.ListSubClassDefs();
            if (!_slSubClassDefs.ContainsKey(metaId))
                return null;
            return _slSubClassDefs[metaId];
        }

        private ObjectDef GetObjectDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slObjectDefs == null)
                _slObjectDefs = _facade.ListObjectDefs();
            if (!_slObjectDefs.ContainsKey(metaId))
                return null;
            return _slObjectDefs[metaId];
        }

        /// <summary>
        /// When there is no per-object map yet, every geo relation is read and both maps are built,
        /// keeping the first relation per geo object id; objectId plays no part in that case.
        /// Otherwise the relations for objectId (or all, when null) are read and merged into the
        /// flat map.
        /// </summary>
        private void ListGeoRels_Internal(int? objectId = null)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slObjGeoRels == null)
            {
                _slObjGeoRels = _facade.ListGeoRels();
                _slGeoRels = new SortedList<int, GeoRel>();
                foreach (var geoRel in _slObjGeoRels.Values.SelectMany(geoRels => geoRels)
                    .Where(geoRel => !_slGeoRels.ContainsKey(geoRel.GeoObjectId)))
                    _slGeoRels.Add(geoRel.GeoObjectId, geoRel);
            }
            else
            {
                var geoObjRels = _facade.ListGeoRels(objectId);
                if (_slGeoRels == null)
                    _slGeoRels = new SortedList<int, GeoRel>();
                foreach (var geoRel in geoObjRels.Values.SelectMany(geoRels => geoRels))
                {
                    if (!_slGeoRels.ContainsKey(geoRel.GeoObjectId))
                        _slGeoRels.Add(geoRel.GeoObjectId, geoRel);
                    // For a single object its geo objects are loaded too: the whole geo object
                    // table on first use, then any one still missing is fetched by its
                    // GeoObjectId.
                    if (objectId != null)
                    {
                        if (_slGeoObjects == null)
                            _slGeoObjects = _facade.ListGeoObjects();
                        if (!_slGeoObjects.ContainsKey(geoRel.GeoObjectId))
                        {
                            var newGeoObjects = _facade.ListGeoObjectsByGeoObjectId(geoRel.GeoObjectId);
                            foreach (var key in newGeoObjects.Keys)
                            {
                                _slGeoObjects.Add(key, newGeoObjects[key]);
                            }
                        }
                    }
                }

                // Lists from the facade replace cached lists under the same key rather than being
                // merged, so the stored list for an object becomes the facade's instance.
                foreach (var key in geoObjRels.Keys)
                {
                    if (!_slObjGeoRels.ContainsKey(key))
                        _slObjGeoRels.Add(key, geoObjRels[key]);
                    else
                        _slObjGeoRels[key] = geoObjRels[key];
                }
            }
        }

        private AttributeDef GetAttributeDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slAttributeDefs == null)
                _slAttributeDefs = _facade.ListAttributeDefs();
            if (!_slAttributeDefs.ContainsKey(metaId))
                return null;
            return _slAttributeDefs[metaId];
        }

        private AttributeMember GetAttributeMember_Internal(int attributeMemberId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slAttributeMembers == null)
                _slAttributeMembers = _facade.ListAttributeMembers();
            if (!_slAttributeMembers.ContainsKey(attributeMemberId))
                return null;
            return _slAttributeMembers[attributeMemberId];
        }

        private SymbolDef GetSymbolDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slSymbolDefs == null)
                _slSymbolDefs = _facade.ListSymbolDefs();
            if (!_slSymbolDefs.ContainsKey(metaId))
                return null;
            return _slSymbolDefs[metaId];
        }

        /// <summary>
        /// Reads all geo relations when the flat map is missing and rebuilds both maps in the same
        /// way as ListGeoRels_Internal, replacing any per-object map already held.
        /// </summary>
        private GeoRel GetGeoRel_Internal(int geoObjectId)
        {
            if (_slGeoRels == null)
            {
                _slObjGeoRels = _facade.ListGeoRels();
                _slGeoRels = new SortedList<int, GeoRel>();
                foreach (var geoRel in _slObjGeoRels.Values.SelectMany(geoRels => geoRels)
                    .Where(geoRel => !_slGeoRels.ContainsKey(geoRel.GeoObjectId)))
                    _slGeoRels.Add(geoRel.GeoObjectId, geoRel);
            }

            if (!_slGeoRels.ContainsKey(geoObjectId))
                return null;
            return _slGeoRels[geoObjectId];
        }

        private HistoricGeoObject GetHistoricGeoObject_Internal(int id)
        {
            if (_slHistoricGeoObjects == null)
                _slHistoricGeoObjects = _facade.ListHistoricGeoObjects();
            if (!_slHistoricGeoObjects.ContainsKey(id))
                return null;
            return _slHistoricGeoObjects[id];
        }

        private GeoObjectDef GetGeoObjectDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slGeoObjectDefs == null)
                _slGeoObjectDefs = _facade.ListGeoObjectDefs();
            if (!_slGeoObjectDefs.ContainsKey(metaId))
                return null;
            return _slGeoObjectDefs[metaId];
        }

        /// <summary>
        /// An unknown geo object id yields -1 rather than null, so callers must test for that
        /// value.
        /// </summary>
        private int GetGeoObjectParentPublicId_Internal(int objectId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slGeoObjectsParentId == null)
                _slGeoObjectsParentId = _facade.ListGeoObjectsParentId();
            if (!_slGeoObjectsParentId.ContainsKey(objectId))
                return -1;
            return _slGeoObjectsParentId[objectId];
        }

        private GeoObject GetGeoObject_Internal(int geoObjectId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slGeoObjects == null)
                _slGeoObjects = _facade.ListGeoObjects();
            if (!_slGeoObjects.ContainsKey(geoObjectId))
                return null;
            return _slGeoObjects[geoObjectId];
        }

        private InfoGroupDef GetInfoGroupDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slInfoGroupDefs == null)
                _slInfoGroupDefs = _facade.ListInfoGroupDefs();
            if (!_slInfoGroupDefs.ContainsKey(metaId))
                return null;
            return _slInfoGroupDefs[metaId];
        }

        private RelationDef GetRelationDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slRelationDefs == null)
                _slRelationDefs = _facade.ListRelationDefs();
            if (!_slRelationDefs.ContainsKey(metaId))
                return null;
            return _slRelationDefs[metaId];
        }

        private RelationTypeDef GetRelationTypeDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slRelationTypeDefs == null)
                _slRelationTypeDefs = _facade.ListRelationTypeDefs();
            if (!_slRelationTypeDefs.ContainsKey(metaId))
                return null;
            return _slRelationTypeDefs[metaId];
        }

        /// <summary>
        /// Builds or extends the two relation indexes. objectId narrows the query only when both
        /// indexes already exist; if either is missing, everything is read whatever objectId is.
        /// Relations whose Key is already listed are kept and the new duplicate is skipped.
        /// </summary>
        private void GetObjectRels_Internal(int? objectId = null)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            var slObjectRels = _facade.ListObjectRels(_slParentObjectRels != null && _slChildObjectRels != null ? objectId : null);
            if (_slParentObjectRels == null)
                _slParentObjectRels = new SortedList<int, List<ObjectRel>>();
            if (_slChildObjectRels == null)
                _slChildObjectRels = new SortedList<int, List<ObjectRel>>();
            foreach (var objectRel in slObjectRels.Values)
            {
                if (!_slParentObjectRels.ContainsKey(objectRel.ChildId))
                    _slParentObjectRels.Add(objectRel.ChildId, new List<ObjectRel>());
                if (_slParentObjectRels[objectRel.ChildId].All(or => or.Key != objectRel.Key))
                    _slParentObjectRels[objectRel.ChildId].Add(objectRel);
                if (!_slChildObjectRels.ContainsKey(objectRel.ParentId))
                    _slChildObjectRels.Add(objectRel.ParentId, new List<ObjectRel>());
                if (_slChildObjectRels[objectRel.ParentId].All(or => or.Key != objectRel.Key))
                    _slChildObjectRels[objectRel.ParentId].Add(objectRel);
            }
        }

        private AlternativeDef GetAlternativeDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slAlternativeDefs == null)
                _slAlternativeDefs = _facade.ListAlternativeDefs();
            if (!_slAlternativeDefs.ContainsKey(metaId))
                return null;
            return _slAlternativeDefs[metaId];
        }

        private SortedList<int, List<Attribute>> ListAttributes_Internal(int attributeDefId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListAttributes(attributeDefId);
        }

        private SortedList<int, AttributeMember> ListAttributeMembers_Internal(int attributeDefId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListAttributeMembers(attributeDefId);
        }

        private SortedList<int, AlternativeMember> ListAlternativeMembers_Internal(int attributeMemberId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListAlternativeMembers(attributeMemberId);
        }

        private SortedList<int, SubClassDef> ListSubClassDefs_Internal(int? classId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListSubClassDefs(classId);
        }

        /// <summary>
        /// Filters the cached class definitions, loading them if needed, into a new list on each
        /// call.
        /// </summary>
        private List<ClassDef> ListClassDefs_Internal(int infoGroupDefId)
        {
            return ListClassDefs().Values.Where(c => c.InfoGroupDefId == infoGroupDefId).ToList();
        }

        private SortedList<int, Object> ListObjects_Internal(int classDefId, bool withValues)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");

            return _facade.ListObjects(classDefId, withValues);
        }

        private List<SymbolDef> ListSymbolDefs_Internal(int classDefId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListSymbolDefs(classDefId);
        }

        private SortedList<int, SymbolDef> ListSymbolDefsFromGeoObjectDef_Internal(int geoDefId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListSymbolDefsFromGeoObjectDef(geoDefId);
        }

        private SortedList<string, GeoObjectRule> ListGeoObjectRules_Internal(int geoObjectDefId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListGeoObjectRules(geoObjectDefId);
        }

        private SortedList<string, GeoObjectRule> ListGeoObjectRulesFromObjectDef_Internal(int objectDefId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListGeoObjectRulesFromObjectDef(objectDefId);
        }

        /// <summary>
        /// Passes the id on to the facade's by-geo-object-id query and returns its result without
        /// caching it.
        /// </summary>
        private SortedList<int, GeoObject> ListGeoObjectsByGeoObjectId_Internal(int objectId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListGeoObjectsByGeoObjectId(objectId);
        }

        /// <summary>
        /// Queries the facade on each call and returns the values as a new list; the cached
        /// historic geo objects are neither used nor filled.
        /// </summary>
        private List<HistoricGeoObject> ListHistoricGeoObjects_Internal(int objectId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListHistoricGeoObjects(objectId).Values.ToList();
        }

        /// <summary>
        /// Loads all historic geo objects once, then filters them by EventId in memory and returns
        /// a new list typed by the interface.
        /// </summary>
        private List<IHistoricGeoObject> ListHistoricGeoObjectsByEvent_Internal(int eventId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            if (_slHistoricGeoObjects == null)
                _slHistoricGeoObjects = _facade.ListHistoricGeoObjects();
            return _slHistoricGeoObjects.Values.Where(hgo => hgo.EventId == eventId).Select(hgo => hgo as IHistoricGeoObject).ToList();
        }

        private List<RelationDef> ListRelationDefs_Internal(int relationTypeDefId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListRelationDefs(relationTypeDefId);
        }

        private List<ObjectRel> ListObjectRelsByRelationDef_Internal(int metaId)
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            return _facade.ListObjectRelsByRelationDef(metaId);
        }

        /// <summary>
        /// The facade check runs only when a load is needed, so a list already cached is returned
        /// even when no facade is set.
        /// </summary>
        private List<DefinitionEventRel> ListDefinitionEventRels_Internal()
        {
            if (_definitionEventRels == null)
            {
                if (_facade == null)
                    throw new ApplicationException("DbCache is not initialized!");
                _definitionEventRels = _facade.ListDefinitionEventRels();
            }

            return _definitionEventRels;
        }
        /// <summary>
        /// Deleted objects are grouped by event id; an event with none gets a new empty list.
        /// </summary>
        private List<DeletedObject> ListDeletedObjects_Internal(int eventId)
        {
            if (_slDeletedObjects == null)
                _slDeletedObjects = _facade.ListDeletedObjects();
            return !_slDeletedObjects.ContainsKey(eventId) ? new List<DeletedObject>() : _slDeletedObjects[eventId];
        }

        /// <summary>
        /// Rebuilds both object-event indexes from scratch out of the full table, discarding any
        /// entries added incrementally. Rows are added as read, without the
        /// one-relation-per-partner filter that LoadNew and UpdateObjectInCache apply.
        /// </summary>
        private void LoadObjectEventRels_Internal()
        {
            if (_facade == null)
                throw new ApplicationException("DbCache is not initialized!");
            var oers = _facade.ListObjectEventRels().SelectMany(oer => oer.Value).ToList();
            _slObjObjectEventRels = new SortedList<int, List<ObjectEventRel>>();
            _slEvObjectEventRels = new SortedList<int, List<ObjectEventRel>>();
            foreach (var oer in oers)
            {
                if (!_slObjObjectEventRels.ContainsKey(oer.ObjectId))
                    _slObjObjectEventRels.Add(oer.ObjectId, new List<ObjectEventRel>());
                if (!_slEvObjectEventRels.ContainsKey(oer.EventId))
                    _slEvObjectEventRels.Add(oer.EventId, new List<ObjectEventRel>());
                _slObjObjectEventRels[oer.ObjectId].Add(oer);
                _slEvObjectEventRels[oer.EventId].Add(oer);
            }
        }
    }
}
