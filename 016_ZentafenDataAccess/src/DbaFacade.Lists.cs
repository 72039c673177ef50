/*
 * Reads the object, geometry, attribute, event and definition tables through the shared
 * _connection, using one SQL statement per call, and hands each reader to a matching Read… helper
 * that builds sorted collections of entities. Most list methods either select a whole table or add
 * a WHERE clause when an optional id is given, so passing null returns every row. Existence and
 * count checks run COUNT or DISTINCT queries and reduce the scalar or id set to a bool or an int,
 * and the count methods return -1 after logging a failure. ListSymbolDefs(int) and
 * ListRelationDefs(int) filter the _dbCache in memory instead of querying. ListObjects(int, bool)
 * composes two queries, attaching the result of ListAttributesByClassId to the objects it loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.DataAccess.Entities;
using Zentafen.DataAccess.Properties;
using Npgsql;
using Zentafen.SystemUtils;

namespace Zentafen.DataAccess;

public partial class DbaFacade : IDbFacade
{
    #region Public methods
    /// <summary>
    /// Checks whether the class has at least one object with no subclass that is linked through
    /// GeoRel to a GeoObject with non-null geometry, optionally narrowed to one geometry kind.
    /// </summary>
    public bool HasSubclassLessObjectWithGeometry(int classMetaId, IGeoObjectDef geoObjectDef = null)
    {
        // Stays empty when geoObjectDef is null or its type has no case below, so the query then
        // accepts any geometry.
        string filterCore = "";
        if (geoObjectDef != null)
        {
            switch (geoObjectDef.GeoObjectType)
            {
                case GeoObjectType.Point:
                    // The pattern also keeps multipoints out, because 'ST_MultiPoint' does not
                    // contain the text 'ST_Point'.
                    filterCore = " AND ST_GeometryType(go.the_geom) like '%ST_Point%'";
                    break;
                case GeoObjectType.Multipoint:
                    filterCore = " AND ST_GeometryType(go.the_geom) like '%ST_MultiPoint%'";
                    break;
                case GeoObjectType.Polyline:
                    // Matches both 'ST_LineString' and 'ST_MultiLineString', since both contain
                    // 'Line'.
                    filterCore = " AND ST_GeometryType(go.the_geom) like '%Line%'";
                    break;
                case GeoObjectType.Polygon:
                    // Matches both 'ST_Polygon' and 'ST_MultiPolygon'.
                    filterCore = " AND ST_GeometryType(go.the_geom) like '%Polygon%'";
                    break;
                case GeoObjectType.Square:
                    // A square is stored as a polygon, so it is told apart by its symbol: only
                    // symbols whose SymbolDef belongs to this geo object definition's MetaId
                    // qualify.
                    filterCore = $" AND ST_GeometryType(go.the_geom) like '%Polygon%' AND go.\"SymbolId\" IN (SELECT \"SymbolId\" from \"SymbolDef\" WHERE \"GeoDefId\" = {geoObjectDef.MetaId})";
                    break;
                case GeoObjectType.Raster:
                    // The base query already requires the_geom to be non-null, so with this filter
                    // a row needs both a geometry and a raster.
                    filterCore = " AND go.the_raster is NOT NULL";
                    break;
            }
        }
        // ClassId is fixed and SubClassId must be NULL, so DISTINCT leaves at most one row; the
        // filter text is appended after the WHERE clause and each piece starts with " AND".
        string sqlCommand = @"SELECT DISTINCT ""ClassId"", ""SubClassId"" FROM ""Object"" o JOIN ""GeoRel"" gr ON o.""ObjectId"" = gr.""ObjectId"" JOIN ""GeoObject"" go ON gr.""GeoObjectId"" = go.""ObjectId"" WHERE go.""the_geom"" is NOT NULL AND ""ClassId"" = " + classMetaId + @" AND ""SubClassId"" IS NULL" + filterCore;
        HashSet<int> objectsClassId;
        using (var command = _connection.CreateDbCommand(sqlCommand))
        {
            objectsClassId = ReadPublicIds(command.ExecuteReader());
        }
        // Any returned row means a match; the null check guards a reader result that yields no
        // set.
        return objectsClassId!=null && objectsClassId.Count>0;
    }

    /// <summary>
    /// gets whether the given class has objects or not
    /// </summary>
    /// <param name="classId">meta id of the class which should be checked</param>
    /// <returns>true if class has objects, otherwise false</returns>
    public bool ClassHasObjects(int classId)
    {
        // COUNT always returns one row, so the scalar is never absent; PostgreSQL types it as
        // bigint.
        string sqlCommand = $@"SELECT COUNT(""ObjectId"") FROM ""Object"" WHERE ""ClassId"" = {classId}";
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlCommand))
        {
            object result = command.ExecuteScalar();
            // Accepts both int and long because the count comes back as bigint (long) through
            // Npgsql; for example a count of 3 as long passes and gives true, while 0 or any other
            // result type gives false.
            if ((result is int || result is long) && Convert.ToInt64(result) > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// gets whether the given subclass has objects or not
    /// </summary>
    /// <param name="subClassId">meta id of the subclass which should be checked</param>
    /// <returns>true if subclass has objects, otherwise false</returns>
    public bool SubClassHasObjects(int subClassId)
    {
        // Same pattern as ClassHasObjects, but it filters on SubClassId instead of ClassId.
        string sqlCommand = $@"SELECT COUNT(""ObjectId"") FROM ""Object"" WHERE ""SubClassId"" = {subClassId}";
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlCommand))
        {
            object result = command.ExecuteScalar();
            if ((result is int || result is long) && Convert.ToInt64(result) > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Gets the system object.
    /// </summary>
    /// <returns></returns>
    public Entities.Object GetSystemObject()
    {
        // Loads the objects of the system class with their attribute values and takes the first by
        // key, which in a SortedList is the lowest ObjectId; it returns null when the class has no
        // object.
        return ListObjects(this.SysDefs.GetMetaId(SystemDefinitions.ClassSystemMetaId), true).Values.FirstOrDefault();
    }

    /// <summary>
    /// Gets the site object.
    /// </summary>
    /// <returns></returns>
    public IObject GetSiteObject()
    {
        // The site object is looked up by public id 0.
        return GetObjectByPublicId(0);
    }
    #endregion
    #region List
    /// <summary>
    /// Returns the classes a user may create objects of, ordered by name.
    /// </summary>
    public IEnumerable<IClassDef> ListCreatableClasses(IDbUser user, bool includeSite = false)
    {
        List<ClassDef> result = new List<ClassDef>();
        // Field users never get a creatable class, so they receive an empty list.
        if (user.UserType == ZentafenUserType.FIELD)
            return result;
        var siteMetaId = this.SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId);
        var geoObjectMetaid = this.SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId);
        foreach (var classDef in ListClassDefs().Values.OrderBy(cd => cd.Name))
        {
            // Skips the site class unless includeSite is set, skips classes whose ObjectDef is
            // hidden, and always skips the geo object class.
            if ((classDef.MetaId != siteMetaId || includeSite) && classDef.ObjectDef.IsVisible && classDef.MetaId != geoObjectMetaid)
            {
                // Admins get every remaining class; a plain User gets only classes marked
                // user-editable; any other non-admin type gets nothing.
                if (user.IsAdmin || (user.UserType == ZentafenUserType.User && classDef.IsUserEditable))
                {
                    result.Add(classDef);
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Reads the geo object types in use by the given objects, resolving each MetaId against the
    /// full list of geo object definitions.
    /// </summary>
    public List<GeoObjectType> ListGeoObjectTypesForObjects(HashSet<int> objectIds)
    {
        IList<GeoObjectDef> defs = ListEntitiesOfType<GeoObjectDef>();
        // The resource query takes the column name as {0} and the comma-joined object ids as {1};
        // for ids {3, 7} the second argument is "3,7".
        string sqlQuery = string.Format(Resources.Select_GeoObjectFieldForObjects, "MetaId", string.Join(",", objectIds.ToArray()));
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlQuery))
        {
            return ReadGeoObjectTypes(command.ExecuteReader(), defs);
        }
    }
    public HashSet<int> ListGeoObjectSymbolIdsForObjects(HashSet<int> objectIds)
    {
        // Uses the same resource query as ListGeoObjectTypesForObjects but selects SymbolId, and
        // the ids are read back as a set, so repeated symbols collapse.
        string sqlQuery = string.Format(Resources.Select_GeoObjectFieldForObjects, "SymbolId", string.Join(",", objectIds.ToArray()));
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlQuery))
        {
            return ReadPublicIds(command.ExecuteReader());
        }
    }

    /// <summary>
    /// Checks the class only, by passing no subclass.
    /// </summary>
    public bool HaveConnectedGeoObjects(IClassDef classDef)
    {
        return HaveConnectedGeoObjects(classDef, null);
    }

    /// <summary>
    /// Checks the subclass only; the class is ignored whenever a subclass is given.
    /// </summary>
    public bool HaveConnectedGeoObjects(ISubClassDef subClassDef)
    {
        return HaveConnectedGeoObjects(null, subClassDef);
    }

    /// <summary>
    /// Counts the geo objects linked through GeoRel to objects of a subclass, or of a class if no
    /// subclass is given.
    /// </summary>
    public bool HaveConnectedGeoObjects(IClassDef classDef, ISubClassDef subClassDef)
    {
        System.Text.StringBuilder sqlCommand = new System.Text.StringBuilder();
        sqlCommand.Append(@"SELECT COUNT(go.""ObjectId"") FROM ""Object"" o JOIN ""GeoRel"" gr ON o.""ObjectId"" = gr.""ObjectId"" JOIN ""GeoObject"" go ON gr.""GeoObjectId"" = go.""ObjectId"" ");
        // The subclass takes precedence; when both arguments are null, reading classDef.MetaId
        // throws NullReferenceException.
        if (subClassDef != null)
        {
            sqlCommand.AppendFormat(@"WHERE o.""SubClassId"" = {0}", subClassDef.MetaId);
        }
        else
        {
            sqlCommand.AppendFormat(@"WHERE o.""ClassId"" = {0}", classDef.MetaId);
        }

        object result = _connection.CreateDbCommand(sqlCommand.ToString()).ExecuteScalar();
        // The scalar is parsed through its string form, so the bigint count works without a type
        // check; null, DBNull or a count of 0 give false.
        return (result != null && !Convert.IsDBNull(result) && int.TryParse(result.ToString(), out int value) && value > 0);
    }

    /// <summary>
    /// gets the number of geo objects for a symbol def
    /// </summary>
    /// <param name="symbolDefId">unique id of symbol def, whose GeoObjects has to be counted</param>
    /// <returns>number of GeoObjects for given symbol def id</returns>
    public int GeoObjectCountForSymbolDef(int symbolDefId)
    {
        // Any failure while querying is logged and reported as -1, which callers can tell apart
        // from a real count of 0.
        try
        {
            // Counts the GeoObject rows drawn with this symbol.
            string sqlCommand = $@"SELECT COUNT(""ObjectId"") FROM ""GeoObject"" WHERE ""SymbolId"" = {symbolDefId}";
            // Convert.ToInt32 narrows the bigint count; a count above int.MaxValue would throw and
            // end up in the catch as -1.
            return Convert.ToInt32(_connection.CreateDbCommand(sqlCommand).ExecuteScalar());
        }
        catch (Exception exc)
        {
            Kernel32.LogException(exc);
            return -1;
        }
    }

    /// <summary>
    /// gets the number of objects for a class
    /// </summary>
    /// <param name="classId">unique id of class, whose objects has to be counted</param>
    /// <returns>number of objects for given class id</returns>
    public int ObjectCountForClass(int classId)
    {
        try
        {
            // Same approach as GeoObjectCountForSymbolDef, counting Object rows of the class.
            string sqlCommand = $@"SELECT COUNT(""ObjectId"") FROM ""Object"" WHERE ""ClassId"" = {classId}";
            return Convert.ToInt32(_connection.CreateDbCommand(sqlCommand).ExecuteScalar());
        }
        catch (Exception exc)
        {
            Kernel32.LogException(exc);
            return -1;
        }
    }

    /// <summary>
    /// gets the number of attributes for an attribute def
    /// </summary>
    /// <param name="metaId">unique id of attribute def, whose attributes has to be counted</param>
    /// <returns>number of attributes for given attribute def id</returns>
    public int AttributeCountForAttributeDef(int metaId)
    {
        try
        {
            // Counts the Attribute rows that belong to this attribute definition, with -1 on
            // failure as above.
            string sqlCommand = $@"SELECT COUNT(""MetaId"") FROM ""Attribute"" WHERE ""MetaId"" = {metaId}";
            return Convert.ToInt32(_connection.CreateDbCommand(sqlCommand).ExecuteScalar());
        }
        catch (Exception exc)
        {
            Kernel32.LogException(exc);
            return -1;
        }

    }

    /// <summary>
    /// gets the number of definitions for a version reference
    /// </summary>
    /// <param name="versionReferenceId">unique id of version reference, whose definitions has to be counted</param>
    /// <returns>number of definitions for given version reference id</returns>
    public int DefinitionCountForVersionReference(int versionReferenceId)
    {
        try
        {
            // Counts the definitions that point to this version reference, with -1 on failure as
            // above.
            string sqlCommand = $@"SELECT COUNT(""MetaId"") FROM ""Definition"" WHERE ""VersionReferenceId"" = {versionReferenceId}";
            return Convert.ToInt32(_connection.CreateDbCommand(sqlCommand).ExecuteScalar());
        }
        catch (Exception exc)
        {
            Kernel32.LogException(exc);
            return -1;
        }
    }

    /// <summary>
    /// Returns every object when objectId is null, or at most one object otherwise, keyed by the
    /// int key ReadObjects assigns.
    /// </summary>
    public SortedList<int, Entities.Object> ListObjects(int? objectId = null)
    {
        // The filter and the terminating semicolon are chosen together, so both branches end the
        // statement.
        string sqlCommand = "SELECT * FROM \"Object\"" + (objectId.HasValue ? $" WHERE \"ObjectId\" = {objectId.Value};" : ";");
        using (NpgsqlDataReader reader = this._connection.CreateDbCommand(sqlCommand).ExecuteReader())
        {
            return ReadObjects(reader, this);
        }
    }

    public SortedList<int, List<ObjectEventRel>> ListObjectEventRels(int? objectId = null)
    {
        // An empty condition selects the relations of all objects.
        string condition = objectId.HasValue ? $" WHERE \"ObjectId\" = {objectId.Value}" : "";
        using (var command = _connection.CreateDbCommand("SELECT * FROM \"ObjectEventRel\"" + condition + ";"))
        using (var reader = command.ExecuteReader())
            return ReadObjectEventRels(reader, this);
    }

    /// <summary>
    /// Reads all geo objects; the geometry comes as EWKB, which keeps the SRID, and only a leading
    /// slice of the raster's binary form is read, not the whole raster.
    /// </summary>
    public SortedList<int, GeoObject> ListGeoObjects()
    {
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT \"ObjectId\", \"MetaId\", \"SymbolId\", ST_AsEWKB(the_geom) as the_geom, substring(ST_AsBinary(the_raster), 0, 68) as the_raster FROM \"GeoObject\";"))
        using (var reader = command.ExecuteReader())
            return ReadGeoObjects(reader, this);
    }

    public SortedList<int, List<GeoRel>> ListGeoRels(int? objectId = null)
    {
        // When objectId is given, only the GeoRel rows of that parent object are read.
        string sqlCommand = "SELECT * FROM \"GeoRel\"" + (objectId.HasValue ? $" WHERE \"ObjectId\" = {objectId.Value}" : "") + ";";
        using (ReliableNpgsqlCommand command = this._connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadGeoRels(reader, this);
    }

    public SortedList<int, HistoricGeoObject> ListHistoricGeoObjects(int? objectId = null)
    {
        // Uses the same column shape as ListGeoObjects, plus the history Id and EventId, and can
        // be filtered to one object.
        string sqlCommand = "SELECT \"Id\", \"ObjectId\", \"EventId\", \"MetaId\", \"SymbolId\", ST_AsEWKB(the_geom) as the_geom, substring(ST_AsBinary(the_raster), 0, 68) as the_raster FROM \"HistoricGeoObject\"" + (objectId.HasValue ? $" WHERE \"ObjectId\" = {objectId.Value}" : "") + ";";
        using (ReliableNpgsqlCommand command = this._connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadHistoricGeoObjects(reader, this);
    }

    public SortedList<string, ObjectRel> ListObjectRels(int? objectId = null)
    {
        // With an id, the {0} placeholder is used twice, so relations where the object is either
        // parent or child are returned; results are keyed by string.
        string sqlCommand = @"SELECT * FROM ""ObjectRel""" + (objectId.HasValue ? string.Format(@" WHERE ""ParentId"" = {0} OR ""ChildId"" = {0}", objectId.Value) : "") + ";";
        using (var command = _connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadObjectRel(reader, this);
    }



    public SortedList<int, AttributeDef> ListAttributeDefs()
    {
        // Reads every attribute definition without filtering.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"AttributeDef\";"))
        using (var reader = command.ExecuteReader())
            return ReadAttributeDefs(reader, this);
    }

    public SortedList<int, AttributeMember> ListAttributeMembers()
    {
        // Reads every attribute member; the overload below filters by definition.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"AttributeMember\";"))
        using (var reader = command.ExecuteReader())
            return ReadAttributeMembers(reader, this);
    }

    /// <summary>
    /// Lists the definitions.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, Definition> ListSlDefinitions()
    {
        // Reads every row of the Definition table.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"Definition\";"))
        using (var reader = command.ExecuteReader())
            return ReadDefinitions(reader, this);
    }

    public SortedList<int, List<DeletedObject>> ListDeletedObjects()
    {
        // The result groups deleted objects by an int key into lists, as built by
        // ReadDeletedObjects.
        string sqlCommand = "SELECT * FROM \"DeletedObject\";";
        using (var command = _connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadDeletedObjects(reader, this);
    }

    public SortedList<int, DeletedMetaObject> ListDeletedMetaObjects()
    {
        // Reads every deleted meta object row.
        using (var command = _connection.CreateDbCommand("SELECT * FROM \"DeletedMetaObject\";"))
        using (var reader = command.ExecuteReader())
            return ReadDeletedMetaObjects(reader, this);
    }

    public List<DefinitionEventRel> ListDefinitionEventRels()
    {
        // Returns a plain list, so no key ordering or uniqueness applies.
        using (var command = _connection.CreateDbCommand("SELECT * FROM \"DefinitionEventRel\";"))
        using (var reader = command.ExecuteReader())
            return ReadDefinitionEventRels(reader, this);
    }

    public SortedList<int, Event> ListEvents(int? objectId = null)
    {
        // With an id, events are inner-joined to ObjectEventRel so only that object's events
        // remain; SELECT * then also returns the relation's columns.
        string sqlCommand = "SELECT * FROM \"Event\"" + (objectId.HasValue ? $" e join \"ObjectEventRel\" oer on e.\"EventId\" = oer.\"EventId\" AND oer.\"ObjectId\" = {objectId.Value};" : ";");
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadEvents(reader, this);
    }

    /// <summary>
    /// Lists the attributes.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, Entities.Attribute> ListAttributes()
    {
        // Unlike the other list methods, the reader call here takes no facade reference.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"Attribute\";"))
        using (var reader = command.ExecuteReader())
            return ReadAttributes(reader);
    }

    /// <summary>
    /// list all attributes for the given attribute-definition-id
    /// </summary>
    /// <param name="attributeDefId">the attribute-definition-meta-id</param>
    /// <returns>the list of all attributes</returns>
    public SortedList<int, List<Entities.Attribute>> ListAttributes(int attributeDefId)
    {
        // The resource query receives the quoted column name "MetaId" as {0} and the definition id
        // as {1}.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(string.Format(Resources.SelectAttributValues, "\"MetaId\"", attributeDefId)))
        using (var reader = command.ExecuteReader())
            return ReadAttributeValues(reader, this);
    }

    /// <summary>
    /// Uses the by-class resource query and returns the raw grouped lists.
    /// </summary>
    public SortedList<int, List<Entities.Attribute>> ListAttributesByClassId(int classId)
    {
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(string.Format(Resources.SelectAttributValuesByClass, classId)))
        using (var reader = command.ExecuteReader())
            return ReadAttributeValues(reader, this);
    }

    /// <summary>
    /// Returns attributes grouped by an outer int key and keyed inside each group by AttributeId;
    /// ListObjects(int, bool) looks up the outer key by ObjectId.
    /// </summary>
    public SortedList<int, SortedList<int, Entities.Attribute>> ListAttributesByClassId(int classId, bool withValues)
    {
        // With values, the grouped lists from the resource query are reshaped into nested sorted
        // lists.
        if (withValues)
        {
            SortedList<int, List<Entities.Attribute>> slAttributes;
            using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(string.Format(Resources.SelectAttributValuesByClass, classId)))
            using (var reader = command.ExecuteReader())
                slAttributes = ReadAttributeValues(reader, this);
            var slResult = new SortedList<int, SortedList<int, Entities.Attribute>>();
            foreach (var key in slAttributes.Keys)
            {
                // A fresh inner list per outer key; within one key, two attributes with the same
                // AttributeId would make SortedList.Add throw ArgumentException.
                slResult.Add(key, new SortedList<int, Entities.Attribute>());
                foreach (var attrib in slAttributes[key])
                    slResult[key].Add(attrib.AttributeId, attrib);
            }
            return slResult;
        }
        // Without values, the class's attributes are read through a join on Object and ordered by
        // ObjectId, so ReadAttributesForObjects receives each object's rows together.
        string sqlCommand = $@"SELECT a.* FROM ""Attribute"" a JOIN ""Object"" o ON a.""ObjectId"" = o.""ObjectId"" AND o.""ClassId"" = {classId} ORDER BY a.""ObjectId""";
        using (ReliableNpgsqlCommand command = this._connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadAttributesForObjects(reader);
    }

    public SortedList<int, AttributeMember> ListAttributeMembers(int attributeDefId)
    {
        // Filters members to one attribute definition; the parameterless overload reads them all.
        string sqlCommand = $@"SELECT * FROM ""AttributeMember"" WHERE ""AttributeDefId"" = {attributeDefId}";
        using (ReliableNpgsqlCommand command = this._connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadAttributeMembers(reader, this);
    }

    public SortedList<int, AlternativeMember> ListAlternativeMembers(int attributeMemberId)
    {
        // Reads the alternative members of one attribute member.
        string sqlCommand = $@"SELECT * FROM ""AlternativeMember"" WHERE ""AttributeMemberId"" = {attributeMemberId}";
        using (ReliableNpgsqlCommand command = this._connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadAlternativeMembers(reader, this);
    }

    /// <summary>
    /// Lists the sublclasses.
    /// </summary>
    /// <param name="classId">The class identifier.</param>
    /// <returns></returns>
    public SortedList<int, SubClassDef> ListSubClassDefs(int? classId)
    {
        // A null classId reads all subclasses, the same as the parameterless overload.
        string sqlCommand = "SELECT * FROM \"SubClassDef\"" + (classId.HasValue ? $" WHERE \"ClassId\" = {classId.Value}" : "");
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadSubClassDefs(reader, this);
    }

    public SortedList<int, ClassDef> ListClassDefs(int infoGroupDefId)
    {
        // Reads only the classes assigned to one info group.
        string sqlCommand = $@"SELECT * FROM ""ClassDef"" WHERE ""InfoGroupDefId"" = {infoGroupDefId}";
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadClassDefs(reader, this);
    }

    /// <summary>
    /// Loads the objects of one class and, for a positive class id, fills each object's Attributes.
    /// </summary>
    public SortedList<int, Entities.Object> ListObjects(int classDefId, bool withValues)
    {
        SortedList<int, Entities.Object> slResult;
        string sqlCommand = $@"SELECT * FROM ""Object"" WHERE ""ClassId"" = {classDefId}";
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            slResult = ReadObjects(reader, this);

        // Attributes are only attached for ids above zero; for 0 or a negative id the objects keep
        // whatever Attributes ReadObjects set.
        if (classDefId > 0)
        {
            var slObjAttributes = ListAttributesByClassId(classDefId, withValues);
            // Objects that have no entry in the attribute lookup are left untouched instead of
            // getting an empty list.
            foreach (var idObj in slResult.Values.Where(obj => slObjAttributes.ContainsKey(obj.ObjectId)))
            {
                // The attributes come out in AttributeId order, because the inner SortedList sorts
                // by that key.
                idObj.Attributes = slObjAttributes[idObj.ObjectId].Values.ToList();
            }
        }

        return slResult;
    }

    /// <summary>
    /// Lists the symbol definitions of the specified class
    /// </summary>
    /// <param name="classDefId">The class identifier.</param>
    /// <returns></returns>
    public List<SymbolDef> ListSymbolDefs(int classDefId)
    {
        // Filters the cached symbol definitions in memory, so it sees the cache's state rather
        // than the current table.
        return _dbCache.ListSymbolDefs().Values.Where(s => s.ClassId == classDefId).ToList();
    }


    public SortedList<int, SymbolDef> ListSymbolDefsFromGeoObjectDef(int geoDefId)
    {
        // Queries the table directly, unlike ListSymbolDefs(int), which reads the cache.
        string sqlCommand = $@"SELECT * FROM ""SymbolDef"" WHERE ""GeoDefId"" = {geoDefId}";
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadSymbolDefs(reader, this);
    }

    public SortedList<string, GeoObjectRule> ListGeoObjectRules(int geoObjectDefId)
    {
        // Rules are keyed by string; this overload filters on the geo object definition column
        // GeoObjDefId.
        string sqlCommand = $@"SELECT * FROM ""GeoObjectRule"" WHERE ""GeoObjDefId"" = {geoObjectDefId}";
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadGeoObjectRules(reader, this);
    }

    public SortedList<string, GeoObjectRule> ListGeoObjectRulesFromObjectDef(int objectDefId)
    {
        // Same reader as the geo-definition overload, filtered on ObjectDefId instead.
        string sqlCommand = $@"SELECT * FROM ""GeoObjectRule"" WHERE ""ObjectDefId"" = {objectDefId}";
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadGeoObjectRules(reader, this);
    }

    public SortedList<int, GeoObject> ListGeoObjectsByObjectId(int objectId)
    {
        // Finds the geo objects attached to a parent object via GeoRel, using the same column
        // shape as ListGeoObjects.
        string sqlCommand = $@"SELECT go.""ObjectId"", go.""MetaId"", go.""SymbolId"", ST_AsEWKB(go.the_geom) as the_geom, substring(ST_AsBinary(go.the_raster), 0, 68) as the_raster FROM ""GeoObject"" go join ""GeoRel"" gr on go.""ObjectId"" = gr.""GeoObjectId"" AND gr.""ObjectId"" = {objectId}";
        using (ReliableNpgsqlCommand command = this._connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadGeoObjects(reader, this);
    }

    public SortedList<int, GeoObject> ListGeoObjectsByGeoObjectId(int objectId)
    {
        // Here objectId is the geo object's own id, so at most one row is returned.
        string sqlCommand = $@"SELECT ""ObjectId"", ""MetaId"", ""SymbolId"", ST_AsEWKB(the_geom) as the_geom, substring(ST_AsBinary(the_raster), 0, 68) as the_raster FROM ""GeoObject"" WHERE ""ObjectId"" = {objectId}";
        using (ReliableNpgsqlCommand command = this._connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadGeoObjects(reader, this);
    }

    /// <summary>
    /// list the relationdefs for the given relationtype
    /// </summary>
    /// <param name="relationTypeDefId">id of the relationdef</param>
    /// <returns>list of relationdefs</returns>
    public List<RelationDef> ListRelationDefs(int relationTypeDefId)
    {
        // Filters the cached relation definitions in memory, like ListSymbolDefs(int).
        return _dbCache.ListRelationDefs().Values.Where(r => r.RelationTypeDefId == relationTypeDefId).ToList();
    }

    public List<ObjectRel> ListObjectRelsByRelationDef(int? metaId)
    {
        // A null metaId returns every object relation as a list, unlike ListObjectRels, which keys
        // by string.
        string sqlCommand = @"SELECT * FROM ""ObjectRel""" + (metaId.HasValue ? $" WHERE \"MetaId\" = {metaId.Value}" : "");
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand(sqlCommand))
        using (var reader = command.ExecuteReader())
            return ReadObjectRels(reader, this);
    }

    /// <summary>
    /// Lists the class definitions.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, ClassDef> ListClassDefs()
    {
        // Reads every class definition; ListCreatableClasses builds on this result.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"ClassDef\";"))
        using (var reader = command.ExecuteReader())
            return ReadClassDefs(reader, this);
    }

    /// <summary>
    /// Lists the counters.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, Counter> ListCounters()
    {
        // Reads every counter row.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"Counter\";"))
        using (var reader = command.ExecuteReader())
            return ReadCounters(reader, this);
    }

    /// <summary>
    /// Lists the subclass definitions.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, SubClassDef> ListSubClassDefs()
    {
        // Reads every subclass definition.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"SubClassDef\";"))
        using (var reader = command.ExecuteReader())
            return ReadSubClassDefs(reader, this);
    }

    /// <summary>
    /// Lists the SL object definitions.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, ObjectDef> ListObjectDefs()
    {
        // Reads every object definition.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"ObjectDef\";"))
        using (var reader = command.ExecuteReader())
            return ReadObjectDefs(reader, this);
    }

    /// <summary>
    /// Lists the version references.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, VersionReference> ListVersionReferences()
    {
        // Reads every version reference.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"VersionReference\";"))
        using (var reader = command.ExecuteReader())
            return ReadVersionReferences(reader, this);
    }

    /// <summary>
    /// Lists the symbol definitions.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, SymbolDef> ListSymbolDefs()
    {
        // Reads every symbol definition straight from the table, not from the cache.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"SymbolDef\";"))
        using (var reader = command.ExecuteReader())
            return ReadSymbolDefs(reader, this);
    }

    /// <summary>
    /// Lists the information group definitions.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, InfoGroupDef> ListInfoGroupDefs()
    {
        // Reads every info group definition.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"InfoGroupDef\";"))
        using (var reader = command.ExecuteReader())
            return ReadInfoGroupDefs(reader, this);
    }

    /// <summary>
    /// Lists the invalid measure objects.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, InvalidMeasureObject> ListInvalidMeasureObjects()
    {
        // Reads every invalid measure object.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"InvalidMeasureObject\";"))
        using (var reader = command.ExecuteReader())
            return ReadInvalidMeasureObjects(reader, this);
    }

    /// <summary>
    /// Lists the geo object definitions.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, GeoObjectDef> ListGeoObjectDefs()
    {
        // Reads every geo object definition.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"GeoObjectDef\";"))
        using (var reader = command.ExecuteReader())
            return ReadGeoObjectDefs(reader, this);
    }

    /// <summary>
    /// ListGeoObjectsParentId
    /// </summary>
    /// <returns></returns>
    public SortedDictionary<int, int> ListGeoObjectsParentId()
    {
        // Pairs each GeoRel row with the PublicId of its owning object; ReadGeoObjectsParentId
        // decides which of these columns form the key and the value.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT gr.\"ObjectId\", gr.\"GeoObjectId\", o.\"PublicId\" FROM \"GeoRel\" gr JOIN \"Object\" o ON gr.\"ObjectId\" = o.\"ObjectId\";"))
        using (var reader = command.ExecuteReader())
            return ReadGeoObjectsParentId(reader);
    }

    /// <summary>
    /// Lists the geo object rules.
    /// </summary>
    /// <returns></returns>
    public SortedList<string, GeoObjectRule> ListGeoObjectRules()
    {
        // Reads every geo object rule, keyed by string like the filtered overloads.
        using (ReliableNpgsqlCommand command = _connection.CreateDbCommand("SELECT * FROM \"GeoObjectRule\";"))
        using (var reader = command.ExecuteReader())
            return ReadGeoObjectRules(reader, this);
    }

    /// <summary>
    /// Lists the relation definitions.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, RelationDef> ListRelationDefs()
    {
        // Reads every relation definition directly from the table.
        using (ReliableNpgsqlCommand command = this._connection.CreateDbCommand("SELECT * FROM \"RelationDef\";"))
        using (var reader = command.ExecuteReader())
            return ReadRelationDefs(reader, this);
    }

    /// <summary>
    /// Lists the relation type definitions.
    /// </summary>
    /// <returns></returns>
    public SortedList<int, RelationTypeDef> ListRelationTypeDefs()
    {
        // Reads every relation type definition.
        using (ReliableNpgsqlCommand command = this._connection.CreateDbCommand("SELECT * FROM \"RelationTypeDef\";"))
        using (var reader = command.ExecuteReader())
            return ReadRelationTypeDefs(reader, this);
    }
    #endregion
}
