/*
 * Exposes one PostgreSQL-backed data model through a facade that wraps an NHibernate session, an
 * optional stateless session, and a raw Npgsql connection. Most entity reads prefer the regular
 * session and fall back to the stateless one when it is null. Counts, id lists, binary values and
 * rasters go straight to the raw connection, often through SQL templates from Resources whose
 * "_0_" or "{0}" slot is filled in. Private reader helpers turn each NpgsqlDataReader into a
 * sorted list, set or list and close it. Per-instance caches hold ClassDef instances, preloaded
 * attribute-def ids and preloaded class or subclass ids; ClearCache empties only the ClassDef
 * cache and NHibernate's caches.
 */
using Zentafen.SystemUtils;
using System.Data;
using System.Diagnostics;
using System.Text;
using Zentafen.Core.Db.Data;
using Zentafen.Core.Db.Properties;
using Zentafen.Core.Interfaces;
using Zentafen.DbModel;
using Zentafen.DbModel.DAO;
using Zentafen.DbModel.Entities;
using Npgsql;
using NHibernate;
using NHibernate.Criterion;

namespace Zentafen.Core.Db;

public class DbFacade : IDbFacade
{
    #region results structs

    /// <summary>
    /// One hit of FindDialogSearch; which fields are filled depends on the search phase that
    /// produced it (see FindDialogSearch).
    /// </summary>
    public class FindDialogRow
    {
        public int ObjectId;
        public int PublicId;
        public string Name;
        public string Class;
        public string SubClass;
        public string AttributeName;
        public string AttributeValue;
        public string ToolTipText;
    }

    #endregion

    #region Attributes

    /// <summary>
    /// Hidden from the debugger view; set only by the internal constructor and needed by SysDefs
    /// and ListCreators.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DbSession _dbSession;
    /// <summary>
    /// Filled lazily by the SysDefs property on first use.
    /// </summary>
    private Core.SysDefs _sysDefs;
    /// <summary>
    /// Regular NHibernate session; every constructor opens it, and most methods use it first and
    /// the stateless session only when this is null.
    /// </summary>
    private readonly ISession? _NHibernateSession;
    /// <summary>
    /// Opened only when the internal constructor is called with importSession true; SaveNewEntity
    /// can use it for bulk inserts.
    /// </summary>
    private readonly IStatelessSession? _statelessSession;
    /// <summary>
    /// Underlying Npgsql connection for raw SQL; a ReliableNpgsqlConnection is unwrapped to its
    /// inner connection. The public constructor leaves it unset.
    /// </summary>
    private readonly NpgsqlConnection? _connection;
    private readonly string _connectionString;
    /// <summary>
    /// Class MetaId to class name map, filled from ClassDef joined with Definition by
    /// LoadClassNames in the internal constructor.
    /// </summary>
    private SortedList<int, string> _slClassIdToName;
    /// <summary>
    /// Cache used by Get&lt;T&gt; so that each ClassDef id yields one shared instance; ClearCache
    /// empties it.
    /// </summary>
    private readonly SortedList<int, Zentafen.DbModel.Entities.ClassDef> _slClassDefs;
    /// <summary>
    /// Wrapper of the most recent NHibernate transaction; BeginTransaction reuses it while the
    /// session returns the same transaction object.
    /// </summary>
    private DbTransaction? _currentTransaction;
    private readonly DbEventDispatcher _dbEventDispatcher;
    /// <summary>
    /// Backing value of DeletedFilterOn; changed only through SetDeletedFilter, which also toggles
    /// the session filters.
    /// </summary>
    private bool _deletedFilterOn;
    /// <summary>
    /// AttributeDef ids already loaded by PreloadAttributeDef, so repeated calls skip the query.
    /// ClearCache does not reset this set.
    /// </summary>
    private readonly HashSet<int> _hsPreloadedAttributeDefs;
    /// <summary>
    /// Class and subclass ids already loaded by PreloadClassAttributes or
    /// PreloadSubClassAttributes; both kinds of id are kept in this one set and ClearCache does not
    /// reset it.
    /// </summary>
    private readonly HashSet<int> _hsReloadedClassSubClassAttributes;

    #endregion

    #region Constructors

    /// <summary>
    /// Opens a session on the given connection and builds both DAOs. It does not set _dbSession,
    /// _connection or the class-name map, so raw-SQL methods and SysDefs need the internal
    /// constructor.
    /// </summary>
    public DbFacade(System.Data.Common.DbConnection connection, FlushMode flushMode)
    {
      // The DAOs built below take this session, so it must exist before them.
      _NHibernateSession = NHibernateHelper.OpenSession(connection);
      _NHibernateSession.FlushMode = flushMode;
      MetaDAO = new Zentafen.DbModel.DAO.MetaDAO(_NHibernateSession, this);
      DataDAO = new Zentafen.DbModel.DAO.DataDAO(_NHibernateSession, this);
      _connectionString = connection.ConnectionString;
      _slClassDefs = new SortedList<int, Zentafen.DbModel.Entities.ClassDef>();
      _hsPreloadedAttributeDefs = new HashSet<int>();
      _hsReloadedClassSubClassAttributes = new HashSet<int>();
      _dbEventDispatcher = new DbEventDispatcher();
    }

    /// <summary>
    /// Full constructor: opens the connection if closed, resolves the raw Npgsql connection, opens
    /// the NHibernate session on it, optionally opens a stateless session for imports, and loads
    /// class names.
    /// </summary>
    internal DbFacade(DbSession dbSession, System.Data.Common.DbConnection connection, SessionFlushMode flushMode, bool importSession = false)
    {
      _dbSession = dbSession;
      // The raw commands and LoadClassNames below run on this connection, so it has to be open
      // first.
      if (connection.State == System.Data.ConnectionState.Closed)
        connection.Open();
      // A ReliableNpgsqlConnection is unwrapped so raw commands run on the inner NpgsqlConnection;
      // any other type is cast with 'as' and becomes null if it is not an NpgsqlConnection.
      if (connection is Core.Data.ReliableNpgsqlConnection reliableNpgsqlConnection)
        _connection = reliableNpgsqlConnection.GetInternalConnection();
      else
        _connection = connection as NpgsqlConnection;
      // The session is opened on the same inner connection as _connection, so NHibernate and raw
      // SQL share one physical connection.
      if (connection is Core.Data.ReliableNpgsqlConnection relNpgsqlConn)
        _NHibernateSession = NHibernateHelper.OpenSession(relNpgsqlConn.GetInternalConnection());
      else
        _NHibernateSession = NHibernateHelper.OpenSession(connection as NpgsqlConnection);
      _NHibernateSession.FlushMode = flushMode;
      MetaDAO = new Zentafen.DbModel.DAO.MetaDAO(_NHibernateSession, this);
      DataDAO = new Zentafen.DbModel.DAO.DataDAO(_NHibernateSession, this);

      // Only import sessions get a stateless session; it is opened on the connection as passed in,
      // not on the unwrapped one.
      if (importSession)
        _statelessSession = NHibernateHelper.OpenStatelessSession(connection);

      // Must run after _connection is assigned, since LoadClassNames queries through it.
      _slClassIdToName = LoadClassNames();

      _connectionString = connection.ConnectionString;
      _slClassDefs = new SortedList<int, Zentafen.DbModel.Entities.ClassDef>();
      _hsPreloadedAttributeDefs = new HashSet<int>();
      _hsReloadedClassSubClassAttributes = new HashSet<int>();
      _dbEventDispatcher = new DbEventDispatcher();
    }

    #endregion

    #region Events

    /// <summary>
    /// Re-raised from the SecurityInterceptor's TransactionFinished after InitSession subscribes;
    /// the sender is always null.
    /// </summary>
    public event EventHandler TransactionFinished;

    #endregion

    #region Properties

    /// <summary>
    /// Set to null by Close, so callers must not use it after closing.
    /// </summary>
    public IMetaDAO MetaDAO { get; private set; }

    public IDataDAO DataDAO { get; }

    /// <summary>
    /// Setting this enables or disables the three deleted-record filters on the regular session
    /// through SetDeletedFilter.
    /// </summary>
    public bool DeletedFilterOn
    {
      get => _deletedFilterOn;
      set => SetDeletedFilter(value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Registers the regular session with the DbEventDispatcher as its main session.
    /// </summary>
    internal void SetAsMainSession()
    {
      DbEventDispatcher.SetMainSession(_NHibernateSession);
    }

    #region Public methods

    /// <summary>
    /// Unsubscribes the interceptor handler added by InitSession, clears and closes the regular
    /// session, closes the stateless session, and drops MetaDAO. Returns at once if neither session
    /// exists. clearPool is not read.
    /// </summary>
    public void Close(bool clearPool = false)
    {
      if (_NHibernateSession == null && _statelessSession == null) return;
      // The interceptor is taken from the regular session when present, otherwise from the
      // stateless one; it is null when the session's interceptor is not a SecurityInterceptor.
      SecurityInterceptor interceptor = (_NHibernateSession != null ? _NHibernateSession.GetSessionImplementation() : _statelessSession.GetSessionImplementation()).Interceptor as SecurityInterceptor;
      if (interceptor != null)
        interceptor.TransactionFinished -= Interceptor_TransactionFinished;
      if (_NHibernateSession != null)
      {
        // Clear detaches all loaded entities before Close, so none stays tracked by the closed
        // session.
        _NHibernateSession.Clear();
        _NHibernateSession.Close();
      }
      _statelessSession?.Close();
      MetaDAO = null;
    }

    /// <summary>
    /// Uses a short-lived DbManager on the stored connection string rather than this facade's
    /// connection, and closes it before returning.
    /// </summary>
    public SortedList<int, SpatialSystem> ListSpatialSystems()
    {
      DbManager dbManager = new DbManager(_connectionString);
      var result = dbManager.ListSpatialSystems(false);
      dbManager.Close();

      return result;
    }

    /// <summary>
    /// Same pattern as ListSpatialSystems: a separate DbManager is opened, queried and closed.
    /// </summary>
    public SortedList<int, HeightSystem> ListHeightSystems()
    {
      DbManager dbManager = new DbManager(_connectionString);
      var result = dbManager.ListHeightSystems();
      dbManager.Close();

      return result;
    }

    /// <summary>
    /// Runs four searches with a case-insensitive substring match and appends all hits to one list,
    /// so an object can appear several times: by PublicId or Name, by class or subclass name, by
    /// visible attribute value, and by visible free-text content.
    /// </summary>
    public IList<FindDialogRow> FindDialogSearch(string searchString)
    {
      List<FindDialogRow> resultList = new List<FindDialogRow>();
      FindDialogRow row;
      StringBuilder sql = new StringBuilder();
      // searchString2 keeps the bare lowercased term for the in-memory free-text scan;
      // searchString becomes the LIKE pattern, e.g. "Pump" becomes "%pump%".
      string searchString2 = searchString.ToLower();

      searchString = string.Format("%{0}%", searchString2);
      // PublicId is cast to string so numeric ids match as substrings, e.g. "%12%" matches
      // PublicId 3125.
      string hql = "FROM Object o WHERE LOWER(cast(o.PublicId as string)) LIKE :searchString or "
      + "LOWER(o.Name) LIKE :searchString";

      // Class and SubClass names are read through ObjectDef.Definition; a missing class or
      // subclass gives an empty string.
      IList<DbModel.Entities.Object> lResult1 = (_NHibernateSession != null ? _NHibernateSession.CreateQuery(hql) : _statelessSession.CreateQuery(hql)).SetParameter("searchString", searchString).List<DbModel.Entities.Object>();

      foreach (var obj in lResult1)
      {
        row = new FindDialogRow
        {
          ObjectId = obj.ObjectId,
          PublicId = obj.PublicId,
          Name = obj.Name,
          Class = obj.Class != null ? obj.Class.ObjectDef.Definition.Name : string.Empty,
          SubClass = obj.SubClass != null ? obj.SubClass.ObjectDef.Definition.Name : string.Empty
        };
        resultList.Add(row);
      }

      // Both Definition joins are inner joins, so this phase returns only objects that have a
      // subclass.
      hql = "SELECT o.\"ObjectId\", o.\"PublicId\", o.\"Name\", d1.\"Name\" AS \"Class\", d2.\"Name\" AS \"SubClass\" ";
      hql += "FROM \"Object\" o ";
      hql += "JOIN \"Definition\" d1 ";
      hql += "ON o.\"ClassId\"=d1.\"MetaId\" ";
      hql += "JOIN \"Definition\" d2 ";
      hql += "ON o.\"SubClassId\"=d2.\"MetaId\" ";
      hql += "WHERE LOWER(d1.\"Name\") LIKE :searchString ";
      hql += "OR LOWER(d2.\"Name\") LIKE :searchString";

      System.Collections.IList lResult2 = (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(hql) : _statelessSession.CreateSQLQuery(hql)).SetParameter("searchString", searchString).List();

      foreach (object[] objects in lResult2)
      {
        row = new FindDialogRow
        {
          ObjectId = (int)objects[0],
          PublicId = (int)objects[1],
          Name = (string)objects[2],
          Class = (string)objects[3],
          SubClass = (string)objects[4]
        };
        resultList.Add(row);
      }

      // Joins each attribute value to the AttributeMember of the object's class or subclass and
      // keeps only visible members; the subclass join is a left join so objects without subclass
      // still match.
      hql = "SELECT o.\"ObjectId\", o.\"PublicId\", o.\"Name\", d1.\"Name\" AS \"Class\", d2.\"Name\" AS \"SubClass\", a.\"Label\" AS \"AttributeName\", av.\"Value\" AS \"AttributeValue\" ";
      hql += "FROM \"Object\" o ";
      hql += "INNER JOIN \"Attribute\" a ";
      hql += "ON o.\"ObjectId\"=a.\"ObjectId\" ";
      hql += "JOIN \"AttributeValue\" av ";
      hql += "ON a.\"AttributeId\"=av.\"AttributeId\" ";
      hql += "JOIN \"Definition\" d1 ";
      hql += "ON o.\"ClassId\"=d1.\"MetaId\" ";
      hql += "LEFT OUTER JOIN \"Definition\" d2 ";
      hql += "ON o.\"SubClassId\"=d2.\"MetaId\" ";
      hql += "JOIN \"AttributeMember\" am ";
      hql += "ON a.\"MetaId\" = am.\"AttributeDefId\" AND (d1.\"MetaId\" = am.\"ObjectDefId\" OR d2.\"MetaId\" = am.\"ObjectDefId\") ";
      hql += "WHERE am.\"IsVisible\" IS TRUE AND LOWER(av.\"Value\") LIKE :searchString";

      System.Collections.IList lResult3 = (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(hql) : _statelessSession.CreateSQLQuery(hql)).SetParameter("searchString", searchString).List();

      // Search Attributes
      foreach (object[] objects in lResult3)
      {
        row = new FindDialogRow
        {
          ObjectId = (int)objects[0],
          PublicId = (int)objects[1],
          Name = (string)objects[2],
          Class = (string)objects[3],
          SubClass = (string)objects[4],
          AttributeName = (string)objects[5],
          AttributeValue = (string)objects[6]
        };
        resultList.Add(row);
      }

      // All FreeText rows are loaded and filtered in memory, because the text is RTF and has to be
      // decoded before it can be searched.
      hql = "FROM FreeText";
      IList<FreeText> results = (_NHibernateSession != null ? _NHibernateSession.CreateQuery(hql) : _statelessSession.CreateQuery(hql)).List<FreeText>();
      List<int> attributeIdList = new List<int>();
      SortedList<int, string> slValues = new SortedList<int, string>();
      SortedList<int, string> slValues2 = new SortedList<int, string>();

      // Search in FreeText fields
      int pos;
      int startPos;
      int length;
      // Keeps only free texts whose attribute is a visible member of its object's class or
      // subclass, as in the attribute-value phase.
      foreach (FreeText freeText in results.Where(ft => ft.Attribute.Object.GetMemberForAttribute(ft.Attribute.MetaId.Value).IsVisible))
      {
        string text = DbModelUtils.DecodeRTF(freeText.Text);
        // Matches against the lowercased term with Contains; IndexOf below uses ordinal comparison
        // on the same lowercased text.
        if (text.ToLower().Contains(searchString2))
        {
          attributeIdList.Add(freeText.AttributeId);
          pos = text.ToLower().IndexOf(searchString2, StringComparison.Ordinal);
          // Builds a snippet of up to 20 characters on each side of the first match. For a
          // 100-character text, term length 5 at pos 50: start 30, length 45. At pos 90: start 70,
          // and since 115 > 100 the length is 100 - 70 = 30.
          startPos = pos - 20 >= 0 ? pos - 20 : 0;
          length = pos + searchString2.Length + 20 <= text.Length ? pos - startPos + searchString2.Length + 20 : text.Length - startPos;
          // Both lists are keyed by AttributeId, and SortedList.Add throws on a repeated key, so
          // each attribute is expected to have one free text. slValues holds the snippet,
          // slValues2 the full decoded text for the tooltip.
          slValues.Add(freeText.AttributeId, text.Substring(startPos, length));
          slValues2.Add(freeText.AttributeId, text);
          Kernel32.DebugLog("AttributeId: {0}, Text: {1}", freeText.AttributeId, text.Substring(startPos, length));
        }
      }
      // Called once after the loop, after all texts have been decoded.
      DbModelUtils.DisposeRTFDecoder();

      // Skipped when no free text matched, because the IN list below would otherwise be empty.
      if (attributeIdList.Count > 0)
      {
        sql.AppendLine("SELECT o.\"ObjectId\", o.\"PublicId\", o.\"Name\", d1.\"Name\" AS \"Class\", d2.\"Name\" AS \"SubClass\", a.\"AttributeId\", a.\"Label\" AS \"AttributeName\" FROM \"Object\" o ");
        sql.AppendLine("INNER JOIN \"Attribute\" a ON o.\"ObjectId\" = a.\"ObjectId\" ");
        sql.AppendLine("JOIN \"Definition\" d1 ON o.\"ClassId\" = d1.\"MetaId\" ");
        sql.AppendLine("LEFT OUTER JOIN \"Definition\" d2 ON o.\"SubClassId\" = d2.\"MetaId\" ");
        // The matched AttributeIds are inlined as a comma list, e.g. "IN(4, 9)"; they come from
        // entity properties, not from the search term.
        sql.AppendFormat("WHERE a.\"AttributeId\" IN({0});", string.Join(", ", attributeIdList.ToArray()));

        System.Collections.IList lResult4 = (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(sql.ToString()) : _statelessSession.CreateSQLQuery(sql.ToString())).List();

        // Search Attributes
        int cnt = 0;
        foreach (object[] objects in lResult4)
        {
          // Column 5 is the AttributeId, used to look up the snippet and full text collected for
          // it above.
          int value = (int)objects[5];
          row = new FindDialogRow
          {
            ObjectId = (int)objects[0],
            PublicId = (int)objects[1],
            Name = (string)objects[2],
            Class = (string)objects[3],
            SubClass = (string)objects[4],
            AttributeName = (string)objects[6],
            AttributeValue = slValues[value],
            ToolTipText = slValues2[value]
          };
          resultList.Add(row);
          cnt++;
        }
      }

      return resultList;
    }

    /// <summary>
    /// Returns the session's entity for the id; ClassDef requests go through _slClassDefs so each
    /// id always yields the same instance.
    /// </summary>
    public T Get<T>(int id)
    {
      // Special handling, get only one instance of each class, because get call can result in different instance even if only one instance has exitst in session
      if (typeof(T).Name == "ClassDef")
      {
        // The first request per id fetches and caches; a null result is cached as well, so later
        // calls keep returning null until ClearCache.
        if (!_slClassDefs.ContainsKey(id))
          _slClassDefs.Add(id, (_NHibernateSession != null ? _NHibernateSession.Get<T>(id) : _statelessSession.Get<T>(id)) as Zentafen.DbModel.Entities.ClassDef);

        // The double cast through object is needed because T is not known to be ClassDef at
        // compile time.
        return (T)(object)_slClassDefs[id];
      }

      // Every other type goes straight to the session, preferring the regular one.
      return _NHibernateSession == null ? _statelessSession.Get<T>(id) : _NHibernateSession.Get<T>(id);
    }

    /// <summary>
    /// For four definition types the query fetch-joins Definition (and ObjectDef for ClassDef), so
    /// Definition is loaded with them; other types get a plain "from &lt;TypeName&gt;" query, so
    /// T's class name must match the mapped entity name.
    /// </summary>
    public IList<T> ListEntitiesOfType<T>()
    {
      string type = typeof(T).Name;
      if (type == "ObjectDef") // Load Definition fetched
        return List<T>("FROM ObjectDef od inner join fetch od.Definition");
      if (type == "InfoGroupDef") // Load Definition fetched
        return List<T>("FROM InfoGroupDef igd inner join fetch igd.Definition");
      if (type == "SymbolDef") // Load Definition fetched
        return List<T>("FROM SymbolDef sd inner join fetch sd.Definition");
      if (type == "ClassDef") // Load Definition fetched
        return List<T>("FROM ClassDef cd inner join fetch cd.ObjectDef od inner join fetch od.Definition");
      string hql = "from " + type;
      return (_NHibernateSession != null ? _NHibernateSession.CreateQuery(hql) : _statelessSession.CreateQuery(hql)).List<T>();
    }

    /// <summary>
    /// Builds a criteria query with one equality restriction on the named mapped property;
    /// columnName is a property name, not a SQL column.
    /// </summary>
    public IList<T> ListEntitiesOfTypeByValue<T>(string columnName, object value)
    {
      return _NHibernateSession == null ? 
        _statelessSession.CreateCriteria(typeof(T)).Add(Restrictions.Eq(columnName, value)).List<T>() : 
        _NHibernateSession.CreateCriteria(typeof(T)).Add(Restrictions.Eq(columnName, value)).List<T>();
    }

    /// <summary>
    /// Same single-equality criteria as ListEntitiesOfTypeByValue, fixed to Object; several callers
    /// below build on it.
    /// </summary>
    public IList<Zentafen.DbModel.Entities.Object> QueryObjectsByValue(string columnName, object value)
    {
      return _NHibernateSession == null ? 
        _statelessSession.CreateCriteria(typeof(Zentafen.DbModel.Entities.Object)).Add(Restrictions.Eq(columnName, value)).List<Zentafen.DbModel.Entities.Object>():
        _NHibernateSession.CreateCriteria(typeof(Zentafen.DbModel.Entities.Object)).Add(Restrictions.Eq(columnName, value)).List<Zentafen.DbModel.Entities.Object>();
    }

    public DbModel.Entities.Object GetObjectByObjectId(int objectId)
    {
      return _NHibernateSession == null ? 
        _statelessSession.Get<Zentafen.DbModel.Entities.Object>(objectId) : 
        _NHibernateSession.Get<Zentafen.DbModel.Entities.Object>(objectId);
    }

    /// <summary>
    /// Returns the first match or null; PublicId is queried through the property equality above.
    /// </summary>
    public DbModel.Entities.Object GetObjectByPublicId(int id)
    {
      IList<Zentafen.DbModel.Entities.Object> list = QueryObjectsByValue("PublicId", id);
      return list != null && list.Count > 0 ? list[0] : null;
    }

    /// <summary>
    /// Two steps: raw SQL reads the ClassId of the object with that PublicId, then HQL loads the
    /// ClassDef with that MetaId. UniqueResult on either query throws if more than one row comes
    /// back.
    /// </summary>
    public IClassDef GetObjectClassByPublicId(int publicId)
    {
      string sql = "SELECT \"ClassId\" FROM \"Object\" o WHERE o.\"PublicId\" = " + publicId;
      ISQLQuery sqlQuery = _NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(sql) : _statelessSession.CreateSQLQuery(sql);

      IQuery hqlQuery = (_NHibernateSession != null
        ? _NHibernateSession.CreateQuery("FROM ClassDef cd WHERE MetaId = :id")
        : _statelessSession.CreateQuery("FROM ClassDef cd WHERE MetaId = :id"));
      hqlQuery.SetParameter("id", sqlQuery.UniqueResult());
      return hqlQuery.UniqueResult<Zentafen.DbModel.Entities.ClassDef>();
    }

    public IList<DbModel.Entities.Object> ListObjectsByClass(int classId)
    {
      return QueryObjectsByValue("ClassId", classId);
    }

    /// <summary>
    /// Returns PublicIds, not ObjectIds, of the objects in the class.
    /// </summary>
    public IList<int> ListObjectIdsByClass(int classId)
    {
      string sql = "SELECT \"PublicId\" FROM \"Object\" o WHERE o.\"ClassId\" = " + classId;
      return (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(sql) : _statelessSession.CreateSQLQuery(sql)).List<int>();
    }

    public IList<DbModel.Entities.Object> ListObjectsBySubClass(int subClassId)
    {
      return QueryObjectsByValue("SubClassId", subClassId);
    }

    /// <summary>
    /// An empty or null filter lists every Object; otherwise the filter is appended verbatim as an
    /// HQL WHERE clause, so it must use entity property names.
    /// </summary>
    public IList<DbModel.Entities.Object> ListObjects(string filter)
    {
      IQuery hqlQuery;
      if (string.IsNullOrEmpty(filter))
      {
        hqlQuery = _NHibernateSession != null ? _NHibernateSession.CreateQuery("from Object") : _statelessSession.CreateQuery("from Object");
      }
      else
      {
        string hql = "FROM Object WHERE " + filter;
        hqlQuery = _NHibernateSession != null ? _NHibernateSession.CreateQuery(hql) : _statelessSession.CreateQuery(hql);
      }
      return hqlQuery.List<Zentafen.DbModel.Entities.Object>();
    }

    /// <summary>
    /// Distinct object names, optionally narrowed to a class and then to a subclass; a subclass id
    /// is used only together with a class id. Runs on the raw connection and returns null on any
    /// error.
    /// </summary>
    public SortedSet<string> ListObjectNames(int? classMetaId, int? subClassMetaId)
    {
      try
      {
        string sql;
        if (classMetaId != null)
        {
          if (subClassMetaId != null)
          {
            sql = $"SELECT DISTINCT \"Name\" FROM \"Object\" WHERE \"ClassId\" = {classMetaId.Value} AND \"SubClassId\" = {subClassMetaId.Value}";
          }
          else
          {
            sql = $"SELECT DISTINCT \"Name\" FROM \"Object\" WHERE \"ClassId\" = {classMetaId.Value}";
          }
        }
        else
        {
          sql = "SELECT DISTINCT \"Name\" FROM \"Object\"";
        }

        SortedSet<string> result = new();
        NpgsqlDataReader reader = new NpgsqlCommand(sql, _connection).ExecuteReader();
        while (reader.Read())
        {
          // SortedSet keeps the names ordered and drops any repeats.
          result.Add(reader["Name"].ToString());
        }
        reader.Close();

        return result;
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
    }

    public IList<Zentafen.DbModel.Entities.Attribute> ListAttributesByAttributeDef(int metaId)
    {
      return this.ListEntitiesOfTypeByValue<Zentafen.DbModel.Entities.Attribute>("MetaId", metaId);
    }

    public IList<T> ListEntitiesWithQuery<T>(string queryString)
    {
      IQuery hqlQuery = _NHibernateSession != null ? _NHibernateSession.CreateQuery(queryString) : _statelessSession.CreateQuery(queryString);
      return hqlQuery.List<T>();
    }

    /// <summary>
    /// Same as the overload above but limits the rows with SetMaxResults.
    /// </summary>
    public IList<T> ListEntitiesWithQuery<T>(string queryString, int maxResults)
    {
      IQuery hqlQuery = _NHibernateSession != null ? _NHibernateSession.CreateQuery(queryString) : _statelessSession.CreateQuery(queryString);
      hqlQuery.SetMaxResults(maxResults);
      return hqlQuery.List<T>();
    }
    /// <summary>
    /// An empty filter uses a criteria query for all rows of T; otherwise the filter is appended to
    /// "FROM &lt;TypeName&gt; WHERE". The AutoLogSession scope wraps the query.
    /// </summary>
    public IList<T> ListEntities<T>(string filter)
    {
      using (new AutoLogSession("ListEntities<{0}>(\"{1}\")", typeof(T).Name, filter))
      {
        if (string.IsNullOrEmpty(filter))
          return _NHibernateSession != null ? _NHibernateSession.CreateCriteria(typeof(T)).List<T>() : _statelessSession.CreateCriteria(typeof(T)).List<T>();

        string type2 = typeof(T).Name;
        string hql = "FROM " + type2 + " WHERE " + filter;
        return (_NHibernateSession != null ? _NHibernateSession.CreateQuery(hql) : _statelessSession.CreateQuery(hql)).List<T>();
      }
    }

    public IList<Zentafen.DbModel.Entities.Definition> ListDefinitions()
    {
      using (new AutoLogSession("ListDefinitions()"))
      {
        // Distinct removes repeated references to the same instance from the result.
        return (_NHibernateSession != null ? _NHibernateSession.CreateQuery("FROM Definition") : _statelessSession.CreateQuery("FROM Definition")).List<Zentafen.DbModel.Entities.Definition>().Distinct().ToList<Zentafen.DbModel.Entities.Definition>();
      }
    }

    public IList<T> List<T>(string queryString)
    {
      using (new AutoLogSession("List<{0}>(\"{1}\")", typeof(T).Name, queryString))
      return (_NHibernateSession != null ? _NHibernateSession.CreateQuery(queryString) : _statelessSession.CreateQuery(queryString)).List<T>();
    }

    public IList<Zentafen.DbModel.Entities.InfoGroupDef> ListInfoGroupDefs()
    {
      // Fetch-joins Definition, ClassDefs and Objects so they are loaded in the same query.
      using (new AutoLogSession("ListInfoGroupDefs()"))
      return _NHibernateSession != null ?
        _NHibernateSession.CreateCriteria(typeof(Zentafen.DbModel.Entities.InfoGroupDef)).SetFetchMode("Definition", FetchMode.Join).SetFetchMode("ClassDefs", FetchMode.Join).
          SetFetchMode("Objects", FetchMode.Join).List<Zentafen.DbModel.Entities.InfoGroupDef>() :
        _statelessSession.CreateCriteria(typeof(Zentafen.DbModel.Entities.InfoGroupDef)).SetFetchMode("Definition", FetchMode.Join).SetFetchMode("ClassDefs", FetchMode.Join).
          SetFetchMode("Objects", FetchMode.Join).List<Zentafen.DbModel.Entities.InfoGroupDef>();
    }

    /// <summary>
    /// Runs native SQL, so the result rows must be convertible to T by NHibernate.
    /// </summary>
    public IList<T> SqlList<T>(string queryString)
    {
      using (new AutoLogSession("SqlList<{0}>(\"{1}\")", typeof(T).Name, queryString))
      return (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(queryString) : _statelessSession.CreateSQLQuery(queryString)).List<T>();
    }

    /// <summary>
    /// Loads all ClassDefs with ObjectDefs and Definition joined in; ListCreatableClasses iterates
    /// this list.
    /// </summary>
    public IList<Zentafen.DbModel.Entities.ClassDef> LoadClassDefs()
    {
      using (new AutoLogSession("LoadClassDefAndObjectDefs()"))
      return _NHibernateSession != null ?
        _NHibernateSession.CreateCriteria(typeof(Zentafen.DbModel.Entities.ClassDef)).SetFetchMode("ObjectDefs", FetchMode.Join).
          SetFetchMode("Definition", FetchMode.Join).List<Zentafen.DbModel.Entities.ClassDef>() :
        _statelessSession.CreateCriteria(typeof(Zentafen.DbModel.Entities.ClassDef)).SetFetchMode("ObjectDefs", FetchMode.Join).
          SetFetchMode("Definition", FetchMode.Join).List<Zentafen.DbModel.Entities.ClassDef>();
    }

    public IList<Zentafen.DbModel.Entities.Definition> ListDefinitions(string queryString)
    {
      IQuery hqlQuery = _NHibernateSession != null ? _NHibernateSession.CreateQuery(queryString) : _statelessSession.CreateQuery(queryString);
      return hqlQuery.List<Zentafen.DbModel.Entities.Definition>();
    }

    /// <summary>
    /// Returns the stored bytes for the attribute, or null when there is no row, the value is not a
    /// byte array (such as DBNull), or the query fails.
    /// </summary>
    public byte[] GetBinaryValue(int attributeId)
    {
      try
      {
        string sql = $"SELECT \"Value\" FROM \"BinaryAttributeValue\" WHERE \"AttributeId\" = {attributeId}";
        return new NpgsqlCommand(sql, _connection).ExecuteScalar() as byte[];
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// Writes a binary value by attribute id through a retrying command; errors are logged and
    /// rethrown.
    /// </summary>
    public void SetBinaryValue(int attributeId, byte[] value)
    {
      Core.Data.ReliableNpgsqlCommand setCommand = null;
      try
      {
        setCommand = MakeSetBinaryValueCommand();
        // Parameter order is fixed by MakeSetBinaryValueCommand: index 0 is the bytea value, index
        // 1 the AttributeId.
        setCommand.Parameters[0].Value = value;
        setCommand.Parameters[1].Value = attributeId;
        setCommand.ExecuteNonQuery();
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        throw;
      }
      finally
      {
        // The byte array is detached from the parameter before disposal. Failures are logged and
        // passed on to the caller.
        if (setCommand != null)
        {
          if (setCommand.Parameters.Count > 0)
            setCommand.Parameters[0].Value = null;
          setCommand.Dispose();
        }
      }
    }

    /// <summary>
    /// Builds the UPDATE command on a ReliableNpgsqlConnection wrapped around _connection; callers
    /// set the values by index after it is returned.
    /// </summary>
    public Core.Data.ReliableNpgsqlCommand MakeSetBinaryValueCommand()
    {
      string updateStatement = "UPDATE \"BinaryAttributeValue\" SET \"Value\" = @1 " +
      " WHERE \"AttributeId\" = @2";

      // The retry-policy arguments are passed through unchanged to DatabaseRetryPolicy.
      Core.Data.DatabaseRetryPolicy retryPolicy = new Core.Data.DatabaseRetryPolicy(4, 5);
      Core.Data.ReliableNpgsqlCommand cmd = new Core.Data.ReliableNpgsqlConnection(_connection, retryPolicy).CreateDbCommand(updateStatement);

      // @1 is added first and @2 second, which is the index order SetBinaryValue depends on.
      NpgsqlParameter param = new NpgsqlParameter("@1", NpgsqlTypes.NpgsqlDbType.Bytea);
      cmd.Parameters.Add(param);
      param = new NpgsqlParameter("@2", NpgsqlTypes.NpgsqlDbType.Integer);
      cmd.Parameters.Add(param);

      return cmd;
    }

    /// <summary>
    /// Maps AttributeId to MimeType for attributes whose binary value is not null; a null objectId
    /// covers all objects. The MimeType may be null, and any error gives null.
    /// </summary>
    public SortedList<int, string> ListAttributesWithBinaryValue(int? objectId)
    {
      try
      {
        string sql = "SELECT a.\"AttributeId\", bav.\"MimeType\" FROM \"Object\" o JOIN \"Attribute\" a ON o.\"ObjectId\" = a.\"ObjectId\"" +
                     " JOIN \"BinaryAttributeValue\" bav ON a.\"AttributeId\" = bav.\"AttributeId\" AND bav.\"Value\" IS NOT NULL" +
                     (objectId.HasValue ? $" WHERE o.\"ObjectId\" = {objectId.Value};" : ";");
        return ReadIdAndStringMapping(new NpgsqlCommand(sql, _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// Collects the BLOB attribute defs of the object's class and, when present, its subclass, then
    /// drops the thumbnail def.
    /// </summary>
    public IList<IAttributeDef> GetBlobDefsForGenericStorage(IObject obj)
    {
      var ret = obj.Class.ObjectDef.AttributeMembers.Where(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB).Select(am => am.AttributeDef).ToList();
      if (obj.SubClass != null)
      {
        var subClassBlobDefs = obj.SubClass.ObjectDef.AttributeMembers.Where(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB).Select(am => am.AttributeDef).ToList();
        // Union removes defs that are members of both class and subclass.
        ret = ret.Union(subClassBlobDefs).ToList();
      }
      int thumbnailMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);

      return ret.Where(ad => ad.MetaId != thumbnailMetaId).ToList();
    }

    /// <summary>
    /// BLOBType.None returns every BLOB attribute, thumbnail included. Image and Other keep only
    /// non-thumbnail attributes that have a stored binary value, split by whether MimeTypes reports
    /// the MIME type as a supported image. Any other BLOBType returns all non-thumbnail BLOB
    /// attributes.
    /// </summary>
    public IList<IAttribute> GetExistingBlobs(IObject obj, BLOBType blobType)
    {
      List<IAttribute> blobAttributes = (from a in obj.Attributes where a.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB select a).ToList();
      if (blobType == BLOBType.None)
        return blobAttributes;

      // Queried only after the None shortcut, since only the filtered cases need the stored MIME
      // types.
      SortedList<int, string> slAttrIdMimeTypes = ListAttributesWithBinaryValue(obj.ObjectId);
      int thumbnailMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);

      if (blobType == BLOBType.Image)
        return blobAttributes.Where(a => a.AttributeDef.MetaId != thumbnailMetaId && slAttrIdMimeTypes.ContainsKey(a.AttributeId) && MimeTypes.IsSupportedImageMimeType(slAttrIdMimeTypes[a.AttributeId])).ToList();
      if (blobType == BLOBType.Other)
        return blobAttributes.Where(a => a.AttributeDef.MetaId != thumbnailMetaId && slAttrIdMimeTypes.ContainsKey(a.AttributeId) && !MimeTypes.IsSupportedImageMimeType(slAttrIdMimeTypes[a.AttributeId])).ToList();

      return blobAttributes.Where(a => a.AttributeDef.MetaId != thumbnailMetaId).ToList();
    }

    /// <summary>
    /// Saves a new Object or other entity, then sets Origin and counter values for Objects and
    /// raises the create-object event. A GeoObject's Object is saved first if it is new. Null is
    /// ignored, and errors are logged and rethrown.
    /// </summary>
    public void SaveNewEntity(object objectToSave, bool useStatelessSession = false)
    {
      try
      {
        if (objectToSave == null)
          return;

        Zentafen.DbModel.Entities.Object obj = null;
        if (objectToSave is Zentafen.DbModel.Entities.Object saveObj)
          obj = saveObj;
        else if (objectToSave is GeoObject geoObj)
        {
          obj = geoObj.Object;
          // ObjectId 0 marks a not yet saved Object, which must have an id before the GeoObject
          // that refers to it is stored.
          if (obj.ObjectId == 0)
          {
            if (useStatelessSession && _statelessSession != null)
              _statelessSession.Insert(obj);
            else
              _NHibernateSession.Save(obj);
          }
        }
        if (obj != null)
        {
          // Links the new object to the current session object as its origin; a session object
          // that is still new is saved first, through the regular session, so its ObjectId is set
          // before it is copied into Origin.
          if (DataDAO.CurrentZentafenSession != null && DataDAO.CurrentZentafenSession.SessionObject != obj)
          {
            if (DataDAO.CurrentZentafenSession.SessionObject.ObjectId == 0)
              SaveNewEntity(DataDAO.CurrentZentafenSession.SessionObject);
            obj.Origin = DataDAO.CurrentZentafenSession.SessionObject.ObjectId;
          }
          // Counter values are set only for objects that have no id yet.
          if (obj.ObjectId == 0)
            DataDAO.SetCounterValuesForObject(obj);
        }

        // The stateless session cascades nothing, so an Object's attributes, values, free texts
        // and binary values are inserted one by one here. Each child gets AttributeId copied from
        // the attribute after the attribute's insert has assigned it.
        if (useStatelessSession && _statelessSession != null)
        {
          _statelessSession.Insert(objectToSave);
          if (objectToSave == obj)
          {
            foreach (var attr in obj.Attributes)
            {
              _statelessSession.Insert(attr);
              foreach (var attrVal in attr.AttributeValues)
              {
                attrVal.AttributeId = attr.AttributeId;
                _statelessSession.Insert(attrVal);
              }
              foreach (var freeText in attr.FreeTexts)
              {
                freeText.AttributeId = attr.AttributeId;
                _statelessSession.Insert(freeText);
              }
              foreach (var binAttrVal in attr.BinaryAttributeValues)
              {
                binAttrVal.AttributeId = attr.AttributeId;
                _statelessSession.Insert(binAttrVal);
              }
            }
            // Relation rows get their foreign keys copied from the related objects' ObjectIds;
            // these rows are not inserted here.
            foreach (var oer in obj.ObjectEventRels)
            {
              oer.ObjectId = oer.Object.ObjectId;
            }
            foreach (var or in obj.Children)
            {
              or.ParentId = or.Parent.ObjectId;
            }
            foreach (var or in obj.Parent)
            {
              or.ChildId = or.Child.ObjectId;
            }
          }
        }
        else
          _NHibernateSession.Save(objectToSave);

        // call CreateObjectEvent after save new object
        if (obj != null)
        {
          // A missing subclass becomes -1 so it never equals the session subclass id; an
          // import-file class object without the session subclass starts an import session.
          int classId = obj.ClassId;
          int subClassId = obj.SubClassId.GetValueOrDefault(-1);
          if (classId == SysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId) &&
                subClassId != SysDefs.GetMetaId(SystemDefinitions.SubClassSessionMetaId))
            DataDAO.StartImportSession(obj);
          DataDAO.CreateCreateObjectEvent(new List<IObject>() { obj });
        }
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        throw;
      }
    }

    /// <summary>
    /// Begins a transaction on the regular session, or on the stateless one if it is null, and
    /// starts event registration for it. The DbTransaction wrapper is kept while the session
    /// returns the same NHibernate transaction object.
    /// </summary>
    public IDbTransaction BeginTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
    {
      NHibernate.ITransaction tx = _NHibernateSession != null ? _NHibernateSession.BeginTransaction(isolationLevel) : _statelessSession.BeginTransaction(isolationLevel);
      _dbEventDispatcher.StartEventRegistration(tx, _NHibernateSession);
      if (_currentTransaction == null || _currentTransaction.NHibernateTransaction != tx)
        _currentTransaction = new DbTransaction(tx);

      return _currentTransaction;
    }

    public IDbTransaction BeginAttributeTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
    {
      return BeginTransaction(isolationLevel);
    }

    /// <summary>
    /// Counts objects whose Origin is the given id on a separate DbManager connection. COUNT comes
    /// back as a long, so any other result type counts as false, as does any error.
    /// </summary>
    public bool ObjectIdIsOrigin(int objectId)
    {
      DbManager dbManager = null;
      try
      {
        dbManager = new DbManager(_connectionString);
        object result = dbManager.ExecuteScalar("SELECT COUNT(\"ObjectId\") FROM \"Object\" WHERE \"Origin\" = {0}", objectId);
        return (result is long && Convert.ToInt64(result) > 0);
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return false;
      }
      finally
      {
        if (dbManager != null)
          dbManager.Close();
        dbManager = null;
      }
    }

    /// <summary>
    /// Reads creator ObjectIds with a resource query on a separate connection and loads each
    /// through the DbSession's facade. Returns null on error.
    /// </summary>
    public List<IObject> ListCreators()
    {
      DbManager dbManager = null;
      try
      {
        List<IObject> creators = new List<IObject>();
        dbManager = new DbManager(_connectionString);
        NpgsqlDataReader reader = dbManager.ExecuteReader(Resources.Select_Distinct_Creators);
        while (reader.Read())
        {
          int objId = Convert.ToInt32(reader["ObjectId"]);
          creators.Add(_dbSession.DbFacade.GetObjectByObjectId(objId));
        }
        reader.Close();

        return creators;
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
      finally
      {
        if (dbManager != null)
          dbManager.Close();
      }
    }

    /// <summary>
    /// Reads the first column of each row as a DateTime; returns null on error.
    /// </summary>
    public List<DateTime> ListCreatedTimes()
    {
      DbManager dbManager = null;
      try
      {
        List<DateTime> creators = new List<DateTime>();
        dbManager = new DbManager(_connectionString);
        NpgsqlDataReader reader = dbManager.ExecuteReader(Resources.Select_Distinct_Created_Times);
        while (reader.Read())
          creators.Add(reader.GetDateTime(0));
        reader.Close();

        return creators;
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
      finally
      {
        if (dbManager != null)
          dbManager.Close();
      }
    }

    /// <summary>
    /// Only the regular session tracks entities, so this does nothing without it.
    /// </summary>
    public void Evict(object obj)
    {
      if (_NHibernateSession == null)
        return;
      _NHibernateSession.Evict(obj);
    }

    /// <summary>
    /// Refresh runs on each session that exists.
    /// </summary>
    public void Refresh(object obj)
    {
      _NHibernateSession?.Refresh(obj);
      _statelessSession?.Refresh(obj);
    }

    public void ReloadClassSubclassSymbols()
    {
    }

    /// <summary>
    /// Evicts the entity from the session factory's second-level cache, which other sessions on the
    /// same factory share.
    /// </summary>
    public void Evict(Type persistentClass, object id)
    {
      NHibernateHelper.GetSessionFactory().Evict(persistentClass, id);
    }

    /// <summary>
    /// Clears the regular session, the ClassDef cache, and the factory's query, collection and
    /// entity caches. The preload id sets are left as they are, so Preload calls for ids already
    /// recorded still return at once.
    /// </summary>
    public void ClearCache()
    {
      _NHibernateSession?.Clear();
      _slClassDefs.Clear();

      ISessionFactory sessionFactory = NHibernateHelper.GetSessionFactory();
      sessionFactory.EvictQueries();
      foreach (KeyValuePair<string, NHibernate.Metadata.ICollectionMetadata> md in sessionFactory.GetAllCollectionMetadata())
      {
        sessionFactory.EvictCollection(md.Key);
      }

      foreach (KeyValuePair<string, NHibernate.Metadata.IClassMetadata> md in sessionFactory.GetAllClassMetadata())
      {
        sessionFactory.EvictEntity(md.Key);
      }
    }

    public void Merge(object obj)
    {
      if (_NHibernateSession == null)
        return;
      _NHibernateSession.Merge(obj);
    }

    /// <summary>
    /// Merges an object graph into the regular session: event relations and the first relation's
    /// event, parent and child relations, each attribute after its values, binary values and free
    /// texts, and the object last.
    /// </summary>
    public void MergeObject(Zentafen.DbModel.Entities.Object obj)
    {
      if (_NHibernateSession == null)
        return;

      if (obj.ObjectEventRels.Count > 0)
      {
        foreach (ObjectEventRel objectEventRel in obj.ObjectEventRels)
        {
          _NHibernateSession.Merge(objectEventRel);
        }
        // The event is read from the first relation, which is safe only because the count check
        // above ensures at least one exists.
        Merge(obj.ObjectEventRels[0].Event);
      }

      foreach (ObjectRel rel in obj.Parent.Union(obj.Children))
      {
        _NHibernateSession.Merge(rel);
      }
      foreach (Zentafen.DbModel.Entities.Attribute attribute in obj.Attributes)
      {
        foreach (AttributeValue attributeValue in attribute.AttributeValues)
        {
          _NHibernateSession.Merge(attributeValue);
        }

        foreach (BinaryAttributeValue binaryAttributeValue in attribute.BinaryAttributeValues)
        {
          _NHibernateSession.Merge(binaryAttributeValue);
        }
        foreach (FreeText attributeFreeText in attribute.FreeTexts)
        {
          _NHibernateSession.Merge(attributeFreeText);
        }
        _NHibernateSession.Merge(attribute);
      }
      _NHibernateSession.Merge(obj);
    }

    /// <summary>
    /// Loads all attributes of one AttributeDef with their values into the session with one
    /// fetch-join query, and records the id so later calls skip it. The query result is discarded;
    /// only the session cache is wanted.
    /// </summary>
    public void PreloadAttributeDef(int attributeDefId)
    {
      if (_hsPreloadedAttributeDefs.Contains(attributeDefId))
        return;

      string hql = $"FROM AttributeDef ad inner join fetch ad.Attributes a inner join fetch a.AttributeValues where ad.MetaId = {attributeDefId}";
      ListEntitiesWithQuery<Zentafen.DbModel.Entities.AttributeDef>(hql);
      _hsPreloadedAttributeDefs.Add(attributeDefId);
    }

    public bool ClassIsPreloaded(int classId)
    {
      return _hsReloadedClassSubClassAttributes.Contains(classId);
    }

    /// <summary>
    /// Loads every object of the class with attributes and values into the session once; later
    /// calls for the same id return at once.
    /// </summary>
    public void PreloadClassAttributes(int classId)
    {
      if (_hsReloadedClassSubClassAttributes.Contains(classId))
        return;

      string hql = $"FROM Object o inner join fetch o.Attributes a inner join fetch a.AttributeValues where o.ClassId = {classId}";
      ListEntitiesWithQuery<Zentafen.DbModel.Entities.Object>(hql);
      _hsReloadedClassSubClassAttributes.Add(classId);
    }

    /// <summary>
    /// Answers by the class alone; attributeDefId is not used.
    /// </summary>
    public bool ClassAttributeDefIsPreloaded(int classId, int attributeDefId)
    {
      return ClassIsPreloaded(classId);
    }

    /// <summary>
    /// Delegates to the class-wide preload; attributeDefId is not used.
    /// </summary>
    public void PreloadClassAttributes(int classId, int attributeDefId)
    {
      PreloadClassAttributes(classId);
    }

    /// <summary>
    /// Same as PreloadClassAttributes but filtered on SubClassId, recording the id in the same set.
    /// </summary>
    public void PreloadSubClassAttributes(int subClassId)
    {
      if (_hsReloadedClassSubClassAttributes.Contains(subClassId))
        return;
      
      string hql = $"FROM Object o inner join fetch o.Attributes a inner join fetch a.AttributeValues where o.SubClassId = {subClassId}";
      ListEntitiesWithQuery<Zentafen.DbModel.Entities.Object>(hql);
      _hsReloadedClassSubClassAttributes.Add(subClassId);
    }

    /// <summary>
    /// Raw SQL finds the distinct ClassIds of objects linked through GeoRel to a GeoObject with
    /// non-null geometry, then HQL loads those ClassDefs by MetaId.
    /// </summary>
    public IList<IClassDef> ListClassesWithGeometry()
    {
      string sql = "SELECT DISTINCT \"ClassId\" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" AND go.\"the_geom\" is NOT NULL";
      ISQLQuery sqlQuery = (_NHibernateSession != null ? 
        _NHibernateSession.CreateSQLQuery(sql) :
        _statelessSession.CreateSQLQuery(sql));

      IQuery hqlQuery = (_NHibernateSession != null ? 
        _NHibernateSession.CreateQuery("FROM ClassDef cd WHERE MetaId IN (:ids)") : 
        _statelessSession.CreateQuery("FROM ClassDef cd WHERE MetaId IN (:ids)"));

      hqlQuery.SetParameterList("ids", sqlQuery.List());
      return hqlQuery.List<Zentafen.DbModel.Entities.ClassDef>().Select(cd => (IClassDef)cd).ToList();
    }

    /// <summary>
    /// Distinct ClassIds of all objects are passed as an IN list to load their ClassDefs.
    /// </summary>
    public IList<IClassDef> ListClassesWithObjects()
    {
      ISQLQuery sqlQuery = (_NHibernateSession != null ? 
        _NHibernateSession.CreateSQLQuery("SELECT DISTINCT \"ClassId\" FROM \"Object\"") : 
        _statelessSession.CreateSQLQuery("SELECT DISTINCT \"ClassId\" FROM \"Object\""));

      IQuery hqlQuery = (_NHibernateSession != null ? 
        _NHibernateSession.CreateQuery("FROM ClassDef cd WHERE MetaId IN (:ids)") : 
        _statelessSession.CreateQuery("FROM ClassDef cd WHERE MetaId IN (:ids)"));

      hqlQuery.SetParameterList("ids", sqlQuery.List());
      return hqlQuery.List<Zentafen.DbModel.Entities.ClassDef>().Select(cd => (IClassDef)cd).ToList();
    }

    /// <summary>
    /// Returns an empty list when the class has no objects with a subclass, so the IN query never
    /// gets an empty list.
    /// </summary>
    public IList<ISubClassDef> ListSubClassesWithObjects(int classMetaId)
    {
      string sql = "SELECT DISTINCT \"SubClassId\" FROM \"Object\" WHERE \"ClassId\" = " + classMetaId + " AND \"SubClassId\" IS NOT NULL";

      ISQLQuery sqlQuery = (_NHibernateSession != null ?
       _NHibernateSession.CreateSQLQuery(sql) :
       _statelessSession.CreateSQLQuery(sql));

      var list = sqlQuery.List();
      if (list.Count == 0)
        return new List<ISubClassDef>();

      IQuery hqlQuery = (_NHibernateSession != null ?
        _NHibernateSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)") :
        _statelessSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)"));

      hqlQuery.SetParameterList("ids", list);
      return hqlQuery.List<Zentafen.DbModel.Entities.SubClassDef>().Select(scd => (ISubClassDef)scd).ToList();
    }

    /// <summary>
    /// Like the overload above but over all classes, without the empty-list check.
    /// </summary>
    public IList<ISubClassDef> ListSubClassesWithObjects()
    {
      ISQLQuery sqlQuery = (_NHibernateSession != null ? 
        _NHibernateSession.CreateSQLQuery("SELECT DISTINCT \"SubClassId\" FROM \"Object\" WHERE \"SubClassId\" IS NOT NULL") : 
        _statelessSession.CreateSQLQuery("SELECT DISTINCT \"SubClassId\" FROM \"Object\" WHERE \"SubClassId\" IS NOT NULL"));

      IQuery hqlQuery = (_NHibernateSession != null ? 
        _NHibernateSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)") : 
        _statelessSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)"));

      hqlQuery.SetParameterList("ids", sqlQuery.List());
      return hqlQuery.List<Zentafen.DbModel.Entities.SubClassDef>().Select(scd => (ISubClassDef)scd).ToList();
    }

    /// <summary>
    /// Distinct subclasses of objects that have non-null geometry, optionally narrowed to a class
    /// and to one geometry kind. The type check uses ST_GeometryType names, e.g. Polyline's
    /// '%Line%' matches ST_LineString and ST_MultiLineString.
    /// </summary>
    public IList<ISubClassDef> ListSubClassesWithGeometry(int? classMetaId, IGeoObjectDef geoObjectDef = null)
    {
      string geoCond = "";
      if (geoObjectDef != null)
      {
        switch (geoObjectDef.GeoObjectType)
        {
          case GeoObjectType.Point:
            geoCond = " AND ST_GeometryType(go.the_geom) like '%ST_Point%'";
            break;
          case GeoObjectType.Multipoint:
            geoCond = " AND ST_GeometryType(go.the_geom) like '%ST_MultiPoint%'";
            break;
          case GeoObjectType.Polyline:
            geoCond = " AND ST_GeometryType(go.the_geom) like '%Line%'";
            break;
          case GeoObjectType.Polygon:
            geoCond = " AND ST_GeometryType(go.the_geom) like '%Polygon%'";
            break;
          case GeoObjectType.Symbol:
            // Symbol objects are stored as polygons and are matched also by the SymbolIds whose
            // GeoDefId is this geo object def.
            geoCond = $" AND ST_GeometryType(go.the_geom) like '%Polygon%' AND go.\"SymbolId\" IN (SELECT \"SymbolId\" from \"SymbolDef\" WHERE \"GeoDefId\" = {geoObjectDef.MetaId})";
            break;
          case GeoObjectType.Raster:
            // The raster case checks the_raster, but the base query below still requires the_geom
            // to be non-null as well.
            geoCond = " AND go.the_raster is NOT NULL";
            break;
        }
      }
      string classCond = classMetaId != null ? $" AND \"ClassId\" = {classMetaId.Value}" : "";
      string sql = "SELECT DISTINCT \"SubClassId\" FROM \"Object\" o" +
                              " JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\"" +
                              " JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" WHERE go.\"the_geom\" is NOT NULL" +
                              classCond +
                              " AND \"SubClassId\" IS NOT NULL" + geoCond;

      ISQLQuery sqlQuery = (_NHibernateSession != null ?
        _NHibernateSession.CreateSQLQuery(sql) :
        _statelessSession.CreateSQLQuery(sql));

      var list = sqlQuery.List();
      // An empty list returns at once so the IN query is never run with no ids.
      if (list.Count == 0)
        return new List<ISubClassDef>();

      IQuery hqlQuery = (_NHibernateSession != null ?
        _NHibernateSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)") :
        _statelessSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)"));

      hqlQuery.SetParameterList("ids", list);
      return hqlQuery.List<Zentafen.DbModel.Entities.SubClassDef>().Select(scd => (ISubClassDef)scd).ToList();
    }

    /// <summary>
    /// Same filters as ListSubClassesWithGeometry but for objects of the class without a subclass;
    /// any returned row means one exists.
    /// </summary>
    public bool HasSubclassLessObjectWithGeometry(int classMetaId, IGeoObjectDef geoObjectDef = null)
    {
      string geoCond = "";
      if (geoObjectDef != null)
      {
        switch (geoObjectDef.GeoObjectType)
        {
          case GeoObjectType.Point:
            geoCond = " AND ST_GeometryType(go.the_geom) like '%ST_Point%'";
            break;
          case GeoObjectType.Multipoint:
            geoCond = " AND ST_GeometryType(go.the_geom) like '%ST_MultiPoint%'";
            break;
          case GeoObjectType.Polyline:
            geoCond = " AND ST_GeometryType(go.the_geom) like '%Line%'";
            break;
          case GeoObjectType.Polygon:
            geoCond = " AND ST_GeometryType(go.the_geom) like '%Polygon%'";
            break;
          case GeoObjectType.Symbol:
            geoCond = $" AND ST_GeometryType(go.the_geom) like '%Polygon%' AND go.\"SymbolId\" IN (SELECT \"SymbolId\" from \"SymbolDef\" WHERE \"GeoDefId\" = {geoObjectDef.MetaId})";
            break;
          case GeoObjectType.Raster:
            geoCond = " AND go.the_raster is NOT NULL";
            break;
        }
      }

      string sql = "SELECT DISTINCT \"SubClassId\" FROM \"Object\" o" +
                              " JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\"" +
                              " JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" WHERE go.\"the_geom\" is NOT NULL" +
                              " AND \"ClassId\" = " + classMetaId + 
                              " AND \"SubClassId\" IS NULL" + geoCond;

      ISQLQuery sqlQuery = (_NHibernateSession != null ?
        _NHibernateSession.CreateSQLQuery(sql) :
        _statelessSession.CreateSQLQuery(sql));
      return sqlQuery.List().Count != 0;
    }

    /// <summary>
    /// LIMIT 1 stops at the first match; ExecuteScalar returns null when there is no row. Errors
    /// give false.
    /// </summary>
    public bool ClassHasObjects(int classMetaId)
    {
      try
      {
        string sql = $"SELECT \"ObjectId\" FROM \"Object\" WHERE \"ClassId\" = {classMetaId} LIMIT 1";
        return new NpgsqlCommand(sql, _connection).ExecuteScalar() != null;
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return false;
      }
    }

    public bool SubClassHasObjects(int subClassMetaId)
    {
      try
      {
        string sql = $"SELECT \"ObjectId\" FROM \"Object\" WHERE \"SubClassId\" = {subClassMetaId} LIMIT 1";
        return new NpgsqlCommand(sql, _connection).ExecuteScalar() != null;
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return false;
      }
    }

    /// <summary>
    /// Loads at most one object of the system class; null if there is none.
    /// </summary>
    public DbModel.Entities.Object GetSystemObject()
    {
      return ListEntitiesWithQuery<Zentafen.DbModel.Entities.Object>("FROM Object o WHERE ClassId = " + SysDefs.GetMetaId(SystemDefinitions.ClassSystemMetaId), 1).FirstOrDefault();
    }

    /// <summary>
    /// The site object is the one with PublicId 0.
    /// </summary>
    public IObject GetSiteObject()
    {
      return GetObjectByPublicId(0);
    }

    /// <summary>
    /// Readers get an empty list. Others get visible classes in name order, leaving out the
    /// GeoObject class and the site class unless includeSite; admins get all of these, contributors
    /// only user-editable ones, other users none.
    /// </summary>
    public IEnumerable<IClassDef> ListCreatableClasses(IDbUser user, bool includeSite = false)
    {
      List<Zentafen.DbModel.Entities.ClassDef> list = new List<Zentafen.DbModel.Entities.ClassDef>();
      if (user.UserType == ZentafenUserType.Reader)
        return list;

      int siteClassId = SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId);
      int geoObjectClassId = SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId);
      foreach (var cd in LoadClassDefs().OrderBy(cd => cd.Name))
      {
        // && binds tighter than ||, so this reads (site class and not includeSite) or not visible
        // or GeoObject class.
        if (cd.MetaId == siteClassId && !includeSite || !cd.ObjectDef.IsVisible || cd.MetaId == geoObjectClassId)
          continue;

        if (user.IsAdmin || user.UserType == ZentafenUserType.Contributor && cd.IsUserEditable)
          list.Add(cd);
      }

      return list;
    }

    /// <summary>
    /// The resource template gets the column name and a comma list of ids; each returned MetaId
    /// maps to its GeoObjectDef's type, so the result has one entry per row and may repeat. A
    /// MetaId with no matching def makes First throw inside the reader, which then returns null.
    /// </summary>
    public List<GeoObjectType> ListGeoObjectTypesForObjects(HashSet<int> objectIds)
    {
      IList<Zentafen.DbModel.Entities.GeoObjectDef> geoObjectDefs = this.ListEntitiesOfType<Zentafen.DbModel.Entities.GeoObjectDef>();
      return ReadGeoObjectTypes(new NpgsqlCommand(string.Format(Resources.Select_GeoObjectFieldForObjects, "MetaId", string.Join(",", objectIds.ToArray())), 
        _connection).ExecuteReader(), geoObjectDefs);
    }

    /// <summary>
    /// Same template with the SymbolId column; ReadPublicIds reads the first int column, so here it
    /// collects symbol ids.
    /// </summary>
    public HashSet<int> ListGeoObjectSymbolIdsForObjects(HashSet<int> objectIds)
    {
      return ReadPublicIds(new NpgsqlCommand(string.Format(Resources.Select_GeoObjectFieldForObjects, "SymbolId",
        string.Join(",", objectIds.ToArray())), _connection).ExecuteReader());
    }

    public bool HaveConnectedGeoObjects(IClassDef classDef)
    {
      return HaveConnectedGeoObjects(classDef, null);
    }

    public bool HaveConnectedGeoObjects(ISubClassDef subClassDef)
    {
      return HaveConnectedGeoObjects(null, subClassDef);
    }

    /// <summary>
    /// Counts GeoObjects linked to objects of the subclass when one is given, otherwise of the
    /// class. A null, DBNull or unparsable count gives false.
    /// </summary>
    public bool HaveConnectedGeoObjects(IClassDef classDef, ISubClassDef subClassDef)
    {
      StringBuilder sql = new StringBuilder();
      sql.Append("SELECT COUNT(go.\"ObjectId\") FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" " +
        "JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" ");
      if (subClassDef != null)
        sql.Append($"WHERE o.\"SubClassId\" = {subClassDef.MetaId}");
      else
        sql.Append($"WHERE o.\"ClassId\" = {classDef.MetaId}");

      object value = new NpgsqlCommand(sql.ToString(), _connection).ExecuteScalar();
      return value != null && !Convert.IsDBNull(value) && int.TryParse(value.ToString(), out int cnt) && cnt > 0;
    }

    /// <summary>
    /// Returns -1 on any error, so callers can tell failure from a count of 0.
    /// </summary>
    public int GeoObjectCountForSymbolDef(int symbolDefId)
    {
      try
      {
        string sql = $"SELECT COUNT(\"ObjectId\") FROM \"GeoObject\" WHERE \"SymbolId\" = {symbolDefId}";
        return Convert.ToInt32(new NpgsqlCommand(sql, _connection).ExecuteScalar());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return -1;
      }
    }

    /// <summary>
    /// Same -1-on-error convention as GeoObjectCountForSymbolDef.
    /// </summary>
    public int ObjectCountForClass(int classId)
    {
      try
      {
        string sql = $"SELECT COUNT(\"ObjectId\") FROM \"Object\" WHERE \"ClassId\" = {classId}";
        return Convert.ToInt32(new NpgsqlCommand(sql, _connection).ExecuteScalar());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return -1;
      }
    }

    /// <summary>
    /// Counts Attribute rows of one AttributeDef; -1 on error.
    /// </summary>
    public int AttributeCountForAttributeDef(int metaId)
    {
      try
      {
        string sql = $"SELECT COUNT(\"MetaId\") FROM \"Attribute\" WHERE \"MetaId\" = {metaId}";
        return Convert.ToInt32(new NpgsqlCommand(sql, _connection).ExecuteScalar());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return -1;
      }
    }

    /// <summary>
    /// Counts Definitions that refer to the version reference; -1 on error.
    /// </summary>
    public int DefinitionCountForVersionReference(int versionReferenceId)
    {
      try
      {
        string sql = $"SELECT COUNT(\"MetaId\") FROM \"Definition\" WHERE \"VersionReferenceId\" = {versionReferenceId}";
        return Convert.ToInt32(new NpgsqlCommand(sql, _connection).ExecuteScalar());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return -1;
      }
    }

    /// <summary>
    /// Maps ObjectId to PublicId for each object that some other object names as its Origin;
    /// returns an empty list, not null, on error.
    /// </summary>
    public SortedList<int, int> ListOriginIds()
    {
      try
      {
        return ReadIdMapping(new NpgsqlCommand("SELECT \"ObjectId\", \"PublicId\" FROM \"Object\" " +
          "WHERE \"ObjectId\" IN (SELECT DISTINCT \"Origin\" FROM \"Object\" WHERE \"Origin\" IS NOT NULL);", _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return new SortedList<int, int>();
      }
    }

    /// <summary>
    /// Replaces "_0_" in the template with an optional class condition; with fromGeoObjects the
    /// GeoObject class is OR-ed in. For classId 12 without geo objects it becomes and (o."ClassId"
    /// = 12). Returns null on error.
    /// </summary>
    public SortedList<int, DateTimeInfo> ListObjectCreateInfo(int? classId, bool fromGeoObjects)
    {
      try
      {
        string classCond = string.Empty;
        if (classId.HasValue)
        {
          string geoCond = fromGeoObjects ? $" or o.\"ClassId\" = {SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId)}" : string.Empty;
          classCond = $"and (o.\"ClassId\" = {classId}{geoCond})";
        }
        string sql = Resources.Select_CreateObjectInfo.Replace("_0_", classCond);
        return ReadDateTimeInfos(new NpgsqlCommand(sql, _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// Same "_0_" substitution as ListObjectCreateInfo, without the GeoObject option.
    /// </summary>
    public SortedList<int, DateTimeInfo> ListObjectLastEditInfo(int? classId)
    {
      try
      {
        string classCond = classId != null ? $"and o.\"ClassId\" = {classId}" : string.Empty;
        string sql = Resources.Select_LastEditObjectInfo.Replace("_0_", classCond);
        return ReadDateTimeInfos(new NpgsqlCommand(sql, _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// The "_0_" text always starts with the thumbnail meta id, so the template's slot must follow
    /// a comparison with it. With thumbnail id 7 and class 12 it becomes 7 and o."ClassId" = 12.
    /// </summary>
    public HashSet<int> ListObjectsWithBlobAttributes(int? classId)
    {
      try
      {
        int thumbnailMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);
        string classCond = classId != null ? $"{thumbnailMetaId} and o.\"ClassId\" = {classId}" : $"{thumbnailMetaId}";
        string sql = Resources.Select_ObjectsWithBlobAttributes.Replace("_0_", classCond);
        return ReadPublicIds(new NpgsqlCommand(sql, _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// Inserts an optional AND class condition into the template; returns null on error.
    /// </summary>
    public HashSet<int> ListObjectsWithFreeTextAttributes(int? classId)
    {
      try
      {
        string classCond = classId != null ? $"AND o.\"ClassId\" = {classId}" : string.Empty;
        string sql = Resources.Select_ObjectsWithFreeTextAttributes.Replace("_0_", classCond);
        return ReadPublicIds(new NpgsqlCommand(sql, _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// Lists PublicId and GeoObjectId pairs for raster objects of a subclass or, if none is given,
    /// a class, optionally narrowed to given ObjectIds. The built SQL goes to the out parameter.
    /// Errors, including both ids being null, are logged and give an empty list.
    /// </summary>
    public List<RasterId> ListGeoObjectIdsWithRaster(int? classId, int? subClassId, HashSet<int> objectIds, out string sql)
    {
      sql = null;
      try
      {
        if (classId == null && subClassId == null)
          throw new ApplicationException("classId and subClassId is null!");

        // A null or empty id set adds no object condition.
        string objCond = (objectIds != null && objectIds.Count > 0) ? " AND o.\"ObjectId\" IN (" + string.Join(", ", objectIds.ToArray()) + ")" : string.Empty;
        if (subClassId != null)
          sql = $"SELECT o.\"PublicId\", go.\"ObjectId\" from \"GeoObject\" go join \"GeoRel\" gr on go.\"ObjectId\" = gr.\"GeoObjectId\" AND go.the_raster is not null join \"Object\" o on gr.\"ObjectId\" = o.\"ObjectId\" AND o.\"SubClassId\" = {subClassId.Value}{objCond}";
        else
          sql = $"SELECT o.\"PublicId\", go.\"ObjectId\" from \"GeoObject\" go join \"GeoRel\" gr on go.\"ObjectId\" = gr.\"GeoObjectId\" AND go.the_raster is not null join \"Object\" o on gr.\"ObjectId\" = o.\"ObjectId\" AND o.\"ClassId\" = {classId.Value}{objCond}";
        return ReadRasterIds(new NpgsqlCommand(sql, _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return new List<RasterId>();
      }
    }

    public List<RasterId> ListGeoObjectIdsWithRaster()
    {
      try
      {
        string sql = $"SELECT o.\"PublicId\", go.\"ObjectId\" from \"GeoObject\" go JOIN \"GeoRel\" gr on go.\"ObjectId\" = gr.\"GeoObjectId\" AND go.the_raster is not null join \"Object\" o on gr.\"ObjectId\" = o.\"ObjectId\";";
        return ReadRasterIds(new NpgsqlCommand(sql, _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return new List<RasterId>();
      }
    }

    /// <summary>
    /// Reads raster metadata, including the size of the GeoTIFF encoding, keyed by GeoObjectId.
    /// Null lists all rasters; an empty list returns at once with no query.
    /// </summary>
    public SortedList<int, GeoTiff> ListGeoObjectRaster(List<RasterId> rasterIds = null)
    {
      try
      {
        if (rasterIds != null && rasterIds.Count == 0)
          return new SortedList<int, GeoTiff>();

        string geoCond = (rasterIds != null && rasterIds.Count > 0) ? "go.\"ObjectId\" IN (" + string.Join(", ", rasterIds.Select(rId => rId.GeoObjectId).ToArray()) + ") AND" : string.Empty;
        // The unnamed function columns get PostgreSQL's default names st_srid and length, which
        // ReadGeoObjectRasters looks up by name.
        string sql = $"SELECT o.\"PublicId\", go.\"ObjectId\" as \"GeoObjectId\", ST_SRID(the_raster), length(ST_AsGDALRaster(the_raster, 'GTiff')) FROM \"GeoObject\" go JOIN \"GeoRel\" gr ON go.\"ObjectId\" = gr.\"GeoObjectId\" JOIN \"Object\" o ON gr.\"ObjectId\" = o.\"ObjectId\" WHERE {geoCond} the_raster is not null;";

        return ReadGeoObjectRasters(new NpgsqlCommand(sql, _connection).ExecuteReader(CommandBehavior.SequentialAccess));
      }
      catch (Exception ex)
      {
        Kernel32.DebugLog(ex.ToString());
        return new SortedList<int, GeoTiff>();
      }
    }

    /// <summary>
    /// Streams one raster as GeoTIFF into a new file named by the GeoTiff and returns its path, or
    /// null when there is no row or anything fails. FileMode.CreateNew throws if the file exists,
    /// which also gives null.
    /// </summary>
    public string SaveRasterToDirectory(GeoTiff geoTiff, string directoryPath)
    {
      NpgsqlDataReader reader = null;
      try
      {
        var c = new NpgsqlCommand($"SELECT ST_AsGDALRaster(the_raster, 'GTiff') as rasttiff FROM \"GeoObject\" WHERE \"ObjectId\" = {geoTiff.GeoObjectId}", _connection);
        c.Prepare();
        reader = c.ExecuteReader();
        reader.Read();
        if (!reader.HasRows)
          return null;

        string filePath = geoTiff.MakeFileName(directoryPath);
        var fs = new FileStream(filePath, FileMode.CreateNew);
        var offset = 0;
        var bytes = new byte[4096];
        long rt = 4096;
        // Reads 4096-byte chunks until one comes back shorter. For 10000 bytes the reads are 4096,
        // 4096 and 1808; for exactly 8192 a third read returns 0 and ends the loop.
        while (rt == 4096)
        {
          rt = reader.GetBytes(0, offset, bytes, 0, 4096);
          offset += (int)rt;
          fs.Write(bytes, 0, (int)rt);
        }
        fs.Close();
        return filePath;
      }
      catch (Exception ex)
      {
        Logging.LogException(ex);
        return null;
      }
      finally
      {
        if (reader != null && !reader.IsClosed)
          reader.Close();
      }
    }

    public SortedList<int, int[]> ListThumbnailAttributeInfos(int thumbnailMetaId)
    {
      return new SortedList<int, int[]>();
    }

    /// <summary>
    /// Fills the "_0_" slot with an optional class condition and returns per object a map from
    /// relation type id to count; null on error.
    /// </summary>
    public SortedList<int, SortedList<int, int>> ListObjectParentRelationCounts(int? classId)
    {
      try
      {
        string classCond = classId != null ? $"AND o.\"ClassId\" = {classId}" : string.Empty;
        string sql = Resources.Select_ObjectsParentRelationCounts.Replace("_0_", classCond);
        return ReadRelationCounts(new NpgsqlCommand(sql, _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// Same as ListObjectParentRelationCounts with the child-relation template.
    /// </summary>
    public SortedList<int, SortedList<int, int>> ListObjectChildRelationCounts(int? classId)
    {
      try
      {
        string classCond = classId != null ? $"AND o.\"ClassId\" = {classId}" : string.Empty;
        string sql = Resources.Select_ObjectsChildRelationCounts.Replace("_0_", classCond);
        return ReadRelationCounts(new NpgsqlCommand(sql, _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// Formats the ids as a comma list into the template and maps the first column to the second;
    /// null on error.
    /// </summary>
    public SortedList<int, int> ListGeoObjectIdToObjectIdMapping(HashSet<int> objectIds)
    {
      try
      {
        return ReadIdMapping(new NpgsqlCommand(string.Format(Resources.Select_GeoObjectIdToObjectIdMappings, string.Join(",", objectIds.ToArray())), _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// Formats the geo object ids as a comma list into the template; exceptions from the reader
    /// reach the catch here and give null.
    /// </summary>
    public SortedList<int, RasterObjectInfo> ListRasterObjectInfos(HashSet<int> geoObjectIds)
    {
      try
      {
        return ReadRasterObjectInfos(new NpgsqlCommand(string.Format(Resources.Select_RasterObjectInfos, string.Join(",", geoObjectIds.ToArray())), _connection).ExecuteReader());
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return null;
      }
    }

    #endregion

    #region Internal methods

    /// <summary>
    /// Reads class MetaId and name pairs over the raw connection; SortedList.Add throws if a MetaId
    /// repeats.
    /// </summary>
    internal SortedList<int, string> LoadClassNames()
    {
      SortedList<int, string> result = new SortedList<int, string>();
      using (NpgsqlCommand command =
        new NpgsqlCommand("SELECT cd.\"MetaId\", d.\"Name\" FROM \"ClassDef\" cd inner join \"Definition\" d on cd.\"MetaId\" = d.\"MetaId\"", _connection))
      {
        NpgsqlDataReader reader = command.ExecuteReader();
        while (reader.Read())
        {
          int oid = reader.GetInt32(0);
          string value = reader.GetString(1);
          result.Add(oid, value);
        }
        reader.Close();
        return result;
      }
    }

    /// <summary>
    /// Calls the full overload with setFilter false.
    /// </summary>
    internal void InitSession(bool isAdmin, string name, int objectId)
    {
      InitSession(isAdmin, name, objectId, false);
    }

    /// <summary>
    /// Passes the user's admin flag, name and object id to the SecurityInterceptor and subscribes
    /// to its TransactionFinished; Close unsubscribes. Does nothing without a regular session;
    /// setFilter is not read.
    /// </summary>
    internal void InitSession(bool isAdmin, string name, int objectId, bool setFilter)
    {
      if (_NHibernateSession?.GetSessionImplementation() == null)
        return;

      SecurityInterceptor interceptor = _NHibernateSession.GetSessionImplementation().Interceptor as SecurityInterceptor;
      if (interceptor != null)
      {
        interceptor.InitSecurity(isAdmin, name, objectId);
        interceptor.TransactionFinished += Interceptor_TransactionFinished;
      }
    }

    /// <summary>
    /// Enables the three deleted-record filters with deleteCode 0, or disables them. Needs the
    /// regular session, since this accesses it without a null check.
    /// </summary>
    internal void SetDeletedFilter(bool deletedFilterOn)
    {
      _deletedFilterOn = deletedFilterOn;
      if (deletedFilterOn)
      {
        // The value is cast to short so the parameter matches the filter's declared smallint-sized
        // type.
        _NHibernateSession.EnableFilter("DeletedHistGeoObjectFilter").SetParameter("deleteCode", (short)0);
        _NHibernateSession.EnableFilter("DeletedObjectFilter").SetParameter("deleteCode", (short)0);
        _NHibernateSession.EnableFilter("DeletedDefinitionFilter").SetParameter("deleteCode", (short)0);
      }
      else
      {
        _NHibernateSession.DisableFilter("DeletedHistGeoObjectFilter");
        _NHibernateSession.DisableFilter("DeletedObjectFilter");
        _NHibernateSession.DisableFilter("DeletedDefinitionFilter");
      }
    }

    /// <summary>
    /// Composes the SQL with string.Format, so literal braces in the format must be doubled, e.g.
    /// "{{".
    /// </summary>
    public object ExecuteScalar(string format, params object[] args)
    {
      object result;
      using (var cmd = _connection.CreateCommand())
      {
        cmd.CommandText =  string.Format(format, args);;
        cmd.CommandType = CommandType.Text;
        result = cmd.ExecuteScalar();
      }
      return result;
    }

    /// <summary>
    /// The command is not disposed here; the caller owns the returned reader and must close it.
    /// </summary>
    public NpgsqlDataReader ExecuteReader(string format, params object[] args)
    {
      var cmd = _connection.CreateCommand();
      cmd.CommandText =  string.Format(format, args);;
      cmd.CommandType = CommandType.Text;
      return cmd.ExecuteReader();
    }

    public int ExecuteNonQuery(string format, params object[] args)
    {
      int result;
      using (var cmd = _connection.CreateCommand())
      {
        cmd.CommandText = string.Format(format, args);
        cmd.CommandType = CommandType.Text;
        result = cmd.ExecuteNonQuery();
      }
      return result;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Forwards the interceptor event to this facade's subscribers.
    /// </summary>
    private void Interceptor_TransactionFinished(object sender, EventArgs e)
    {
      TransactionFinished?.Invoke(null, e);
    }

    #endregion

    #region Reader

    /// <summary>
    /// Reads int pairs from the first two columns into a map and always closes the reader; on error
    /// it logs and returns the rows read so far.
    /// </summary>
    private static SortedList<int, int> ReadIdMapping(NpgsqlDataReader reader)
    {
      SortedList<int, int> result = new SortedList<int, int>();
      try
      {
        while (reader.Read())
        {
          int oid = reader.GetInt32(0);
          int obj = reader.GetInt32(1);
          result.Add(oid, obj);
        }
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
      }
      finally
      {
        reader?.Close();
      }

      return result;
    }

    /// <summary>
    /// Maps PublicId to a DateTimeInfo with ObjectId and time. The time comes from a column named
    /// "min" when present, otherwise from "max", so one reader serves both creation and last-edit
    /// queries.
    /// </summary>
    private static SortedList<int, DateTimeInfo> ReadDateTimeInfos(NpgsqlDataReader reader)
    {
      try
      {
        SortedList<int, DateTimeInfo> result = new SortedList<int, DateTimeInfo>();
        if (!reader.HasRows)
          return result;
        int pidOrdinal = reader.GetOrdinal("PublicId");
        // GetOrdinal throws for a missing name, so "min" is searched first by column names.
        int minOrdinal = Enumerable.Range(0, reader.FieldCount).Any(i => reader.GetName(i) == "min") ? reader.GetOrdinal("min") : -1;
        int dateTimeOrdinal = minOrdinal != -1 ? minOrdinal : reader.GetOrdinal("max");
        int oidOrdinal = reader.GetOrdinal("ObjectId");
        while (reader.Read())
        {
          int pid = reader.GetInt32(pidOrdinal);
          DateTime dt = reader.GetDateTime(dateTimeOrdinal);
          int oid = reader.GetInt32(oidOrdinal);
          result.Add(pid, new DateTimeInfo(dt, oid));
        }
        return result;
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return null;
      }
      finally
      {
        reader?.Close();
      }
    }

    /// <summary>
    /// Collects the first column as ints; duplicates collapse in the set. Returns null on error.
    /// </summary>
    private static HashSet<int> ReadPublicIds(NpgsqlDataReader reader)
    {
      try
      {
        HashSet<int> result = new HashSet<int>();

        if (!reader.HasRows)
          return result;
        while (reader.Read())
        {
          int pid = reader.GetInt32(0);
          result.Add(pid);
        }
        reader.Close();
        return result;
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return null;
      }
      finally
      {
        reader?.Close();
      }
    }

    /// <summary>
    /// Reads PublicId and GeoObjectId pairs; returns null on error.
    /// </summary>
    private static List<RasterId> ReadRasterIds(NpgsqlDataReader reader)
    {
      try
      {
        List<RasterId> result = new List<RasterId>();

        if (!reader.HasRows)
          return result;
        while (reader.Read())
        {
          int pid = reader.GetInt32(0);
          int goid = reader.GetInt32(1);
          result.Add(new RasterId(pid, goid));
        }
        reader.Close();
        return result;
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return null;
      }
    }

    /// <summary>
    /// Keyed by GeoObjectId; the length column is read as a 32-bit int. Returns null on error.
    /// </summary>
    private static SortedList<int, GeoTiff> ReadGeoObjectRasters(NpgsqlDataReader reader)
    {
      try
      {
        SortedList<int, GeoTiff> result = new SortedList<int, GeoTiff>();
        if (!reader.HasRows)
          return result;

        int pidOrdinal = reader.GetOrdinal("PublicId");
        int goidOrdinal = reader.GetOrdinal("GeoObjectId");
        int sridOrdinal = reader.GetOrdinal("st_srid");
        int lengthOrdinal = reader.GetOrdinal("length");

        while (reader.Read())
        {
          int publicId = reader.GetInt32(pidOrdinal);
          int geoObjectId = reader.GetInt32(goidOrdinal);
          int srid = reader.GetInt32(sridOrdinal);
          int fileLength = reader.GetInt32(lengthOrdinal);
          result.Add(geoObjectId, new GeoTiff(publicId, geoObjectId, srid, fileLength));
        }
        return result;
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return null;
      }
      finally
      {
        reader?.Close();
      }
    }

    /// <summary>
    /// Builds object id to relation type id to count; the count is read as a 64-bit value and
    /// narrowed to int. Only the first row per pair is kept, and on error the rows read so far are
    /// returned.
    /// </summary>
    private static SortedList<int, SortedList<int, int>> ReadRelationCounts(NpgsqlDataReader reader)
    {
      SortedList<int, SortedList<int, int>> result = new SortedList<int, SortedList<int, int>>();
      try
      {
        if (!reader.HasRows)
          return result;

        while (reader.Read())
        {
          int oid = reader.GetInt32(0);
          int relTypeId = reader.GetInt32(1);
          int cnt = (int)reader.GetInt64(2);
          if (!result.ContainsKey(oid))
            result.Add(oid, new SortedList<int, int>());
          if (!result[oid].ContainsKey(relTypeId))
            result[oid].Add(relTypeId, cnt);
        }
        return result;
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return result;
      }
      finally
      {
        reader?.Close();
      }
    }

    /// <summary>
    /// Maps attribute id to MIME type, keeping null for DBNull MIME types; returns null on error.
    /// </summary>
    private static SortedList<int, string> ReadIdAndStringMapping(NpgsqlDataReader reader)
    {
      try
      {
        SortedList<int, string> result = new SortedList<int, string>();
        if (!reader.HasRows)
          return result;

        while (reader.Read())
        {
          int attributeId = reader.GetInt32(0);
          string mimeType = !reader.IsDBNull(1) ? reader.GetString(1) : null;
          result.Add(attributeId, mimeType);
        }
        return result;
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return null;
      }
      finally
      {
        reader?.Close();
      }
    }

    /// <summary>
    /// Maps each MetaId row to the matching GeoObjectDef's type; First throws when none matches,
    /// which makes this return null.
    /// </summary>
    private static List<GeoObjectType> ReadGeoObjectTypes(NpgsqlDataReader reader, IList<Zentafen.DbModel.Entities.GeoObjectDef> geoObjectDefs)
    {
      try
      {
        List<GeoObjectType> result = new List<GeoObjectType>();
        if (!reader.HasRows)
          return result;

        while (reader.Read())
        {
          int metaId = reader.GetInt32(0);
          var c = geoObjectDefs.First(god => god.MetaId == metaId).GeoObjectType;
          result.Add(c);
        }
        return result;
      }
      catch (Exception ex)
      {
        Logging.DebugLog(ex.ToString());
        return null;
      }
      finally
      {
        reader?.Close();
      }
    }

    /// <summary>
    /// Has no try/catch, so errors propagate to the caller. Keyed by GeoObjectId, with a null
    /// SubClass name when the column is DBNull.
    /// </summary>
    private static SortedList<int, RasterObjectInfo> ReadRasterObjectInfos(NpgsqlDataReader reader)
    {
      SortedList<int, RasterObjectInfo> result = new SortedList<int, RasterObjectInfo>();
      if (!reader.HasRows)
        return result;
      int pidOrdinal = reader.GetOrdinal("PublicId");
      int geoPidOrdinal = reader.GetOrdinal("GeoPublicId");
      int geoOidOrdinal = reader.GetOrdinal("GeoObjectId");
      int classValOrdinal = reader.GetOrdinal("Class");
      int subClassValOrdinal = reader.GetOrdinal("SubClass");

      while (reader.Read())
      {
        int publicId = reader.GetInt32(pidOrdinal);
        int geoPublicId = reader.GetInt32(geoPidOrdinal);
        int geoObjectId = reader.GetInt32(geoOidOrdinal);
        string className = reader.GetString(classValOrdinal);
        string subClassName = !reader.IsDBNull(subClassValOrdinal) ? reader.GetString(subClassValOrdinal) : null;
        result.Add(geoObjectId, new RasterObjectInfo(publicId, geoPublicId, geoObjectId, className, subClassName));
      }
      return result;
    }
    #endregion

    #region Interface implementation

    IDataDAO IDbFacade.DataDAO => DataDAO;

    /// <summary>
    /// Created once from the DbSession's connection string, so it needs the internal constructor.
    /// </summary>
    public Zentafen.Core.Interfaces.ISysDefs SysDefs => _sysDefs ?? (_sysDefs = Core.SysDefs.CreateSysDefs(_dbSession.ConnectionString));

    IList<IDefinition> IDbFacade.ListDefinitions()
    {
      return ListDefinitions().Select(def => (IDefinition)def).ToList();
    }

    /// <summary>
    /// Maps interface or entity names to the entity type and calls Get&lt;T&gt;, so IClassDef also
    /// goes through the ClassDef cache. Unsupported types throw.
    /// </summary>
    T IDbFacade.Get<T>(int id)
    {
      string type = typeof(T).Name;
      if (type == "IAttributeDef" || type == "AttributeDef")
        return (T)(object)Get<Zentafen.DbModel.Entities.AttributeDef>(id);
      if (type == "IAlternativeDef" || type == "AlternativeDef")
        return (T)(object)Get<Zentafen.DbModel.Entities.AlternativeDef>(id);
      if (type == "IClassDef" || type == "ClassDef")
        return (T)(object)Get<Zentafen.DbModel.Entities.ClassDef>(id);
      if (type == "IDefinition" || type == "Definition")
        return (T)(object)Get<Zentafen.DbModel.Entities.Definition>(id);
      if (type == "IInfoGroupDef" || type == "InfoGroupDef")
        return (T)(object)Get<Zentafen.DbModel.Entities.InfoGroupDef>(id);
      if (type == "IObject" || type == "Object")
        return (T)(object)Get<Zentafen.DbModel.Entities.Object>(id);
      if (type == "IEvent" || type == "Event")
        return (T)(object)Get<Zentafen.DbModel.Entities.Event>(id);
      if (type == "IRelationTypeDef" || type == "RelationTypeDef")
        return (T)(object)Get<Zentafen.DbModel.Entities.RelationTypeDef>(id);
      if (type == "IRelationDef" || type == "RelationDef")
        return (T)(object)Get<Zentafen.DbModel.Entities.RelationDef>(id);
      if (type == "ISubClassDef" || type == "SubClassDef")
        return (T)(object)Get<Zentafen.DbModel.Entities.SubClassDef>(id);
      if (type == "IObjectDef" || type == "ObjectDef")
        return (T)(object)Get<Zentafen.DbModel.Entities.ObjectDef>(id);
      if (type == "IGeoObjectDef" || type == "GeoObjectDef")
        return (T)(object)Get<Zentafen.DbModel.Entities.GeoObjectDef>(id);
      if (type == "IVersionReference" || type == "VersionReference")
        return (T)(object)Get<Zentafen.DbModel.Entities.VersionReference>(id);

      throw new ApplicationException("T IDbFacade.Get<T>(id) T of type: " + typeof(T).FullName + " is not supported!");
    }

    IObject IDbFacade.GetObjectByObjectId(int objectId)
    {
      return GetObjectByObjectId(objectId);
    }

    IObject IDbFacade.GetObjectByPublicId(int publicId)
    {
      return GetObjectByPublicId(publicId);
    }

    IList<IObject> IDbFacade.QueryObjectsByValue(string columnName, object value)
    {
      return QueryObjectsByValue(columnName, value).Select(o => (IObject)o).ToList();
    }

    /// <summary>
    /// Dispatches on the interface name and casts each entity to the interface; an unsupported type
    /// returns null, not an empty list.
    /// </summary>
    IList<T> IDbFacade.ListEntitiesOfIType<T>()
    {
      string type = typeof(T).Name;
      if (type == "IDefinition")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.Definition>().Select(def => (IDefinition)def).ToList() as IList<T>;
      if (type == "IInfoGroupDef")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.InfoGroupDef>().Select(igd => (IInfoGroupDef)igd).ToList() as IList<T>;
      if (type == "IClassDef")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.ClassDef>().Select(cd => (IClassDef)cd).ToList() as IList<T>;
      if (type == "ISubClassDef")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.SubClassDef>().Select(scd => (ISubClassDef)scd).ToList() as IList<T>;
      if (type == "IRelationTypeDef")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.RelationTypeDef>().Select(rtd => (IRelationTypeDef)rtd).ToList() as IList<T>;
      if (type == "IAttributeDef")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.AttributeDef>().Select(attrDef => (IAttributeDef)attrDef).ToList() as IList<T>;
      if (type == "IObject")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.Object>().Select(obj => (IObject)obj).ToList() as IList<T>;
      if (type == "IGeoObjectDef")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.GeoObjectDef>().Select(god => (IGeoObjectDef)god).ToList() as IList<T>;
      if (type == "IVersionReference")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.VersionReference>().Select(ver => (IVersionReference)ver).ToList() as IList<T>;
      if (type == "IAlternativeDef")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.AlternativeDef>().Select(altDef => (IAlternativeDef)altDef).ToList() as IList<T>;
      if (type == "IAlternativeMember")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.AlternativeMember>().Select(altMember => (IAlternativeMember)altMember).ToList() as IList<T>;
      if (type == "IAttributeMember")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.AttributeMember>().Select(attrMember => (IAttributeMember)attrMember).ToList() as IList<T>;
      if (type == "ISymbolDef")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.SymbolDef>().Select(sd => (ISymbolDef)sd).ToList() as IList<T>;
      if (type == "IRelationDef")
        return ListEntitiesOfType<Zentafen.DbModel.Entities.RelationDef>().Select(rd => (IRelationDef)rd).ToList() as IList<T>;

      return null;
    }

    IList<IObject> IDbFacade.ListObjectsByClass(int classId)
    {
      return QueryObjectsByValue("ClassId", classId).Select(obj => (IObject)obj).ToList();
    }

    IList<IObject> IDbFacade.ListObjectsBySubClass(int subClassId)
    {
      return QueryObjectsByValue("SubClassId", subClassId).Select(obj => (IObject)obj).ToList();
    }

    IList<IAttribute> IDbFacade.ListAttributesByAttributeDef(int metaId)
    {
      return ListAttributesByAttributeDef(metaId).Select(attr => (IAttribute)attr).ToList();
    }

    IList<IClassDef> IDbFacade.LoadClassDefs()
    {
      return LoadClassDefs().Select(cd => (IClassDef)cd).ToList();
    }

    IObject IDbFacade.GetSystemObject()
    {
      return GetSystemObject();
    }

    #endregion
    #endregion
  }
