/*
 * Converts open Npgsql readers into in-memory collections: entity tables keyed by id or by a
 * string key, id-to-id maps, id sets, raster records and search rows. Each entity reader looks up
 * its column ordinals by name once and then reads every row, building entities that hold a
 * reference to the facade. Many of them set _dirtyState to Unchanged after the initializer has
 * run. Every method catches and logs its exceptions instead of throwing, so callers get either the
 * rows collected so far or null, depending on the method. Only the methods with a finally block
 * close the reader; the rest leave it open for the caller.
 */
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.SystemUtils;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Zentafen.DataAccess;

public partial class DbaFacade
{
    #region SymbolDef
    /// <summary>
    /// Builds SymbolDefs keyed by SymbolId from a reader the caller owns and that stays open
    /// afterwards. If a named column is missing, GetOrdinal throws before any row is read; the
    /// exception is logged and an empty list is returned. A duplicate SymbolId makes SortedList.Add
    /// throw, which stops reading and returns the symbols added before that row.
    /// </summary>
    private static SortedList<int, SymbolDef> ReadSymbolDefs(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new SortedList<int, SymbolDef>();
        try
        {
            // An empty result returns right away, so the ordinal lookups never run and a result
            // with no rows never fails on missing columns.
            if (!reader.HasRows) return list;

            // Ordinals are resolved once, outside the loop, so each row is read by index rather
            // than by a name lookup per column.
            var ordSymbolId = reader.GetOrdinal("SymbolId");
            var ordMetaId = reader.GetOrdinal("MetaId");
            var ordClassId = reader.GetOrdinal("ClassId");
            var ordGeoDefId = reader.GetOrdinal("GeoDefId");
            var ordCode = reader.GetOrdinal("Code");
            var ordFont = reader.GetOrdinal("Font");
            var ordIconReference = reader.GetOrdinal("IconReference");
            var ordSymbolSize = reader.GetOrdinal("SymbolSize");
            var ordSymbolIndex = reader.GetOrdinal("SymbolIndex");
            var ordColor = reader.GetOrdinal("Color");
            var ordType = reader.GetOrdinal("Type");
            var ordBorderWidth = reader.GetOrdinal("BorderWidth");
            var ordBorderColor = reader.GetOrdinal("BorderColor");
            var ordOffsetX = reader.GetOrdinal("OffsetX");
            var ordOffsetY = reader.GetOrdinal("OffsetY");

            while (reader.Read())
            {
                // Code is read with GetChar only after an IsDBNull check, so a NULL code becomes
                // null and is never read as a character. SymbolIndex uses GetInt16 and SymbolSize,
                // OffsetX and OffsetY use GetDouble, so the column types must match those getters
                // or the row throws into the catch.
                var item = new SymbolDef(dbaFacade)
                {
                    SymbolId = reader.GetInt32(ordSymbolId),
                    MetaId = reader.GetInt32(ordMetaId),
                    ClassId = reader.GetInt32(ordClassId),
                    GeoDefId = reader.GetInt32(ordGeoDefId),
                    Code = reader.IsDBNull(ordCode) ? null : reader.GetChar(ordCode),
                    Font = ReadNullableString(reader, ordFont),
                    IconReference = ReadNullableString(reader, ordIconReference),
                    SymbolSize = reader.GetDouble(ordSymbolSize),
                    SymbolIndex = reader.GetInt16(ordSymbolIndex),
                    Color = reader.GetInt32(ordColor),
                    Type = reader.GetString(ordType),
                    BorderWidth = ReadNullableDouble(reader, ordBorderWidth),
                    BorderColor = ReadNullableInt32(reader, ordBorderColor),
                    OffsetX = reader.GetDouble(ordOffsetX),
                    OffsetY = reader.GetDouble(ordOffsetY)
                };
                // Set after the object initializer, so the stored state is Unchanged whatever the
                // property setters did while the row was being copied in.
                item._dirtyState = DirtyState.Unchanged;
                list.Add(item.SymbolId, item);
            }
        }
        catch (Exception ex)
        {
            // Logged and swallowed: the caller cannot tell a failed read from a short one, because
            // both return a list.
            Kernel32.LogException(ex);
        }
        return list;
    }
    #endregion SymbolDef

    #region InfoGroupDef
    /// <summary>
    /// Reads info group definitions keyed by MetaId. A second row with the same MetaId throws
    /// inside Add and ends the read, leaving only the earlier rows.
    /// </summary>
    private static SortedList<int, InfoGroupDef> ReadInfoGroupDefs(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new SortedList<int, InfoGroupDef>();
        try
        {
            if (!reader.HasRows) return list;

            var ordMetaId = reader.GetOrdinal("MetaId");
            var ordIsVisible = reader.GetOrdinal("IsVisible");
            var ordInfoGroupOrder = reader.GetOrdinal("InfoGroupOrder");

            while (reader.Read())
            {
                // InfoGroupOrder is read with GetInt16, so the column must be a
                // smallint-compatible type.
                var item = new InfoGroupDef(dbaFacade)
                {
                    MetaId = reader.GetInt32(ordMetaId),
                    IsVisible = reader.GetBoolean(ordIsVisible),
                    InfoGroupOrder = reader.GetInt16(ordInfoGroupOrder)
                };
                item._dirtyState = DirtyState.Unchanged;
                list.Add(item.MetaId, item);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        return list;
    }
    #endregion InfoGroupDef

    #region InvalidMeasureObject
    /// <summary>
    /// Reads invalid measurement records keyed by InvalidMeasureObjId. MeasurementCode, GeoId and
    /// ErrorString use GetString with no null check, so a NULL in any of them throws and ends the
    /// read at that row.
    /// </summary>
    private static SortedList<int, InvalidMeasureObject> ReadInvalidMeasureObjects(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new SortedList<int, InvalidMeasureObject>();
        try
        {
            if (!reader.HasRows) return list;

            var ordInvalidMeasureObjId = reader.GetOrdinal("InvalidMeasureObjId");
            var ordEventId = reader.GetOrdinal("EventId");
            var ordObjectId = reader.GetOrdinal("ObjectId");
            var ordMeasurementCode = reader.GetOrdinal("MeasurementCode");
            var ordGeoId = reader.GetOrdinal("GeoId");
            var ordErrorString = reader.GetOrdinal("ErrorString");
            var ordShapeId = reader.GetOrdinal("ShapeId");

            while (reader.Read())
            {
                var item = new InvalidMeasureObject(dbaFacade)
                {
                    InvalidMeasureObjId = reader.GetInt32(ordInvalidMeasureObjId),
                    EventId = reader.GetInt32(ordEventId),
                    ObjectId = reader.GetInt32(ordObjectId),
                    MeasurementCode = reader.GetString(ordMeasurementCode),
                    GeoId = reader.GetString(ordGeoId),
                    ErrorString = reader.GetString(ordErrorString),
                    ShapeId = reader.GetInt32(ordShapeId)
                };
                list.Add(item.InvalidMeasureObjId, item);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        return list;
    }
    #endregion InvalidMeasureObject

    #region GeoObjectDef
    /// <summary>
    /// Reads geo object definitions keyed by MetaId. Code and Type are required text columns, and a
    /// NULL in either ends the read through the catch.
    /// </summary>
    private static SortedList<int, GeoObjectDef> ReadGeoObjectDefs(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new SortedList<int, GeoObjectDef>();
        try
        {
            if (!reader.HasRows) return list;

            var ordMetaId = reader.GetOrdinal("MetaId");
            var ordCode = reader.GetOrdinal("Code");
            var ordIsVisible = reader.GetOrdinal("IsVisible");
            var ordType = reader.GetOrdinal("Type");

            while (reader.Read())
            {
                var item = new GeoObjectDef(dbaFacade)
                {
                    MetaId = reader.GetInt32(ordMetaId),
                    Code = reader.GetString(ordCode),
                    Type = reader.GetString(ordType),
                    IsVisible = reader.GetBoolean(ordIsVisible)
                };
                list.Add(item.MetaId, item);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        return list;
    }
    #endregion GeoObjectDef

    #region GeoObjectRule
    /// <summary>
    /// Reads geo object rules into a list keyed by the entity's own string Key rather than by a
    /// column. The Key is read only after both ids are assigned in the initializer.
    /// </summary>
    private static SortedList<string, GeoObjectRule> ReadGeoObjectRules(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new SortedList<string, GeoObjectRule>();
        try
        {
            if (!reader.HasRows) return list;

            var ordGeoObjDefId = reader.GetOrdinal("GeoObjDefId");
            var ordObjectDefId = reader.GetOrdinal("ObjectDefId");

            while (reader.Read())
            {
                var item = new GeoObjectRule(dbaFacade)
                {
                    GeoObjDefId = reader.GetInt32(ordGeoObjDefId),
                    ObjectDefId = reader.GetInt32(ordObjectDefId)
                };
                // Two rows that produce the same Key make Add throw, so the read stops at the
                // first such duplicate.
                list.Add(item.Key, item);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        return list;
    }
    #endregion GeoObjectRule

    #region RelationDef
    /// <summary>
    /// Reads relation definitions keyed by MetaId. RelationTypeDefId goes through ReadNullableInt32
    /// because it is optional, while ParentText and ChildText must be non-null.
    /// </summary>
    private static SortedList<int, RelationDef> ReadRelationDefs(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new SortedList<int, RelationDef>();
        try
        {
            if (!reader.HasRows) return list;

            var ordMetaId = reader.GetOrdinal("MetaId");
            var ordParentText = reader.GetOrdinal("ParentText");
            var ordChildText = reader.GetOrdinal("ChildText");
            var ordEqual = reader.GetOrdinal("Equal");
            var ordRelationTypeDefId = reader.GetOrdinal("RelationTypeDefId");

            while (reader.Read())
            {
                var item = new RelationDef(dbaFacade)
                {
                    MetaId = reader.GetInt32(ordMetaId),
                    ParentText = reader.GetString(ordParentText),
                    ChildText = reader.GetString(ordChildText),
                    Equal = reader.GetBoolean(ordEqual),
                    RelationTypeDefId = ReadNullableInt32(reader, ordRelationTypeDefId)
                };
                item._dirtyState = DirtyState.Unchanged;
                list.Add(item.MetaId, item);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        return list;
    }
    #endregion RelationDef

    #region ObjectRel
    /// <summary>
    /// Returns a plain List instead of a keyed one, so repeated parent, child or meta ids are all
    /// kept, in reader order. An exception part way through still returns the rows read before it.
    /// </summary>
    private static List<ObjectRel> ReadObjectRels(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new List<ObjectRel>();
        try
        {
            if (!reader.HasRows) return list;

            // Ordinals are looked up in a different order from the property assignments below;
            // only the ordinal values matter, not the order of lookup.
            var ordChildId = reader.GetOrdinal("ChildId");
            var ordMetaId = reader.GetOrdinal("MetaId");
            var ordParentId = reader.GetOrdinal("ParentId");

            while (reader.Read())
            {
                var item = new ObjectRel(dbaFacade)
                {
                    MetaId = reader.GetInt32(ordMetaId),
                    ParentId = reader.GetInt32(ordParentId),
                    ChildId = reader.GetInt32(ordChildId)
                };
                item._dirtyState = DirtyState.Unchanged;
                list.Add(item);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        return list;
    }
    #endregion ObjectRel

    #region RelationTypeDef
    /// <summary>
    /// Reads relation type labels keyed by MetaId. A NULL Label throws at GetString and ends the
    /// read.
    /// </summary>
    private static SortedList<int, RelationTypeDef> ReadRelationTypeDefs(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new SortedList<int, RelationTypeDef>();
        try
        {
            if (!reader.HasRows) return list;

            var ordMetaId = reader.GetOrdinal("MetaId");
            var ordLabel = reader.GetOrdinal("Label");

            while (reader.Read())
            {
                var item = new RelationTypeDef(dbaFacade)
                {
                    MetaId = reader.GetInt32(ordMetaId),
                    Label = reader.GetString(ordLabel)
                };
                item._dirtyState = DirtyState.Unchanged;
                list.Add(item.MetaId, item);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        return list;
    }
    #endregion RelationTypeDef

    #region RelationRule
    /// <summary>
    /// Reads relation rules keyed by the entity's string Key. RelCode is the only nullable column
    /// here; the three ids and IsVisible must be present on every row.
    /// </summary>
    private static SortedList<string, RelationRule> ReadRelationRules(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new SortedList<string, RelationRule>();
        try
        {
            if (!reader.HasRows) return list;

            var ordMetaId = reader.GetOrdinal("MetaId");
            var ordParentId = reader.GetOrdinal("ParentId");
            var ordChildId = reader.GetOrdinal("ChildId");
            var ordIsVisible = reader.GetOrdinal("IsVisible");
            var ordRelCode = reader.GetOrdinal("RelCode");

            while (reader.Read())
            {
                var item = new RelationRule(dbaFacade)
                {
                    MetaId = reader.GetInt32(ordMetaId),
                    ParentId = reader.GetInt32(ordParentId),
                    ChildId = reader.GetInt32(ordChildId),
                    IsVisible = reader.GetBoolean(ordIsVisible),
                    RelCode = ReadNullableString(reader, ordRelCode)
                };
                item._dirtyState = DirtyState.Unchanged;
                list.Add(item.Key, item);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        return list;
    }
    #endregion RelationRule

    #region AlternativeDef
    /// <summary>
    /// Reads alternative definitions keyed by MetaId, taking a required Value string from each row.
    /// </summary>
    private static SortedList<int, AlternativeDef> ReadAlternativeDefs(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new SortedList<int, AlternativeDef>();
        try
        {
            if (!reader.HasRows) return list;

            var ordMetaId = reader.GetOrdinal("MetaId");
            var ordAttributeDefId = reader.GetOrdinal("AttributeDefId");
            var ordValue = reader.GetOrdinal("Value");

            while (reader.Read())
            {
                var item = new AlternativeDef(dbaFacade)
                {
                    MetaId = reader.GetInt32(ordMetaId),
                    AttributeDefId = reader.GetInt32(ordAttributeDefId),
                    Value = reader.GetString(ordValue)
                };
                list.Add(item.MetaId, item);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        return list;
    }
    #endregion AlternativeDef

    #region AlternativeMember
    /// <summary>
    /// Reads alternative members keyed by AlternativeMemberId. SelectionId and AttributeMemberId
    /// may be NULL. Unlike the readers above, this one closes the reader in its finally block, so
    /// the caller must not read from it again.
    /// </summary>
    private static SortedList<int, AlternativeMember> ReadAlternativeMembers(NpgsqlDataReader reader, DbaFacade dbaFacade)
    {
        var list = new SortedList<int, AlternativeMember>();
        try
        {
            if (!reader.HasRows) return list;

            var ordAlternativeMemberId = reader.GetOrdinal("AlternativeMemberId");
            var ordAlternativeDefId = reader.GetOrdinal("AlternativeDefId");
            var ordSelectionId = reader.GetOrdinal("SelectionId");
            var ordIsVisible = reader.GetOrdinal("IsVisible");
            var ordAttributeMemberId = reader.GetOrdinal("AttributeMemberId");

            while (reader.Read())
            {
                var item = new AlternativeMember(dbaFacade)
                {
                    AlternativeMemberId = reader.GetInt32(ordAlternativeMemberId),
                    AlternativeDefId = reader.GetInt32(ordAlternativeDefId),
                    SelectionId = ReadNullableInt32(reader, ordSelectionId),
                    IsVisible = reader.GetBoolean(ordIsVisible),
                    AttributeMemberId = ReadNullableInt32(reader, ordAttributeMemberId)
                };
                item._dirtyState = DirtyState.Unchanged;
                list.Add(item.AlternativeMemberId, item);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        finally
        {
            // The null and IsClosed checks let the close run safely after both success and
            // failure, including when the HasRows early return has already left the method.
            if (reader is not null && !reader.IsClosed) { reader.Close(); }
        }
        return list;
    }
    #endregion AlternativeMember

    #region int,int
    /// <summary>
    /// Builds a map from the first column (old id) to the second (new id) by position, not by name.
    /// There is no HasRows check because a reader with no rows simply ends the loop. For example,
    /// rows (5, 12) and (7, 13) give {5→12, 7→13}. A repeated old id throws in Add, and the map
    /// read so far is returned.
    /// </summary>
    private static SortedList<int, int> ReadIdMapping(NpgsqlDataReader reader)
    {
        var list = new SortedList<int, int>();
        try
        {
            while (reader.Read())
            {
                var oldId = reader.GetInt32(0);
                var newId = reader.GetInt32(1);
                list.Add(oldId, newId);
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        finally
        {
            if (reader is not null && !reader.IsClosed) { reader.Close(); }
        }
        return list;
    }
    #endregion int,int

    #region DateTimeInfo
    /// <summary>
    /// Returns null, not a partial list, when anything fails, so callers must handle null
    /// separately from an empty result. The reader is closed on every path by the finally block,
    /// including the early return.
    /// </summary>
    private static SortedList<int, DateTimeInfo>? ReadDateTimeInfos(NpgsqlDataReader reader)
    {
        try
        {
            var list = new SortedList<int, DateTimeInfo>();
            if (!reader.HasRows) return list;

            var ordPublicId = reader.GetOrdinal("PublicId");
            // The timestamp column is found through SafeGetOrdinal given both the "min" and "max"
            // names, so the same method reads result sets that expose either column.
            var ordMinMax = SafeGetOrdinal(reader, "min", "max");
            // The ObjectId column is stored as the ancestor id, the second argument of
            // DateTimeInfo.
            var ordAncestorId = reader.GetOrdinal("ObjectId");

            while (reader.Read())
            {
                var publicId = reader.GetInt32(ordPublicId);
                var minMax = reader.GetDateTime(ordMinMax);
                var ancestorId = reader.GetInt32(ordAncestorId);
                // Keyed by PublicId. A repeated PublicId throws, which sends control to the catch
                // and turns the whole result into null.
                list.Add(publicId, new DateTimeInfo(minMax, ancestorId));
            }
            return list;
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
            return null;
        }
        finally
        {
            if (reader is not null && !reader.IsClosed) { reader.Close(); }
        }
    }
    #endregion DateTimeInfo

    #region HashSet<int>
    /// <summary>
    /// Collects the first column of every row into a set, so repeated ids are folded together
    /// without error. On failure it returns null rather than the ids gathered so far.
    /// </summary>
    private static HashSet<int>? ReadPublicIds(NpgsqlDataReader reader)
    {
        try
        {
            var publicIds = new HashSet<int>();
            if (!reader.HasRows) return publicIds;

            while (reader.Read())
            {
                var publicId = reader.GetInt32(0);
                publicIds.Add(publicId);
            }
            return publicIds;
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
            return null;
        }
        finally
        {
            if (reader is not null && !reader.IsClosed) { reader.Close(); }
        }
    }
    #endregion int

    #region List<RasterId>
    /// <summary>
    /// Each row is read by position as object id, public id, then geometry bytes. The third column
    /// is cast to byte[] and decoded by GeometryConverter.ToGeoGeometry, so a NULL or non-binary
    /// value fails the cast and the method returns null.
    /// </summary>
    private static List<RasterId>? ReadRasterIds(NpgsqlDataReader reader)
    {
        try
        {
            var rasterIds = new List<RasterId>();
            if (!reader.HasRows) return rasterIds;

            while (reader.Read())
            {
                var objectId = reader.GetInt32(0);
                var publicId = reader.GetInt32(1);
                var geometry = GeometryConverter.ToGeoGeometry((byte[])reader.GetValue(2));
                rasterIds.Add(new RasterId(objectId, publicId, geometry));
            }
            return rasterIds;
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
            return null;
        }
        finally
        {
            // Close is called here with no null or IsClosed check, on both success and failure
            // paths.
            reader.Close();
        }
    }
    #endregion List<RasterId>

    #region SortedList<int, GeoTiff>
    /// <summary>
    /// Keyed by GeoObjectId rather than PublicId, so at most one raster is kept per geo object. A
    /// second row for the same geo object throws in Add and turns the whole result into null.
    /// </summary>
    private static SortedList<int, GeoTiff>? ReadGeoObjectRasters(NpgsqlDataReader reader)
    {
        try
        {
            var list = new SortedList<int, GeoTiff>();
            if (!reader.HasRows) return list;

            var ordPublicId = reader.GetOrdinal("PublicId");
            var ordGeoObjectId = reader.GetOrdinal("GeoObjectId");
            // The st_srid and length columns are expected to be the lower-case aliases the query
            // returns, and GetOrdinal must find them as named.
            var ordSrid = reader.GetOrdinal("st_srid");
            var ordLength = reader.GetOrdinal("length");

            while (reader.Read())
            {
                var publicId = reader.GetInt32(ordPublicId);
                var geoObjectId = reader.GetInt32(ordGeoObjectId);
                var srid = reader.GetInt32(ordSrid);
                var length = reader.GetInt32(ordLength);

                list.Add(geoObjectId, new GeoTiff(publicId, geoObjectId, srid, length));
            }
            return list;
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
            return null;
        }
        finally
        {
            if (reader is not null && !reader.IsClosed) { reader.Close(); }
        }
    }
    #endregion SortedList<int, GeoTiff>

    #region List<FindDialogRow>
    /// <summary>
    /// Builds search result rows. AttributeName and AttributeValue are optional columns:
    /// SafeGetOrdinal returns -1 when they are absent, and that sentinel skips them per row. There
    /// is no HasRows check, so a missing required column fails at GetOrdinal even when the result
    /// is empty.
    /// </summary>
    private static List<FindDialogRow> ReadFindRows(NpgsqlDataReader reader)
    {
        var list = new List<FindDialogRow>();
        try
        {
            var ordObjectId = reader.GetOrdinal("ObjectId");
            var ordPublicId = reader.GetOrdinal("PublicId");
            var ordName = reader.GetOrdinal("Name");
            var ordClass = reader.GetOrdinal("Class");
            var ordSubClass = reader.GetOrdinal("SubClass");
            var ordAttrName = SafeGetOrdinal(reader, "AttributeName", -1);
            var ordAttrValue = SafeGetOrdinal(reader, "AttributeValue", -1);

            while (reader.Read())
            {
                var item = new FindDialogRow();
                item.ObjectId = reader.GetInt32(ordObjectId);
                item.PublicId = reader.GetInt32(ordPublicId);
                item.Name = ReadNullableString(reader, ordName);
                item.Class = ReadNullableString(reader, ordClass);
                item.SubClass = ReadNullableString(reader, ordSubClass);
                if (ordAttrName != -1) { item.AttributeName = ReadNullableString(reader, ordAttrName); }
                if (ordAttrValue != -1) { item.AttributeValue = ReadNullableString(reader, ordAttrValue); }
                list.Add(item);
            }
        }
        catch (Exception ex)
        {
            // This method sends failures to DebugLog with the full exception text, instead of
            // LogException, and returns the rows collected before the failure.
            Kernel32.DebugLog(ex.ToString());
        }
        finally
        {
            // The reader is both closed and disposed here, so it cannot be used after this method
            // returns.
            reader?.Close();
            reader?.Dispose();
        }
        return list;
    }
    #endregion List<FindDialogRow>

    #region SortedList<int, SortedList<int, int>>
    /// <summary>
    /// Groups counts by class id and then by relation type id, producing a two-level sorted table,
    /// for example rows (3, 1, 10) and (3, 2, 4) give {3: {1→10, 2→4}}.
    /// </summary>
    private static SortedList<int, SortedList<int, int>> ReadRelationCounts(NpgsqlDataReader reader)
    {
        var list = new SortedList<int, SortedList<int, int>>();
        try
        {
            if (!reader.HasRows) return list;

            while (reader.Read())
            {
                var classId = reader.GetInt32(0);
                var relationTypeDefId = reader.GetInt32(1);
                // The count column is read as a 64-bit integer and narrowed to int, in the
                // project's default unchecked context.
                var count = (int)reader.GetInt64(2);

                // The inner list is created the first time a class id appears, so later rows for
                // the same class add to the same inner list.
                if (!list.ContainsKey(classId)) { list.Add(classId, new SortedList<int, int>()); }
                // If the same class and relation type appear twice, the first count is kept and
                // the later one is ignored without an error, unlike the readers above where a
                // duplicate key throws.
                if (!list[classId].ContainsKey(relationTypeDefId)) { list[classId].Add(relationTypeDefId, count); }
            }
        }
        catch (Exception ex)
        {
            Kernel32.LogException(ex);
        }
        finally
        {
            if (reader is not null && !reader.IsClosed) { reader.Close(); }
        }
        return list;
    }
    #endregion SortedList<int, SortedList<int, int>>
}
