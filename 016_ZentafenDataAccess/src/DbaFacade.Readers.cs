/*
 * Turns the rows of an already executed Npgsql query into in-memory entity collections, with one
 * private reader method per entity kind. Each reader checks HasRows, looks up every column ordinal
 * once by name, then walks the rows. For each row it builds an entity tied to the owning
 * DbaFacade, marks it Unchanged and stores it in a sorted collection, a grouped collection or a
 * plain list. The reader must be positioned before its first row; it is only advanced here and is
 * never closed. Every reader logs its failures. ReadHistoricGeoObjects and ReadObjectRel rethrow,
 * while the others swallow the exception and return whatever was collected before it.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Npgsql;

using Zentafen.DataAccess.Entities;
using Attribute = Zentafen.DataAccess.Entities.Attribute;

namespace Zentafen.DataAccess
{
    public partial class DbaFacade : Db.Common.IDbFacade
    {
        #region Readers

        /// <summary>
        /// Builds one HistoricGeoObject per row, keyed by Id. Any failure, such as a missing
        /// column, a NULL in a non-nullable column or a duplicate Id, is logged and rethrown,
        /// so the caller never receives a partial result.
        /// </summary>
        private static SortedList<int, HistoricGeoObject> ReadHistoricGeoObjects(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            // Starts empty, so a result set with no rows yields an empty collection rather than
            // null.
            SortedList<int, HistoricGeoObject> slHistoricGeoObjects = [];

            try
            {
                // With no rows the ordinals are never looked up, so a missing column in an empty
                // result set goes unnoticed, here and in every reader below.
                if (reader.HasRows)
                {
                    // Column indexes
                    var idIdx = reader.GetOrdinal("Id");
                    // Ordinals are resolved once before the loop rather than per row. GetOrdinal
                    // throws if a name is absent, and here that failure is logged and rethrown.
                    var objectIdIdx = reader.GetOrdinal("ObjectId");
                    var eventIdIdx = reader.GetOrdinal("EventId");
                    var metaIdIdx = reader.GetOrdinal("MetaId");
                    var symbolIdIdx = reader.GetOrdinal("SymbolId");
                    var theGeomIdx = reader.GetOrdinal("the_geom");
                    var theRasterIdx = reader.GetOrdinal("the_raster");

                    while (reader.Read())
                    {
                        // The method is static and has no this, so each object is handed the
                        // facade passed in by the caller.
                        HistoricGeoObject geoObject = new(dbaFacade);
                        geoObject.Id = reader.GetInt32(idIdx);
                        // ObjectId and SymbolId go through the nullable helper because they may
                        // hold NULL. Id, EventId and MetaId use GetInt32, which throws on a NULL.
                        geoObject.ObjectId = ReadNullableInt32(reader, objectIdIdx);
                        geoObject.EventId = reader.GetInt32(eventIdIdx);
                        geoObject.MetaId = reader.GetInt32(metaIdIdx);
                        geoObject.SymbolId = ReadNullableInt32(reader, symbolIdIdx);

                        // The geometry is converted from the raw column bytes only when the column
                        // holds a value. On NULL, Geometry keeps whatever the constructor set.
                        byte[]? geomBytes = ReadNullableBytes(reader, theGeomIdx);
                        if (geomBytes != null)
                        {
                            geoObject.Geometry = Geometry.GeometryConverter.ToGeoGeometry(geomBytes);
                        }

                        // The raster bytes are wrapped in a Db.Common.Raster only when present,
                        // just as the geometry is.
                        byte[]? rasterBytes = ReadNullableBytes(reader, theRasterIdx);
                        if (rasterBytes != null)
                        {
                            geoObject.Raster = new Db.Common.Raster(rasterBytes);
                        }

                        // Set after all fields are filled, so the loaded object starts out marked
                        // Unchanged against the row it came from.
                        geoObject._dirtyState = DirtyState.Unchanged;

                        // Add throws on a duplicate Id, which ends the loop and the read.
                        slHistoricGeoObjects.Add(geoObject.Id, geoObject);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A bare throw after logging keeps the original exception and its stack trace for
                // the caller.
                SystemUtils.Kernel32.LogException(ex);
                throw;
            }

            // Reached only when every row was added, because any failure above is rethrown.
            return slHistoricGeoObjects;
        }

        /// <summary>
        /// Maps each GeoObjectId to its PublicId as plain integers. No entities or facade are
        /// involved, so the reader is the only argument.
        /// </summary>
        private static SortedDictionary<int, int> ReadGeoObjectsParentId(NpgsqlDataReader reader)
        {
            SortedDictionary<int, int> geoObjectsParentId = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var geoObjectIdIdx = reader.GetOrdinal("GeoObjectId");
                    var publicIdIdx = reader.GetOrdinal("PublicId");

                    while (reader.Read())
                    {
                        int geoObjectId = reader.GetInt32(geoObjectIdIdx);
                        int publicId = reader.GetInt32(publicIdIdx);

                        // The indexer overwrites on a repeated GeoObjectId instead of throwing.
                        // Rows (5, 10) then (5, 12) leave 5 mapped to 12.
                        geoObjectsParentId[geoObjectId] = publicId;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Not rethrown: the pairs read before the failure are returned as if the read had
                // finished.
                SystemUtils.Kernel32.LogException(ex);
            }

            return geoObjectsParentId;
        }

        /// <summary>
        /// Loads relation rows, each holding a meta, parent and child id, keyed by the entity's own
        /// string Key. A repeated Key makes Add throw. As in ReadHistoricGeoObjects, the failure is
        /// logged and rethrown, so the caller gets all relations or an exception.
        /// </summary>
        private static SortedList<string, ObjectRel> ReadObjectRel(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<string, ObjectRel> slObjectRel = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var metaIdIdx = reader.GetOrdinal("MetaId");
                    var parentIdIdx = reader.GetOrdinal("ParentId");
                    var childIdIdx = reader.GetOrdinal("ChildId");

                    while (reader.Read())
                    {
                        ObjectRel objRel = new(dbaFacade);
                        objRel.MetaId = reader.GetInt32(metaIdIdx);
                        objRel.ParentId = reader.GetInt32(parentIdIdx);
                        objRel.ChildId = reader.GetInt32(childIdIdx);
                        objRel._dirtyState = DirtyState.Unchanged;

                        slObjectRel.Add(objRel.Key, objRel);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
                throw;
            }

            return slObjectRel;
        }

        /// <summary>
        /// Loads attribute definitions keyed by MetaId. Unit and Length may be NULL. Label,
        /// DataType and the three flags are read directly and throw on NULL.
        /// </summary>
        private static SortedList<int, AttributeDef> ReadAttributeDefs(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, AttributeDef> slAttributeDefs = [];
            
            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var metaIdIdx = reader.GetOrdinal("MetaId");
                    var labelIdx = reader.GetOrdinal("Label");
                    var multipleAllowedIdx = reader.GetOrdinal("MultipleAllowed");
                    var freeValueAllowedIdx = reader.GetOrdinal("FreeValueAllowed");
                    var notNullIdx = reader.GetOrdinal("NotNull");
                    var dataTypeIdx = reader.GetOrdinal("DataType");
                    var unitIdx = reader.GetOrdinal("Unit");
                    var lengthIdx= reader.GetOrdinal("Length");
                    while (reader.Read())
                    {
                        AttributeDef attributeDef = new AttributeDef(dbaFacade);
                        attributeDef.MetaId = reader.GetInt32(metaIdIdx);
                        attributeDef.Label = reader.GetString(labelIdx);
                        attributeDef.MultipleAllowed = reader.GetBoolean(multipleAllowedIdx);
                        attributeDef.FreeValueAllowed = reader.GetBoolean(freeValueAllowedIdx);
                        attributeDef.NotNull = reader.GetBoolean(notNullIdx);
                        attributeDef.DataType = reader.GetString(dataTypeIdx);
                        attributeDef.Unit = ReadNullableString(reader, unitIdx);
                        // Length is read through the nullable 16-bit helper, so a NULL length
                        // stays absent instead of failing the row.
                        attributeDef.Length = ReadNullableInt16(reader, lengthIdx);
                        attributeDef._dirtyState = DirtyState.Unchanged;

                        // A repeated MetaId makes Add throw. The catch below logs it and returns
                        // the definitions added before the duplicate.
                        slAttributeDefs.Add(attributeDef.MetaId, attributeDef);
                    }
                }
            }
            catch (System.Exception ex) 
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slAttributeDefs;
        }

        /// <summary>
        /// Loads attribute memberships keyed by AttributeMemberId. Each links an ObjectDefId to an
        /// AttributeDefId with an order, a visibility flag, an optional default value and an
        /// optional ControlAttributeId.
        /// </summary>
        private static SortedList<int, AttributeMember> ReadAttributeMembers(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, AttributeMember> slAttributeMembers = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var attributeMemberIdIdx = reader.GetOrdinal("AttributeMemberId");
                    var objectDefIdIdx = reader.GetOrdinal("ObjectDefId");
                    var attributeDefIdIdx = reader.GetOrdinal("AttributeDefId");
                    var attributeOrderIdx = reader.GetOrdinal("AttributeOrder");
                    var isVisibleIdx = reader.GetOrdinal("IsVisible");
                    var defaultValueIdx = reader.GetOrdinal("DefaultValue");
                    var controlAttributeIdIdx = reader.GetOrdinal("ControlAttributeId");

                    while (reader.Read())
                    {
                        AttributeMember attributeMember = new(dbaFacade);
                        attributeMember.AttributeMemberId = reader.GetInt32(attributeMemberIdIdx);
                        attributeMember.ObjectDefId = reader.GetInt32(objectDefIdIdx);
                        attributeMember.AttributeDefId = reader.GetInt32(attributeDefIdIdx);
                        // AttributeOrder is read with GetInt16, so its column is expected to be a
                        // 16-bit integer.
                        attributeMember.AttributeOrder = reader.GetInt16(attributeOrderIdx);
                        attributeMember.IsVisible = reader.GetBoolean(isVisibleIdx);
                        attributeMember.DefaultValue = ReadNullableString(reader, defaultValueIdx);
                        // DefaultValue and ControlAttributeId are the only columns here that may
                        // be NULL.
                        attributeMember.ControlAttributeId = ReadNullableInt32(reader, controlAttributeIdIdx);
                        attributeMember._dirtyState = DirtyState.Unchanged;

                        slAttributeMembers.Add(attributeMember.AttributeMemberId, attributeMember);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slAttributeMembers;
        }

        /// <summary>
        /// Loads definitions keyed by MetaId. Only MetaId and IsSystemDefinition are required. The
        /// four text fields and both reference ids go through the nullable helpers, so a row with a
        /// NULL Name still loads.
        /// </summary>
        private static SortedList<int, Definition> ReadDefinitions(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, Definition> slDefinitions = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var metaIdIdx = reader.GetOrdinal("MetaId");
                    var versionReferenceIdIdx = reader.GetOrdinal("VersionReferenceId");
                    var nameIdx = reader.GetOrdinal("Name");
                    var descriptionIdx = reader.GetOrdinal("Description");
                    var toolTipIdx = reader.GetOrdinal("ToolTip");
                    var helpIdx = reader.GetOrdinal("Help");
                    var externalIdIdx = reader.GetOrdinal("ExternalId");
                    var isSystemDefinitionIdx = reader.GetOrdinal("IsSystemDefinition");

                    while (reader.Read())
                    {
                        Definition definition = new Definition(dbaFacade);
                        definition.MetaId = reader.GetInt32(metaIdIdx);
                        definition.VersionReferenceId = ReadNullableInt32(reader, versionReferenceIdIdx);
                        definition.Name = ReadNullableString(reader, nameIdx);
                        definition.Description = ReadNullableString(reader, descriptionIdx);
                        definition.ToolTip = ReadNullableString(reader, toolTipIdx);
                        definition.Help = ReadNullableString(reader, helpIdx);
                        definition.ExternalId = ReadNullableInt32(reader, externalIdIdx);
                        definition.IsSystemDefinition = reader.GetBoolean(isSystemDefinitionIdx);
                        definition._dirtyState = DirtyState.Unchanged;

                        slDefinitions.Add(definition.MetaId, definition);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slDefinitions;
        }

        /// <summary>
        /// Groups deleted-object rows by EventId and keeps every row of an event in read order.
        /// EventIds 7, 7, 9 give {7: [first, second], 9: [third]}.
        /// </summary>
        private SortedList<int, List<DeletedObject>> ReadDeletedObjects(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, List<DeletedObject>> slDeletedObjects = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var eventIdIdx = reader.GetOrdinal("EventId");
                    var publicIdIdx = reader.GetOrdinal("PublicId");
                    var objectIdIdx = reader.GetOrdinal("ObjectId");
                    var classIdx = reader.GetOrdinal("Class");
                    var subClassIdx = reader.GetOrdinal("SubClass");

                    while (reader.Read())
                    {
                        DeletedObject deletedObject = new DeletedObject(dbaFacade);
                        deletedObject.EventId = reader.GetInt32(eventIdIdx);
                        deletedObject.PublicId = reader.GetInt32(publicIdIdx);
                        deletedObject.ObjectId = reader.GetInt32(objectIdIdx);
                        deletedObject.Class = reader.GetString(classIdx);
                        // SubClass may be NULL, but Class is read directly and must hold a value.
                        deletedObject.SubClass = ReadNullableString(reader, subClassIdx);
                        deletedObject._dirtyState = DirtyState.Unchanged;

                        // The first row of an event creates its empty list and later rows of that
                        // event append to it. A repeated EventId is expected here and does not
                        // fail.
                        if (!slDeletedObjects.ContainsKey(deletedObject.EventId))
                        {
                            slDeletedObjects.Add(deletedObject.EventId, []);
                        }

                        slDeletedObjects[deletedObject.EventId].Add(deletedObject);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slDeletedObjects;
        }

        /// <summary>
        /// Loads deleted meta objects keyed by EventId, so one entry per event is kept. A second
        /// row with the same EventId makes Add throw; the catch logs it, and the entries added
        /// earlier are returned. All four columns are read directly, so a NULL in any of them also
        /// ends the read.
        /// </summary>
        private static SortedList<int, DeletedMetaObject> ReadDeletedMetaObjects(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, DeletedMetaObject> slDeletedMetaObjects = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var eventIdIdx = reader.GetOrdinal("EventId");
                    var metaIdIdx = reader.GetOrdinal("MetaId");
                    var metaObjectTypeIdx = reader.GetOrdinal("MetaObjectType");
                    var nameIdx = reader.GetOrdinal("Name");

                    while (reader.Read())
                    {
                        DeletedMetaObject deletedMetaObject = new DeletedMetaObject(dbaFacade);
                        deletedMetaObject.EventId = reader.GetInt32(eventIdIdx);
                        deletedMetaObject.MetaId = reader.GetInt32(metaIdIdx);
                        deletedMetaObject.MetaObjectType = reader.GetString(metaObjectTypeIdx);
                        deletedMetaObject.Name = reader.GetString(nameIdx);

                        slDeletedMetaObjects.Add(deletedMetaObject.EventId, deletedMetaObject);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slDeletedMetaObjects;
        }

        /// <summary>
        /// Returns event/definition pairs as a plain list in read order, with no key, so repeated
        /// pairs are all kept.
        /// </summary>
        private static List<DefinitionEventRel> ReadDefinitionEventRels(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            var definitionEventRels = new List<DefinitionEventRel>();

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var eventIdIdx = reader.GetOrdinal("EventId");
                    var definitionIdIdx = reader.GetOrdinal("DefinitionId");

                    while (reader.Read())
                    {
                        DefinitionEventRel definitionEventRel = new DefinitionEventRel(dbaFacade);
                        definitionEventRel.EventId = reader.GetInt32(eventIdIdx);
                        definitionEventRel.DefinitionId = reader.GetInt32(definitionIdIdx);
                        definitionEventRel._dirtyState = DirtyState.Unchanged;

                        // Every row is appended, so the list length equals the number of rows read
                        // before any failure.
                        definitionEventRels.Add(definitionEventRel);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return definitionEventRels;
        }

        /// <summary>
        /// Loads events keyed by EventId. Time is read with GetDateTime, and only Description may
        /// be NULL.
        /// </summary>
        private static SortedList<int, Event> ReadEvents(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, Event> slEvents = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var eventIdIdx = reader.GetOrdinal("EventId");
                    var objectIdIdx = reader.GetOrdinal("ObjectId");
                    var timeIdx = reader.GetOrdinal("Time");
                    var descriptionIdx = reader.GetOrdinal("Description");

                    while (reader.Read())
                    {
                        Event newEvent = new Event(dbaFacade);
                        newEvent.EventId = reader.GetInt32(eventIdIdx);
                        newEvent.ObjectId = reader.GetInt32(objectIdIdx);
                        newEvent.Time = reader.GetDateTime(timeIdx);
                        newEvent.Description = ReadNullableString(reader, descriptionIdx);
                        newEvent._dirtyState = DirtyState.Unchanged;

                        slEvents.Add(newEvent.EventId, newEvent);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slEvents;
        }

        /// <summary>
        /// Loads attributes keyed by AttributeId into one flat sorted list. As an instance method
        /// it ties each Attribute to this facade rather than to a passed-in one. MetaId may be
        /// NULL, but ObjectId and Label are required.
        /// </summary>
        private SortedList<int, Attribute> ReadAttributes(NpgsqlDataReader reader)
        {
            SortedList<int, Attribute> slAttributes = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var attributeIdIdx = reader.GetOrdinal("AttributeId");
                    var metaIdIdx = reader.GetOrdinal("MetaId");
                    var objectIdIdx = reader.GetOrdinal("ObjectId");
                    var labelIdx = reader.GetOrdinal("Label");

                    while (reader.Read())
                    {
                        Attribute attribute = new Attribute(this);
                        attribute.AttributeId = reader.GetInt32(attributeIdIdx);
                        attribute.ObjectId = reader.GetInt32(objectIdIdx);
                        attribute.MetaId = ReadNullableInt32(reader, metaIdIdx);
                        attribute.Label = reader.GetString(labelIdx);
                        attribute._dirtyState = DirtyState.Unchanged;

                        // A repeated AttributeId throws here. The catch logs it and returns the
                        // attributes already added.
                        slAttributes.Add(attribute.AttributeId, attribute);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slAttributes;
        }

        /// <summary>
        /// Builds a two-level list that maps each ObjectId to that object's attributes, keyed by
        /// AttributeId. A new inner list is opened only when ObjectId differs from the previous
        /// row's, so the query must return the rows grouped by ObjectId.
        /// </summary>
        private SortedList<int, SortedList<int, Attribute>> ReadAttributesForObjects(NpgsqlDataReader reader)
        {
            SortedList<int, SortedList<int, Attribute>> slAttributesForObjects = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var attributeIdIdx = reader.GetOrdinal("AttributeId");
                    var metaIdIdx = reader.GetOrdinal("MetaId");
                    var objectIdIdx = reader.GetOrdinal("ObjectId");
                    var labelIdx = reader.GetOrdinal("Label");

                    // Holds the previous row's ObjectId. Starting at -1 makes the first row open a
                    // list for any non-negative ObjectId.
                    int currentObjectId = -1;
                    while (reader.Read())
                    {
                        Attribute attribute = new Attribute(this);
                        attribute.AttributeId = reader.GetInt32(attributeIdIdx);
                        attribute.ObjectId = reader.GetInt32(objectIdIdx);
                        attribute.MetaId = ReadNullableInt32(reader, metaIdIdx);
                        attribute.Label = reader.GetString(labelIdx);
                        attribute._dirtyState = DirtyState.Unchanged;

                        // For ObjectIds 4, 4, 8, row one opens list 4, row two appends to it and
                        // row three opens list 8. For 4, 8, 4, the third row calls Add for 4 a
                        // second time, which throws. The catch logs it and returns lists 4 and 8
                        // with the rows read so far.
                        if (currentObjectId != attribute.ObjectId)
                        {
                            slAttributesForObjects.Add(attribute.ObjectId, []);
                        }

                        slAttributesForObjects[attribute.ObjectId].Add(attribute.AttributeId, attribute);
                        // Updated after the append, so the next row is compared with this one.
                        currentObjectId = attribute.ObjectId;
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slAttributesForObjects;
        }


        /// <summary>
        /// Loads class definitions keyed by MetaId. ShowAsObjectInfoId and SubClassDesignatorId may
        /// be NULL. The flags, InfoGroupDefId and the 16-bit ClassOrder are read directly and throw
        /// on NULL.
        /// </summary>
        private static SortedList<int, ClassDef> ReadClassDefs(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, ClassDef> slClassDefs = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var metaIdIdx = reader.GetOrdinal("MetaId");
                    var canAddSubclassIdx = reader.GetOrdinal("CanAddSubclass");
                    var specialRegIsActiveIdx = reader.GetOrdinal("SpecialRegIsActive");
                    var infoGroupDefIdIdx = reader.GetOrdinal("InfoGroupDefId");
                    var isUserEditableIdx = reader.GetOrdinal("IsUserEditable");
                    var getHighIdIdx = reader.GetOrdinal("GetHighId");
                    // The ShowAsObjectInfoId property is filled from the column named
                    // ShowAsObjectInfo.
                    var showAsObjectInfoIdIdx = reader.GetOrdinal("ShowAsObjectInfo");
                    var subClassDesignatorIdIdx = reader.GetOrdinal("SubClassDesignatorId");
                    var classOrderIdx = reader.GetOrdinal("ClassOrder");

                    while (reader.Read())
                    {
                        ClassDef classDef = new ClassDef(dbaFacade);
                        classDef.MetaId = reader.GetInt32(metaIdIdx);
                        classDef.CanAddSubclass = reader.GetBoolean(canAddSubclassIdx);
                        classDef.SpecialRegIsActive = reader.GetBoolean(specialRegIsActiveIdx);
                        classDef.InfoGroupDefId = reader.GetInt32(infoGroupDefIdIdx);
                        classDef.IsUserEditable = reader.GetBoolean(isUserEditableIdx);
                        classDef.GetHighId = reader.GetBoolean(getHighIdIdx);
                        classDef.ShowAsObjectInfoId = ReadNullableInt32(reader, showAsObjectInfoIdIdx);
                        classDef.SubClassDesignatorId = ReadNullableInt32(reader, subClassDesignatorIdIdx);
                        classDef.ClassOrder = reader.GetInt16(classOrderIdx);
                        classDef._dirtyState = DirtyState.Unchanged;

                        slClassDefs.Add(classDef.MetaId, classDef);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slClassDefs;
        }

        /// <summary>
        /// Loads counters keyed by CounterId. The CounterId column is optional: SafeGetOrdinal is
        /// given -1 as its fallback, and that value switches the loop to generated ids.
        /// </summary>
        private static SortedList<int, Counter> ReadCounters(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, Counter> slCounters = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var counterIdIdx = SafeGetOrdinal(reader, "CounterId", -1);
                    var metaIdIdx = reader.GetOrdinal("MetaId");
                    var currentObjectIdIdx = reader.GetOrdinal("CurrentObjectId");

                    while (reader.Read())
                    {
                        Counter counter = new Counter(dbaFacade);
                        // Without a CounterId column, ids come from the number of counters already
                        // stored, so rows one, two and three get 1, 2 and 3. With the column, the
                        // stored id is used, and a repeated id makes Add throw.
                        counter.CounterId = counterIdIdx != -1 ? reader.GetInt32(counterIdIdx) : slCounters.Count + 1;
                        // Both MetaId and CurrentObjectId may be NULL and are read through the
                        // nullable helper.
                        counter.MetaId = ReadNullableInt32(reader, metaIdIdx);
                        counter.CurrentObjectId = ReadNullableInt32(reader, currentObjectIdIdx);

                        slCounters.Add(counter.CounterId, counter);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slCounters;
        }

        /// <summary>
        /// Loads sub-class definitions keyed by MetaId. Each points at its class through ClassId,
        /// and both columns must be non-NULL.
        /// </summary>
        private static SortedList<int, SubClassDef> ReadSubClassDefs(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, SubClassDef> slSubClassDefs = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var metaIdIdx = reader.GetOrdinal("MetaId");
                    var classIdIdx = reader.GetOrdinal("ClassId");

                    while (reader.Read())
                    {
                        SubClassDef subClassDef = new SubClassDef(dbaFacade);
                        subClassDef.MetaId = reader.GetInt32(metaIdIdx);
                        subClassDef.ClassId = reader.GetInt32(classIdIdx);
                        subClassDef._dirtyState = DirtyState.Unchanged;

                        slSubClassDefs.Add(subClassDef.MetaId, subClassDef);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slSubClassDefs;
        }

        /// <summary>
        /// Loads object definitions keyed by MetaId. Every column, including the string Code and
        /// the 32-bit Color, is read directly, so a NULL in any field ends the read.
        /// </summary>
        private static SortedList<int, ObjectDef> ReadObjectDefs(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, ObjectDef> slObjectDefs = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var metaIdIdx = reader.GetOrdinal("MetaId");

                    var codeIdx = reader.GetOrdinal("Code");
                    var publicIdIdx = reader.GetOrdinal("PublicId");
                    var colorIdx = reader.GetOrdinal("Color");
                    var canAddAttributeIdx = reader.GetOrdinal("CanAddAttribute");
                    var isVisibleIdx = reader.GetOrdinal("IsVisible");

                    while (reader.Read())
                    {
                        ObjectDef objectDef = new ObjectDef(dbaFacade);
                        objectDef.MetaId = reader.GetInt32(metaIdIdx);
                        objectDef.Code = reader.GetString(codeIdx);
                        objectDef.PublicId = reader.GetInt32(publicIdIdx);
                        objectDef.Color = reader.GetInt32(colorIdx);
                        objectDef.CanAddAttribute = reader.GetBoolean(canAddAttributeIdx);
                        objectDef.IsVisible = reader.GetBoolean(isVisibleIdx);
                        objectDef._dirtyState = DirtyState.Unchanged;

                        slObjectDefs.Add(objectDef.MetaId, objectDef);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemUtils.Kernel32.LogException(ex);
            }

            return slObjectDefs;
        }


        /// <summary>
        /// Loads version references keyed by VersionReferenceId. Name and Description are required
        /// strings, and only Type may be NULL.
        /// </summary>
        private static SortedList<int, VersionReference> ReadVersionReferences(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            SortedList<int, VersionReference> slVersionReferences = [];

            try
            {
                if (reader.HasRows)
                {
                    // Column indexes
                    var versionReferenceIdIdx = reader.GetOrdinal("VersionReferenceId");
                    var nameIdx = reader.GetOrdinal("Name");
                    var descriptionIdx = reader.GetOrdinal("Description");
                    var typeIdx = reader.GetOrdinal("Type");

                    while (reader.Read())
                    {
                        VersionReference versionReference = new VersionReference(dbaFacade);
                        versionReference.VersionReferenceId = reader.GetInt32(versionReferenceIdIdx);
                        versionReference.Name = reader.GetString(nameIdx);
                        versionReference.Description = reader.GetString(descriptionIdx);
                        versionReference.Type = ReadNullableString(reader, typeIdx);
                        versionReference._dirtyState = DirtyState.Unchanged;

                        slVersionReferences.Add(versionReference.VersionReferenceId, versionReference);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // As in the other readers that do not rethrow, a failure leaves the caller with
                // the version references read before it.
                SystemUtils.Kernel32.LogException(ex);
            }

            return slVersionReferences;
        }

        #endregion
    }
}
