/*
 * Gives the program one entry point to the object model stored in PostgreSQL, using NHibernate HQL
 * and criteria queries, native SQL run through NHibernate, and direct Npgsql commands on a shared
 * connection. Almost every query uses the regular NHibernate session when it exists and falls back
 * to the stateless import session otherwise. Per-instance state includes a ClassDef cache, sets of
 * preloaded class and attribute-definition ids, and lazily created SysDefs. BeginTransaction links
 * the event dispatcher to the NHibernate transaction. InitSession and Close attach and detach the
 * interceptor's TransactionFinished handler, which this facade re-raises.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Zentafen.Common.Properties;
using Zentafen.DbModel;
using Zentafen.DbModel.DAO;
using Zentafen.SystemUtils;
using Npgsql;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Interfaces;
using Zentafen.DbModel.Entities;
using Event = Zentafen.DbModel.Entities.Event;
using Object = Zentafen.DbModel.Entities.Object;
using Attribute = Zentafen.DbModel.Entities.Attribute;
using IDbTransaction = Zentafen.Db.Common.IDbTransaction;

namespace Zentafen.Common
{
	public class DbFacade : IDbFacade
	{
		/// <summary>
		/// One result line of FindDialogSearch. The first five fields are set for every hit.
		/// AttributeName and AttributeValue are set only for attribute-value and free-text hits,
		/// and ToolTipText only for free-text hits.
		/// </summary>
		public class FindDialogRow
		{
			public int ObjectId;
			public int PublicId;
			public string Name;
			public string Class;
			public string SubClass;
			public string AttributeName;
			/// <summary>
			/// For free-text hits this holds a short snippet around the match rather than the whole
			/// text; the whole decoded text goes into ToolTipText.
			/// </summary>
			public string AttributeValue;
			public string ToolTipText;
		}

		/// <summary>
		/// Owning session, set only by the internal constructor. ListCreators resolves objects
		/// through its DbFacade rather than through this instance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DbSession _dbSession;
		/// <summary>
		/// Created on first read of the SysDefs property and kept for the life of the facade.
		/// </summary>
		private SysDefs _sysDefs;
		/// <summary>
		/// Opened by both constructors. Every query method tests it first, and only when it is null
		/// does the method use _statelessSession.
		/// </summary>
		private readonly global::NHibernate.ISession _NHibernateSession;
		/// <summary>
		/// Opened only when the internal constructor gets importSession set to true. SaveNewEntity
		/// inserts through it when its caller asks for the stateless path.
		/// </summary>
		private readonly global::NHibernate.IStatelessSession _statelessSession;
		/// <summary>
		/// Set only by the internal constructor, from the unwrapped connection. It backs every raw
		/// Npgsql command, LoadClassNames and the SysDefs property.
		/// </summary>
		private readonly NpgsqlConnection _connection;
		private readonly string _connectionString;
		/// <summary>
		/// Class MetaId to class name, read once by the internal constructor through
		/// LoadClassNames.
		/// </summary>
		private SortedList<int, string> _slClassIdToName;
		/// <summary>
		/// Cache used only by Get&lt;T&gt; when T is named ClassDef. ClearCache empties it.
		/// </summary>
		private readonly SortedList<int, ClassDef> _slClassDefs;
		/// <summary>
		/// Wrapper handed out by BeginTransaction. It is kept so that repeated begins that yield
		/// the same NHibernate transaction object return the same wrapper.
		/// </summary>
		private DbTransaction _currentTransaction;
		private readonly DbEventDispatcher _dbEventDispatcher;
		/// <summary>
		/// Last value given to SetDeletedFilter. It starts false, and the constructors enable no
		/// filter.
		/// </summary>
		private bool _deletedFilterOn;
		/// <summary>
		/// AttributeDef MetaIds already loaded by PreloadAttributeDef, so each one is queried at
		/// most once per facade.
		/// </summary>
		private readonly global::System.Collections.Generic.HashSet<int> _hsPreloadedAttributeDefs;
		/// <summary>
		/// Shared by PreloadClassAttributes and PreloadSubClassAttributes, so class and subclass
		/// MetaIds are tracked in a single set. ClearCache does not reset it.
		/// </summary>
		private readonly global::System.Collections.Generic.HashSet<int> _hsReloadedClassSubClassAttributes;

		/// <summary>
		/// Sets up only the NHibernate session, the DAOs and the caches. _connection, _dbSession,
		/// the class-name map and the stateless session are left unset, so the raw Npgsql methods
		/// have no connection to run on.
		/// </summary>
		public DbFacade(DbConnection connection, global::NHibernate.FlushMode flushMode)
		{
			_NHibernateSession = NHibernateHelper.OpenSession(connection);
			_NHibernateSession.FlushMode = flushMode;
			MetaDAO = new MetaDAO(_NHibernateSession, this);
			DataDAO = new DataDAO(_NHibernateSession, this);
			_connectionString = connection.ConnectionString;
			_slClassDefs = new SortedList<int, ClassDef>();
			_hsPreloadedAttributeDefs = new global::System.Collections.Generic.HashSet<int>();
			_hsReloadedClassSubClassAttributes = new global::System.Collections.Generic.HashSet<int>();
			_dbEventDispatcher = new DbEventDispatcher();
		}

		/// <summary>
		/// Opens the connection when it is closed, unwraps a retrying wrapper, then builds the
		/// sessions and DAOs. The class names are read last among the queries, because
		/// LoadClassNames needs _connection to be assigned already.
		/// </summary>
		internal DbFacade(DbSession dbSession, DbConnection connection, SessionFlushMode flushMode, bool importSession = false)
		{
			_dbSession = dbSession;
			if (connection.State == ConnectionState.Closed)
			{
				connection.Open();
			}
			// NHibernate and the raw Npgsql commands get the connection inside the retry wrapper.
			if (connection is ReliableNpgsqlConnection reliableConnection)
				connection = reliableConnection.GetInternalConnection();
			// The as-cast yields null when the connection is not an NpgsqlConnection, and then
			// every raw command and SysDefs lose their connection.
			_connection = connection as NpgsqlConnection;
			_NHibernateSession = NHibernateHelper.OpenSession(connection);
			// SessionFlushMode is converted to NHibernate's FlushMode by numeric value, so the two
			// enums must keep matching values.
			_NHibernateSession.FlushMode = (global::NHibernate.FlushMode)flushMode;
			MetaDAO = new MetaDAO(_NHibernateSession, this);
			DataDAO = new DataDAO(_NHibernateSession, this);
			if (importSession)
			{
				_statelessSession = NHibernateHelper.OpenStatelessSession(connection);
			}
			// Must stay after _connection is assigned, because LoadClassNames runs its command on
			// that field.
			_slClassIdToName = LoadClassNames();
			_connectionString = connection.ConnectionString;
			_slClassDefs = new SortedList<int, ClassDef>();
			_hsPreloadedAttributeDefs = new global::System.Collections.Generic.HashSet<int>();
			_hsReloadedClassSubClassAttributes = new global::System.Collections.Generic.HashSet<int>();
			_dbEventDispatcher = new DbEventDispatcher();
		}

		#region IDataAccess members

		/// <summary>
		/// Raised by Interceptor_TransactionFinished, with a null sender, and only after
		/// InitSession has subscribed to a SecurityInterceptor.
		/// </summary>
		public event EventHandler TransactionFinished;

		/// <summary>
		/// Writable within the class because Close sets it to null. DataDAO is not reset.
		/// </summary>
		public IMetaDAO MetaDAO { get; private set; }

		public IDataDAO DataDAO { get; }

		/// <summary>
		/// The setter switches three NHibernate filters on the regular session, through
		/// SetDeletedFilter.
		/// </summary>
		public bool DeletedFilterOn
		{
			get => _deletedFilterOn;
			set => SetDeletedFilter(value);
		}

		/// <summary>
		/// Registers this facade's regular session as the dispatcher's main session.
		/// </summary>
		internal void SetAsMainSession()
		{
			DbEventDispatcher.SetMainSession(_NHibernateSession);
		}

		/// <summary>
		/// Returns at once when neither session exists. The interceptor is read from whichever
		/// session is present, and its handler is removed before closing, since InitSession
		/// attached it. Clear evicts every entity from the regular session and cancels changes that
		/// were not flushed, so nothing pending is written on close.
		/// </summary>
		public void Close(bool clearPool = false)
		{
			if (_NHibernateSession == null && _statelessSession == null)
			{
				return;
			}
			var securityInterceptor = (_NHibernateSession != null ? _NHibernateSession.GetSessionImplementation() : _statelessSession.GetSessionImplementation()).Interceptor as SecurityInterceptor;
			if (securityInterceptor != null)
			{
				securityInterceptor.TransactionFinished -= Interceptor_TransactionFinished;
			}
			if (_NHibernateSession != null)
			{
				_NHibernateSession.Clear();
				_NHibernateSession.Close();
			}
			_statelessSession?.Close();

			MetaDAO = null;
		}

		/// <summary>
		/// Opens a separate DbManager from the stored connection string for this one call and
		/// closes it once the list has been read.
		/// </summary>
		public SortedList<int, SpatialSystem> ListSpatialSystems()
		{
			var dbManager = new DbManager(_connectionString);
			var sl = dbManager.ListSpatialSystems(false);
			dbManager.Close();
			return sl;
		}

		/// <summary>
		/// Same pattern as ListSpatialSystems: a short-lived DbManager that is closed before the
		/// result is returned.
		/// </summary>
		public SortedList<int, HeightSystem> ListHeightSystems()
		{
			var dbManager = new DbManager(_connectionString);
			var sl = dbManager.ListHeightSystems();
			dbManager.Close();
			return sl;
		}

		/// <summary>
		/// Runs four searches and appends their hits in this order: object PublicId or name, class
		/// or subclass name, visible attribute values, then visible free-text attributes.
		/// Duplicates are not removed, so one object can appear several times. Matching is
		/// case-insensitive because both sides are lowered, and the pattern wraps the lowered input
		/// in percent signs; for example, "Pump" becomes "%pump%".
		/// </summary>
		public IList<FindDialogRow> FindDialogSearch(string searchString)
		{
			var list = new List<FindDialogRow>();
			FindDialogRow row;
			var sql = new StringBuilder();
			// The lowered text without wildcards is kept for the in-memory free-text match further
			// down.
			var lower = searchString.ToLower();
			searchString = $"%{lower}%";
			// Objects
			var query = "FROM Object o WHERE LOWER(cast(o.PublicId as string)) LIKE :search or LOWER(o.Name) LIKE :search";
			// HQL over mapped properties. PublicId is cast to a string so that a search for "12"
			// also finds 112 or 1200.
			IList<Object> objects = (_NHibernateSession != null ? _NHibernateSession.CreateQuery(query) : _statelessSession.CreateQuery(query)).SetParameter("search", searchString).List<Object>();
			foreach (var obj in objects)
			{
				row = new FindDialogRow
				{
					ObjectId = obj.ObjectId,
					PublicId = obj.PublicId,
					Name = obj.Name,
					Class = obj.Class != null ? obj.Class.ObjectDef.Definition.Name : string.Empty,
					SubClass = obj.SubClass != null ? obj.SubClass.ObjectDef.Definition.Name : string.Empty
				};
				list.Add(row);
			}
			// Both Definition joins are inner joins, so objects without a subclass can never be
			// found by their class name in this query.
			query = "SELECT o.\"ObjectId\", o.\"PublicId\", o.\"Name\", d1.\"Name\" AS \"Class\", d2.\"Name\" AS \"SubClass\" ";
			query += "FROM \"Object\" o ";
			query += "JOIN \"Definition\" d1 ";
			query += "ON o.\"ClassId\"=d1.\"MetaId\" ";
			query += "JOIN \"Definition\" d2 ";
			query += "ON o.\"SubClassId\"=d2.\"MetaId\" ";
			query += "WHERE LOWER(d1.\"Name\") LIKE :search ";
			query += "OR LOWER(d2.\"Name\") LIKE :search";
			foreach (object[] fields in (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(query) : _statelessSession.CreateSQLQuery(query)).SetParameter("search", searchString).List())
			{
				row = new FindDialogRow
				{
					ObjectId = (int)fields[0],
					PublicId = (int)fields[1],
					Name = (string)fields[2],
					Class = (string)fields[3],
					SubClass = (string)fields[4]
				};
				list.Add(row);
			}
			// Attribute Values
			query = "SELECT o.\"ObjectId\", o.\"PublicId\", o.\"Name\", d1.\"Name\" AS \"Class\", d2.\"Name\" AS \"SubClass\", a.\"Label\" AS \"AttributeName\", av.\"Value\" AS \"AttributeValue\" ";
			query += "FROM \"Object\" o ";
			query += "INNER JOIN \"Attribute\" a ";
			query += "ON o.\"ObjectId\"=a.\"ObjectId\" ";
			query += "JOIN \"AttributeValue\" av ";
			query += "ON a.\"AttributeId\"=av.\"AttributeId\" ";
			query += "JOIN \"Definition\" d1 ";
			query += "ON o.\"ClassId\"=d1.\"MetaId\" ";
			query += "LEFT OUTER JOIN \"Definition\" d2 ";
			query += "ON o.\"SubClassId\"=d2.\"MetaId\" ";
			query += "JOIN \"AttributeMember\" am ";
			// An attribute counts when its definition is a member of either the class or the
			// subclass definition.
			query += "ON a.\"MetaId\" = am.\"AttributeDefId\" AND (d1.\"MetaId\" = am.\"ObjectDefId\" OR d2.\"MetaId\" = am.\"ObjectDefId\") ";
			query += "WHERE am.\"IsVisible\" IS TRUE AND LOWER(av.\"Value\") LIKE :search";
			foreach (object[] fields in (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(query) : _statelessSession.CreateSQLQuery(query)).SetParameter("search", searchString).List())
			{
				row = new FindDialogRow
				{
					ObjectId = (int)fields[0],
					PublicId = (int)fields[1],
					Name = (string)fields[2],
					Class = (string)fields[3],
					SubClass = (string)fields[4],
					AttributeName = (string)fields[5],
					AttributeValue = (string)fields[6]
				};
				list.Add(row);
			}
			// FreeText attributes
			query = "FROM FreeText";
			IList<FreeText> allFt = (_NHibernateSession != null ? _NHibernateSession.CreateQuery(query) : _statelessSession.CreateQuery(query)).List<FreeText>();
			var list2 = new List<int>();
			var dictLocText = new SortedList<int, string>();
			var dictText = new SortedList<int, string>();
			// Visibility is read from the object's member entry for the attribute's MetaId.
			IEnumerable<FreeText> visibleFtList = from ft in allFt where ft.Attribute.Object.GetMemberForAttribute(ft.Attribute.MetaId.Value).IsVisible select ft;
			foreach (FreeText ft in visibleFtList)
			{
				String text = DbModelUtils.DecodeRTF(ft, false, false);
				// Compares the decoded text, lowered, with the lowered search string.
				if (text.ToLower().Contains(lower))
				{
					list2.Add(ft.AttributeId);
					int ind = text.ToLower().IndexOf(lower, StringComparison.Ordinal);
					// The snippet starts up to 20 characters before the match, clamped at the
					// start of the text.
					int keepBefore = ind - 20 >= 0 ? ind - 20 : 0;
					// keepAfter is a length for Substring, not an end index. Example: text length
					// 100, match at 50, search length 5 gives keepBefore 30 and length 45, so
					// characters 30 to 74 are kept. With text length 60 the end would pass the
					// text, so the length becomes 60 - 30 = 30, which reaches the end exactly.
					int keepAfter = ind + lower.Length + 20 > text.Length ? text.Length - keepBefore : ind - keepBefore + lower.Length + 20;
					// Both lists are keyed by AttributeId, and Add throws if the same AttributeId
					// comes a second time.
					dictLocText.Add(ft.AttributeId, text.Substring(keepBefore, keepAfter));
					dictText.Add(ft.AttributeId, text);
					Kernel32.DebugLog("AttributeId: {0}, Text: {1}", ft.AttributeId, text.Substring(keepBefore, keepAfter));
				}
			}
			// Called once, after all FreeText rows have been decoded.
			DbModelUtils.DisposeRTFDecoder();
			// The follow-up query runs only when there is at least one match, which also avoids an
			// empty IN list.
			if (list2.Count > 0)
			{
				// Attribute Values
				sql.AppendLine("SELECT o.\"ObjectId\", o.\"PublicId\", o.\"Name\", d1.\"Name\" AS \"Class\", d2.\"Name\" AS \"SubClass\", a.\"AttributeId\", a.\"Label\" AS \"AttributeName\" FROM \"Object\" o ");
				sql.AppendLine("INNER JOIN \"Attribute\" a ON o.\"ObjectId\" = a.\"ObjectId\" ");
				sql.AppendLine("JOIN \"Definition\" d1 ON o.\"ClassId\" = d1.\"MetaId\" ");
				sql.AppendLine("LEFT OUTER JOIN \"Definition\" d2 ON o.\"SubClassId\" = d2.\"MetaId\" ");
				// The IN list is the integer AttributeIds of the matching free-text attributes,
				// joined with commas.
				sql.AppendFormat("WHERE a.\"AttributeId\" IN({0});", string.Join(", ", list2.ToArray()));

				IList attrList = (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(sql.ToString()) : _statelessSession.CreateSQLQuery(sql.ToString())).List();
				int r = 0;
				foreach (object[] fields in attrList)
				{
					// Column 5 is the AttributeId, which picks both the snippet and the full text.
					// The label is in column 6.
					var attrId = (int)fields[5];
					row = new FindDialogRow
					{
						ObjectId = (int)fields[0],
						PublicId = (int)fields[1],
						Name = (string)fields[2],
						Class = (string)fields[3],
						SubClass = (string)fields[4],
						AttributeName = (string)fields[6],
						AttributeValue = dictLocText[attrId],
						ToolTipText = dictText[attrId]
					};
					list.Add(row);
					r++;
				}
			}

			return list;
		}

		/// <summary>
		/// A type named ClassDef goes through the per-facade cache. The first lookup stores
		/// whatever the session returns, including null, and later calls answer from the cache
		/// without a query. ClearCache resets it. Other types go straight to the session on every
		/// call.
		/// </summary>
		public T Get<T>(int id)
		{
			var t = typeof(T).Name;
			if (t == "ClassDef")
			{
				if (!_slClassDefs.ContainsKey(id))
				{
					_slClassDefs.Add(id, (_NHibernateSession != null ? _NHibernateSession.Get<T>(id) : _statelessSession.Get<T>(id)) as ClassDef);
				}
				return (T)(object)_slClassDefs[id];
			}
			// Callers ask by interface (IClassDef, IObject, ...): the session gets the entity that implements it.
			var entityName = typeof(T).IsInterface ? ((global::NHibernate.Engine.ISessionFactoryImplementor)NHibernateHelper.GetSessionFactory()).GetImplementors(typeof(T).AssemblyQualifiedName).FirstOrDefault() : null;
			// When no mapped entity implements the interface, or T is not an interface, the
			// generic Get runs with T itself.
			if (entityName != null)
				return (T)(_NHibernateSession != null ? _NHibernateSession.Get(entityName, id) : _statelessSession.Get(entityName, id));
			return (_NHibernateSession != null ? _NHibernateSession.Get<T>(id) : _statelessSession.Get<T>(id));
		}

		/// <summary>
		/// The four listed definition types fetch-join their Definition so names load in the same
		/// query. Any other type falls back to "from" plus the CLR short name, which must match an
		/// HQL entity name.
		/// </summary>
		public IList<T> ListEntitiesOfType<T>()
		{
			var t = typeof(T).Name;
			if (t == "ObjectDef")
			{
				return List<T>("FROM ObjectDef od inner join fetch od.Definition");
			}
			if (t == "InfoGroupDef")
			{
				return List<T>("FROM InfoGroupDef igd inner join fetch igd.Definition");
			}
			if (t == "SymbolDef")
			{
				return List<T>("FROM SymbolDef sd inner join fetch sd.Definition");
			}
			if (t == "ClassDef")
			{
				return List<T>("FROM ClassDef cd inner join fetch cd.ObjectDef od inner join fetch od.Definition");
			}
			var query = "from " + t;
			return (_NHibernateSession != null ? _NHibernateSession.CreateQuery(query) : _statelessSession.CreateQuery(query)).List<T>();
		}

		/// <summary>
		/// Criteria equality on one mapped property. columnName is a property name of T, not a
		/// database column name.
		/// </summary>
		public IList<T> ListEntitiesOfTypeByValue<T>(string columnName, object value)
		{
			return _NHibernateSession != null ? _NHibernateSession.CreateCriteria(typeof(T)).Add(global::NHibernate.Criterion.Restrictions.Eq(columnName, value)).List<T>() : _statelessSession.CreateCriteria(typeof(T)).Add(global::NHibernate.Criterion.Restrictions.Eq(columnName, value)).List<T>();
		}

		public IList<Object> QueryObjectsByValue(string columnName, object value)
		{
			return _NHibernateSession != null ? _NHibernateSession.CreateCriteria(typeof(Object)).Add(global::NHibernate.Criterion.Restrictions.Eq(columnName, value)).List<Object>() : _statelessSession.CreateCriteria(typeof(Object)).Add(global::NHibernate.Criterion.Restrictions.Eq(columnName, value)).List<Object>();
		}

		public Object GetObjectByObjectId(int objectId)
		{
			return _NHibernateSession != null ? _NHibernateSession.Get<Object>(objectId) : _statelessSession.Get<Object>(objectId);
		}

		/// <summary>
		/// Returns the first object with that PublicId, or null when none matches.
		/// </summary>
		public Object GetObjectByPublicId(int id)
		{
			IList<Object> objectList = QueryObjectsByValue("PublicId", id);
			if (objectList != null && objectList.Count > 0)
			{
				return objectList[0];
			}
			return null;
		}

		/// <summary>
		/// Takes two round trips. Native SQL reads the object's ClassId, and an HQL query then
		/// loads the ClassDef with that MetaId.
		/// </summary>
		public IClassDef GetObjectClassByPublicId(int publicId)
		{
			var query = "SELECT \"ClassId\" FROM \"Object\" o WHERE o.\"PublicId\" = " + publicId;
			global::NHibernate.ISQLQuery sqlQuery = _NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(query) : _statelessSession.CreateSQLQuery(query);
			global::NHibernate.IQuery q;
			if (_NHibernateSession != null)
			{
				q = _NHibernateSession.CreateQuery("FROM ClassDef cd WHERE MetaId = :id");
			}
			else
			{
				q = _statelessSession.CreateQuery("FROM ClassDef cd WHERE MetaId = :id");
			}
			q.SetParameter("id", sqlQuery.UniqueResult());
			return q.UniqueResult<ClassDef>();
		}

		public IList<Object> ListObjectsByClass(int classId)
		{
			return QueryObjectsByValue("ClassId", classId);
		}

		/// <summary>
		/// Returns the PublicId column of each object in the class, not the ObjectId.
		/// </summary>
		public IList<int> ListObjectIdsByClass(int classId)
		{
			string query = "SELECT \"PublicId\" FROM \"Object\" o WHERE o.\"ClassId\" = " + classId;
			global::NHibernate.ISQLQuery sqlQuery = _NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(query) : _statelessSession.CreateSQLQuery(query);
			return sqlQuery.List<int>();
		}

		public IList<Object> ListObjectsBySubClass(int subClassId)
		{
			return QueryObjectsByValue("SubClassId", subClassId);
		}

		/// <summary>
		/// filter is an HQL condition appended after WHERE. A null or empty filter returns every
		/// object.
		/// </summary>
		public IList<Object> ListObjects(string filter)
		{
			global::NHibernate.IQuery q;
			if (string.IsNullOrEmpty(filter))
			{
				q = _NHibernateSession != null ? _NHibernateSession.CreateQuery("from Object") : _statelessSession.CreateQuery("from Object");
			}
			else
			{
				var query = "FROM Object WHERE " + filter;
				q = _NHibernateSession != null ? _NHibernateSession.CreateQuery(query) : _statelessSession.CreateQuery(query);
			}
			return q.List<Object>();
		}

		/// <summary>
		/// subClassMetaId is used only together with classMetaId. With no class, every distinct
		/// name is returned. A NULL name becomes an empty string through ToString. The result is
		/// sorted, and any error is logged and returns null.
		/// </summary>
		public SortedSet<string> ListObjectNames(int? classMetaId, int? subClassMetaId)
		{
			try
			{
				string query;
				if (classMetaId.HasValue)
				{
					if (subClassMetaId.HasValue)
					{
						query = $"SELECT DISTINCT \"Name\" FROM \"Object\" WHERE \"ClassId\" = {classMetaId.Value} AND \"SubClassId\" = {subClassMetaId.Value}";
					}
					else
					{
						query = $"SELECT DISTINCT \"Name\" FROM \"Object\" WHERE \"ClassId\" = {classMetaId.Value}";
					}
				}
				else
				{
					query = $"SELECT DISTINCT \"Name\" FROM \"Object\"";
				}
				var result = new SortedSet<string> { };
				var objectNameCommand = new NpgsqlCommand(query, _connection);
				NpgsqlDataReader objectNameReader = objectNameCommand.ExecuteReader();
				while (objectNameReader.Read())
				{
					result.Add(objectNameReader["Name"].ToString());
				}
				objectNameReader.Close();
				return result;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		public IList<Attribute> ListAttributesByAttributeDef(int metaId)
		{
			return ListEntitiesOfTypeByValue<Attribute>("MetaId", metaId);
		}

		/// <summary>
		/// HQL query whose result rows are cast to T.
		/// </summary>
		public IList<T> ListEntitiesWithQuery<T>(string queryString)
		{
			return (_NHibernateSession != null ? _NHibernateSession.CreateQuery(queryString) : _statelessSession.CreateQuery(queryString)).List<T>();
		}

		/// <summary>
		/// Same query, but NHibernate caps the rows at maxResults.
		/// </summary>
		public IList<T> ListEntitiesWithQuery<T>(string queryString, int maxResults)
		{
			global::NHibernate.IQuery q = _NHibernateSession != null ? _NHibernateSession.CreateQuery(queryString) : _statelessSession.CreateQuery(queryString);
			q.SetMaxResults(maxResults);
			return q.List<T>();
		}

		/// <summary>
		/// With no filter, criteria return every T. Otherwise the filter is appended as an HQL
		/// WHERE clause to "FROM" plus the CLR short name of T.
		/// </summary>
		public IList<T> ListEntities<T>(string filter)
		{
			using (new AutoLogSession("ListEntities<{0}>(\"{1}\")", typeof(T).Name, filter))
			{
				if (string.IsNullOrEmpty(filter))
				{
					return (_NHibernateSession != null ? _NHibernateSession.CreateCriteria(typeof(T)) : _statelessSession.CreateCriteria(typeof(T))).List<T>();
				}
				var t = typeof(T).Name;
				var query = "FROM " + t + " WHERE " + filter;
				return (_NHibernateSession != null ? _NHibernateSession.CreateQuery(query) : _statelessSession.CreateQuery(query)).List<T>();
			}
		}

		/// <summary>
		/// Distinct drops repeated references by the entities' equality, and the result is copied
		/// into a new list.
		/// </summary>
		public IList<Definition> ListDefinitions()
		{
			using (new AutoLogSession("ListDefinitions()"))
			{
				var list = (_NHibernateSession != null ? _NHibernateSession.CreateQuery("FROM Definition") : _statelessSession.CreateQuery("FROM Definition")).List<Definition>();
				return list.Distinct().ToList();
			}
		}

		/// <summary>
		/// Runs HQL and casts the result rows to T.
		/// </summary>
		public IList<T> List<T>(string queryString)
		{
			using (new AutoLogSession("List<{0}>(\"{1}\")", typeof(T).Name, queryString))
			{
				return (_NHibernateSession != null ? _NHibernateSession.CreateQuery(queryString) : _statelessSession.CreateQuery(queryString)).List<T>();
			}
		}

		/// <summary>
		/// Join fetching loads each group's Definition, ClassDefs and Objects in the same query.
		/// </summary>
		public IList<InfoGroupDef> ListInfoGroupDefs()
		{
			using (new AutoLogSession("ListInfoGroupDefs()"))
			{
				return (_NHibernateSession != null ? _NHibernateSession.CreateCriteria(typeof(InfoGroupDef)).SetFetchMode("Definition", global::NHibernate.FetchMode.Join).SetFetchMode("ClassDefs", global::NHibernate.FetchMode.Join).SetFetchMode("Objects", global::NHibernate.FetchMode.Join) : _statelessSession.CreateCriteria(typeof(InfoGroupDef)).SetFetchMode("Definition", global::NHibernate.FetchMode.Join).SetFetchMode("ClassDefs", global::NHibernate.FetchMode.Join).SetFetchMode("Objects", global::NHibernate.FetchMode.Join)).List<InfoGroupDef>();
			}
		}

		/// <summary>
		/// Runs native SQL through NHibernate and casts each scalar row to T.
		/// </summary>
		public IList<T> SqlList<T>(string queryString)
		{
			using (new AutoLogSession("SqlList<{0}>(\"{1}\")", typeof(T).Name, queryString))
			{
				return (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(queryString) : _statelessSession.CreateSQLQuery(queryString)).List<T>();
			}
		}

		/// <summary>
		/// Fetch-joins ObjectDefs and Definition, so class names and object definitions are
		/// available without lazy loads.
		/// </summary>
		public IList<ClassDef> LoadClassDefs()
		{
			using (new AutoLogSession("LoadClassDefAndObjectDefs()"))
			{
				return (_NHibernateSession != null ? _NHibernateSession.CreateCriteria(typeof(ClassDef)).SetFetchMode("ObjectDefs", global::NHibernate.FetchMode.Join).SetFetchMode("Definition", global::NHibernate.FetchMode.Join) : _statelessSession.CreateCriteria(typeof(ClassDef)).SetFetchMode("ObjectDefs", global::NHibernate.FetchMode.Join).SetFetchMode("Definition", global::NHibernate.FetchMode.Join)).List<ClassDef>();
			}
		}

		/// <summary>
		/// The HQL must select Definition entities, because the rows are cast to Definition.
		/// </summary>
		public IList<Definition> ListDefinitions(string queryString)
		{
			return _NHibernateSession != null ? _NHibernateSession.CreateQuery(queryString).List<Definition>() : _statelessSession.CreateQuery(queryString).List<Definition>();
		}

		/// <summary>
		/// ExecuteScalar yields null when there is no row and DBNull when Value is NULL. The
		/// as-cast turns both into null, so a caller cannot tell a missing row from an empty value.
		/// Errors are logged and also return null.
		/// </summary>
		public byte[] GetBinaryValue(int attributeId)
		{
			try
			{
				var query = $"SELECT \"Value\" FROM \"BinaryAttributeValue\" WHERE \"AttributeId\" = {attributeId}";
				var valueCommand = new NpgsqlCommand(query, _connection);
				object value = valueCommand.ExecuteScalar();
				return value as byte[];
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Errors are logged and passed on to the caller.
		/// </summary>
		public void SetBinaryValue(int attributeId, byte[] value)
		{
			// The command is created through the retrying connection wrapper. Parameters are
			// filled by position, value first and AttributeId second, in the order
			// MakeSetBinaryValueCommand added them.
			DbCommand command = null;
			try
			{
				command = MakeSetBinaryValueCommand();
				command.Parameters[0].Value = value;
				command.Parameters[1].Value = attributeId;
				command.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				throw;
			}
			finally
			{
				if (command != null)
				{
					if (command.Parameters.Count > 0)
					{
						// Clearing the value before disposal drops the command's reference to the
						// byte array.
						command.Parameters[0].Value = null;
					}
					command.Dispose();
				}
			}
		}

		public ReliableNpgsqlCommand MakeSetBinaryValueCommand()
		{
			var command = new ReliableNpgsqlConnection(_connection, new DatabaseRetryPolicy(4, 5)).CreateDbCommand("UPDATE \"BinaryAttributeValue\" SET \"Value\" = @1  WHERE \"AttributeId\" = @2");
			var param1 = new NpgsqlParameter("@1", NpgsqlTypes.NpgsqlDbType.Bytea);
			command.Parameters.Add(param1);
			var param2 = new NpgsqlParameter("@2", NpgsqlTypes.NpgsqlDbType.Integer);
			command.Parameters.Add(param2);
			return command;
		}

		/// <summary>
		/// Maps AttributeId to MimeType for attributes whose binary value is not NULL. A null
		/// objectId covers all objects, and a NULL MimeType is kept as a null entry. Query errors
		/// are logged and return null.
		/// </summary>
		public SortedList<int, string> ListAttributesWithBinaryValue(int? objectId)
		{
			try
			{
				string query;
				if (objectId.HasValue)
				{
					query = "SELECT a.\"AttributeId\", bav.\"MimeType\" FROM \"Object\" o JOIN \"Attribute\" a ON o.\"ObjectId\" = a.\"ObjectId\" JOIN \"BinaryAttributeValue\" bav ON a.\"AttributeId\" = bav.\"AttributeId\" AND bav.\"Value\" IS NOT NULL" + $" WHERE o.\"ObjectId\" = {objectId.Value};";
				}
				else
				{
					query = "SELECT a.\"AttributeId\", bav.\"MimeType\" FROM \"Object\" o JOIN \"Attribute\" a ON o.\"ObjectId\" = a.\"ObjectId\" JOIN \"BinaryAttributeValue\" bav ON a.\"AttributeId\" = bav.\"AttributeId\" AND bav.\"Value\" IS NOT NULL" + ";";
				}
				var valueCommand = new NpgsqlCommand(query, _connection);
				using NpgsqlDataReader reader = valueCommand.ExecuteReader();
				return ReadIdAndStringMapping(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Takes the BLOB attribute definitions of the class, adds those of the subclass through
		/// Union, which drops duplicates, then removes the thumbnail definition. obj.Class must not
		/// be null.
		/// </summary>
		public IList<IAttributeDef> GetBlobDefsForGenericStorage(IObject obj)
		{
			List<IAttributeDef> retVal = obj.Class.ObjectDef.AttributeMembers.Where(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB).Select(am => am.AttributeDef).ToList();
			if (obj.SubClass != null)
			{
				var retForSubClass = obj.SubClass.ObjectDef.AttributeMembers.Where(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB).Select(am => am.AttributeDef).ToList();
				retVal = retVal.Union(retForSubClass).ToList();
			}
			int thumbnailMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);
			return retVal.Where(ad => ad.MetaId != thumbnailMetaId).ToList();
		}

		/// <summary>
		/// All returns every BLOB attribute, the thumbnail included, without a database query.
		/// Image and Document keep only attributes with a stored non-null value and split them by
		/// MIME type. Any other BLOBType returns all BLOB attributes except the thumbnail.
		/// </summary>
		public IList<IAttribute> GetExistingBlobs(IObject obj, BLOBType blobType)
		{
			List<IAttribute> retVal = obj.Attributes.Where(a => a.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB).ToList();
			if (blobType == BLOBType.All)
			{
				return retVal;
			}
			// This is null if the lookup fails, and then the Image and Document filters throw on
			// ContainsKey.
			var slAttrIdMimeTypes = ListAttributesWithBinaryValue(obj.ObjectId);
			int thumbnailMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);
			// Example: A stores an image type, B stores application/pdf, C has no stored value,
			// and T is the thumbnail. Image gives [A] if MimeTypes counts A's type as a supported
			// image. Document gives [B]. All gives [A, B, C, T].
			if (blobType == BLOBType.Image)
			{
				return retVal.Where(a => a.AttributeDef.MetaId != thumbnailMetaId && slAttrIdMimeTypes.ContainsKey(a.AttributeId) && MimeTypes.IsSupportedImageMimeType(slAttrIdMimeTypes[a.AttributeId])).ToList();
			}
			if (blobType == BLOBType.Document)
			{
				return retVal.Where(a => a.AttributeDef.MetaId != thumbnailMetaId && slAttrIdMimeTypes.ContainsKey(a.AttributeId) && !MimeTypes.IsSupportedImageMimeType(slAttrIdMimeTypes[a.AttributeId])).ToList();
			}
			return retVal.Where(a => a.AttributeDef.MetaId != thumbnailMetaId).ToList();
		}

		/// <summary>
		/// Saves an Object, a GeoObject or any other entity. For objects it also sets Origin to the
		/// current import session object, assigns counter values to objects that are still new, and
		/// records a create event. An ImportFile that is not itself a session starts an import
		/// session. Null input returns without doing anything. Errors are logged and rethrown.
		/// </summary>
		public void SaveNewEntity(object objectToSave, bool useStatelessSession = false)
		{
			try
			{
				if (objectToSave == null)
					return;
				Object obj = null;
				// first we set Origin to ObjectId  of session object if we are in an import session
				if (objectToSave is Object)
				{
					// A plain Object is both obj and objectToSave, which later triggers the manual
					// cascade in the stateless branch.
					obj = (Object)objectToSave;
				}
				else if (objectToSave is GeoObject)
				{
					// The GeoObject's Object is saved first when it has no ObjectId yet, so it has
					// an id before the GeoObject is stored.
					var go = (GeoObject)objectToSave;
					obj = go.Object;
					if (obj.ObjectId == 0)
					{
						if (useStatelessSession && _statelessSession != null)
						{
							_statelessSession.Insert(obj);
						}
						else
						{
							_NHibernateSession.Save(obj);
						}
					}
				}
				if (obj != null)
				{
					// An object saved while an import session is active gets that session's object
					// as its Origin. The session object itself is skipped, so it never points at
					// itself.
					if (DataDAO.CurrentZentafenSession != null && DataDAO.CurrentZentafenSession.SessionObject != obj) // Don't set origin to self in case of Session Object
					{
						if (DataDAO.CurrentZentafenSession.SessionObject.ObjectId == 0)
						{
							// Recursive save of the session object so it has an id to copy. It
							// always goes through the regular session, because useStatelessSession
							// keeps its default false.
							SaveNewEntity(DataDAO.CurrentZentafenSession.SessionObject);
						}
						obj.Origin = DataDAO.CurrentZentafenSession.SessionObject.ObjectId;
					}
					if (obj.ObjectId == 0)
					{
						// Counters are filled only while the object is still unsaved. A
						// GeoObject's Object saved a few lines earlier already has an ObjectId by
						// now.
						DataDAO.SetCounterValuesForObject(obj);
					}
				}

				// A stateless session does not cascade, so the object's attributes and their
				// values, free texts and binary values are inserted one by one. Each child
				// receives the AttributeId its attribute got from Insert.
				if (useStatelessSession && _statelessSession != null)
				{
					_statelessSession.Insert(objectToSave);
					// True only for a plain Object. A GeoObject inserts just itself on this path.
					if (objectToSave == obj)
					{
						foreach (var attr in obj.Attributes)
						{
							_statelessSession.Insert(attr);
							foreach (var attrValue in attr.AttributeValues)
							{
								attrValue.AttributeId = attr.AttributeId;
								_statelessSession.Insert(attrValue);
							}
							foreach (var ft in attr.FreeTexts)
							{
								ft.AttributeId = attr.AttributeId;
								_statelessSession.Insert(ft);
							}
							foreach (var bav in attr.BinaryAttributeValues)
							{
								bav.AttributeId = attr.AttributeId;
								_statelessSession.Insert(bav);
							}
						}

						// These relation rows are not inserted here. Only their foreign-key fields
						// are copied from the linked entities.
						foreach (var evr in obj.ObjectEventRels)
						{
							evr.ObjectId = evr.Object.ObjectId; // we always have an object. We loose connection here somehow
						}
						foreach (var rel in obj.Children)
						{
							rel.ParentId = rel.Parent.ObjectId;
						}
						foreach (var rel in obj.Parent)
						{
							rel.ChildId = rel.Child.ObjectId;
						}
					}
				}
				else
				{
					_NHibernateSession.Save(objectToSave);
				}
				if (obj != null)
				{
					var classMetaId = obj.ClassId;
					var subClassMetaId = obj.SubClassId ?? -1;
					// A missing subclass becomes -1, which equals no MetaId. Example: an
					// ImportFile object without a subclass starts an import session, while one
					// with the Session subclass does not.
					if (classMetaId == SysDefs.GetMetaId(SystemDefinitions.ClassImportFileMetaId) && subClassMetaId != SysDefs.GetMetaId(SystemDefinitions.SubClassSessionMetaId))
					{
						// We have imported a new ImportFile and an import session has to be started for this file
						DataDAO.StartImportSession(obj);
					}
					// Raised for each Object or GeoObject's Object saved here, on both the
					// stateless and the regular path.
					DataDAO.CreateCreateObjectEvent(new global::System.Collections.Generic.List<IObject> { obj });
				}
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Uses the regular session when it exists, otherwise the stateless one. Event registration
		/// starts on every call. A new DbTransaction wrapper is made only when the NHibernate
		/// transaction object differs from the one already wrapped.
		/// </summary>
		public IDbTransaction BeginTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
		{
			global::NHibernate.ITransaction t = _NHibernateSession != null ? _NHibernateSession.BeginTransaction(isolationLevel) : _statelessSession.BeginTransaction(isolationLevel);
			_dbEventDispatcher.StartEventRegistration(t, _NHibernateSession);
			if (_currentTransaction == null || !ReferenceEquals(_currentTransaction.NHibernateTransaction, t))
			{
				_currentTransaction = new DbTransaction(t);
			}
			return _currentTransaction;
		}

		/// <summary>
		/// Has no scope of its own and simply begins a normal transaction.
		/// </summary>
		public IDbTransaction BeginAttributeTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
		{
			return BeginTransaction(isolationLevel);
		}

		/// <summary>
		/// Counts, through a separate DbManager, the objects whose Origin is objectId. Any error is
		/// logged and reads as false. The DbManager is closed in every case.
		/// </summary>
		public bool ObjectIdIsOrigin(int objectId)
		{
			DbManager dbManager = null;
			try
			{
				dbManager = new DbManager(_connectionString);
				const string query = "SELECT COUNT(\"ObjectId\") FROM \"Object\" WHERE \"Origin\" = {0}";
				object o = dbManager.ExecuteScalar(query, objectId);
				// PostgreSQL COUNT returns bigint, so the scalar may arrive as an int or a long.
				return (o is int || o is long) && Convert.ToInt64(o) > 0;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return false;
			}
			finally
			{
				dbManager?.Close();
				dbManager = null;
			}
		}

		/// <summary>
		/// Reads the ObjectId column of a stored query and loads each object through the owning
		/// session's facade. Errors are logged and return null.
		/// </summary>
		public List<IObject> ListCreators()
		{
			DbManager dbManager = null;
			try
			{
				var retVal = new List<IObject>();
				dbManager = new DbManager(_connectionString);
				NpgsqlDataReader reader = dbManager.ExecuteReader(Resources.Select_Distinct_Creators);
				while (reader.Read())
				{
					int objId = Convert.ToInt32(reader["ObjectId"]);
					retVal.Add(_dbSession.DbFacade.GetObjectByObjectId(objId));
				}
				reader.Close();
				return retVal;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
			finally
			{
				dbManager?.Close();
			}
		}

		/// <summary>
		/// Reads the first column of each row as a DateTime. Errors are logged and return null, and
		/// the DbManager is always closed.
		/// </summary>
		public List<DateTime> ListCreatedTimes()
		{
			DbManager dbManager = null;
			try
			{
				var retVal = new List<DateTime>();
				dbManager = new DbManager(_connectionString);
				NpgsqlDataReader reader = dbManager.ExecuteReader(Resources.Select_Distinct_Created_Times);
				while (reader.Read())
				{
					retVal.Add(reader.GetDateTime(0));
				}
				reader.Close();
				return retVal;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
			finally
			{
				dbManager?.Close();
			}
		}

		/// <summary>
		/// Only the regular session has a first-level cache, so the stateless session is not
		/// touched.
		/// </summary>
		public void Evict(object obj)
		{
			_NHibernateSession?.Evict(obj);
		}

		public void Refresh(object obj)
		{
			// Reloads the entity's state from the database in whichever sessions exist.
			_NHibernateSession?.Refresh(obj);
			_statelessSession?.Refresh(obj);
		}

		public void ReloadClassSubclassSymbols()
		{

		}

		/// <summary>
		/// Evicts from the session factory's second-level cache, which every session of that
		/// factory shares.
		/// </summary>
		public void Evict(Type persistentClass, object id)
		{
			global::NHibernate.ISessionFactory sf = NHibernateHelper.GetSessionFactory();
			sf.Evict(persistentClass, id);
		}

		/// <summary>
		/// Clears the regular session, the local ClassDef cache, and then the factory's query cache
		/// and every cached collection and entity. The preload sets are not reset, so preload calls
		/// after this still skip ids they have already seen.
		/// </summary>
		public void ClearCache()
		{
			_NHibernateSession?.Clear();
			_slClassDefs.Clear();
			global::NHibernate.ISessionFactory sessionFactory = NHibernateHelper.GetSessionFactory();
			sessionFactory.EvictQueries();
			foreach (var metadata in sessionFactory.GetAllCollectionMetadata())
			{
				sessionFactory.EvictCollection(metadata.Key);
			}
			foreach (var metadata in sessionFactory.GetAllClassMetadata())
			{
				sessionFactory.EvictEntity(metadata.Key);
			}
		}

		public void Merge(object obj)
		{
			// Does nothing without a regular session.
			_NHibernateSession?.Merge(obj);
		}
		/// <summary>
		/// Merges related rows before their owners: event relations and the first relation's Event,
		/// parent and child relations, then each attribute after its values, binary values and free
		/// texts, and the object last. Without a regular session it returns at once.
		/// </summary>
		public void MergeObject(Object obj)
		{
			if (_NHibernateSession == null)
			{
				return;
			}
			if (obj.ObjectEventRels.Count > 0)
			{
				foreach (var evr in obj.ObjectEventRels)
				{
					_NHibernateSession.Merge(evr);
				}
				// Only the Event of the first event relation is merged.
				Merge(obj.ObjectEventRels[0].Event);
			}
			foreach (var rel in obj.Parent.Union(obj.Children))
			{
				_NHibernateSession.Merge(rel);
			}
			foreach (var attr in obj.Attributes)
			{
				foreach (var av in attr.AttributeValues)
				{
					_NHibernateSession.Merge(av);
				}
				foreach (var av in attr.BinaryAttributeValues)
				{
					_NHibernateSession.Merge(av);
				}
				foreach (var ft in attr.FreeTexts)
				{
					_NHibernateSession.Merge(ft);
				}
				_NHibernateSession.Merge(attr);
			}
			_NHibernateSession.Merge(obj);
		}

		/// <summary>
		/// The fetch-joined query loads every attribute of the definition with its values into the
		/// session. Its result is discarded, and the id is recorded so later calls skip the query.
		/// </summary>
		public void PreloadAttributeDef(int attributeDefId)
		{
			if (_hsPreloadedAttributeDefs.Contains(attributeDefId))
				return;
			string query = $"FROM AttributeDef ad inner join fetch ad.Attributes a inner join fetch a.AttributeValues where ad.MetaId = {attributeDefId}";
			ListEntitiesWithQuery<AttributeDef>(query);
			_hsPreloadedAttributeDefs.Add(attributeDefId);
		}

		/// <summary>
		/// Reads the set that PreloadClassAttributes and PreloadSubClassAttributes share.
		/// </summary>
		public bool ClassIsPreloaded(int classId)
		{
			return _hsReloadedClassSubClassAttributes.Contains(classId);
		}

		public void PreloadClassAttributes(int classId)
		{
			if (_hsReloadedClassSubClassAttributes.Contains(classId))
				return;
			// Loads every object of the class with its attributes and values into the regular
			// session's cache.
			string query = $"FROM Object o inner join fetch o.Attributes a inner join fetch a.AttributeValues where o.ClassId = {classId}";
			ListEntitiesWithQuery<Object>(query);
			_hsReloadedClassSubClassAttributes.Add(classId);
		}

		/// <summary>
		/// attributeDefId is not used, so the answer is per class.
		/// </summary>
		public bool ClassAttributeDefIsPreloaded(int classId, int attributeDefId)
		{
			return ClassIsPreloaded(classId);
		}

		/// <summary>
		/// Loads the whole class, whatever attributeDefId is given.
		/// </summary>
		public void PreloadClassAttributes(int classId, int attributeDefId)
		{
			PreloadClassAttributes(classId);
		}

		/// <summary>
		/// Same as PreloadClassAttributes, but filters on SubClassId and records the id in the same
		/// set.
		/// </summary>
		public void PreloadSubClassAttributes(int subClassId)
		{
			if (_hsReloadedClassSubClassAttributes.Contains(subClassId))
				return;
			string query = $"FROM Object o inner join fetch o.Attributes a inner join fetch a.AttributeValues where o.SubClassId = {subClassId}";
			ListEntitiesWithQuery<Object>(query);
			_hsReloadedClassSubClassAttributes.Add(subClassId);
		}

		/// <summary>
		/// Native SQL finds the class ids of objects linked to a GeoObject with non-null geometry,
		/// and an HQL query then loads those ClassDefs.
		/// </summary>
		public IList<IClassDef> ListClassesWithGeometry()
		{
			const string query = "SELECT DISTINCT \"ClassId\" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" AND go.\"the_geom\" is NOT NULL";
			var q1 = _NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(query) : _statelessSession.CreateSQLQuery(query);
			var q2 = _NHibernateSession != null ? _NHibernateSession.CreateQuery("FROM ClassDef cd WHERE MetaId IN (:ids)") : _statelessSession.CreateQuery("FROM ClassDef cd WHERE MetaId IN (:ids)");
			q2.SetParameterList("ids", q1.List());
			return q2.List<ClassDef>().Select(cd => cd as IClassDef).ToList();
		}

		/// <summary>
		/// Same two steps, over every class that has at least one object.
		/// </summary>
		public IList<IClassDef> ListClassesWithObjects()
		{
			const string query = "SELECT DISTINCT \"ClassId\" FROM \"Object\"";
			var q1 = _NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(query) : _statelessSession.CreateSQLQuery(query);
			var q2 = _NHibernateSession != null ? _NHibernateSession.CreateQuery("FROM ClassDef cd WHERE MetaId IN (:ids)") : _statelessSession.CreateQuery("FROM ClassDef cd WHERE MetaId IN (:ids)");
			q2.SetParameterList("ids", q1.List());
			return q2.List<ClassDef>().Select(cd => cd as IClassDef).ToList();
		}

		/// <summary>
		/// Returns an empty list without the second query when the class has no objects with a
		/// subclass.
		/// </summary>
		public IList<ISubClassDef> ListSubClassesWithObjects(int classMetaId)
		{
			var query = "SELECT DISTINCT \"SubClassId\" FROM \"Object\" WHERE \"ClassId\" = " + classMetaId + " AND \"SubClassId\" IS NOT NULL";
			IList idList = (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(query) : _statelessSession.CreateSQLQuery(query)).List();
			if (idList.Count == 0)
				return new List<ISubClassDef>();
			global::NHibernate.IQuery q = _NHibernateSession != null ? _NHibernateSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)") : _statelessSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)");
			q.SetParameterList("ids", idList);
			return q.List<SubClassDef>().Select(scd => scd as ISubClassDef).ToList();
		}

		/// <summary>
		/// Collects the subclass ids in use by any object, then loads their definitions.
		/// </summary>
		public IList<ISubClassDef> ListSubClassesWithObjects()
		{
			const string query = "SELECT DISTINCT \"SubClassId\" FROM \"Object\" WHERE \"SubClassId\" IS NOT NULL";
			var q1 = _NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(query) : _statelessSession.CreateSQLQuery(query);
			var q2 = _NHibernateSession != null ? _NHibernateSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)") : _statelessSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)");
			q2.SetParameterList("ids", q1.List());
			return q2.List<SubClassDef>().Select(scd => scd as ISubClassDef).ToList();
		}

		/// <summary>
		/// Finds subclasses whose objects have geometry, optionally limited to one class and one
		/// geometry kind. A null classMetaId covers all classes. An empty id list returns an empty
		/// result without the HQL query.
		/// </summary>
		public IList<ISubClassDef> ListSubClassesWithGeometry(int? classMetaId, IGeoObjectDef geoObjectDef = null)
		{
			string geoTypeWhere = "";
			if (geoObjectDef != null)
			{
				switch (geoObjectDef.GeoObjectType)
				{
					case GeoObjectType.Point:
						// The patterns test ST_GeometryType text. "%ST_Point%" does not match
						// ST_MultiPoint, and "%Line%" matches both ST_LineString and
						// ST_MultiLineString.
						geoTypeWhere = " AND ST_GeometryType(go.the_geom) like '%ST_Point%'";
						break;
					case GeoObjectType.Multipoint:
						geoTypeWhere = " AND ST_GeometryType(go.the_geom) like '%ST_MultiPoint%'";
						break;
					case GeoObjectType.Polyline:
						geoTypeWhere = " AND ST_GeometryType(go.the_geom) like '%Line%'";
						break;
					case GeoObjectType.Polygon:
						geoTypeWhere = " AND ST_GeometryType(go.the_geom) like '%Polygon%'";
						break;
					case GeoObjectType.Square:
						// Square means polygon geometry whose symbol belongs to a SymbolDef with
						// this geo definition's MetaId.
						geoTypeWhere = $" AND ST_GeometryType(go.the_geom) like '%Polygon%' AND go.\"SymbolId\" IN (SELECT \"SymbolId\" from \"SymbolDef\" WHERE \"GeoDefId\" = {geoObjectDef.MetaId})";
						break;
					case GeoObjectType.Raster:
						// The base WHERE still requires the_geom to be non-null, so a raster match
						// also needs geometry.
						geoTypeWhere = " AND go.the_raster is NOT NULL";
						break;
				}
			}
			string classWhere = classMetaId != null ? $" AND \"ClassId\" = {classMetaId.Value}" : "";
			var query = "SELECT DISTINCT \"SubClassId\" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" WHERE go.\"the_geom\" is NOT NULL" + classWhere + " AND \"SubClassId\" IS NOT NULL" + geoTypeWhere;
			IList idList = (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(query) : _statelessSession.CreateSQLQuery(query)).List();
			if (idList.Count == 0)
				return new List<ISubClassDef>();
			global::NHibernate.IQuery q = _NHibernateSession != null ? _NHibernateSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)") : _statelessSession.CreateQuery("FROM SubClassDef scd WHERE MetaId IN (:ids)");
			q.SetParameterList("ids", idList);
			return q.List<SubClassDef>().Select(scd => scd as ISubClassDef).ToList();
		}

		/// <summary>
		/// Uses the same geometry-kind filters as ListSubClassesWithGeometry, but looks only at
		/// objects of the class that have no subclass. It returns true when any such row exists.
		/// </summary>
		public bool HasSubclassLessObjectWithGeometry(int classMetaId, IGeoObjectDef geoObjectDef = null)
		{
			string geoTypeWhere = "";
			if (geoObjectDef != null)
			{
				switch (geoObjectDef.GeoObjectType)
				{
					case GeoObjectType.Point:
						geoTypeWhere = " AND ST_GeometryType(go.the_geom) like '%ST_Point%'";
						break;
					case GeoObjectType.Multipoint:
						geoTypeWhere = " AND ST_GeometryType(go.the_geom) like '%ST_MultiPoint%'";
						break;
					case GeoObjectType.Polyline:
						geoTypeWhere = " AND ST_GeometryType(go.the_geom) like '%Line%'";
						break;
					case GeoObjectType.Polygon:
						geoTypeWhere = " AND ST_GeometryType(go.the_geom) like '%Polygon%'";
						break;
					case GeoObjectType.Square:
						geoTypeWhere = $" AND ST_GeometryType(go.the_geom) like '%Polygon%' AND go.\"SymbolId\" IN (SELECT \"SymbolId\" from \"SymbolDef\" WHERE \"GeoDefId\" = {geoObjectDef.MetaId})";
						break;
					case GeoObjectType.Raster:
						geoTypeWhere = " AND go.the_raster is NOT NULL";
						break;
				}
			}
			var query = "SELECT DISTINCT \"SubClassId\" FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" WHERE go.\"the_geom\" is NOT NULL AND \"ClassId\" = " + classMetaId + " AND \"SubClassId\" IS NULL" + geoTypeWhere;
			IList idList = (_NHibernateSession != null ? _NHibernateSession.CreateSQLQuery(query) : _statelessSession.CreateSQLQuery(query)).List();
			return idList.Count != 0;
		}

		/// <summary>
		/// LIMIT 1 stops at the first object. ExecuteScalar returns null when there is none. Errors
		/// are logged and read as false.
		/// </summary>
		public bool ClassHasObjects(int classMetaId)
		{
			try
			{
				var query = $"SELECT \"ObjectId\" FROM \"Object\" WHERE \"ClassId\" = {classMetaId} LIMIT 1";
				var valueCommand = new NpgsqlCommand(query, _connection);
				object value = valueCommand.ExecuteScalar();
				return value != null;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return false;
			}
		}

		/// <summary>
		/// Same check against SubClassId.
		/// </summary>
		public bool SubClassHasObjects(int subClassMetaId)
		{
			try
			{
				var query = $"SELECT \"ObjectId\" FROM \"Object\" WHERE \"SubClassId\" = {subClassMetaId} LIMIT 1";
				var valueCommand = new NpgsqlCommand(query, _connection);
				object value = valueCommand.ExecuteScalar();
				return value != null;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return false;
			}
		}

		/// <summary>
		/// Returns the first object of the system class, read with at most one row, or null when
		/// there is none.
		/// </summary>
		public Object GetSystemObject()
		{
			var q = ListEntitiesWithQuery<Object>("FROM Object o WHERE ClassId = " + SysDefs.GetMetaId(SystemDefinitions.ClassSystemMetaId), 1);
			return q.FirstOrDefault();
		}

		public IObject GetSiteObject()
		{
			// The site object is the object with PublicId 0.
			return GetObjectByPublicId(0);
		}

		/// <summary>
		/// LIMITED users get an empty list. Otherwise it returns classes sorted by name that are
		/// visible, are not the GeoObject class, and are not the Site class unless includeSite is
		/// set. Admins get all of these, NORMAL users only the user-editable ones, and any other
		/// user type none.
		/// </summary>
		public IEnumerable<IClassDef> ListCreatableClasses(IDbUser user, bool includeSite = false)
		{
			var retVal = new List<ClassDef>();
			if (user.UserType == ZentafenUserType.LIMITED)
			{
				return retVal;
			}

			int siteMetaId = SysDefs.GetMetaId(SystemDefinitions.ClassSiteMetaId);
			int geoMetaId = SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId);
			List<ClassDef> classDefs = LoadClassDefs().OrderBy(cd => cd.Name).ToList();
			foreach (var cd in classDefs)
			{
				// We don't allow to create Site instances (unless asked for) or pure GeoObject instances
				if ((cd.MetaId != siteMetaId || includeSite) && cd.ObjectDef.IsVisible && cd.MetaId != geoMetaId)
				{
					// IsAdmin is tested before the user type, so an admin gets every candidate
					// class.
					if (user.IsAdmin || (user.UserType == ZentafenUserType.NORMAL && cd.IsUserEditable))
					{
						retVal.Add(cd);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns a list of GeoObjectTypes for all geo objects connected to the list of object publicIds
		/// </summary>
		/// <param name="objectIds">PublicIds of objects</param>
		/// <returns>List of GeoObjectTypes</returns>
		public List<GeoObjectType> ListGeoObjectTypesForObjects(global::System.Collections.Generic.HashSet<int> objectIds)
		{
			// The stored query is formatted with the column name "MetaId" and the comma-joined
			// ids. Each MetaId read is mapped to its GeoObjectDef's type, so types can repeat in
			// the result.
			IList<GeoObjectDef> geoObjectDefs = ListEntitiesOfType<GeoObjectDef>();
			using NpgsqlDataReader reader = new NpgsqlCommand(String.Format(Resources.Select_GeoObjectFieldForObjects, "MetaId", string.Join(",", objectIds.ToArray())), _connection).ExecuteReader();
			return ReadGeoObjectTypes(reader, geoObjectDefs);
		}

		/// <summary>
		/// Returns a list of MetaIds for all geo objects connected to the list of object publicIds
		/// </summary>
		/// <param name="objectIds">PublicIds of objects</param>
		/// <returns>List of MetaIds</returns>
		public global::System.Collections.Generic.HashSet<int> ListGeoObjectSymbolIdsForObjects(global::System.Collections.Generic.HashSet<int> objectIds)
		{
			using NpgsqlDataReader reader = new NpgsqlCommand(String.Format(Resources.Select_GeoObjectFieldForObjects, "SymbolId", string.Join(",", objectIds.ToArray())), _connection).ExecuteReader();
			// The same stored query as above, formatted with "SymbolId". The set collapses
			// repeated symbol ids.
			return ReadPublicIds(reader);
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
		/// A subclass takes precedence over a class when both are given. classDef must be non-null
		/// when subClassDef is null. The count arrives as a bigint and is parsed from its text, so
		/// true means at least one linked GeoObject row.
		/// </summary>
		public bool HaveConnectedGeoObjects(IClassDef classDef, ISubClassDef subClassDef)
		{
			// sql: SELECT COUNT(go."ObjectId") FROM "Object" o JOIN "GeoRel" gr ON o."ObjectId" = gr."ObjectId" JOIN "GeoObject" go ON gr."GeoObjectId" = go."ObjectId";
			StringBuilder sql = new StringBuilder();
			sql.Append("SELECT COUNT(go.\"ObjectId\") FROM \"Object\" o JOIN \"GeoRel\" gr ON o.\"ObjectId\" = gr.\"ObjectId\" JOIN \"GeoObject\" go ON gr.\"GeoObjectId\" = go.\"ObjectId\" ");
			// With both definitions given, only SubClassId filters the rows.
			if (subClassDef != null)
				sql.Append($"WHERE o.\"SubClassId\" = {subClassDef.MetaId}");
			else
				sql.Append($"WHERE o.\"ClassId\" = {classDef.MetaId}");
			var valueCommand = new NpgsqlCommand(sql.ToString(), _connection);
			object value = valueCommand.ExecuteScalar();
			int count;
			return value != null && !Convert.IsDBNull(value) && int.TryParse(value.ToString(), out count) && count > 0;
		}

		/// <summary>
		/// The -1 on error keeps failures apart from a real count of 0.
		/// </summary>
		public int GeoObjectCountForSymbolDef(int symbolDefId)
		{
			try
			{
				var query = $"SELECT COUNT(\"ObjectId\") FROM \"GeoObject\" WHERE \"SymbolId\" = {symbolDefId}";
				var valueCommand = new NpgsqlCommand(query, _connection);
				object value = valueCommand.ExecuteScalar();
				return Convert.ToInt32(value);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return -1;
			}
		}

		/// <summary>
		/// Same pattern: a count of objects in the class, or -1 when the query fails.
		/// </summary>
		public int ObjectCountForClass(int classId)
		{
			try
			{
				var query = $"SELECT COUNT(\"ObjectId\") FROM \"Object\" WHERE \"ClassId\" = {classId}";
				var valueCommand = new NpgsqlCommand(query, _connection);
				object value = valueCommand.ExecuteScalar();
				return Convert.ToInt32(value);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return -1;
			}
		}

		/// <summary>
		/// Counts Attribute rows of one definition, or returns -1 on error.
		/// </summary>
		public int AttributeCountForAttributeDef(int metaId)
		{
			try
			{
				var query = $"SELECT COUNT(\"MetaId\") FROM \"Attribute\" WHERE \"MetaId\" = {metaId}";
				var valueCommand = new NpgsqlCommand(query, _connection);
				object value = valueCommand.ExecuteScalar();
				return Convert.ToInt32(value);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return -1;
			}
		}

		/// <summary>
		/// Counts definitions that point at the version reference, or returns -1 on error.
		/// </summary>
		public int DefinitionCountForVersionReference(int versionReferenceId)
		{
			try
			{
				var query = $"SELECT COUNT(\"MetaId\") FROM \"Definition\" WHERE \"VersionReferenceId\" = {versionReferenceId}";
				var valueCommand = new NpgsqlCommand(query, _connection);
				object value = valueCommand.ExecuteScalar();
				return Convert.ToInt32(value);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return -1;
			}
		}

		/// <summary>
		/// Maps ObjectId to PublicId for every object that some other object names as its Origin.
		/// Errors give an empty map.
		/// </summary>
		public SortedList<int, int> ListOriginIds()
		{
			try
			{
				NpgsqlCommand originsCommand = new NpgsqlCommand("SELECT \"ObjectId\", \"PublicId\" FROM \"Object\" WHERE \"ObjectId\" IN (SELECT DISTINCT \"Origin\" FROM \"Object\" WHERE \"Origin\" IS NOT NULL);", _connection);
				using NpgsqlDataReader reader = originsCommand.ExecuteReader();
				return ReadIdMapping(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return new SortedList<int, int>();
			}
		}

		/// <summary>
		/// The stored query has a "_0_" placeholder that receives an "and" clause. Example: classId
		/// 12 with fromGeoObjects and a GeoObject class MetaId of 5 gives and (o."ClassId" = 12 or
		/// o."ClassId" = 5). Without classId the placeholder becomes empty.
		/// </summary>
		public SortedList<int, DateTimeInfo> ListObjectCreateInfo(int? classId, bool fromGeoObjects)
		{
			try
			{
				var classClause = string.Empty;
				if (classId.HasValue)
				{
					var geoClause = fromGeoObjects ? $" or o.\"ClassId\" = {SysDefs.GetMetaId(SystemDefinitions.ClassGeoObjectMetaId)}" : string.Empty;
					classClause = $"and (o.\"ClassId\" = {classId}{geoClause})";
				}
				String query = Resources.Select_CreateObjectInfo.Replace("_0_", classClause);
				NpgsqlCommand objectCommand = new NpgsqlCommand(query, _connection);
				using NpgsqlDataReader reader = objectCommand.ExecuteReader();
				return ReadDateTimeInfos(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Same placeholder scheme, with a single class condition and no GeoObject option.
		/// </summary>
		public SortedList<int, DateTimeInfo> ListObjectLastEditInfo(int? classId)
		{
			try
			{
				var classClause = classId.HasValue ? $"and o.\"ClassId\" = {classId}" : string.Empty;
				String query = Resources.Select_LastEditObjectInfo.Replace("_0_", classClause);
				NpgsqlCommand objectCommand = new NpgsqlCommand(query, _connection);
				using NpgsqlDataReader reader = objectCommand.ExecuteReader();
				return ReadDateTimeInfos(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// The placeholder receives the thumbnail MetaId first, followed by an optional class
		/// condition. Example: thumbnail 7 and class 12 gives 7 and o."ClassId" = 12, so the
		/// template must put "_0_" right after a comparison.
		/// </summary>
		public global::System.Collections.Generic.HashSet<int> ListObjectsWithBlobAttributes(int? classId)
		{
			try
			{
				int thumbnailMetaId = SysDefs.GetMetaId(SystemDefinitions.AttributeThumbnailMetaId);
				string classClause = classId != null ? $"{thumbnailMetaId} and o.\"ClassId\" = {classId}" : $"{thumbnailMetaId}";
				String query = Resources.Select_ObjectsWithBlobAttributes.Replace("_0_", classClause);
				NpgsqlCommand objectCommand = new NpgsqlCommand(query, _connection);
				using NpgsqlDataReader reader = objectCommand.ExecuteReader();
				return ReadPublicIds(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// The placeholder gets an AND clause for the class, or nothing.
		/// </summary>
		public global::System.Collections.Generic.HashSet<int> ListObjectsWithFreeTextAttributes(int? classId)
		{
			try
			{
				string classClause = classId != null ? $"AND o.\"ClassId\" = {classId}" : string.Empty;
				String query = Resources.Select_ObjectsWithFreeTextAttributes.Replace("_0_", classClause);
				NpgsqlCommand objectCommand = new NpgsqlCommand(query, _connection);
				using NpgsqlDataReader reader = objectCommand.ExecuteReader();
				return ReadPublicIds(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Needs classId or subClassId; when both are null it throws, which is caught and returns
		/// an empty list with sql left null. A subclass takes precedence over a class. objectIds
		/// filters by ObjectId, and sql returns the text that was run.
		/// </summary>
		public List<RasterId> ListGeoObjectIdsWithRaster(int? classId, int? subClassId, global::System.Collections.Generic.HashSet<int> objectIds, out string sql)
		{
			sql = null;
			try
			{
				if (classId == null && subClassId == null)
				{
					throw new ApplicationException("classId and subClassId is null!");
				}
				string objectIdsWhere = objectIds != null && objectIds.Count > 0 ? " AND o.\"ObjectId\" IN (" + string.Join(", ", objectIds.ToArray()) + ")" : string.Empty;
				if (subClassId != null)
				{
					sql = $"SELECT o.\"PublicId\", go.\"ObjectId\" from \"GeoObject\" go join \"GeoRel\" gr on go.\"ObjectId\" = gr.\"GeoObjectId\" AND go.the_raster is not null join \"Object\" o on gr.\"ObjectId\" = o.\"ObjectId\" AND o.\"SubClassId\" = {subClassId.Value}{objectIdsWhere}";
				}
				else
				{
					sql = $"SELECT o.\"PublicId\", go.\"ObjectId\" from \"GeoObject\" go join \"GeoRel\" gr on go.\"ObjectId\" = gr.\"GeoObjectId\" AND go.the_raster is not null join \"Object\" o on gr.\"ObjectId\" = o.\"ObjectId\" AND o.\"ClassId\" = {classId.Value}{objectIdsWhere}";
				}
				NpgsqlCommand objectCommand = new NpgsqlCommand(sql, _connection);
				using NpgsqlDataReader reader = objectCommand.ExecuteReader();
				return ReadRasterIds(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return new List<RasterId>();
			}
		}

		/// <summary>
		/// Lists every PublicId and GeoObjectId pair that has a raster, over all objects.
		/// </summary>
		public List<RasterId> ListGeoObjectIdsWithRaster()
		{
			try
			{
				String sql = "SELECT o.\"PublicId\", go.\"ObjectId\" from \"GeoObject\" go JOIN \"GeoRel\" gr on go.\"ObjectId\" = gr.\"GeoObjectId\" AND go.the_raster is not null join \"Object\" o on gr.\"ObjectId\" = o.\"ObjectId\";";
				NpgsqlCommand objectCommand = new NpgsqlCommand(sql, _connection);
				using NpgsqlDataReader reader = objectCommand.ExecuteReader();
				return ReadRasterIds(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return new List<RasterId>();
			}
		}

		/// <summary>
		/// A null list covers every raster, while an empty list returns an empty map without a
		/// query. The select order PublicId, GeoObjectId, SRID, length must match the order
		/// ReadGeoObjectRasters reads them, because SequentialAccess allows only forward reads. The
		/// length is the byte size of the GTiff encoding.
		/// </summary>
		public SortedList<int, GeoTiff> ListGeoObjectRaster(List<RasterId> rasterIds = null)
		{
			try
			{
				if (rasterIds != null && rasterIds.Count == 0)
				{
					return new SortedList<int, GeoTiff>();
				}
				string objectIdsWhere = rasterIds != null && rasterIds.Count > 0 ? "go.\"ObjectId\" IN (" + string.Join(", ", rasterIds.Select(rId => rId.GeoObjectId).ToArray()) + ") AND" : string.Empty;
				String sql = "SELECT o.\"PublicId\", go.\"ObjectId\" as \"GeoObjectId\", ST_SRID(the_raster), length(ST_AsGDALRaster(the_raster, 'GTiff')) FROM \"GeoObject\" go JOIN \"GeoRel\" gr ON go.\"ObjectId\" = gr.\"GeoObjectId\" JOIN \"Object\" o ON gr.\"ObjectId\" = o.\"ObjectId\" WHERE " + objectIdsWhere + " the_raster is not null;";
				NpgsqlCommand geoObjectCommand = new NpgsqlCommand(sql, _connection);
				using NpgsqlDataReader reader = geoObjectCommand.ExecuteReader(CommandBehavior.SequentialAccess);
				return ReadGeoObjectRasters(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return new SortedList<int, GeoTiff>();
			}
		}

		public string SaveRasterToDirectory(GeoTiff geoTiff, string directoryPath)
		{
			NpgsqlDataReader reader = null;
			try
			{
				// The raster is encoded as GTiff by the database, and its bytes are streamed from
				// column 0.
				var query = $"SELECT ST_AsGDALRaster(the_raster, 'GTiff') as rasttiff FROM \"GeoObject\" WHERE \"ObjectId\" = {geoTiff.GeoObjectId}";
				var rasterCommand = new NpgsqlCommand(query, _connection);
				rasterCommand.Prepare();
				reader = rasterCommand.ExecuteReader();
				reader.Read();
				// HasRows is checked after Read, and no row means null is returned.
				if (!reader.HasRows)
				{
					return null;
				}
				var fileName = geoTiff.MakeFileName(directoryPath);
				// CreateNew throws when the file already exists. That error is caught and returns
				// null.
				var fileStream = new FileStream(fileName, FileMode.CreateNew);
				int index = 0;
				var buffer = new byte[4096];
				long bytesRead = 4096;
				// Copies in 4096-byte chunks until a chunk comes back short. Example: 10000 bytes
				// read as 4096, 4096 and 1808, then the loop stops. When the size is an exact
				// multiple of 4096, one extra read returns 0 and writes nothing.
				while (bytesRead == 4096)
				{
					bytesRead = reader.GetBytes(0, index, buffer, 0, 4096);
					index += (int)bytesRead;
					fileStream.Write(buffer, 0, (int)bytesRead);
				}
				fileStream.Close();
				return fileName;
			}
			catch (Exception e)
			{
				Kernel32.LogException(e);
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

		public SortedList<int, int[]> ListThumbnailAttributeInfos(int thumbnailMetaId)
		{
			return new SortedList<int, int[]>();
		}

		/// <summary>
		/// Uses the same placeholder scheme as the other stored queries. ReadRelationCounts builds
		/// the nested map.
		/// </summary>
		public SortedList<int, SortedList<int, int>> ListObjectParentRelationCounts(int? classId)
		{
			try
			{
				var classClause = classId != null ? $"AND o.\"ClassId\" = {classId}" : string.Empty;
				String query = Resources.Select_ObjectsParentRelationCounts.Replace("_0_", classClause);
				NpgsqlCommand objectCommand = new NpgsqlCommand(query, _connection);
				using NpgsqlDataReader reader = objectCommand.ExecuteReader();
				return ReadRelationCounts(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// The child counterpart of the parent relation counts, using its own stored query.
		/// </summary>
		public SortedList<int, SortedList<int, int>> ListObjectChildRelationCounts(int? classId)
		{
			try
			{
				var classClause = classId != null ? $"AND o.\"ClassId\" = {classId}" : string.Empty;
				String query = Resources.Select_ObjectsChildRelationCounts.Replace("_0_", classClause);
				NpgsqlCommand objectCommand = new NpgsqlCommand(query, _connection);
				using NpgsqlDataReader reader = objectCommand.ExecuteReader();
				return ReadRelationCounts(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// The stored query is formatted with the comma-joined object ids, and the result pairs
		/// come from the first two columns.
		/// </summary>
		public SortedList<int, int> ListGeoObjectIdToObjectIdMapping(global::System.Collections.Generic.HashSet<int> objectIds)
		{
			try
			{
				NpgsqlCommand geoObjectCommand = new NpgsqlCommand(String.Format(Resources.Select_GeoObjectIdToObjectIdMappings, string.Join(",", objectIds.ToArray())), _connection);
				using NpgsqlDataReader reader = geoObjectCommand.ExecuteReader();
				return ReadIdMapping(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Formats the stored query with the geo object ids. Failures, including those from
		/// ReadRasterObjectInfos, are logged and return null.
		/// </summary>
		public SortedList<int, RasterObjectInfo> ListRasterObjectInfos(global::System.Collections.Generic.HashSet<int> geoObjectIds)
		{
			try
			{
				NpgsqlCommand geoObjectCommand = new NpgsqlCommand(String.Format(Resources.Select_RasterObjectInfos, string.Join(",", geoObjectIds.ToArray())), _connection);
				using NpgsqlDataReader reader = geoObjectCommand.ExecuteReader();
				return ReadRasterObjectInfos(reader);
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}
		#endregion IDataAccess members

		/// <summary>
		/// Maps each ClassDef MetaId to its Definition name. A repeated MetaId would make Add
		/// throw.
		/// </summary>
		internal SortedList<int, string> LoadClassNames()
		{
			var retVal = new SortedList<int, string>();
			using (NpgsqlCommand classCommand = new NpgsqlCommand("SELECT cd.\"MetaId\", d.\"Name\" FROM \"ClassDef\" cd inner join \"Definition\" d on cd.\"MetaId\" = d.\"MetaId\"", _connection))
			{
				using NpgsqlDataReader reader = classCommand.ExecuteReader();
				while (reader.Read())
				{
					var metaId = reader.GetInt32(0);
					var name = reader.GetString(1);
					retVal.Add(metaId, name);
				}
				reader.Close();
				return retVal;
			}
		}

		internal void InitSession(bool isAdmin, string name, int objectId)
		{
			// setFilter is passed as false.
			InitSession(isAdmin, name, objectId, false);
		}

		/// <summary>
		/// Returns quietly when there is no regular session or its interceptor is not a
		/// SecurityInterceptor. Each call adds another subscription, while Close removes one.
		/// </summary>
		internal void InitSession(bool isAdmin, string name, int objectId, bool setFilter)
		{
			if (_NHibernateSession?.GetSessionImplementation() == null)
			{
				return;
			}
			var interceptor = _NHibernateSession.GetSessionImplementation().Interceptor as SecurityInterceptor;
			if (interceptor == null)
			{
				return;
			}
			interceptor.InitSecurity(isAdmin, name, objectId);
			interceptor.TransactionFinished += Interceptor_TransactionFinished;
		}

		/// <summary>
		/// Enabling sets deleteCode to a short 0 on all three filters. Both directions need the
		/// regular session.
		/// </summary>
		internal void SetDeletedFilter(bool deletedFilterOn)
		{
			_deletedFilterOn = deletedFilterOn;
			if (deletedFilterOn)
			{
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
		/// string.Format fills the arguments into the SQL text, so literal braces in the SQL must
		/// be written doubled.
		/// </summary>
		public object ExecuteScalar(string format, params object[] args)
		{
			using (var command = _connection.CreateCommand())
			{
				command.CommandText = string.Format(format, args);
				command.CommandType = CommandType.Text;
				return command.ExecuteScalar();
			}
		}

		/// <summary>
		/// The command is not disposed here, and the caller owns the returned reader and must close
		/// it.
		/// </summary>
		public NpgsqlDataReader ExecuteReader(string format, params object[] args)
		{
			var command = _connection.CreateCommand();
			command.CommandText = string.Format(format, args);
			command.CommandType = CommandType.Text;
			return command.ExecuteReader();
		}

		public int ExecuteNonQuery(string format, params object[] args)
		{
			using (var command = _connection.CreateCommand())
			{
				command.CommandText = string.Format(format, args);
				command.CommandType = CommandType.Text;
				return command.ExecuteNonQuery();
			}
		}

		#region private members

		private void Interceptor_TransactionFinished(object sender, EventArgs e)
		{
			// Passes null as sender and the interceptor's arguments on unchanged.
			TransactionFinished?.Invoke(null, e);
		}

		/// <summary>
		/// Maps the first integer column to the second. A duplicate key or a read error is logged
		/// and the map read so far is returned. The reader is closed in every case.
		/// </summary>
		private static SortedList<int, int> ReadIdMapping(NpgsqlDataReader reader)
		{
			var retVal = new SortedList<int, int>();
			try
			{
				while (reader.Read())
				{
					var objectId = reader.GetInt32(0);
					var otherId = reader.GetInt32(1);
					retVal.Add(objectId, otherId);
				}
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
			}
			finally
			{
				reader?.Close();
			}
			return retVal;
		}

		/// <summary>
		/// Keyed by PublicId. It returns an empty map when there are no rows and null on any error,
		/// such as a repeated PublicId.
		/// </summary>
		private static SortedList<int, DateTimeInfo> ReadDateTimeInfos(NpgsqlDataReader reader)
		{
			try
			{
				var retVal = new SortedList<int, DateTimeInfo>();
				if (!reader.HasRows)
				{
					return retVal;
				}
				int ordinalPublicId = reader.GetOrdinal("PublicId");
				// The time column is "min" (created) or "max" (last edit); GetOrdinal throws for a missing name.
				int ordinalDateTime = Enumerable.Range(0, reader.FieldCount).First(i => reader.GetName(i) is "min" or "max");
				// The time column is found by name and the other two by GetOrdinal, so column
				// order in the stored query does not matter.
				int ordinalObjectId = reader.GetOrdinal("ObjectId");
				while (reader.Read())
				{
					var publicId = reader.GetInt32(ordinalPublicId);
					var dateTime = reader.GetDateTime(ordinalDateTime);
					var objectId = reader.GetInt32(ordinalObjectId);
					retVal.Add(publicId, new DateTimeInfo(dateTime, objectId));
				}
				return retVal;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Reads the first column as integers into a set, so repeated ids collapse. Errors return
		/// null.
		/// </summary>
		private static global::System.Collections.Generic.HashSet<int> ReadPublicIds(NpgsqlDataReader reader)
		{
			try
			{
				var retVal = new global::System.Collections.Generic.HashSet<int>();
				if (!reader.HasRows)
				{
					return retVal;
				}
				while (reader.Read())
				{
					var i = reader.GetInt32(0);
					retVal.Add(i);
				}
				reader.Close();
				return retVal;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Each row becomes a RasterId of column 0, the PublicId, and column 1, the GeoObjectId.
		/// </summary>
		private static List<RasterId> ReadRasterIds(NpgsqlDataReader reader)
		{
			try
			{
				var retVal = new List<RasterId>();
				if (!reader.HasRows)
				{
					return retVal;
				}
				while (reader.Read())
				{
					int pId = reader.GetInt32(0);
					int gId = reader.GetInt32(1);
					retVal.Add(new RasterId(pId, gId));
				}
				reader.Close();
				return retVal;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Keyed by GeoObjectId. "st_srid" and "length" are the names PostgreSQL gives unaliased
		/// function columns.
		/// </summary>
		private static SortedList<int, GeoTiff> ReadGeoObjectRasters(NpgsqlDataReader reader)
		{
			try
			{
				var retVal = new SortedList<int, GeoTiff>();
				if (!reader.HasRows)
				{
					return retVal;
				}
				int ordinalPublicId = reader.GetOrdinal("PublicId");
				int ordinalGeoObjectId = reader.GetOrdinal("GeoObjectId");
				int ordinalSysRefId = reader.GetOrdinal("st_srid");
				int ordinalLength = reader.GetOrdinal("length");
				while (reader.Read())
				{
					var publicId = reader.GetInt32(ordinalPublicId);
					var geoObjectId = reader.GetInt32(ordinalGeoObjectId);
					var sysRefId = reader.GetInt32(ordinalSysRefId);
					var length = reader.GetInt32(ordinalLength);
					retVal.Add(geoObjectId, new GeoTiff(publicId, geoObjectId, sysRefId, length));
				}
				return retVal;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Column 0 is the object id and column 1 the relation type MetaId. The count in column 2
		/// is a bigint narrowed to int. When a pair repeats, the first count is kept. Errors are
		/// logged and return what was read so far.
		/// </summary>
		private static SortedList<int, SortedList<int, int>> ReadRelationCounts(NpgsqlDataReader reader)
		{
			var retVal = new SortedList<int, SortedList<int, int>>();
			try
			{
				if (!reader.HasRows)
				{
					return retVal;
				}
				while (reader.Read())
				{
					var objectId = reader.GetInt32(0);
					var relationTypeMetaId = reader.GetInt32(1);
					var count = (int)reader.GetInt64(2);
					if (!retVal.ContainsKey(objectId))
					{
						retVal.Add(objectId, new SortedList<int, int>());
					}
					if (!retVal[objectId].ContainsKey(relationTypeMetaId))
					{
						retVal[objectId].Add(relationTypeMetaId, count);
					}
				}
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
			}
			return retVal;
		}

		/// <summary>
		/// Maps AttributeId to MimeType, keeping a NULL MimeType as null. A repeated AttributeId
		/// throws inside and returns null.
		/// </summary>
		private static SortedList<int, string> ReadIdAndStringMapping(NpgsqlDataReader reader)
		{
			try
			{
				var retVal = new SortedList<int, string>();
				if (!reader.HasRows)
				{
					return retVal;
				}
				while (reader.Read())
				{
					var attrId = reader.GetInt32(0);
					var mimeType = !reader.IsDBNull(1) ? reader.GetString(1) : null;
					retVal.Add(attrId, mimeType);
				}
				return retVal;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Each MetaId must match a GeoObjectDef. First throws otherwise, and the method returns
		/// null.
		/// </summary>
		private static List<GeoObjectType> ReadGeoObjectTypes(NpgsqlDataReader reader, IList<GeoObjectDef> geoObjectDefs)
		{
			try
			{
				var retVal = new List<GeoObjectType>();
				if (!reader.HasRows)
				{
					return retVal;
				}
				while (reader.Read())
				{
					var metaId = reader.GetInt32(0);
					GeoObjectType geoObjectType = geoObjectDefs.First(god => god.MetaId == metaId).GeoObjectType;
					retVal.Add(geoObjectType);
				}
				return retVal;
			}
			catch (Exception e)
			{
				Kernel32.DebugLog(e.ToString());
				return null;
			}
		}

		/// <summary>
		/// Has no catch of its own, so read errors reach the caller's handler.
		/// </summary>
		private static SortedList<int, RasterObjectInfo> ReadRasterObjectInfos(NpgsqlDataReader reader)
		{
			var retVal = new SortedList<int, RasterObjectInfo>();
			if (!reader.HasRows)
			{
				return retVal;
			}
			int ordinalPublicId = reader.GetOrdinal("PublicId");
			int ordinalGeoPublicId = reader.GetOrdinal("GeoPublicId");
			int ordinalGeoObjectId = reader.GetOrdinal("GeoObjectId");
			int ordinalClass = reader.GetOrdinal("Class");
			int ordinalSubClass = reader.GetOrdinal("SubClass");
			while (reader.Read())
			{
				var publicId = reader.GetInt32(ordinalPublicId);
				var geoPublicId = reader.GetInt32(ordinalGeoPublicId);
				var geoObjectId = reader.GetInt32(ordinalGeoObjectId);
				var className = reader.GetString(ordinalClass);
				string subClassName = !reader.IsDBNull(ordinalSubClass) ? reader.GetString(ordinalSubClass) : null;
				retVal.Add(geoObjectId, new RasterObjectInfo(publicId, geoPublicId, geoObjectId, className, subClassName));
			}
			return retVal;
		}

		#endregion private members

		#region Interface
		/// <summary>
		/// Exposes the same DAO through the interface.
		/// </summary>
		IDataDAO IDbFacade.DataDAO => DataDAO;

	    /// <summary>
	    /// Created from _connection on first access.
	    /// </summary>
	    public ISysDefs SysDefs => _sysDefs ?? (_sysDefs = global::Zentafen.Db.Common.SysDefs.CreateSysDefs(_connection));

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
			return QueryObjectsByValue(columnName, value).Select(o => o as IObject).ToList();
		}

		/// <summary>
		/// Maps an interface name to its entity type and lists that entity through
		/// ListEntitiesOfType, so the four definition types keep their fetch joins. Any other name
		/// returns null.
		/// </summary>
		IList<T> IDbFacade.ListEntitiesOfIType<T>()
		{
			var t = typeof(T).Name;
			if (t == "IDefinition")
			{
				return ListEntitiesOfType<Definition>().Select(def => def as IDefinition).ToList() as IList<T>;
			}
			if (t == "IInfoGroupDef")
			{
				return ListEntitiesOfType<InfoGroupDef>().Select(igd => igd as IInfoGroupDef).ToList() as IList<T>;
			}
			if (t == "IClassDef")
			{
				return ListEntitiesOfType<ClassDef>().Select(cd => cd as IClassDef).ToList() as IList<T>;
			}
			if (t == "ISubClassDef")
			{
				return ListEntitiesOfType<SubClassDef>().Select(scd => scd as ISubClassDef).ToList() as IList<T>;
			}
			if (t == "IRelationTypeDef")
			{
				return ListEntitiesOfType<RelationTypeDef>().Select(rtd => rtd as IRelationTypeDef).ToList() as IList<T>;
			}
			if (t == "IAttributeDef")
			{
				return ListEntitiesOfType<AttributeDef>().Select(attrDef => attrDef as IAttributeDef).ToList() as IList<T>;
			}
			if (t == "IObject")
			{
				return ListEntitiesOfType<Object>().Select(obj => obj as IObject).ToList() as IList<T>;
			}
			if (t == "IGeoObjectDef")
			{
				return ListEntitiesOfType<GeoObjectDef>().Select(god => god as IGeoObjectDef).ToList() as IList<T>;
			}
			if (t == "IVersionReference")
			{
				return ListEntitiesOfType<VersionReference>().Select(ver => ver as IVersionReference).ToList() as IList<T>;
			}
			if (t == "IAlternativeDef")
			{
				return ListEntitiesOfType<AlternativeDef>().Select(altDef => altDef as IAlternativeDef).ToList() as IList<T>;
			}
			if (t == "IAlternativeMember")
			{
				return ListEntitiesOfType<AlternativeMember>().Select(altMember => altMember as IAlternativeMember).ToList() as IList<T>;
			}
			if (t == "IAttributeMember")
			{
				return ListEntitiesOfType<AttributeMember>().Select(attrMember => attrMember as IAttributeMember).ToList() as IList<T>;
			}
			if (t == "ISymbolDef")
			{
				return ListEntitiesOfType<SymbolDef>().Select(sd => sd as ISymbolDef).ToList() as IList<T>;
			}
			if (t == "IRelationDef")
			{
				return ListEntitiesOfType<RelationDef>().Select(rd => rd as IRelationDef).ToList() as IList<T>;
			}
			return null;
		}

		IList<IDefinition> IDbFacade.ListDefinitions()
		{
			return ListDefinitions().Select(def => def as IDefinition).ToList();
		}

		/// <summary>
		/// Accepts either the interface name or the entity name and delegates to the public
		/// Get&lt;T&gt;, so a ClassDef request goes through the cache. Other types throw.
		/// </summary>
		T IDbFacade.Get<T>(int id)
		{
			var t = typeof(T).Name;
			if (t == "IAttributeDef" || t == "AttributeDef")
			{
				return (T)(object)Get<AttributeDef>(id);
			}
			if (t == "IAlternativeDef" || t == "AlternativeDef")
			{
				return (T)(object)Get<AlternativeDef>(id);
			}
			if (t == "IClassDef" || t == "ClassDef")
			{
				return (T)(object)Get<ClassDef>(id);
			}
			if (t == "IDefinition" || t == "Definition")
			{
				return (T)(object)Get<Definition>(id);
			}
			if (t == "IInfoGroupDef" || t == "InfoGroupDef")
			{
				return (T)(object)Get<InfoGroupDef>(id);
			}
			if (t == "IObject" || t == "Object")
			{
				return (T)(object)Get<Object>(id);
			}
			if (t == "IEvent" || t == "Event")
			{
				return (T)(object)Get<Event>(id);
			}
			if (t == "IRelationTypeDef" || t == "RelationTypeDef")
			{
				return (T)(object)Get<RelationTypeDef>(id);
			}
			if (t == "IRelationDef" || t == "RelationDef")
			{
				return (T)(object)Get<RelationDef>(id);
			}
			if (t == "ISubClassDef" || t == "SubClassDef")
			{
				return (T)(object)Get<SubClassDef>(id);
			}
			if (t == "IObjectDef" || t == "ObjectDef")
			{
				return (T)(object)Get<ObjectDef>(id);
			}
			if (t == "IGeoObjectDef" || t == "GeoObjectDef")
			{
				return (T)(object)Get<GeoObjectDef>(id);
			}
			if (t == "IVersionReference" || t == "VersionReference")
			{
				return (T)(object)Get<VersionReference>(id);
			}
			throw new ApplicationException("T IDbFacade.Get<T>(id) T of type: " + typeof(T).FullName + " is not supported!");
		}

		IList<IObject> IDbFacade.ListObjectsByClass(int classId)
		{
			// The same criteria lookup as ListObjectsByClass, with each result cast to IObject.
			return QueryObjectsByValue("ClassId", classId).Select(obj => obj as IObject).ToList();
		}

		IList<IObject> IDbFacade.ListObjectsBySubClass(int subClassId)
		{
			return QueryObjectsByValue("SubClassId", subClassId).Select(obj => obj as IObject).ToList();
		}

		IList<IAttribute> IDbFacade.ListAttributesByAttributeDef(int metaId)
		{
			// Each Attribute is cast to IAttribute.
			return ListAttributesByAttributeDef(metaId).Select(attr => attr as IAttribute).ToList();
		}

		IList<IClassDef> IDbFacade.LoadClassDefs()
		{
			// Keeps the fetch joins of LoadClassDefs.
			return LoadClassDefs().Select(cd => cd as IClassDef).ToList();
		}

		IObject IDbFacade.GetSystemObject()
		{
			return GetSystemObject();
		}

		#endregion Interface
	}
}
