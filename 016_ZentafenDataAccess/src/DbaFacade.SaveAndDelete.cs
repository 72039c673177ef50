/*
 * Writes pending entity changes to the database, deletes entity graphs, and answers cache and
 * definition lookups for the facade. SaveOrUpdate gathers changed entities, runs all inserts and
 * updates ordered by SaveOrderNo and then all deletes ordered by DeleteOrderNo, and brings the
 * cache in line only after the database work. The delete paths use ExtractObjectsToDelete to
 * collect an object's dependents, then either write at once or queue them on the ambient
 * transaction. The members share _connection, _currentTransaction, _dbCache and _saveDisabled, and
 * the lookup queries match distinct ids read from the database against cached definitions.
 */
using System.Data;
using System.Data.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Npgsql;
using Attribute = Zentafen.DataAccess.Entities.Attribute;
using ClassDef = Zentafen.DataAccess.Entities.ClassDef;
using Object = Zentafen.DataAccess.Entities.Object;
using SubClassDef = Zentafen.DataAccess.Entities.SubClassDef;
using Timer = System.Timers.Timer;
using VersionReference = Zentafen.DataAccess.Entities.VersionReference;
using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Implementation;

namespace Zentafen.DataAccess
{
    public partial class DbaFacade : IDbFacade
    {
        #region SaveOrUpdateDelete

        /// <summary>
        /// Writes the given entities and, when searchForAlteredEntities is true, the related
        /// entities they reach. Any exception is logged and not passed to the caller; only a
        /// transaction opened here is rolled back.
        /// </summary>
        public void SaveOrUpdate(List<Base> objects, bool searchForAlteredEntities = true)
        {
            // While saving is disabled the call returns before any transaction is opened, so
            // nothing is written and no dirty state changes.
            if (_saveDisabled) return;
            // With an ambient transaction the commands join it, and this method never commits or
            // rolls it back; otherwise it opens its own transaction on _connection and owns it.
            System.Data.Common.DbTransaction tr = _currentTransaction != null ? _currentTransaction.NHibernateTransaction : _connection.BeginTransaction();
            try
            {
                // With the search turned off, tempObjectsAltered is the caller's list itself, so
                // the entities are processed exactly as passed.
                List<Base> tempObjectsAltered = searchForAlteredEntities ? new List<Base>() : objects;

                if (searchForAlteredEntities)
                {
                    foreach (Entities.Base entObject in objects)
                    {
                        // Each entity adds itself and the related objects it reaches into
                        // tempObjectsAltered; an unchanged one is walked too, so its changed
                        // attribute values are written.
                        Base.ExtractBaseObjects(ref tempObjectsAltered, entObject, entObject.DirtyState == DirtyState.Unchanged);
                    }

                    // The collected list can only grow past the input through related objects. For
                    // example, 3 entities passed in that reach 4 more give 7 entries and log
                    // "Found 4 more objects!".
                    if (objects.Count < tempObjectsAltered.Count)
                    {
                        Kernel32.DebugLog($"SaveOrUpdate() Found {tempObjectsAltered.Count - objects.Count} more objects!");
                    }
                }

                // Objects of these two classes are pushed to the front within a SaveOrderNo group
                // by the sort below.
                var subClassSessionMetaId = _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.SubClassSessionMetaId);
                var classImportFileMetaId = _dbSession.DbFacade.SysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId);
                List<int> originTypes = new List<int>() { subClassSessionMetaId, classImportFileMetaId };
                // Non-deleted entries sort by ascending SaveOrderNo. Ties put Object entries whose
                // ClassId is in originTypes first, because ThenByDescending ranks true above
                // false. Example: two entries with SaveOrderNo 2, one of the import-file class,
                // and that one is written first. Non-Object entries always get false.
                var changes = tempObjectsAltered.Where(obj => obj.DirtyState != DirtyState.Deleted).OrderBy(obj => obj.SaveOrderNo).ThenByDescending(bObj =>
                {
                    var o = bObj as Object;
                    return o != null && originTypes.Contains(o.ClassId);
                }).ToList();

                // Deleted entries are appended after every save, ordered by ascending
                // DeleteOrderNo, so all inserts and updates run before any delete.
                changes.AddRange(tempObjectsAltered.Where(obj => obj.DirtyState == DirtyState.Deleted).OrderBy(obj => obj.DeleteOrderNo));

                // Logging pass only; it writes nothing to the database.
                foreach (Base obj in changes)
                {
                    string orderInfo = obj.DirtyState == DirtyState.Deleted ? $"DeleteOrderNo: {obj.DeleteOrderNo}" : $" SaveOrderNo: {obj.SaveOrderNo}";
                    if (obj is Object o)
                    {
                        Kernel32.DebugLog($@"Class: {obj.GetType().Name}, {orderInfo}, ObjectId: {o.ObjectId}, ClassName: {o.ClassName}, DirtyState: {obj.DirtyState}");
                    }
                    else if (obj is GeoObject go)
                    {
                        Kernel32.DebugLog($@"Class: {obj.GetType().Name}, {orderInfo}, ObjectId: {go.ObjectId}, MetaId: {go.MetaId}, SymbolId: {go.SymbolId ?? -1}, DirtyState: {obj.DirtyState}");
                    }
                    else if (obj is GeoRel gr)
                    {
                        Kernel32.DebugLog($@"Class: {obj.GetType().Name}, {orderInfo}, ObjectId: {gr.ObjectId}, GeoObjectId: {gr.GeoObjectId}, DirtyState: {obj.DirtyState}");
                    }
                    else
                    {
                        Kernel32.DebugLog($@"Class: {obj.GetType().Name}, PrimaryKey: {obj.PrimaryKey}, {orderInfo}, DirtyState: {obj.DirtyState}");
                    }
                }

                // Unchanged entries can be in the list because extraction walks unchanged entities
                // too; they are skipped here without a command.
                foreach (Base dbObject in changes)
                {
                    if (dbObject.DirtyState != DirtyState.Unchanged)
                    {
                        ReliableNpgsqlCommand command;

                        if (dbObject.DirtyState == DirtyState.New)
                        {

                            var obj = dbObject as Object;
                            // A PublicId of 0 is only logged; the insert still goes ahead.
                            if (obj is { PublicId: 0 })
                            {
                                Kernel32.DebugLog("PublicId is 0");
                            }

                            // The insert command's scalar result, when not null, becomes the
                            // entity's PrimaryKey; the cast requires the database to return a
                            // 32-bit integer.
                            command = dbObject.CreateInsertCommand(_connection);
                            var geoRel = dbObject as GeoRel;
                            var geoObject = dbObject as GeoObject;
                            // The logged internal id comes from the GeoRel, else from the
                            // GeoObject, else 0.
                            var internId = geoRel?.InternId ?? geoObject?.InternId ?? 0;
                            Kernel32.DebugLog($@"New {dbObject.GetType().Name}  SQL: {command.ToSqlText()}	InternalId: {internId}");
                            command.Transaction = tr;
                            try
                            {
                                var res = command.ExecuteScalar();
                                if (res != null)
                                {
                                    dbObject.PrimaryKey = (int)res;
                                }
                            }
                            catch (Exception exp)
                            {
                                Kernel32.DebugLog(exp.ToString());
                                throw;
                            }
                        }
                        else
                        {
                            if (dbObject.DirtyState == DirtyState.Changed)
                            {
                                command = dbObject.CreateUpdateCommand(_connection);
                                // A type without update support yields a null command. The throw
                                // stops the batch, and the outer catch rolls back only a
                                // transaction this method opened.
                                if (command == null)
                                {
                                    throw new ApplicationException($"EntityObject: {dbObject.GetType()} does not support Update.");
                                }

                                command.Transaction = tr;
                                command.ExecuteNonQuery();
                            }
                            else if (dbObject.DirtyState == DirtyState.Deleted)
                            {
                                command = dbObject.CreateDeleteCommand(_connection);
                                command.Transaction = tr;
                                try
                                {
                                    command.ExecuteNonQuery();
                                }
                                catch (Exception exc)
                                {
                                    Kernel32.LogException(exc);
                                    throw;
                                }
                            }
                        }
                    }
                }
                // Only a transaction opened here is committed. With an ambient transaction it is
                // told that objects were saved, and the commit is left to that transaction.
                if (_currentTransaction == null)
                {
                    tr.Commit();
                }
                else
                {
                    _currentTransaction.HaveSavedObjects();
                }

                // The cache is updated only after the commit or notification, so a failure earlier
                // leaves both the cache and every dirty state untouched. Saved entries are reset
                // to Unchanged through the field, and deleted entries leave the cache but keep
                // their Deleted state.
                foreach (Base obj in changes.Where(eo => eo.DirtyState != DirtyState.Unchanged))
                {
                    if (obj.DirtyState != DirtyState.Deleted)
                    {
                        if (obj is Object o)
                        {
                            Kernel32.DebugLog($@"Object saved ObjectId: {o.ObjectId}, PublicId: {o.PublicId}, ClassName: {o.ClassName}");
                        }
                        _dbCache.UpdateObjectInCache(obj, obj.DirtyState == DirtyState.New);
                        obj._dirtyState = DirtyState.Unchanged;
                    }
                    else
                    {
                        _dbCache.RemoveFromCache(obj);
                    }
                }
            }
            catch (Exception exc)
            {
                Kernel32.LogException(exc);
                if (_currentTransaction == null)
                {
                    tr.Rollback();
                }
            }
        }

        /// <summary>
        /// Flags the entity as deleted and records it in _baseObjectsAltered at most once; nothing
        /// is written here. Any exception is only logged.
        /// </summary>
        public void MarkForDeletion(Base baseObject)
        {
            try
            {
                baseObject.SetDirtyChanged(DirtyState.Deleted);
                if (!_baseObjectsAltered.Contains(baseObject))
                {
                    _baseObjectsAltered.Add(baseObject);
                }
            }
            catch (Exception exc)
            {
                Kernel32.LogException(exc);
            }
        }

        /// <summary>
        /// Collects the entity and its dependents. Without an ambient transaction, SaveOrUpdate
        /// first writes their pending states, so New entries get rows and become Unchanged, and
        /// Delete(list) then deletes every entry that is no longer New. Inside a transaction the
        /// entries are only queued on it.
        /// </summary>
        public void Delete(Base entObject)
        {
            try
            {
                var baseObjects = new List<Base>();
                ExtractObjectsToDelete(ref baseObjects, entObject);
                if (_currentTransaction == null)
                {
                    SaveOrUpdate(baseObjects, false);
                    Delete(baseObjects);
                }
                else
                {
                    foreach (var entityObject in baseObjects)
                    {
                        // Historic geo objects are queued on the transaction without being marked
                        // deleted; every other entry is marked deleted first.
                        if (entityObject is not IHistoricGeoObject)
                        {
                            entityObject.SetDirtyDeleted();
                        }

                        _currentTransaction.AddBaseObject(entityObject);
                    }
                }
            }
            catch (Exception exc)
            {
                Kernel32.LogException(exc);
            }
        }

        /// <summary>
        /// Runs one delete command per entry in ascending DeleteOrderNo, whatever its dirty state
        /// except New, and then removes every entry from the cache. With an ambient transaction it
        /// neither commits nor notifies it; any exception is logged, and only a transaction opened
        /// here is rolled back.
        /// </summary>
        public void Delete(List<Base> objects)
        {
            if (_saveDisabled) return;
            System.Data.Common.DbTransaction tr = _currentTransaction != null ? _currentTransaction.NHibernateTransaction : _connection.BeginTransaction();
            try
            {
                var changes = objects.OrderBy(obj => obj.DeleteOrderNo).ToList();
                foreach (Base obj in changes)
                {
                    if (obj is Object o)
                    {
                        Kernel32.DebugLog($@"Class: {obj.GetType().Name}, DeleteOrderNo: {obj.DeleteOrderNo}, ClassName: {o.ClassName}, DirtyState: {obj.DirtyState}");
                    }
                    else
                    {
                        Kernel32.DebugLog($@"Class: {obj.GetType().Name}, DeleteOrderNo: {obj.DeleteOrderNo}, DirtyState: {obj.DirtyState}");
                    }

                }

                foreach (Base dbObject in changes)
                {
                    // A New entry has no row yet, so it gets no delete command, but it is still
                    // removed from the cache below.
                    if (dbObject.DirtyState != DirtyState.New)
                    {
                        var command = dbObject.CreateDeleteCommand(_connection);
                        var geoRel = dbObject as GeoRel;
                        var geoObject = dbObject as GeoObject;
                        var internId = geoRel?.InternId ?? geoObject?.InternId ?? 0;
                        Kernel32.DebugLog($@"Delete {dbObject.GetType().Name}  SQL: {command.ToSqlText()}	InternalId: {internId}");
                        if (command == null)
                        {
                            throw new ApplicationException($"EntityObject: {dbObject.GetType()} does not support Delete.");
                        }

                        command.Transaction = tr;
                        try
                        {
                            // A failed single delete is logged and rethrown, so the batch stops
                            // and the cache is left as it was.
                            command.ExecuteNonQuery();
                        }
                        catch (Exception exp)
                        {
                            Kernel32.LogException(exp);
                            throw;
                        }
                    }
                }

                // Cache removal runs only after a successful commit or, with an ambient
                // transaction, after all commands ran; a thrown delete skips it.
                if (_currentTransaction == null)
                {
                    tr.Commit();
                }

                foreach (var obj in changes)
                {
                    _dbCache.RemoveFromCache(obj);
                }
            }
            catch (Exception exc)
            {
                Kernel32.LogException(exc);
                if (_currentTransaction == null)
                {
                    tr.Rollback();
                }
            }
        }

        /// <summary>
        /// Entries that are not Base are dropped before deleting. An empty result still opens and
        /// commits a transaction when none is ambient.
        /// </summary>
        public void Delete(IList<object> objects)
        {
            var baseList = objects.OfType<Base>().ToList();
            Delete(baseList);
        }

        #endregion SaveOrUpdateDelete


        #region Cache

        /// <summary>
        /// An argument that is not a Base reaches _dbCache.Evict as null.
        /// </summary>
        public void Evict(object obj)
        {
            var baseObj = obj as Base;
            _dbCache.Evict(baseObj);
        }

        /// <summary>
        /// Arguments that are not Base entities are ignored.
        /// </summary>
        public void Refresh(object entityObject)
        {
            if (!(entityObject is Base entityBase))
                return;
            _dbCache.Refresh(entityBase);
        }

        public void ReloadClassSubclassSymbols()
        {
            _dbCache.ReloadClassSubclassSymbols();
        }

        #endregion Cache


        #region SaveDelete helper

        /// <summary>
        /// Builds the deletion list for one entity by walking its graph. Duplicate checks use
        /// List.Contains, and Object and Event entries stop the walk when already present, which
        /// ends cycles such as an event leading back to its object. Whatever the type, the entity
        /// itself ends up in the list once; an Attribute passed directly adds only itself.
        /// </summary>
        private static void ExtractObjectsToDelete(ref List<Base> baseObjects, Base entObject)
        {
            if (entObject is Object obj)
            {
                if (!baseObjects.Contains(entObject))
                {
                    baseObjects.Add(entObject);
                }
                else return;

                // Attributes and their value, binary value and free-text collections are added
                // without duplicate checks.
                foreach (Attribute attribute in obj.Attributes)
                {
                    baseObjects.Add(attribute);
                    if (attribute.AttributeValues != null)
                    {
                        baseObjects.AddRange(attribute.AttributeValues);
                    }
                    if (attribute.BinaryAttributeValues != null)
                    {
                        baseObjects.AddRange(attribute.BinaryAttributeValues);
                    }
                    if (attribute.FreeTexts != null)
                    {
                        baseObjects.AddRange(attribute.FreeTexts);
                    }
                }

                // Each geo relation is added along with its geo object, and then the object's own
                // GeoObject collection is added as well.
                if (obj.GeoRels != null)
                {
                    foreach (var geoRel in obj.GeoRels)
                    {
                        baseObjects.Add(geoRel);
                        if (geoRel.GeoObject != null)
                        {
                            baseObjects.Add(geoRel.GeoObject);
                        }
                    }

                    baseObjects.AddRange(obj.GeoObject);
                }

                // Relations already removed from the object are still collected, once each.
                if (obj.DeletedGeoRels != null)
                {
                    foreach (var geoRel in obj.DeletedGeoRels)
                    {
                        if (!baseObjects.Contains(geoRel))
                        {
                            baseObjects.Add(geoRel);
                        }
                    }
                }

                if (obj.ObjectEventRels != null)
                {
                    baseObjects.AddRange(obj.ObjectEventRels);
                }

                if (obj.Parent != null)
                {
                    foreach (var objectRel in obj.Parent)
                    {
                        if (!baseObjects.Contains(objectRel))
                        {
                            baseObjects.Add(objectRel);
                        }
                    }
                }
                if (obj.Children != null)
                {
                    foreach (var objectRel in obj.Children)
                    {
                        if (!baseObjects.Contains(objectRel))
                        {
                            baseObjects.Add(objectRel);
                        }
                    }
                }

                // Events are read through the IObject view of the object. Each Base event adds
                // itself and what it reaches through its own ExtractBaseObjects; events that are
                // not Base are skipped by OfType.
                IObject iObj = obj;
                if (iObj.Events != null)
                {
                    foreach (var aEvent in iObj.Events.OfType<Base>())
                    {
                        aEvent.ExtractBaseObjects(ref baseObjects);
                    }
                }

                if (obj.HistoricGeoObjects != null)
                {
                    baseObjects.AddRange(obj.HistoricGeoObjects);
                }
            }

            // An Event adds itself and each of its object-event relations once; reaching an Event
            // already in the list returns at once.
            if (entObject is Event evt)
            {
                if (!baseObjects.Contains(evt))
                {
                    baseObjects.Add(evt);
                }
                else return;

                foreach (var objevt in evt.ObjectEventRels)
                {
                    if (!baseObjects.Contains(objevt))
                    {
                        baseObjects.Add(objevt);
                    }
                }
            }

            // A GeoObject adds itself and, if set, its GeoRel, each only when absent.
            if (entObject is GeoObject geoObject)
            {
                if (!baseObjects.Contains(entObject))
                {
                    baseObjects.Add(entObject);
                }

                if (geoObject.GeoRel != null && !baseObjects.Contains(geoObject.GeoRel))
                {
                    baseObjects.Add(geoObject.GeoRel);
                }
            }

            // Both branches add the entity only when absent, so an Object, Event or GeoObject
            // added above is not listed twice.
            if (entObject is GeoRel geoRel2)
            {
                if (!baseObjects.Contains(geoRel2))
                {
                    baseObjects.Add(geoRel2);
                }
            }
            else
            {
                if (!baseObjects.Contains(entObject))
                {
                    baseObjects.Add(entObject);
                }
            }
        }

        #endregion SaveDelete helper


        #region Lookup

        /// <summary>
        /// These lookups hand the metaId straight to the cache and return whatever it gives back.
        /// </summary>
        public VersionReference GetVersionReference(int metaId)
        {
            return _dbCache.GetVersionReference(metaId);
        }

        public GeoObjectDef GetGeoObjectDef(int metaId)
        {
            return _dbCache.GetGeoObjectDef(metaId);
        }

        public ClassDef GetClassDef(int metaId)
        {
            return _dbCache.GetClassDef(metaId);
        }

        public Definition GetDefinition(int metaId)
        {
            return _dbCache.GetDefinition(metaId);
        }

        public ObjectDef GetObjectDef(int metaId)
        {
            return _dbCache.GetObjectDef(metaId);
        }

        /// <summary>
        /// Return all class definitions that have at least one GeoRelation with geometry in the database
        /// </summary>
        /// <returns></returns>
        public IList<IClassDef> ListClassesWithGeometry()
        {
            // The query keeps only objects whose geo object has a non-null geometry. ReadPublicIds
            // turns the distinct ClassId values into a set, which is matched against the MetaId of
            // each cached class definition, so ids without a definition are dropped.
            HashSet<int> hsClassIds;
            const string sql = "SELECT DISTINCT \"ClassId\" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" AND go.\"the_geom\" is NOT NULL";
            using (var command = _connection.CreateDbCommand(sql))
            {
                var resultSet = command.ExecuteReader();
                hsClassIds = ReadPublicIds(resultSet);
            }

            // With no ids, an empty list is returned without loading class definitions.
            if (hsClassIds.Count == 0)
            {
                return new List<IClassDef>();
            }

            return ListClassDefs().Values.Where(cd => hsClassIds.Contains(cd.MetaId)).Select(cd => (IClassDef)cd).ToList();
        }

        /// <summary>
        /// Same matching as above, but any object counts, with or without geometry.
        /// </summary>
        public IList<IClassDef> ListClassesWithObjects()
        {
            HashSet<int> hsClassIds;
            const string sql = "SELECT DISTINCT \"ClassId\" FROM \"Object\";";
            using (var command = _connection.CreateDbCommand(sql))
            {
                var resultSet = command.ExecuteReader();
                hsClassIds = ReadPublicIds(resultSet);
            }

            if (hsClassIds.Count == 0)
            {
                return new List<IClassDef>();
            }

            return ListClassDefs().Values.Where(cd => hsClassIds.Contains(cd.MetaId)).Select(cd => (IClassDef)cd).ToList();
        }

        /// <summary>
        /// Restricts the distinct subclass ids to one class and matches them only against that
        /// class's subclass definitions. Rows without a SubClassId are excluded in SQL.
        /// </summary>
        public IList<ISubClassDef> ListSubClassesWithObjects(int classMetaId)
        {
            HashSet<int> hsSubClassIds;
            string sql = $"SELECT DISTINCT \"SubClassId\" FROM \"Object\" WHERE \"ClassId\" = {classMetaId} AND \"SubClassId\" IS NOT NULL";
            using (var command = _connection.CreateDbCommand(sql))
            {
                var resultSet = command.ExecuteReader();
                hsSubClassIds = ReadPublicIds(resultSet);
            }

            if (hsSubClassIds.Count == 0)
            {
                return new List<ISubClassDef>();
            }

            return ListSubClassDefs(classMetaId).Values.Where(scd => hsSubClassIds.Contains(scd.MetaId)).Select(scd => (ISubClassDef)scd).ToList();
        }

        /// <summary>
        /// Takes subclass ids across all classes and matches them against every subclass
        /// definition.
        /// </summary>
        public IList<ISubClassDef> ListSubClassesWithObjects()
        {
            HashSet<int> hsSubClassIds;
            const string sql = "SELECT DISTINCT \"SubClassId\" FROM \"Object\" WHERE \"SubClassId\" IS NOT NULL";
            using (var command = _connection.CreateDbCommand(sql))
            {
                var resultSet = command.ExecuteReader();
                hsSubClassIds = ReadPublicIds(resultSet);
            }

            if (hsSubClassIds.Count == 0)
            {
                return new List<ISubClassDef>();
            }

            return ListSubClassDefs().Values.Where(scd => hsSubClassIds.Contains(scd.MetaId)).Select(scd => (ISubClassDef)scd).ToList();
        }

        /// <summary>
        /// Returns subclasses that have objects with geometry, optionally limited to one class and
        /// to the geometry kind of geoObjectDef. A null geoObjectDef or NotSet adds no type filter.
        /// </summary>
        public IList<ISubClassDef> ListSubClassesWithGeometry(int? classMetaId, IGeoObjectDef geoObjectDef = null)
        {
            HashSet<int> hsSubClassIds;
            string typeCondition = "";
            switch (geoObjectDef?.GeoObjectType)
            {
                case GeoObjectType.Point:
                    // PostGIS names types like ST_Point or ST_MultiPoint; '%ST_Point%' matches
                    // ST_Point but not ST_MultiPoint, while '%Line%' and '%Polygon%' also match
                    // their Multi forms.
                    typeCondition = " AND ST_GeometryType(go.the_geom) like '%ST_Point%'";
                    break;
                case GeoObjectType.Multipoint:
                    typeCondition = " AND ST_GeometryType(go.the_geom) like '%ST_MultiPoint%'";
                    break;
                case GeoObjectType.Polyline:
                    typeCondition = " AND ST_GeometryType(go.the_geom) like '%Line%'";
                    break;
                case GeoObjectType.Polygon:
                    typeCondition = " AND ST_GeometryType(go.the_geom) like '%Polygon%'";
                    break;
                case GeoObjectType.Square:
                    // Squares are polygons whose SymbolId belongs to a symbol definition with this
                    // geo definition's MetaId as GeoDefId.
                    typeCondition = $" AND ST_GeometryType(go.the_geom) like '%Polygon%' AND go.\"SymbolId\" IN (SELECT \"SymbolId\" from \"SymbolDef\" WHERE \"GeoDefId\" = {geoObjectDef.MetaId})";
                    break;
                case GeoObjectType.Raster:
                    // This sits next to the fixed the_geom IS NOT NULL condition, so a raster row
                    // also needs a geometry to count.
                    typeCondition = " AND go.the_raster is NOT NULL";
                    break;

                case GeoObjectType.NotSet:
                default:
                    break;
            }

            // A null classMetaId leaves out the class filter, and the same nullable value is
            // passed to ListSubClassDefs below.
            string classFilter = classMetaId != null ? $" AND \"ClassId\" = {classMetaId.Value}" : "";

            // Example: classMetaId 5 with a Polygon definition ends the text with ... is NOT NULL
            // AND "ClassId" = 5 AND "SubClassId" IS NOT NULL AND ST_GeometryType(go.the_geom) like
            // '%Polygon%'.
            string sql = "SELECT DISTINCT \"SubClassId\" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" WHERE go.\"the_geom\" is NOT NULL" + classFilter + " AND \"SubClassId\" IS NOT NULL" + typeCondition;

            using (var command = _connection.CreateDbCommand(sql))
            {
                var resultSet = command.ExecuteReader();
                hsSubClassIds = ReadPublicIds(resultSet);
            }

            if (hsSubClassIds.Count == 0)
            {
                return new List<ISubClassDef>();
            }

            return ListSubClassDefs(classMetaId).Values.Where(scd => hsSubClassIds.Contains(scd.MetaId)).Select(scd => (ISubClassDef)scd).ToList();

        }

        #endregion Lookup
    }
}
