/*
 * Loads attribute data and simple id lookups from PostgreSQL data readers into the facade's entity
 * objects, as one part of the partial DbaFacade class. The Load* methods fill a
 * SelectAttributValues query with a filter column and an id, run it on _connection, and pass the
 * reader to one of three ReadAttributeValues overloads. One overload groups the rows into new
 * Attribute objects keyed by ObjectId, one merges them into an existing Object, and one adds a
 * single value to an existing Attribute. The static Read* helpers turn a reader into sorted lists
 * or nullable values, and each private reader closes the reader it was given. The file also holds
 * lazily created DAO and SysDefs properties and explicit IDbFacade methods that forward to the
 * class's own lookups.
 */
#region Using Directives

using Zentafen.DataAccess.DAO;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.Geometry;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Npgsql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Zentafen.Db.Common.Interfaces;


#endregion

namespace Zentafen.DataAccess
{
    public partial class DbaFacade : IDbFacade
    {
        /// <summary>
        /// Builds a map from an integer id in column 0 to a nullable string in column 1, keyed and
        /// ordered by the id.
        /// </summary>
        private static SortedList<int, string> ReadIdAndStringMapping(NpgsqlDataReader reader)
        {
            try
            {
                var res = new SortedList<int, string>();

                // An empty result gives an empty list, not null; the finally block still closes
                // the reader on this early return.
                if (!reader.HasRows)
                {
                    return res;
                }

                while (reader.Read())
                {
                    var id = reader.GetInt32(0);
                    var value = reader.IsDBNull(1) ? null : reader.GetString(1);
                    // SortedList.Add throws ArgumentException on a repeated id, so a result with
                    // duplicate ids takes the catch path and the method returns null instead of a
                    // partial map.
                    res.Add(id, value);
                }

                return res;
            }
            catch (Exception ex)
            {
                // Callers have to tell the two outcomes apart: null means the read failed and was
                // logged, while an empty list means there were no rows.
                Kernel32.LogException(ex);
                return null;
            }
            finally
            {
                // The reader is closed here on every path (success, empty result or exception), so
                // a caller cannot read from it again after this method returns.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Turns each row's MetaId in column 0 into the GeoObjectType of the matching entry in
        /// geoObjectDefs, keeping row order and any duplicates.
        /// </summary>
        private static List<GeoObjectType> ReadGeoObjectTypes(NpgsqlDataReader reader, IList<GeoObjectDef> geoObjectDefs)
        {
            try
            {
                var res = new List<GeoObjectType>();

                if (!reader.HasRows)
                {
                    return res;
                }

                while (reader.Read())
                {
                    var metaId = reader.GetInt32(0);

                    // First throws InvalidOperationException when no definition has this MetaId;
                    // the catch then logs it and the whole method returns null.
                    var typeName = geoObjectDefs.First(god => god.MetaId == metaId)
                                                .GeoObjectType;

                    res.Add(typeName);
                }

                return res;
            }
            catch (Exception ex)
            {
                Kernel32.LogException(ex);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Builds RasterObjectInfo entries from named columns and keys the list by GeoObjectId, not
        /// by PublicId.
        /// </summary>
        private static SortedList<int, RasterObjectInfo> ReadRasterObjectInfos(NpgsqlDataReader reader)
        {
            try
            {
                var res = new SortedList<int, RasterObjectInfo>();

                // The check comes before the GetOrdinal calls, so an empty result returns an empty
                // list without resolving any column names.
                if (!reader.HasRows)
                {
                    return res;
                }

                // Ordinals are resolved once, before the loop, and then reused for every row; a
                // missing column name throws and makes the method return null.
                var raStrobjectIdOrdinal   = reader.GetOrdinal("PublicId");
                var geoPublicIdOrdinal     = reader.GetOrdinal("GeoPublicId");
                var geoObjectIdOrdinal     = reader.GetOrdinal("GeoObjectId");
                var raStrclassOrdinal      = reader.GetOrdinal("Class");
                var raStrsubclassOrdinal   = reader.GetOrdinal("SubClass");

                while (reader.Read())
                {
                    var publicId  = reader.GetInt32(raStrobjectIdOrdinal);
                    var geoPublId = reader.GetInt32(geoPublicIdOrdinal);
                    var geoObjId  = reader.GetInt32(geoObjectIdOrdinal);
                    var rsClass   = reader.GetString(raStrclassOrdinal);

                    // Only SubClass is tested for DBNull; the other four columns are read
                    // directly, so a NULL in any of them fails the read and the method returns
                    // null.
                    var rsSubClass = !reader.IsDBNull(raStrsubclassOrdinal) ? reader.GetString(raStrsubclassOrdinal) : null;

                    // Two rows with the same GeoObjectId make Add throw, so the method returns
                    // null rather than keeping either row.
                    res.Add(geoObjId, new RasterObjectInfo(publicId, geoPublId, geoObjId, rsClass, rsSubClass));
                }

                return res;
            }
            catch (Exception ex)
            {
                Kernel32.LogException(ex);
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Returns the first attribute read for this AttributeId, or null when the query gives no
        /// rows or the read fails before any row is grouped.
        /// </summary>
        internal Entities.Attribute LoadAttribute(int attributeId)
        {
            SortedList<int, List<Entities.Attribute>> attributeValues;

            // The first format argument is the quoted filter column and the second is the id, so
            // the same resource query serves both the AttributeId and the ObjectId lookups in this
            // file.
            var query = string.Format(Properties.Resources.SelectAttributValues, "\"AttributeId\"", attributeId);
            using (var reader = _connection.CreateDbCommand(query).ExecuteReader())
            {
                // ReadAttributeValues already closes the reader in its finally block, so the Close
                // below and the using disposal act on a reader that is already closed.
                attributeValues = ReadAttributeValues(reader, this);
                reader.Close();
            }

            // ReadAttributeValues never returns null, so emptiness is the only case checked here.
            if (!attributeValues.Any())
            {
                return null;
            }

            // Values[0] is the list for the smallest ObjectId key. With an AttributeId filter,
            // each row's attribute is grouped under its own ObjectId.
            return attributeValues.Values[0].FirstOrDefault();
        }

        /// <summary>
        /// Returns the grouped result for one object; because of the ObjectId filter the map holds
        /// at most that one key, and it is empty when there are no rows.
        /// </summary>
        internal SortedList<int, List<Entities.Attribute>> LoadObjectAttributes(int objectId)
        {
            SortedList<int, List<Entities.Attribute>> attributeValues;

            var query = string.Format(Properties.Resources.SelectAttributValues, "\"ObjectId\"", objectId);
            using (var reader = _connection.CreateDbCommand(query).ExecuteReader())
            {
                attributeValues = ReadAttributeValues(reader, this);
                reader.Close();
            }

            return attributeValues;
        }

        /// <summary>
        /// Merges the object's attribute rows into entObject in place, creating missing attributes
        /// only when its attribute list was not yet loaded.
        /// </summary>
        internal void LoadObjectAttributes(Entities.Object entObject)
        {
            var query = string.Format(Properties.Resources.SelectAttributValues, "\"ObjectId\"", entObject.ObjectId);
            using (var reader = _connection.CreateDbCommand(query).ExecuteReader())
            {
                ReadAttributeValues(reader, ref entObject, this);
            }
        }

        /// <summary>
        /// Adds a value to an attribute that already exists; the overload it calls reads only the
        /// first row of the result.
        /// </summary>
        internal void LoadAttributeValues(Entities.Attribute attribute)
        {
            var query = string.Format(Properties.Resources.SelectAttributValues, "\"AttributeId\"", attribute.AttributeId);
            using (var reader = _connection.CreateDbCommand(query).ExecuteReader())
            {
                ReadAttributeValues(reader, ref attribute, this);
            }
        }

        /// <summary>
        ///     Takes a reader that must contain these columns in this order:
        ///     AttributeId, MetaId, ObjectId, Label, AttributeValueId, Value, Unit,
        ///     AttributeTextId, Text, AttributeBinId, binary_value, Reference, MimeType
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="dbaFacade"></param>
        /// <returns></returns>
        private static SortedList<int, List<Entities.Attribute>> ReadAttributeValues(NpgsqlDataReader reader, DbaFacade dbaFacade)
        {
            // The list is created outside the try, so rows grouped before an exception are still
            // returned after the error is logged.
            var aa = new SortedList<int, List<Entities.Attribute>>();

            try
            {
                var attributeIdOrdinal        = reader.GetOrdinal("AttributeId");
                var metaIdOrdinal             = reader.GetOrdinal("MetaId");
                var objectIdOrdinal           = reader.GetOrdinal("ObjectId");
                var labelOrdinal              = reader.GetOrdinal("Label");
                var attributeValueIdOrdinal   = reader.GetOrdinal("AttributeValueId");
                var valueOrdinal              = reader.GetOrdinal("Value");
                var unitOrdinal               = reader.GetOrdinal("Unit");
                var attributeTextIdOrdinal    = reader.GetOrdinal("AttributeTextId");
                var textOrdinal               = reader.GetOrdinal("Text");
                var attributeBinIdOrdinal     = reader.GetOrdinal("AttributeBinId");
                var binaryValueOrdinal        = reader.GetOrdinal("binary_value");
                var referenceOrdinal          = reader.GetOrdinal("Reference");
                var mimeTypeOrdinal           = reader.GetOrdinal("MimeType");

                // Each row carries at most one value: a numeric/unit value, a free text or a
                // binary value, checked in that order. A row with none of the three ids only
                // registers the attribute.
                while (reader.Read())
                {
                    var objectId      = reader.GetInt32(objectIdOrdinal);
                    var attributeId   = reader.GetInt32(attributeIdOrdinal);
                    Entities.Attribute attribute = null;

                    // Rows for the same attribute may arrive several times, one per value, so an
                    // attribute already built for this object is reused and its values build up.
                    // Example: rows (ObjectId 7, AttributeId 3, value), (7, 3, text), (7, 4, no
                    // ids) give aa[7] = [attribute 3 with one value and one free text, attribute 4
                    // with none].
                    if (aa.TryGetValue(objectId, out var attrs))
                    {
                        attribute = attrs.FirstOrDefault(a => a.AttributeId == attributeId);
                    }

                    // A new attribute takes MetaId and Label from the first row seen for it; later
                    // rows for the same attribute do not change these fields.
                    if (attribute == null)
                    {
                        attribute = new Entities.Attribute(dbaFacade)
                        {
                            ValuesLoaded = true,
                            AttributeId  = attributeId,
                            MetaId       = reader.GetInt32(metaIdOrdinal),
                            ObjectId     = objectId,
                            Label        = reader.GetString(labelOrdinal),
                            _dirtyState  = DirtyState.Unchanged
                        };
                    }

                    // When AttributeValueId is set, the text and binary columns of that row are
                    // ignored even if they also hold data.
                    if (!reader.IsDBNull(attributeValueIdOrdinal))
                    {
                        var value = new AttributeValue(dbaFacade)
                        {
                            AttributeId      = attribute.AttributeId,
                            AttributeValueId = reader.GetInt32(attributeValueIdOrdinal),
                            Value            = reader.IsDBNull(valueOrdinal) ? null : reader.GetString(valueOrdinal),
                            Unit             = reader.IsDBNull(unitOrdinal) ? null : reader.GetString(unitOrdinal),
                            _dirtyState      = DirtyState.Unchanged
                        };
                        attribute.AddAttributeValue(value);
                    }
                    else if (!reader.IsDBNull(attributeTextIdOrdinal))
                    {
                        var value = new FreeText(dbaFacade)
                        {
                            Text        = ReadNullableString(reader, textOrdinal),
                            _dirtyState = DirtyState.Unchanged
                        };
                        attribute.AddFreeText(value);
                    }
                    else if (!reader.IsDBNull(attributeBinIdOrdinal))
                    {
                        var value = new BinaryAttributeValue(dbaFacade)
                        {
                            Value       = ReadNullableBytes(reader, binaryValueOrdinal),
                            Reference   = ReadNullableString(reader, referenceOrdinal),
                            MimeType    = ReadNullableString(reader, mimeTypeOrdinal),
                            _dirtyState = DirtyState.Unchanged
                        };
                        attribute.AddBinaryAttributeValue(value);
                    }

                    // The key and list are created on the first row for an object. The Contains
                    // check keeps a reused attribute from being added to the list a second time.
                    attribute.ValuesLoaded = true;
                    if (!aa.ContainsKey(objectId))
                    {
                        aa.Add(objectId, new List<Entities.Attribute>());
                    }

                    if (!aa[objectId].Contains(attribute))
                    {
                        aa[objectId].Add(attribute);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logged, so the caller gets whatever was grouped before the failure, which
                // can be an empty list.
                Kernel32.LogException(ex);
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }

            return aa;
        }

        /// <summary>
        ///     Takes a reader that must contain the corresponding columns from the query at
        ///     Properties.Resources.SelectAttributValues in this order:
        ///     AttributeId, MetaId, ObjectId, Label, AttributeValueId, Value, Unit,
        ///     AttributeTextId, Text, AttributeBinId, binary_value, Reference, MimeType
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="entObject"></param>
        /// <param name="dbaFacade"></param>
        /// <returns></returns>
        private static void ReadAttributeValues(NpgsqlDataReader reader, ref Entities.Object entObject, DbaFacade dbaFacade)
        {
            try
            {
                var attributeIdOrdinal        = reader.GetOrdinal("AttributeId");
                var metaIdOrdinal             = reader.GetOrdinal("MetaId");
                var labelOrdinal              = reader.GetOrdinal("Label");
                var attributeValueIdOrdinal   = reader.GetOrdinal("AttributeValueId");
                var valueOrdinal              = reader.GetOrdinal("Value");
                var unitOrdinal               = reader.GetOrdinal("Unit");
                var attributeTextIdOrdinal    = reader.GetOrdinal("AttributeTextId");
                var textOrdinal               = reader.GetOrdinal("Text");
                var attributeBinIdOrdinal     = reader.GetOrdinal("AttributeBinId");
                var binaryValueOrdinal        = reader.GetOrdinal("binary_value");
                var referenceOrdinal          = reader.GetOrdinal("Reference");
                var mimeTypeOrdinal           = reader.GetOrdinal("MimeType");

                // Captured once before the loop: when the object had no loaded attributes, rows
                // create them; otherwise rows may only add values to attributes the object already
                // holds.
                var isAttributesNull = entObject.AttributesIsNull;

                while (reader.Read())
                {
                    var attributeId = reader.GetInt32(attributeIdOrdinal);

                    Entities.Attribute attribute;
                    if (isAttributesNull)
                    {
                        // The lookup comes first so that later rows for an attribute created in
                        // this loop add to that attribute instead of creating a duplicate.
                        attribute = entObject.GetReadAttribute(attributeId);

                        if (attribute == null)
                        {
                            attribute = new Entities.Attribute(attributeId, dbaFacade)
                            {
                                Label       = ReadNullableString(reader, labelOrdinal),
                                MetaId      = reader.GetInt32(metaIdOrdinal),
                                ObjectId    = entObject.ObjectId,
                                _dirtyState = DirtyState.Unchanged
                            };

                            entObject.AddAttribute(attribute);
                        }
                    }
                    else
                    {
                        // Attributes that are already loaded are never created here; a row for an
                        // unknown AttributeId reaches the throw below.
                        attribute = entObject.GetReadAttribute(attributeId);
                    }

                    if (attribute == null)
                    {
                        // This exception is caught by the method's own catch, which logs it and
                        // stops processing the remaining rows; it does not reach the caller.
                        throw new ApplicationException($"Failed to find Attribute.AttributeId: {attributeId}");
                    }

                    if (!reader.IsDBNull(attributeValueIdOrdinal))
                    {
                        var value = new AttributeValue(dbaFacade)
                        {
                            AttributeId      = attributeId,
                            Value            = ReadNullableString(reader, valueOrdinal),
                            Unit             = ReadNullableString(reader, unitOrdinal),
                            AttributeValueId = reader.GetInt32(attributeValueIdOrdinal),
                            _dirtyState      = DirtyState.Unchanged
                        };
                        attribute.AddAttributeValue(value);
                    }
                    else if (!reader.IsDBNull(attributeTextIdOrdinal))
                    {
                        // Unlike the first overload, this one sets AttributeId on free-text and
                        // binary values as well as on numeric values.
                        var value = new FreeText(dbaFacade)
                        {
                            AttributeId = attributeId,
                            Text        = ReadNullableString(reader, textOrdinal),
                            _dirtyState = DirtyState.Unchanged
                        };
                        attribute.AddFreeText(value);
                    }
                    else if (!reader.IsDBNull(attributeBinIdOrdinal))
                    {
                        var value = new BinaryAttributeValue(dbaFacade)
                        {
                            AttributeId = attributeId,
                            Value       = ReadNullableBytes(reader, binaryValueOrdinal),
                            Reference   = ReadNullableString(reader, referenceOrdinal),
                            MimeType    = ReadNullableString(reader, mimeTypeOrdinal),
                            _dirtyState = DirtyState.Unchanged
                        };
                        attribute.AddBinaryAttributeValue(value);
                    }
                }

                // When there were no rows and nothing filled the list, an empty list is assigned
                // so the object shows as loaded with no attributes instead of staying null.
                if (entObject.AttributesIsNull)
                {
                    entObject.Attributes = new List<Entities.Attribute>();
                }
            }
            catch (Exception ex)
            {
                Kernel32.LogException(ex);
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Reads only the first row and uses the AttributeValueId, AttributeTextId and AttributeBinId
        /// columns as the presence tests. Convert.ToString turns a
        /// DBNull into an empty string, not null, so this method stores "" where the other
        /// overloads store null.
        /// </summary>
        private static void ReadAttributeValues(NpgsqlDataReader reader, ref Entities.Attribute attribute, DbaFacade dbaFacade)
        {
            try
            {
                // Column ordinals are looked up inside each branch rather than cached, because at
                // most one row is read.
                if (reader.Read())
                {
                    if (!reader.IsDBNull(reader.GetOrdinal("AttributeValueId")))
                    {
                        var value = new AttributeValue(dbaFacade)
                        {
                            AttributeValueId = reader.GetInt32(reader.GetOrdinal("AttributeValueId")),
                            Value       = Convert.ToString(reader["Value"]),
                            Unit        = Convert.ToString(reader["Unit"]),
                            AttributeId = attribute.AttributeId,
                            _dirtyState = DirtyState.Unchanged
                        };
                        attribute.AddAttributeValue(value);
                    }
                    else if (!reader.IsDBNull(reader.GetOrdinal("AttributeTextId")))
                    {
                        var value = new FreeText(dbaFacade)
                        {
                            Text        = Convert.ToString(reader["Text"]),
                            AttributeId = attribute.AttributeId,
                            _dirtyState = DirtyState.Unchanged
                        };
                        attribute.AddFreeText(value);
                    }
                    else if (!reader.IsDBNull(reader.GetOrdinal("AttributeBinId")))
                    {
                        // binary_value is cast directly without a DBNull test, so a NULL there
                        // throws InvalidCastException, which is logged, and no value is added.
                        var value = new BinaryAttributeValue(dbaFacade)
                        {
                            Value       = (byte[]) reader["binary_value"],
                            Reference   = Convert.ToString(reader["Reference"]),
                            MimeType    = Convert.ToString(reader["MimeType"]),
                            AttributeId = attribute.AttributeId,
                            _dirtyState = DirtyState.Unchanged
                        };
                        attribute.AddBinaryAttributeValue(value);
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.LogException(ex);
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        ///     Safe-Thread
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="columnName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static int SafeGetOrdinal(IDataRecord reader, string columnName, int defaultValue = -1)
        {
            // Returns defaultValue (-1 unless given) instead of throwing when the column name is
            // not in the record, so callers can test for optional columns by comparing against it.
            try
            {
                return reader.GetOrdinal(columnName);
            }
            catch (IndexOutOfRangeException)
            {
                return defaultValue;
            }
        }

        /// <summary>
        ///     Safe-Thread
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="columnName"></param>
        /// <param name="fallbackColumn"></param>
        /// <returns></returns>
        public static int SafeGetOrdinal(IDataRecord reader, string columnName, string fallbackColumn)
        {
            // Tries columnName first and then fallbackColumn. A null or whitespace fallback, or
            // one that is also missing, gives -1.
            try
            {
                return reader.GetOrdinal(columnName);
            }
            catch (IndexOutOfRangeException)
            {
                try
                {
                    return string.IsNullOrWhiteSpace(fallbackColumn) ? -1 : reader.GetOrdinal(fallbackColumn);
                }
                catch (IndexOutOfRangeException)
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// The ReadNullable* helpers take an ordinal, usually from GetOrdinal or SafeGetOrdinal,
        /// and map a database NULL to a C# null instead of letting the typed getter throw.
        /// </summary>
        public static short? ReadNullableInt16(NpgsqlDataReader reader, int index)
        {
            if (!reader.IsDBNull(index))
            {
                return reader.GetInt16(index);
            }

            return null;
        }

        public static int? ReadNullableInt32(NpgsqlDataReader reader, int index)
        {
            if (!reader.IsDBNull(index))
            {
                return reader.GetInt32(index);
            }

            return null;
        }

        public static double? ReadNullableDouble(NpgsqlDataReader reader, int index)
        {
            if (!reader.IsDBNull(index))
            {
                return reader.GetDouble(index);
            }

            return null;
        }

        public static string ReadNullableString(NpgsqlDataReader reader, int index)
        {
            if (!reader.IsDBNull(index))
            {
                return reader.GetString(index);
            }

            return null;
        }

        /// <summary>
        /// Uses GetValue with a cast, so a non-null column must hold a byte array (for example a
        /// bytea) or the cast throws.
        /// </summary>
        public static byte[] ReadNullableBytes(NpgsqlDataReader reader, int index)
        {
            if (!reader.IsDBNull(index))
            {
                return (byte[]) reader.GetValue(index);
            }

            return null;
        }

        /// <summary>
        /// Unlike the other map readers, this one has no try/catch: a duplicate primary id or a bad
        /// cast propagates to the caller, and the Close below runs only when the loop finishes.
        /// </summary>
        public static SortedList<int, int> ReadIdToIdMapping(NpgsqlDataReader reader)
        {
            var res = new SortedList<int, int>();

            while (reader.Read())
            {
                var primaryId = reader.GetInt32(0);

                // Rows with a NULL foreign id are skipped, so the map can hold fewer entries than
                // there were rows.
                if (!reader.IsDBNull(1))
                {
                    // Convert.ToInt32 accepts any convertible numeric column type, such as
                    // smallint or bigint, and throws OverflowException when a bigint value does
                    // not fit in an int.
                    var foreignId = Convert.ToInt32(reader.GetValue(1));
                    res.Add(primaryId, foreignId);
                }
            }

            reader.Close();

            return res;
        }

        /// <summary>
        /// Each DAO is created on first access and then reused; both share the facade's _dbSession.
        /// </summary>
        public IMetaDAO MetaDAO => _metaDao ?? (_metaDao = new MetaDAO(_dbSession));

        public IDataDAO DataDAO => _dataDao ?? (_dataDao = new DataDAO(_dbSession));

        /// <summary>
        /// Created once and cached; a later change to the session's connection does not rebuild it.
        /// </summary>
        public ISysDefs SysDefs
        {
            get
            {
                if (_sysDefs == null)
                {
                    // An existing session connection is preferred, and the connection string is
                    // used only when the session has no connection object.
                    if (_dbSession.Connection != null)
                    {
                        _sysDefs = Db.Common.SysDefs.CreateSysDefs(_dbSession.Connection.GetInternalConnection());
                    }
                    else
                    {
                        _sysDefs = Db.Common.SysDefs.CreateSysDefs(_dbSession.ConnectionString);
                    }
                }

                return _sysDefs;
            }
        }

        /// <summary>
        /// Explicit IDbFacade members forward to the class's own lookup methods and expose the
        /// results as IObject.
        /// </summary>
        IObject IDbFacade.GetObjectByObjectId(int objectId)
        {
            return GetObjectByObjectId(objectId);
        }

        IObject IDbFacade.GetObjectByPublicId(int publicId)
        {
            return GetObjectByPublicId(publicId);
        }
    }
}
