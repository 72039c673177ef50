/*
 * Gives one session access to a PostgreSQL-backed entity store through the IDbFacade interface.
 * Each facade holds one connection, a DbCache shared per connection string, an event dispatcher
 * and the current transaction. Most reads are answered from the cache, while BLOB data and search
 * rows go to SQL directly. BeginTransaction sets the current transaction and starts event
 * registration, and TransactionDone clears it along with the list of altered objects. Close
 * releases the connection and the cache, so the facade cannot serve further calls afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Zentafen.SystemUtils;
using Zentafen.DataAccess.Entities;
using Zentafen.DataAccess.Properties;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Npgsql;
using NpgsqlTypes;
using Zentafen.Db.Common.Interfaces;
using IDbTransaction = Zentafen.Db.Common.IDbTransaction;
using SecurityInterceptor = Zentafen.DbModel.SecurityInterceptor;

// ReSharper disable once CheckNamespace
namespace Zentafen.DataAccess;

public partial class DbaFacade : IDbFacade
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DbaSession _dbSession;
    /// <summary>
    /// When true, BeginAttributeTransaction returns null instead of starting a transaction.
    /// </summary>
    private readonly bool _importSession;
    private readonly NpgsqlConnectionStringBuilder _connectionStringBuilder;
    private ReliableNpgsqlConnection _connection;
    private DbCache _dbCache;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IMetaDAO _metaDao;
    private IDataDAO _dataDao;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SecurityInterceptor _securityInterceptor;
    private readonly bool _saveDisabled;

    private readonly HashSet<string> _hsPreloadedClassAttributes;

    private SysDefs _sysDefs;

    /// <summary>
    /// Set by BeginTransaction and reset to null by TransactionDone, but only when the finished
    /// transaction is this same instance.
    /// </summary>
    private DbTransaction _currentTransaction;

    private List<Base> _baseObjectsAltered;
    private readonly DbEventDispatcher _dbEventDispatcher;

    /// <summary>
    /// Used by the connection-string constructor as the first argument of its DatabaseRetryPolicy.
    /// </summary>
    internal const int RetryCount = 10;

    /// <summary>
    /// Reuses a connection supplied by the caller and opens it only when it is neither Open nor
    /// Connecting. An exception from Open is logged and not rethrown, so construction still
    /// completes.
    /// </summary>
    public DbaFacade(DbaSession dbSession, ReliableNpgsqlConnection connection, bool importSession = false)
    {
        // The builder's ConnectionString, with this flag included, is the string used to look up
        // the DbCache and to create DbManager instances.
        _connectionStringBuilder = new NpgsqlConnectionStringBuilder(connection.ConnectionString)
        {
            PersistSecurityInfo = true
        };
        
        _connection = connection;
        switch (_connection.State)
        {
            case ConnectionState.Open:
            case ConnectionState.Connecting:
                break;
            default:
                try
                {
                    _connection.Open();
                }
                catch (Exception x)
                {
                    Kernel32.DebugLog(x.ToString());
                }
                break;
        }

        _importSession = importSession;
        // GetDbCache takes the connection string as its key, so facades built with the same string
        // can share one cache.
        _dbCache = DbCache.GetDbCache(_connectionStringBuilder.ConnectionString, this);
        _dbSession = dbSession;
        _dbEventDispatcher = new DbEventDispatcher();
        _securityInterceptor = new SecurityInterceptor();
        _saveDisabled = false;
        _hsPreloadedClassAttributes = new HashSet<string>();
        _baseObjectsAltered = new List<Base>();
    }


    /// <summary>
    /// Builds its own reliable connection with a retry policy. Open is called outside any try
    /// block, so a failure to connect propagates to the caller.
    /// </summary>
    public DbaFacade(DbaSession dbSession, string connectionString) 
    { 
        _connectionStringBuilder = new NpgsqlConnectionStringBuilder(connectionString)
        {
            PersistSecurityInfo = true
        };
        var dbRetryPolicy = new DatabaseRetryPolicy(RetryCount, 5);
        _connection = new ReliableNpgsqlConnection(_connectionStringBuilder, dbRetryPolicy);

        _connection.Open();
        _dbCache = DbCache.GetDbCache(_connectionStringBuilder.ConnectionString, this);
        _dbSession = dbSession;
        _dbEventDispatcher = new DbEventDispatcher();
        _securityInterceptor = new SecurityInterceptor();
        _saveDisabled = false;
        _hsPreloadedClassAttributes = new HashSet<string>();
        _baseObjectsAltered = new List<Base>();
    }

    /// <summary>
    /// After Close, both _connection and _dbCache are null, and methods that use them without a
    /// null check would throw.
    /// </summary>
    public void Close(bool clearPool = false)
    {
        _connection?.Close();
        _connection = null;
        _dbCache?.Close();
        // need to do cleanup here - if closing within the same process
        _dbCache?.Clear();
        _dbCache = null;
    }

    /// <summary>
    /// The reference comparison means an older transaction finishing does not clear a newer current
    /// one. The altered-objects list is cleared in either case.
    /// </summary>
    internal void TransactionDone(DbTransaction dbTransaction)
    {
        if (_currentTransaction != null && _currentTransaction == dbTransaction)
            _currentTransaction = null;
        ClearBaseObjectsAlteredList();
    }

    internal void SetAsMainSession()
    {
        DbEventDispatcher.SetMainSession(_dbSession);
    }

    public string ConnectionString => _connectionStringBuilder.ConnectionString;
    internal DbCache GetDbCache()
    {
        return _dbCache;
    }

    /// <summary>
    /// Opens a separate DbManager on the same connection string for this single query and closes it
    /// before returning the list.
    /// </summary>
    public SortedList<int, SpatialSystem> ListSpatialSystems()
    {
        DbManagerBase dbMan = new DbManager(_connectionStringBuilder.ConnectionString);
        var sl = dbMan.ListSpatialSystems(false);
        dbMan.Close();
        return sl;
    }

    public SortedList<int, HeightSystem> ListHeightSystems()
    {
        DbManagerBase dbMan = new DbManager(_connectionStringBuilder.ConnectionString);
        var sl = dbMan.ListHeightSystems();
        dbMan.Close();
        return sl;
    }
    /// <summary>
    /// The DbTransaction wrapper is replaced only when none exists or when it wraps a different
    /// Npgsql transaction. If the connection returns the same transaction object, the existing
    /// wrapper is reused. Event registration then starts for whichever wrapper is returned.
    /// NotSupportedException is logged and rethrown, and other exceptions propagate unlogged.
    /// </summary>
    public IDbTransaction BeginTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
    {
        NpgsqlTransaction transaction;
        try
        {
            transaction = _connection.BeginTransaction(isolationLevel);
            if (_currentTransaction == null || _currentTransaction.NHibernateTransaction != transaction)
                _currentTransaction = new DbTransaction(transaction, this);
        }
        catch (NotSupportedException x)
        {
            Kernel32.DebugLog($"BeginTransaction() {x}");
            throw;
        }

        _dbEventDispatcher.StartEventRegistration(_currentTransaction, _dbSession);

        return _currentTransaction;
    }
        
    /// <summary>
    /// In an import session this returns null, so callers must accept a null transaction.
    /// </summary>
    public IDbTransaction BeginAttributeTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
    {
        if (!_importSession)
            return BeginTransaction(isolationLevel);
        return null;
    }

    public Zentafen.DataAccess.Entities.Object GetObjectByPublicId(int publicId)
    {
        return _dbCache.GetObjectByPublicId(publicId);
    }

    public Zentafen.DataAccess.Entities.Object GetObjectByObjectId(int objectId)
    {
        return _dbCache.GetObject(objectId);
    }

    public IClassDef GetObjectClassByPublicId(int publicId)
    {
        // Returns null when no cached object has the given public id.
        return _dbCache.GetObjectByPublicId(publicId)?.Class;
    }

    /// <summary>
    /// The value is converted to an int before the column is checked, so a non-numeric value throws
    /// even for an unknown column. Column names are matched case-insensitively. For example,
    /// ("subclassid", "7") returns every cached object whose SubClassId is 7. Any column other than
    /// ClassId, SubClassId or Origin gives an empty list.
    /// </summary>
    public IList<IObject> QueryObjectsByValue(string columnName, object value)
    {
        int id = Convert.ToInt32(value);
        if (string.Compare(columnName, "ClassId", StringComparison.CurrentCultureIgnoreCase) == 0)
            return _dbCache.ListObjects(id, false).Values.Select(o => o as IObject).ToList();
        if (string.Compare(columnName, "SubClassId", StringComparison.CurrentCultureIgnoreCase) == 0)
            return _dbCache.ListObjects().Values.Where(obj => obj.SubClassId.HasValue && obj.SubClassId.Value == id).Select(obj => obj as IObject).ToList();
        if (string.Compare(columnName, "Origin", StringComparison.CurrentCultureIgnoreCase) == 0)
            return _dbCache.ListObjects().Values.Where(obj => obj.Origin.HasValue && obj.Origin.Value == id).Select(obj => obj as IObject).ToList();
        return new List<IObject>();
    }

    /// <summary>
    /// Combines three SQL searches, keyed by PublicId, so the result is ordered by public id.
    /// Within the class search, Where is evaluated lazily against the growing list, so the first
    /// row for each id wins. Attribute-search rows then overwrite earlier rows, and free-text rows
    /// overwrite both. An id found by several searches therefore shows its free-text row.
    /// </summary>
    public IList<FindDialogRow> FindDialogSearch(string searchString)
    {
        SortedList<int, FindDialogRow> slFindRows = new();
        searchString = searchString.ToLower();
        foreach (FindDialogRow row in ExecuteToFindRows(Resources.FindRow_ObjectClassSearch, searchString).Where(r => !slFindRows.ContainsKey(r.PublicId)))
            slFindRows.Add(row.PublicId, row);
        foreach (FindDialogRow row in ExecuteToFindRows(Resources.FindRow_AttributeSearch, searchString))
            slFindRows[row.PublicId] = row;

        FindDialogRow[] arrSearchRows = ExecuteToFindRows(Resources.FindRow_FreeTextSearch, searchString).ToArray();
        foreach (FindDialogRow row in arrSearchRows)
        {
            // The tooltip keeps the full text before AttributeValue is cut to a snippet.
            row.ToolTipText = row.AttributeValue;
            // The snippet spans up to 20 characters on each side of the first match. For a value
            // of length 100 and a search of length 5: a match at 50 gives start 30 and len 45; a
            // match at 90 gives start 70 and len 30; a match at 5 gives start 0 and len 30.
            int firstPos = row.AttributeValue.ToLower().IndexOf(searchString, StringComparison.Ordinal);
            int start = firstPos - 20;
            start = start >= 0 ? start : 0;
            int len = firstPos + searchString.Length + 20 > row.AttributeValue.Length ? row.AttributeValue.Length - start :  firstPos - start + searchString.Length + 20; 
            row.AttributeValue = row.AttributeValue.Substring(start, len);
            slFindRows[row.PublicId] = row;
        }
        return slFindRows.Values;
    }

    /// <summary>
    /// Dispatches on the simple type name, so a class name and its interface name reach the same
    /// cache lookup. Only the class name is accepted for Counter. A negative id returns default,
    /// which is null for reference types. A name not listed throws ApplicationException.
    /// </summary>
    public T Get<T>(int id)
    {
        if (id < 0)
            return default;
        string name = typeof(T).Name;
        switch (name)
        {
            case "AlternativeDef":
            case "IAlternativeDef":
                return (T)(_dbCache.GetAlternativeDef(id) as object);
            case "Attribute":
            case "IAttribute":
                return (T)(_dbCache.GetAttribute(id) as object);
            case "AttributeDef":
            case "IAttributeDef":
                return (T)(_dbCache.GetAttributeDef(id) as object);
            case "AttributeMember":
            case "IAttributeMember":
                return (T)(_dbCache.GetAttributeMember(id) as object);                
            case "Counter":
                return (T)(_dbCache.GetCounter(id) as object);                
            case "ClassDef":
            case "IClassDef":      
                return (T)(_dbCache.GetClassDef(id) as object);
            case "Definition":
            case "IDefinition":
                return (T)(_dbCache.GetDefinition(id) as object);
            case "Event":
            case "IEvent":
                return (T)(_dbCache.GetEvent(id) as object);
            case "GeoObject":
            case "IGeoObject":
                return (T)(_dbCache.GetGeoObject(id) as object);
            case "GeoObjectDef":
            case "IGeoObjectDef":
                return (T)(_dbCache.GetGeoObjectDef(id) as object);
            case "GeoRel":
            case "IGeoRel":
                return (T)(_dbCache.GetGeoRel(id) as object);
            case "HistoricGeoObject":
            case "IHistoricGeoObject":
                return (T)(_dbCache.GetHistoricGeoObject(id) as object);
            case "InfoGroupDef":
            case "IInfoGroupDef":
                return (T)(_dbCache.GetInfoGroupDef(id) as object);
            case "Object":
            case "IObject":
                return (T)(_dbCache.GetObject(id) as object);
            case "ObjectDef":
            case "IObjectDef":
                return (T)(_dbCache.GetObjectDef(id) as object);
            case "RelationDef":
            case "IRelationDef":
                return (T)(_dbCache.GetRelationDef(id) as object);
            case "RelationTypeDef":
            case "IRelationTypeDef":
                return (T)(_dbCache.GetRelationTypeDef(id) as object);
            case "SubClassDef":
            case "ISubClassDef":
                return (T)(_dbCache.GetSubClassDef(id) as object);
            case "SymbolDef":
            case "ISymbolDef":
                return (T)(_dbCache.GetSymbolDef(id) as object);
            case "VersionReference":
            case "IVersionReference":
                return (T)(_dbCache.GetVersionReference(id) as object);
            default:
                throw new ApplicationException("Get<" + name + ">() unhandled type!");
        }
    }

    /// <summary>
    /// For class names the cache's Values collection is cast with as, while interface names are
    /// projected into a new list. The second switch accepts class names only. Any name matched by
    /// neither switch returns null.
    /// </summary>
    public IList<T> ListEntitiesOfType<T>()
    {
        string type = typeof(T).Name;
        switch (type)
        {
            case "Object":
                return _dbCache.ListObjects().Values as IList<T>;
            case "IObject":
                return _dbCache.ListObjects().Values.Select(o => o as IObject).ToList() as IList<T>;
            case "Definition":
                return _dbCache.ListDefinitions().Values as IList<T>;
            case "IDefinition":
                return _dbCache.ListDefinitions().Values.Select(def => def as IDefinition).ToList() as IList<T>;
            case "InfoGroupDef":
                return _dbCache.ListInfoGroupDefs().Values as IList<T>;
            case "IInfoGroupDef":
                return _dbCache.ListInfoGroupDefs().Values.Select(igd => igd as IInfoGroupDef).ToList() as IList<T>;
            case "ClassDef":
                return _dbCache.ListClassDefs().Values as IList<T>;
            case "IClassDef":
                return _dbCache.ListClassDefs().Values.Select(cd => cd as IClassDef).ToList() as IList<T>;
        }
        switch(type)
        {
            case "RelationTypeDef":
                return _dbCache.ListRelationTypeDefs().Values as IList<T>;
            case "AttributeDef":
                return _dbCache.ListAttributeDefs().Values as IList<T>;
            case "GeoObjectDef":
                return _dbCache.ListGeoObjectDefs().Values as IList<T>;
            case "RelationDef":
                return _dbCache.ListRelationDefs().Values as IList<T>;
            case "VersionReference":
                return _dbCache.ListVersionReferences().Values as IList<T>;
        }
        return null;
    }

    /// <summary>
    /// Only Definition is handled, returning the cached definitions. Any other type yields null.
    /// </summary>
    public IList<T> ListEntitiesOfTypeByValue<T>(string columnName, object value)
    {
        switch (typeof(T).Name)
        {
            case "Definition":
                return _dbCache.ListDefinitions().Values as IList<T>;
        }
        return null;
    }

    public List<Zentafen.DataAccess.Entities.Object> ListObjectsByClass(int classId)
    {
        return _dbCache.ListObjects().Values.Where(obj => obj.ClassId == classId).ToList();
    }

    /// <summary>
    /// SubClassId is nullable and the comparison is lifted, so objects without a subclass never
    /// match.
    /// </summary>
    public List<Zentafen.DataAccess.Entities.Object> ListObjectsBySubClass(int subClassId)
    {
        return _dbCache.ListObjects().Values.Where(obj => obj.SubClassId == subClassId).ToList();
    }

    public IList<IDefinition> ListDefinitions()
    {
        // Projects the definitions from ListSlDefinitions into a new list of IDefinition.
        return ListSlDefinitions().Values.Select(def => def as IDefinition).ToList();
    }

    /// <summary>
    /// Returns null when no row exists, when the stored value is not a byte array, or when the
    /// query fails. Failures are logged.
    /// </summary>
    public byte[] GetBinaryValue(int attributeId)
    {
        try
        {
            string sql = $"SELECT \"Value\" FROM \"BinaryAttributeValue\" WHERE \"AttributeId\" = {attributeId}";
            var dbCommand = _connection.CreateDbCommand(sql);
            return dbCommand.ExecuteScalar() as byte[];
        }
        catch (Exception x)
        {
            Kernel32.LogException(x);
            return null;
        }
    }

    public void SetBinaryValue(int attributeId, byte[] value)
    {
        ReliableNpgsqlCommand cmd = null;
        try
        {
            // The parameter order must match MakeSetBinaryValueCommand, with the bytes at index 0
            // and the id at index 1. Only an existing row is updated, so zero rows change when
            // none exists. Errors are logged and thrown on.
            cmd = MakeSetBinaryValueCommand();
            cmd.Parameters[0].Value = value;
            cmd.Parameters[1].Value = attributeId;
            cmd.ExecuteNonQuery();
        }
        catch (Exception x)
        {
            Kernel32.LogException(x);
            throw;
        }
        finally
        {
            // Clears the bytes parameter before disposing, so the command no longer refers to the
            // caller's array.
            if (cmd != null)
            {
                if (cmd.Parameters.Count > 0)
                    cmd.Parameters[0].Value = null;
                cmd.Dispose();
            }
        }
    }

    /// <summary>
    /// Returns a new command that the caller owns and must dispose. It has the bytea parameter at
    /// index 0 and the integer id at index 1, and both values are left unset.
    /// </summary>
    public ReliableNpgsqlCommand MakeSetBinaryValueCommand()
    {
        string sql = "UPDATE \"BinaryAttributeValue\" SET \"Value\" = @1 " +
                     " WHERE \"AttributeId\" = @2";
        var dbCommand = _connection.CreateDbCommand(sql);
        NpgsqlParameter pm = new NpgsqlParameter("@1", NpgsqlDbType.Bytea);
        dbCommand.Parameters.Add(pm);
        NpgsqlParameter pm1 = new NpgsqlParameter("@2", NpgsqlDbType.Integer);
        dbCommand.Parameters.Add(pm1);
        return dbCommand;
    }

    /// <summary>
    /// if objectId is null, all attributes in the database
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>attributeId, mimetype</returns>
    public SortedList<int, string> ListAttributesWithBinaryValue(int? objectId)
    {
        // Only attributes with a non-null stored value are returned, mapped from attribute id to
        // MIME type. A null objectId covers every object. The result is null if the query fails.
        try
        {
            // because of cascading deletes in the database this query returns only existing attributes
            string sql = "SELECT a.\"AttributeId\", bav.\"MimeType\" FROM \"Object\" o " +
                         "JOIN \"Attribute\" a ON o.\"ObjectId\" = a.\"ObjectId\" " +
                         "JOIN \"BinaryAttributeValue\" bav ON a.\"AttributeId\" = bav.\"AttributeId\" AND bav.\"Value\" IS NOT NULL" +
                         (objectId.HasValue ? $" WHERE o.\"ObjectId\" = {objectId.Value};" : ";");
            var cmd = _connection.CreateDbCommand(sql);
            var rdr = cmd.ExecuteReader();
            return ReadIdAndStringMapping(rdr);
        }
        catch (Exception x)
        {
            Kernel32.LogException(x, "ListAttributesWithBinaryValue");
            return null;
        }
    }

    /// <summary>
    /// Gathers BLOB attribute definitions from the object's class and, if the object has a
    /// subclass, from that subclass too. Union removes definitions present in both. Attributes
    /// marked with the thumbnail meta id are then excluded.
    /// </summary>
    public IList<IAttributeDef> GetBlobDefsForGenericStorage(IObject obj)
    {
        var blobAttrDefs = obj.Class.ObjectDef.AttributeMembers.Where(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB).Select(am => am.AttributeDef).ToList();
        if (obj.SubClass != null)
        {
            var subClassBlobAttrDefs = obj.SubClass.ObjectDef.AttributeMembers.Where(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB).Select(am => am.AttributeDef).ToList();
            blobAttrDefs = blobAttrDefs.Union(subClassBlobAttrDefs).ToList();
        }
        var thumbnailMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);
        return blobAttrDefs.Where(ad => ad.MetaId != thumbnailMetaId).ToList();
    }

    /// <summary>
    /// BLOBType.All returns every BLOB attribute, including thumbnails, without querying the
    /// database. The Image and Document types keep only attributes that have a stored non-null
    /// value and split them by whether the MIME type is a supported image. Any other type only
    /// excludes thumbnails.
    /// </summary>
    public IList<IAttribute> GetExistingBlobs(IObject obj, BLOBType blobType)
    {
        var attributes = obj.Attributes.Where(a => a.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB).ToList();
        if (blobType == BLOBType.All)
            return attributes;
        // This query runs for every type except All, even when its result is not used by the final
        // filter.
        var slAttrIdMimeTypes = ListAttributesWithBinaryValue(obj.ObjectId);
        var thumbnailMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);
        if (blobType == BLOBType.Image)
            return attributes.Where(a => a.AttributeDef.MetaId != thumbnailMetaId && slAttrIdMimeTypes.ContainsKey(a.AttributeId) && MimeTypes.IsSupportedImageMimeType(slAttrIdMimeTypes[a.AttributeId])).ToList();
        if (blobType == BLOBType.Document)
            return attributes.Where(a => a.AttributeDef.MetaId != thumbnailMetaId && slAttrIdMimeTypes.ContainsKey(a.AttributeId) && !MimeTypes.IsSupportedImageMimeType(slAttrIdMimeTypes[a.AttributeId])).ToList();
        return attributes.Where(a => a.AttributeDef.MetaId != thumbnailMetaId).ToList();
    }

    /// <summary>
    /// Objects whose DirtyState is None or TemplateObject are skipped. Otherwise the related base
    /// objects are extracted and saved with the flag false. An NpgsqlException is logged and not
    /// rethrown, so the caller gets no error.
    /// </summary>
    public void SaveOrUpdate(Base entObject)
    {
        switch (entObject.DirtyState)
        {
            case DirtyState.None:
            case DirtyState.TemplateObject:
                return;
            default:
                try
                {
                    List<Base> saveObjs = entObject.ExtractBaseObjects(false);
                    SaveOrUpdate(saveObjs, false);
                }
                catch (NpgsqlException ex)
                {
                    Kernel32.LogException(ex, null);
                }
                break;
        }
    }

    /// <summary>
    /// Unlike the single-entity overload, this passes true as the flag to the list save.
    /// </summary>
    public void SaveOrUpdate(IList<Base> entities)
    {
        SaveOrUpdate(entities.ToList(), true);
    }

    /// <summary>
    /// An argument that is not a Base is ignored without error.
    /// </summary>
    public void SaveOrUpdate(object entityObject)
    {
        if (entityObject is Base entObject)
            SaveOrUpdate(entObject);
    }
}
