/*
 * Reads relation rules, alternatives, raster-bearing geo objects and per-object statistics from
 * PostgreSQL through Npgsql, and turns the rows into sorted lists, hash sets and entity objects;
 * it also saves new entities together with their dependent rows. Most public methods build SQL
 * text, either inline or from a resource template with a "_0_" placeholder or format slot, run it
 * on the shared _connection, and pass the reader to a static Read helper that maps columns to
 * entities. Most query methods log failures through Kernel32.LogException and return an empty
 * collection or null instead of throwing, while SaveNewEntity logs and rethrows. SaveNewEntity
 * depends on a fixed order: the session object first, then a GeoObject's owning Object, then the
 * entity itself, then attributes with their values, and finally a creation event.
 */
using Npgsql;
using Zentafen.Db.Common.Data;

using System;

using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using Zentafen.Db.Common;
using Zentafen.DataAccess.Entities;
using Zentafen.Geometry;
using Zentafen.SystemUtils;
using Zentafen.Translations;

namespace Zentafen.DataAccess
{
    public partial class DbaFacade : IDbFacade
    {
        #region IDbFacade methods - the DBAL
        /// <summary>
        /// Loads every RelationRule row and hands the open reader to ReadRelationRules. The using
        /// block closes the reader once the helper returns, so the helper must build the whole list
        /// before that. There is no catch here, so database errors reach the caller, unlike the
        /// raster methods below.
        /// </summary>
        public SortedList<string, RelationRule> ListRelationRules()
        {
            var command = _connection.CreateDbCommand("SELECT * FROM \"RelationRule\";");
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                return ReadRelationRules(reader, this);
            }
        }

        /// <summary>
        /// Same pattern as ListRelationRules for the AlternativeDef table. Errors propagate to the
        /// caller.
        /// </summary>
        public SortedList<int, AlternativeDef> ListAlternativeDefs()
        {
            var command = _connection.CreateDbCommand("SELECT * FROM \"AlternativeDef\";");
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                return ReadAlternativeDefs(reader, this);
            }
        }

        /// <summary>
        /// Same pattern for the AlternativeMember table. Errors propagate to the caller.
        /// </summary>
        public SortedList<int, AlternativeMember> ListAlternativeMembers()
        {
            var command = _connection.CreateDbCommand("SELECT * FROM \"AlternativeMember\";");
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                return ReadAlternativeMembers(reader, this);
            }
        }

        /// <summary>
        /// Chooses one of three query shapes: no class filter, a subclass filter, or a class
        /// filter. objectIds can narrow any of them to specific Object IDs. The finished SQL is
        /// written to the out parameter before execution, so after a logged failure the caller
        /// still receives the text that was attempted.
        /// </summary>
        public List<RasterId> ListGeoObjectIdsWithRaster(int? classId, int? subClassId, HashSet<int> objectIds, out string sql)
        {
            sql = null;
            try
            {
                // For example, objectIds {4, 9} gives ' AND o."ObjectId" IN (4, 9)'. A null or
                // empty set adds nothing, so every matching object qualifies. The clause is
                // appended to the join condition on Object; because the join is inner, this
                // filters rows exactly as a WHERE clause would.
                string ObjeIdsPart = objectIds != null && objectIds.Count > 0 ? " AND o.\"ObjectId\" IN (" + string.Join(", ", objectIds.ToArray()) + ")" : string.Empty;

                if (!classId.HasValue && !subClassId.HasValue)
                {
                    // ST_Envelope reduces each raster to its bounding polygon, cast to bytea for
                    // ReadRasterIds. The "the_raster is not null" join condition drops geo objects
                    // that have no raster.
                    sql = "SELECT o.\"PublicId\", go.\"ObjectId\", Cast(ST_Envelope(the_raster) as bytea) as geom from \"GeoObject\" go JOIN \"GeoRel\" gr on go.\"ObjectId\" = gr.\"GeoObjectId\" AND go.the_raster is not null join \"Object\" o on gr.\"ObjectId\" = o.\"ObjectId\" " + ObjeIdsPart;
                }
                else if (subClassId.HasValue)
                {
                    // This branch also runs when both ids are given, so subClassId takes
                    // precedence and classId is ignored.
                    sql = $"SELECT o.\"PublicId\", go.\"ObjectId\", Cast(ST_Envelope(the_raster) as bytea) as geom from \"GeoObject\" go JOIN \"GeoRel\" gr on go.\"ObjectId\" = gr.\"GeoObjectId\" AND go.the_raster is not null join \"Object\" o on gr.\"ObjectId\" = o.\"ObjectId\" AND o.\"SubClassId\" = {subClassId.Value}{ObjeIdsPart}";
                }
                else
                {
                    sql = $"SELECT o.\"PublicId\", go.\"ObjectId\", Cast(ST_Envelope(the_raster) as bytea) as geom from \"GeoObject\" go JOIN \"GeoRel\" gr on go.\"ObjectId\" = gr.\"GeoObjectId\" AND go.the_raster is not null join \"Object\" o on gr.\"ObjectId\" = o.\"ObjectId\" AND o.\"ClassId\" = {classId.Value}{ObjeIdsPart}";
                }

                ReliableNpgsqlCommand cmd = _connection.CreateDbCommand(sql);
                return ReadRasterIds(cmd.ExecuteReader());
            }
            catch (Exception e)
            {
                // An empty list is returned on failure, so the caller cannot tell an error apart
                // from "no rasters".
                Kernel32.LogException(e);
                return new List<RasterId>();
            }
        }

        /// <summary>
        /// Unfiltered form of the query above: every Object linked through GeoRel to a GeoObject
        /// that has a raster, with the raster envelope as bytea.
        /// </summary>
        public List<RasterId> ListGeoObjectIdsWithRaster()
        {
            try
            {
                ReliableNpgsqlCommand cmd = _connection.CreateDbCommand("SELECT o.\"PublicId\", go.\"ObjectId\", Cast(ST_Envelope(the_raster) as bytea) as geom from \"GeoObject\" go JOIN \"GeoRel\" gr on go.\"ObjectId\" = gr.\"GeoObjectId\" AND go.the_raster is not null join \"Object\" o on gr.\"ObjectId\" = o.\"ObjectId\";");
                return ReadRasterIds(cmd.ExecuteReader());
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return new List<RasterId>();
            }
        }

        /// <summary>
        /// A null list means all raster geo objects, while an empty list means none at all. The
        /// query returns only the PublicId, GeoObjectId, SRID and the byte length of the GeoTIFF
        /// encoding for each raster, not the raster bytes. SaveRasterToDirectory fetches the bytes
        /// separately for one object at a time.
        /// </summary>
        public SortedList<int, GeoTiff> ListGeoObjectRaster(List<RasterId> rasterIds = null)
        {
            try
            {
                if (rasterIds != null && rasterIds.Count == 0)
                {
                    // Empty not the same as null in this case
                    return new SortedList<int, GeoTiff>();
                }

                // The filter uses GeoObjectId, not the Object's id. For GeoObjectIds 12 and 30 the
                // WHERE clause becomes 'go."ObjectId" IN (12, 30) AND the_raster is not null'.
                // With no ids, only the null test remains.
                string geoObjIdsPart = rasterIds != null && rasterIds.Count > 0 ? "go.\"ObjectId\" IN (" + string.Join(", ", rasterIds.Select(rId => rId.GeoObjectId).ToArray()) + ") AND" : string.Empty;
                string sql = "SELECT o.\"PublicId\", go.\"ObjectId\" as \"GeoObjectId\", ST_SRID(the_raster), length(ST_AsGDALRaster(the_raster, 'GTiff')) FROM \"GeoObject\" go JOIN \"GeoRel\" gr ON go.\"ObjectId\" = gr.\"GeoObjectId\" JOIN \"Object\" o ON gr.\"ObjectId\" = o.\"ObjectId\" WHERE " + geoObjIdsPart + " the_raster is not null;";

                ReliableNpgsqlCommand cmd = _connection.CreateDbCommand(sql);
                cmd.Prepare();

                // With SequentialAccess, columns must be read in ordinal order, so
                // ReadGeoObjectRasters has to take PublicId, GeoObjectId, SRID and length in the
                // order they are selected.
                return ReadGeoObjectRasters(cmd.ExecuteReader(CommandBehavior.SequentialAccess));
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return new SortedList<int, GeoTiff>();
            }
        }

        /// <summary>
        /// Writes the raster of geoTiff.GeoObjectId as GeoTIFF bytes into a new file whose path
        /// comes from geoTiff.MakeFileName. It returns that path, or null when the row is missing
        /// or any step fails.
        /// </summary>
        public string SaveRasterToDirectory(GeoTiff geoTiff, string directoryPath)
        {
            NpgsqlDataReader reader = null;
            try
            {
                string sql = $"SELECT ST_AsGDALRaster(the_raster, 'GTiff') as rasttiff FROM \"GeoObject\" WHERE \"ObjectId\" = {geoTiff.GeoObjectId}";

                ReliableNpgsqlCommand cmd = _connection.CreateDbCommand(sql);
                cmd.Prepare();

                reader = cmd.ExecuteReader();
                // HasRows reflects the whole result set regardless of this Read. When there is no
                // row, the method returns null before any file is created, and the finally block
                // still closes the reader.
                reader.Read();

                if (!reader.HasRows)
                {
                    return null;
                }

                string fullFileName = geoTiff.MakeFileName(directoryPath);

                // FileMode.CreateNew throws an IOException if the file already exists. That
                // exception is logged and the method returns null.
                FileStream stream = new FileStream(fullFileName, FileMode.CreateNew);

                long dataSize;
                int readOffset = 0;
                const int bufferSize = 4096;
                byte[] buffer = new byte[bufferSize];

                // Copies the bytea in 4096-byte chunks, advancing readOffset after each chunk. The
                // loop stops at the first short chunk: 10000 bytes are read as 4096, 4096, then
                // 1808. For exactly 8192 bytes, a third call returns 0, writes nothing and ends
                // the loop.
                do
                {
                    dataSize = reader.GetBytes(0, readOffset, buffer, 0, bufferSize);

                    readOffset += (int)dataSize;
                    stream.Write(buffer, 0, (int)dataSize);
                }
                while (dataSize == bufferSize);

                stream.Close();

                return fullFileName;
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
            }
            finally
            {
                // Runs on every path, including the early null return and the catch, so the reader
                // is closed whether or not the file was written.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
            return null;
        }
        /// <summary>
        /// Fills the resource query's format slot with thumbnailMetaId and maps each row as
        /// attributeDefId (column 0) to [column 1 as int, column 2 as 1 for true and 0 for false].
        /// A repeated attributeDefId makes SortedList.Add throw, which is logged and yields an
        /// empty list. The DbManager connection is released in finally.
        /// </summary>
        public SortedList<int, int[]> ListThumbnailAttributeInfos(int thumbnailMetaId)
        {
            DbManager manager = null;
            try
            {
                manager = new DbManager(_connection);
                string sql = string.Format(Properties.Resources.SelectThumbnailAttributeInfos, thumbnailMetaId);
                NpgsqlDataReader reader = manager.ExecuteReader(sql);

                SortedList<int, int[]> list = new SortedList<int, int[]>();
                while (reader.Read())
                {
                    int[] values = new int[2];
                    int attributeDefId = reader.GetInt32(0);
                    values[0] = reader.GetInt32(1);
                    values[1] = reader.GetBoolean(2) ? 1 : 0;
                    list.Add(attributeDefId, values);
                }
                reader.Close();
                return list;
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return new SortedList<int, int[]>();
            }
            finally
            {
                manager?.ReleaseConnection();
            }
        }
        /// <summary>
        /// Does nothing for null input or when _saveDisabled is set. Any failure is logged and
        /// rethrown to the caller.
        /// </summary>
        public void SaveNewEntity(object objectToSave, bool useStatelessSession = false)
        {
            try
            {
                if (objectToSave == null || _saveDisabled)
                {
                    return;
                }

                Entities.Base baseObject = objectToSave as Entities.Base;

                // An entity that already has a key and is not marked New is simply updated. The
                // session, origin, counter, child and event handling below is skipped for it.
                if (baseObject != null && baseObject.HavePrimaryKey && baseObject.DirtyState != DirtyState.New)
                {
                    // This cant be new
                    SaveOrUpdate(baseObject);
                    return;
                }

                // An ObjectId of 0 means the session object is not yet stored. It is saved here so
                // that it exists before new objects take it as their origin.
                if (DataDAO.CurrentZentafenSession != null && DataDAO.CurrentZentafenSession.SessionObject.ObjectId == 0)
                {
                    // Save the session object first
                    SaveOrUpdate(DataDAO.CurrentZentafenSession.SessionObject);
                }

                // obj stays null for entities that are not Objects. Those are saved at the generic
                // SaveOrUpdate call and then leave at the null check before the class tests.
                Entities.Object obj = objectToSave as Entities.Object;   // Could be GeoObject or plain Object
                if (baseObject != null)
                {
                    if (baseObject.HavePrimaryKey && baseObject.DirtyState == DirtyState.Unchanged)
                    {
                        return;     // Dont update changed on this sort of update, since nothing is changed
                    }

                    baseObject.SetDirtyChanged(DirtyState.Changed);                 // Ensure we get to the right branch below

                    Entities.GeoObject goTest = objectToSave as Entities.GeoObject;
                    if (goTest != null)
                    {
                        // From here on obj refers to the GeoObject's owning Object. Origin,
                        // counters and the creation event therefore apply to that Object, while
                        // the child loop below is skipped because objectToSave no longer equals
                        // obj.
                        obj = goTest.Object;    // Treat Object as main object if its a GeoObject
                        if (obj.ObjectId == 0)  // Save the object first if it hasnt been saved before
                        {
                            SaveOrUpdate(obj);
                        }
                    }
                }

                if (obj != null)
                {
                    // The id is captured before any origin handling so that counter values are
                    // assigned only to objects that had no id when this call began.
                    int objIdBefore = obj.ObjectId;

                    // While the session object is unsaved it is linked by reference through
                    // SetOriginObject. Once it has an id, that id is stored in Origin.
                    if (DataDAO.CurrentZentafenSession?.SessionObject != null)
                    {
                        if (DataDAO.CurrentZentafenSession.SessionObject.ObjectId == 0)
                        {
                            obj.SetOriginObject(DataDAO.CurrentZentafenSession.SessionObject);
                        }
                        else
                        {
                            obj.Origin = DataDAO.CurrentZentafenSession.SessionObject.ObjectId;
                        }
                    }
                    if (objIdBefore == 0)
                    {
                        DataDAO.SetCounterValuesForObject(obj);
                    }
                }

                SaveOrUpdate(objectToSave);

                // This is a reference comparison, true only when a plain Object was passed in.
                // Each attribute is saved before its values, and each value receives the
                // attribute's current AttributeId just before its own save.
                if (objectToSave == obj)        // Check if this was an Object save to include any children
                {
                    foreach (Entities.Attribute attribute in obj.Attributes)
                    {
                        SaveOrUpdate(attribute);
                        foreach (var attrVal in attribute.AttributeValues)
                        {
                            attrVal.AttributeId = attribute.AttributeId;
                            SaveOrUpdate(attrVal);
                        }
                        foreach (var freeText in attribute.FreeTexts)
                        {
                            freeText.AttributeId = attribute.AttributeId;
                            SaveOrUpdate(freeText);
                        }

                        foreach (var attrBinVal in attribute.BinaryAttributeValues)
                        {
                            attrBinVal.AttributeId = attribute.AttributeId;
                            SaveOrUpdate(attrBinVal);
                        }
                    }

                    // These three loops only copy ids from the referenced objects into foreign-key
                    // fields in memory. The relations themselves are not saved here.
                    foreach (ObjectEventRel objEventRel in obj.ObjectEventRels)
                    {
                        objEventRel.ObjectId = objEventRel.Object.ObjectId;
                    }

                    foreach (ObjectRel objRel in obj.Children)
                    {
                        objRel.ParentId = objRel.Parent.ObjectId;
                    }
                    foreach (ObjectRel objRel in obj.Parent)
                    {
                        objRel.ChildId = objRel.Child.ObjectId;
                    }
                }

                if (obj == null)
                {
                    return;
                }

                int metaId = obj.ClassId;
                // A null SubClassId becomes -1 for the comparison below.
                int subClassId = obj.SubClassId ?? -1;

                // An import-session start is triggered for objects of the import-file class,
                // except those whose subclass is the session subclass.
                if (metaId == SysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId) && subClassId != SysDefs.GetMetaId(SystemDefinitions.SubClassSessionMetaId))
                {
                    DataDAO.StartImportSession(obj);
                }

                // When none of the object's events has a description starting with the
                // created-prefix string, a creation event is made and, if one is returned, passed
                // to EntityObjectUpdated so that views refresh.
                if (!obj.ObjectEventRels.Any(oer => oer.Event.Description.StartsWith(Strings.ObjectCreated_StartString)))
                {
                    Kernel32.DebugLog("SaveNewEntity() No Create Object event, so forcing creation!");
                    IEvent evt = DataDAO.CreateCreateObjectEvent(new List<IObject> { obj });
                    if (evt != null)
                    {
                        // notify view, that there is new info
                        EntityObjectUpdated(evt as Entities.Base);
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                throw;
            }
        }
        /// <summary>
        /// Reports whether any Object uses objectId as its Origin. A null or unexpected scalar type
        /// gives false, and so does any logged failure.
        /// </summary>
        public bool ObjectIdIsOrigin(int objectId)
        {
            try
            {
                DbManager manager = new DbManager(_connection);
                object count = manager.ExecuteScalar("SELECT COUNT(\"ObjectId\") FROM \"Object\" WHERE \"Origin\" = {0}", objectId);
                manager.ReleaseConnection();

                // COUNT in PostgreSQL returns bigint, so the scalar may arrive as an int or a long.
                return (count is int || count is long) && Convert.ToInt64(count) > 0;
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Collects the ObjectId column of the distinct-creators query, then loads each object one
        /// by one through GetObjectByObjectId. It returns null on failure, as opposed to an empty
        /// list when no creators are found.
        /// </summary>
        public List<IObject> ListCreators()
        {
            DbManager manager = null;
            try
            {
                manager = new DbManager(_connection);
                NpgsqlDataReader reader = manager.ExecuteReader(Properties.Resources.Select_Distinct_Creators);

                List<int> creatorIds = new List<int>();
                while (reader.Read())
                {
                    int id = Convert.ToInt32(reader["ObjectId"]);
                    creatorIds.Add(id);
                }
                reader.Close();
                return creatorIds.Select(GetObjectByObjectId).Cast<IObject>().ToList();
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return null;
            }
            finally
            {
                manager?.ReleaseConnection();
            }
        }

        /// <summary>
        /// Reads column 0 of each row as a DateTime, in the order the resource query returns them.
        /// It returns null on failure.
        /// </summary>
        public List<DateTime> ListCreatedTimes()
        {
            DbManager manager = null;
            try
            {
                List<DateTime> dateTimes = new List<DateTime>();
                manager = new DbManager(_connection);
                NpgsqlDataReader reader = manager.ExecuteReader(Properties.Resources.Select_Distinct_Created_Times);
                while (reader.Read())
                {
                    dateTimes.Add(reader.GetDateTime(0));
                }
                reader.Close();
                return dateTimes;
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return null;
            }
            finally
            {
                manager?.ReleaseConnection();
            }
        }

        public bool ClassIsPreloaded(int classId)
        {
            return true;
        }

        public void PreloadClassAttributes(int classId)
        {
        }

        /// <summary>
        /// The key joins both ids with an underscore, so 7 and 42 give "7_42". The separator keeps
        /// pairs such as (1, 23) and (12, 3) distinct.
        /// </summary>
        public bool ClassAttributeDefIsPreloaded(int classId, int attributeDefId)
        {
            string key = $"{classId}_{attributeDefId}";
            return _hsPreloadedClassAttributes.Contains(key);
        }

        /// <summary>
        /// The key is recorded only after _dbCache.LoadClassAttributes returns. If the load throws,
        /// ClassAttributeDefIsPreloaded keeps returning false for this pair.
        /// </summary>
        public void PreloadClassAttributes(int classId, int attributeDefId)
        {
            string key = $"{classId}_{attributeDefId}";

            _dbCache.LoadClassAttributes(classId, attributeDefId);
            _hsPreloadedClassAttributes.Add(key);
        }

        /// <summary>
        /// Selects ObjectId and PublicId for every object that some other object names as its
        /// Origin, and maps the rows through ReadIdMapping.
        /// </summary>
        public SortedList<int, int> ListOriginIds()
        {
            try
            {
                ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT \"ObjectId\", \"PublicId\" FROM \"Object\" WHERE \"ObjectId\" IN (SELECT DISTINCT \"Origin\" FROM \"Object\" WHERE \"Origin\" IS NOT NULL);");
                return ReadIdMapping(command.ExecuteReader());
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return new SortedList<int, int>();
            }
        }

        /// <summary>
        /// For classId 5 with fromGeoObjects true, "_0_" becomes 'and (o."ClassId" = 5 or
        /// o."ClassId" = &lt;GeoObject class meta id&gt;)'. Without a classId the placeholder is
        /// emptied, covering all classes, and fromGeoObjects has no effect.
        /// </summary>
        public SortedList<int, DateTimeInfo> ListObjectCreateInfo(int? classId, bool fromGeoObjects)
        {
            try
            {
                string classString = string.Empty;
                string sql;

                if (classId.HasValue)
                {
                    string geoObjectClassString = fromGeoObjects ? $" or o.\"ClassId\" = {SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId)}" : string.Empty;
                    classString = $"and (o.\"ClassId\" = {classId}{geoObjectClassString})";
                }

                sql = Properties.Resources.Select_CreateObjectInfo.Replace("_0_", classString);
                ReliableNpgsqlCommand command = _connection.CreateDbCommand(sql);
                return ReadDateTimeInfos(command.ExecuteReader());
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Same placeholder scheme as ListObjectCreateInfo, with no GeoObject option. It returns
        /// null on failure.
        /// </summary>
        public SortedList<int, DateTimeInfo> ListObjectLastEditInfo(int? classId)
        {
            try
            {
                string classString = classId.HasValue ? $"and o.\"ClassId\" = {classId}" : string.Empty;
                string sql = Properties.Resources.Select_LastEditObjectInfo.Replace("_0_", classString);
                ReliableNpgsqlCommand command = _connection.CreateDbCommand(sql);
                return ReadDateTimeInfos(command.ExecuteReader());
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return null;
            }
        }

        public HashSet<int> ListObjectsWithBlobAttributes(int? classId)
        {
            try
            {
                int thumbnailMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);
                // Here "_0_" receives the thumbnail meta id itself, followed by an optional class
                // filter. For classId 3 that gives '<thumbnail meta id> and o."ClassId" = 3'.
                string classPart = classId.HasValue ? $"{thumbnailMetaId} and o.\"ClassId\" = {classId}" : $"{thumbnailMetaId}";
                string sql = Properties.Resources.Select_ObjectsWithBlobAttributes.Replace("_0_", classPart);

                ReliableNpgsqlCommand command = _connection.CreateDbCommand(sql);
                return ReadPublicIds(command.ExecuteReader());
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Fills "_0_" with an optional class filter and returns the set of PublicIds read by
        /// ReadPublicIds. It returns null on failure.
        /// </summary>
        public HashSet<int> ListObjectsWithFreeTextAttributes(int? classId)
        {
            try
            {
                string classPart = classId.HasValue ? $"AND o.\"ClassId\" = {classId}" : string.Empty;
                string sql = Properties.Resources.Select_ObjectsWithFreeTextAttributes.Replace("_0_", classPart);

                ReliableNpgsqlCommand command = _connection.CreateDbCommand(sql);
                return ReadPublicIds(command.ExecuteReader());
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Fills "_0_" with an optional class filter and returns nested counts read by
        /// ReadRelationCounts. It returns null on failure.
        /// </summary>
        public SortedList<int, SortedList<int, int>> ListObjectParentRelationCounts(int? classId)
        {
            try
            {
                string classPart = classId.HasValue ? $"AND o.\"ClassId\" = {classId}" : string.Empty;
                string sql = Properties.Resources.Select_ObjectsParentRelationCounts.Replace("_0_", classPart);

                ReliableNpgsqlCommand command = _connection.CreateDbCommand(sql);
                return ReadRelationCounts(command.ExecuteReader());
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Child-side counterpart of ListObjectParentRelationCounts, using the same placeholder
        /// scheme and reader helper.
        /// </summary>
        public SortedList<int, SortedList<int, int>> ListObjectChildRelationCounts(int? classId)
        {
            try
            {
                string classPart = classId.HasValue ? $"AND o.\"ClassId\" = {classId}" : string.Empty;
                string sql = Properties.Resources.Select_ObjectsChildRelationCounts.Replace("_0_", classPart);

                ReliableNpgsqlCommand command = _connection.CreateDbCommand(sql);
                return ReadRelationCounts(command.ExecuteReader());
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// The ids are joined with commas into the template's format slot. A null set throws inside
        /// the try block, so the result is null.
        /// </summary>
        public SortedList<int, int> ListGeoObjectIdToObjectIdMapping(HashSet<int> objectIds)
        {
            try
            {
                string sql = string.Format(Properties.Resources.Select_GeoObjectIdToObjectIdMappings, string.Join(",", objectIds.ToArray()));

                ReliableNpgsqlCommand command = _connection.CreateDbCommand(sql);
                return ReadIdMapping(command.ExecuteReader());
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return null;
            }
        }

        /// <summary>
        /// Puts the comma-joined geo object ids into the template's format slot and maps the rows
        /// through ReadRasterObjectInfos. A null set or any failure yields null.
        /// </summary>
        public SortedList<int, RasterObjectInfo> ListRasterObjectInfos(HashSet<int> geoObjectIds)
        {
            try
            {
                string sql = string.Format(Properties.Resources.Select_RasterObjectInfos, string.Join(",", geoObjectIds.ToArray()));

                ReliableNpgsqlCommand command = _connection.CreateDbCommand(sql);
                return ReadRasterObjectInfos(command.ExecuteReader());
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
                return null;
            }
        }
        #endregion IDbFacade methods - the DBAL

        #region private methods - the DBAL
        

        /// <summary>
        /// Looks up column ordinals once, then builds one Object per row keyed by ObjectId.
        /// SubClassId, SiteId, Origin and Name may be NULL. A duplicate ObjectId or read error is
        /// logged and returns the rows read so far. The reader is always closed in finally.
        /// </summary>
        private static SortedList<int, Entities.Object> ReadObjects(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, Entities.Object> objectsById = new SortedList<int, Entities.Object>();
            try
            {
                if (reader.HasRows)
                {
                    int objectIdOrdinal = reader.GetOrdinal("ObjectId");
                    int classIdOrdinal = reader.GetOrdinal("ClassId");
                    int subClassIdOrdinal = reader.GetOrdinal("SubClassId");
                    int publicIdOrdinal = reader.GetOrdinal("PublicId");
                    int nameOrdinal = reader.GetOrdinal("Name");
                    int siteIdOrdinal = reader.GetOrdinal("SiteId");
                    int originOrdinal = reader.GetOrdinal("Origin");

                    while (reader.Read())
                    {
                        Entities.Object obj = new Entities.Object(dbaFacade);
                        obj.ObjectId = reader.GetInt32(objectIdOrdinal);
                        obj.ClassId = reader.GetInt32(classIdOrdinal);
                        obj.InternalSubClassId = ReadNullableInt32(reader, subClassIdOrdinal);
                        obj.PublicId = reader.GetInt32(publicIdOrdinal);
                        obj.Name = reader.IsDBNull(nameOrdinal) ? null : reader.GetString(nameOrdinal);
                        obj.SiteId = ReadNullableInt32(reader, siteIdOrdinal);
                        obj.Origin = ReadNullableInt32(reader, originOrdinal);
                        // Loaded objects are marked Unchanged, so that SaveNewEntity treats them
                        // as existing rows rather than new ones.
                        obj._dirtyState = DirtyState.Unchanged;

                        objectsById.Add(obj.ObjectId, obj);
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }

            return objectsById;
        }

        /// <summary>
        /// Groups event links by ObjectId, creating each list on first sight. Unlike ReadObjects,
        /// this leaves the reader open, so closing it is up to the caller. An error returns
        /// whatever was grouped so far.
        /// </summary>
        private static SortedList<int, List<ObjectEventRel>> ReadObjectEventRels(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            var eventsByObjectId = new SortedList<int, List<ObjectEventRel>>();
            try
            {
                if (reader.HasRows)
                {
                    int eventIdOrdinal = reader.GetOrdinal("EventId");
                    int objectIdOrdinal = reader.GetOrdinal("ObjectId");

                    while (reader.Read())
                    {
                        var objectEventRel = new ObjectEventRel(dbaFacade);
                        objectEventRel.EventId = reader.GetInt32(eventIdOrdinal);
                        objectEventRel.ObjectId = reader.GetInt32(objectIdOrdinal);
                        objectEventRel._dirtyState = DirtyState.Unchanged;

                        if (!eventsByObjectId.ContainsKey(objectEventRel.ObjectId))
                        {
                            eventsByObjectId.Add(objectEventRel.ObjectId, new List<ObjectEventRel>());
                        }
                        eventsByObjectId[objectEventRel.ObjectId].Add(objectEventRel);
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
            }
            return eventsByObjectId;
        }

        /// <summary>
        /// Builds one GeoObject per row keyed by ObjectId. A NULL SymbolId, geometry or raster
        /// stays unset. Geometry bytes go through GeometryConverter, and raster bytes are wrapped
        /// in a Raster. The reader is not closed here.
        /// </summary>
        private static SortedList<int, Entities.GeoObject> ReadGeoObjects(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, Entities.GeoObject> geoObjectById = new SortedList<int, Entities.GeoObject>();
            try
            {
                if (reader.HasRows)
                {
                    int objectIdOrdinal = reader.GetOrdinal("ObjectId");
                    int metaIdOrdinal = reader.GetOrdinal("MetaId");
                    int symbolIdOrdinal = reader.GetOrdinal("SymbolId");
                    int geomOrdinal = reader.GetOrdinal("the_geom");
                    int rasterOrdinal = reader.GetOrdinal("the_raster");
                    while (reader.Read())
                    {
                        Entities.GeoObject geoObj = new Entities.GeoObject(dbaFacade);
                        geoObj.ObjectId = reader.GetInt32(objectIdOrdinal);
                        geoObj.MetaId = reader.GetInt32(metaIdOrdinal);
                        geoObj.SymbolId = ReadNullableInt32(reader, symbolIdOrdinal);
                        byte[] geom = ReadNullableBytes(reader, geomOrdinal);
                        if (geom != null)
                        {
                            geoObj.Geometry = GeometryConverter.ToGeoGeometry(geom);
                        }

                        byte[] raster = ReadNullableBytes(reader, rasterOrdinal);
                        if (raster != null)
                        {
                            geoObj.Raster = new Raster(raster);
                        }
                        geoObj._dirtyState = DirtyState.Unchanged;

                        geoObjectById.Add(geoObj.ObjectId, geoObj);
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
            }
            return geoObjectById;
        }

        /// <summary>
        /// Groups GeoRel rows by ObjectId. Each link's original values are stored before it is
        /// marked Unchanged. Errors are logged and return the partial result.
        /// </summary>
        private static SortedList<int, List<GeoRel>> ReadGeoRels(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            var geoRelsByObjectId = new SortedList<int, List<GeoRel>>();
            try
            {
                if (reader.HasRows)
                {
                    int geoObjectIdOrdinal = reader.GetOrdinal("GeoObjectId");
                    int objectIdOrdinal = reader.GetOrdinal("ObjectId");
                    while (reader.Read())
                    {
                        var geoRel = new GeoRel(dbaFacade);
                        geoRel.GeoObjectId = reader.GetInt32(geoObjectIdOrdinal);
                        geoRel.ObjectId = reader.GetInt32(objectIdOrdinal);
                        geoRel.StoreOriginalValues();
                        geoRel._dirtyState = DirtyState.Unchanged;
                        if (!geoRelsByObjectId.ContainsKey(geoRel.ObjectId))
                        {
                            geoRelsByObjectId.Add(geoRel.ObjectId, new List<GeoRel>());
                        }
                        geoRelsByObjectId[geoRel.ObjectId].Add(geoRel);
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.LogException(e);
            }
            return geoRelsByObjectId;
        }
        #endregion private methods - the DBAL
    }
}
