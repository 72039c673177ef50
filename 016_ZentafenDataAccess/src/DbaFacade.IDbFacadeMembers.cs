/*
 * DbaFacade fulfils IDbFacade mostly by forwarding to the shared _dbCache, picking the cache call
 * for a generic request by matching the simple name of typeof(T) against fixed strings. Raw SQL
 * helpers build command text with string.Format and run it on _connection. Edited entities are
 * either queued in _baseObjectsAltered or handed to _currentTransaction when one is active.
 * DiscardUnsavedEntities empties that queue, deletes the rows already written for the queued
 * objects and their dependants, then releases their public ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Npgsql;
using System.Data;
using Zentafen.DataAccess.Entities;
using Object = Zentafen.DataAccess.Entities.Object;
using Attribute=Zentafen.DataAccess.Entities.Attribute;
using Zentafen.SystemUtils;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Data;
using System.Data.Common;
using Zentafen.Translations;

namespace Zentafen.DataAccess
   {
   #region DbFacade : IDbFacade

   public partial class DbaFacade : IDbFacade
      {

      #region IDbFacade Members

      #region IDbFacade Members

      /// <summary>
      /// Only interface names match here, compared without namespace, so T = IClassDef works while
      /// T = ClassDef falls through to null. Each case projects the cache values to the interface,
      /// giving a List of that interface, and the final as IList&lt;T&gt; succeeds because T is
      /// that same interface. Unknown types return null instead of throwing, unlike Get&lt;T&gt;.
      /// </summary>
      IList<T> IDbFacade.ListEntitiesOfIType<T>() 
         {
         string name = typeof(T).Name;

         switch (name)
            {
            case "IDefinition":
               return _dbCache.ListDefinitions().Values.Select(def => def as IDefinition).ToList() as IList<T>;

            case "IInfoGroupDef":
               return _dbCache.ListInfoGroupDefs().Values.Select(igd => igd as IInfoGroupDef).ToList() as IList<T>;

            case "IClassDef":
               return _dbCache.ListClassDefs().Values.Select(cd => cd as IClassDef).ToList() as IList<T>;

            case "ISubClassDef":
               return _dbCache.ListSubClassDefs(null).Values.Select(cd => cd as ISubClassDef).ToList() as IList<T>;

            case "IRelationDef":
               return _dbCache.ListRelationDefs().Values.Select(rtd => rtd as IRelationDef).ToList() as IList<T>;

            case "IRelationTypeDef":
               return _dbCache.ListRelationTypeDefs().Values.Select(rtd => rtd as IRelationTypeDef).ToList() as IList<T>;

            case "IAttributeDef":
               return _dbCache.ListAttributeDefs().Values.Select(attrDef => attrDef as IAttributeDef).ToList() as IList<T>;

            case "IGeoObjectDef":
               return _dbCache.ListGeoObjectDefs().Values.Select(god => god as IGeoObjectDef).ToList() as IList<T>;

            case "IGeoObject":
               return _dbCache.ListGeoObjects().Values.Select(god => god as IGeoObject).ToList() as IList<T>;

            case "IVersionReference":
               return _dbCache.ListVersionReferences().Values.Select(ver => ver as IVersionReference).ToList() as IList<T>;

            case "IObject":
               return _dbCache.ListObjects().Values.Select(obj => obj as IObject).ToList() as IList<T>;

            case "ISymbolDef":
               return _dbCache.ListSymbolDefs().Values.Select(sd => sd as ISymbolDef).ToList() as IList<T>;

            case "IGeoRel":
               // GeoRels and ObjectRels come back as plain sequences, so they are projected
               // directly with no .Values step.
               return _dbCache.ListGeoRels(null).Select(sd => sd as IGeoRel).ToList() as IList<T>;

            case "IRelationRule":
               return _dbCache.ListRelationRules().Values.Select(rr => rr as IRelationRule).ToList() as IList<T>;

            case "IObjectRel":
               return _dbCache.ListObjectRels().Select(or => or as IObjectRel).ToList() as IList<T>;
            }

         return null;
         }

      /// <summary>
      /// Both the concrete and the interface simple name are accepted for each entity, e.g.
      /// "ClassDef" and "IClassDef" both reach GetClassDef. The (T)(object) double cast is needed
      /// because the compiler cannot convert the cache's concrete return type straight to an open
      /// T.
      /// </summary>
      T IDbFacade.Get<T>(int id) 
         {
         string clz = typeof(T).Name;

         switch (clz)
            {
            case "AttributeDef":
            case "IAttributeDef":
               return (T)(object)_dbCache.GetAttributeDef(id);

            case "ClassDef":
            case "IClassDef":
               return (T)(object)_dbCache.GetClassDef(id);

            case "Definition":
            case "IDefinition":
               return (T)(object)_dbCache.GetDefinition(id);

            case "InfoGroupDef":
            case "IInfoGroupDef":
               return (T)(object)_dbCache.GetInfoGroupDef(id);

            case "Object":
            case "IObject":
               return (T)(object)_dbCache.GetObject(id);

            case "RelationTypeDef":
            case "IRelationTypeDef":
               return (T)(object)_dbCache.GetRelationTypeDef(id);

            case "RelationDef":
            case "IRelationDef":
               return (T)(object)_dbCache.GetRelationDef(id);

            case "SubClassDef":
            case "ISubClassDef":
               return (T)(object)_dbCache.GetSubClassDef(id);

            case "SymbolDef":
            case "ISymbolDef":
               return (T)(object)_dbCache.GetSymbolDef(id);

            case "GeoObjectDef":
            case "IGeoObjectDef":
               return (T)(object)_dbCache.GetGeoObjectDef(id);

            case "GeoObject":
            case "IGeoObject":
               return (T)(object)_dbCache.GetGeoObject(id);

            case "GeoRel":
            case "IGeoRel":
               return (T)(object)_dbCache.GetGeoRel(id);

            case "AlternativeDef":
            case "IAlternativeDef":
               return (T)(object)_dbCache.GetAlternativeDef(id);

            case "Event":
            case "IEvent":
               return (T)(object)_dbCache.GetEvent(id);

            }

         // Any name not listed above ends here, and the message carries the full type name so the
         // caller can tell which T was asked for.
         throw new ApplicationException("T IDbFacade.Get<T>(id) T of type: " + typeof(T).FullName + " is not supported!");
         }

      IList<IObject> IDbFacade.ListObjectsByClass(int classId) 
         {
         // The `as` projection turns the concrete list into IList<IObject>; an element that is not
         // an IObject would become null.
         return this.ListObjectsByClass(classId).Select(obj => obj as IObject).ToList();
         }

      IList<IObject> IDbFacade.ListObjectsBySubClass(int subClassId) 
         {
         return this.ListObjectsBySubClass(subClassId).Select(obj => obj as IObject).ToList();
         }

      /// <summary>
      /// Lists all object names i database.
      /// </summary>
      /// <param name="classMetaId">If not null only that class is listed.</param>
      /// <param name="subClassMetaId">If not null only that subclass is listed.</param>
      /// <returns>Sorted set of unique object names.</returns>
      public SortedSet<string> ListObjectNames(int? classMetaId, int? subClassMetaId) 
         {
         try
            {
            // Lista alla namn på objeckt
            string sql = "";

            // Filters nest: classMetaId 5 with subClassMetaId 7 gives WHERE "ClassId" = 5 AND
            // "SubClassId" = 7, while a subClassMetaId given without classMetaId is ignored and
            // every name is listed.
            if (classMetaId.HasValue)
               {
               if (subClassMetaId.HasValue)
                  {
                  sql = $"SELECT DISTINCT \"Name\" FROM \"Object\" WHERE \"ClassId\" = {classMetaId.Value} " +
                        $"AND \"SubClassId\" = {subClassMetaId.Value}";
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

            // DISTINCT already removes duplicates in the database; the SortedSet also orders the
            // names with the default string comparer.
            SortedSet<string> names = new SortedSet<string>();

            NpgsqlDataReader reader = _connection.CreateDbCommand(sql).ExecuteReader();

            while (reader.Read())
               {
               string name = reader["Name"].ToString();

               if (name != null)
                  names.Add(name);
               }

            reader.Close();

            return names;
            }
         catch (Exception e)
            {
            // Every failure is logged and turned into null, so callers have to tell null apart
            // from an empty set.
            Kernel32.LogException(e);

            return null;
            }
         }


      /// <summary>
      /// Lists attributes of specified metaId.
      /// </summary>
      /// <param name="metaId">Class or attribute metaId.</param>
      /// <returns>List of attributes.</returns>
      public IList<IAttribute> ListAttributesByAttributeDef(int metaId) 
         {
         // The result comes straight from the cache; the metaId is passed through unchanged.
         return this._dbCache.ListAttributes(metaId).Select(attr => attr as IAttribute).ToList();
         }

      /// <summary>
      /// Forces loading of ClassDefs (normaly for informing user of progress).
      /// </summary>
      IList<IClassDef> IDbFacade.LoadClassDefs() 
         {
         // Calls the facade's own ListClassDefs rather than the cache, so loading happens as a
         // side effect and the dictionary values are then exposed as IClassDef.
         return this.ListClassDefs().Values.Select(cd => cd as IClassDef).ToList();
         }

      IObject IDbFacade.GetSystemObject()
         {
         return this.GetSystemObject();
         }

      /// <summary>
      /// Clear the chache of this database facade.
      /// </summary>
      public void ClearCache() 
         {
         _dbCache.Clear();
         }

      internal void InitSession(bool isAdmin, string name, int objectId, bool setFilter)
         {
         // With no _dbSession nothing happens; otherwise the interceptor, when present, receives
         // the admin flag, name and object id.
         if (_dbSession != null)
            _securityInterceptor?.InitSecurity(isAdmin, name, objectId);
         }

      #endregion

      /// <summary>
      /// Performs a direct SQL query returning one single value.
      /// </summary>
      public object ExecuteScalar(string format, params object[] args)
         {
         using (var cmd = _connection.CreateCommand())
            {
            // Placeholders such as {0} are replaced by the text of each argument, so literal
            // braces in the SQL must be written as {{ and }} to survive string.Format.
            cmd.CommandText = string.Format(format, args);
            cmd.CommandType = CommandType.Text;

            return cmd.ExecuteScalar();
            }
         }

      /// <summary>
      /// Performs a direct SQL query returning a NpgsqlDataReader.
      /// </summary>
      public NpgsqlDataReader ExecuteReader(string format, params object[] args)
         {
         // The command is not wrapped in using because the open reader is handed to the caller,
         // who owns it and should close it.
         ReliableNpgsqlCommand dbCommand = _connection.CreateDbCommand(string.Format(format, args));
         dbCommand.CommandType = CommandType.Text;

         return dbCommand.ExecuteReader();
         }

      /// <summary>
      /// Performs a direct SQL query and reads rows into FindDialogRow.
      /// </summary>
      internal List<FindDialogRow> ExecuteToFindRows(string format, params object[] args)
         {
         // The command is disposed when ReadFindRows returns, so that method has to consume the
         // reader before then.
         using (var dbCommand = _connection.CreateDbCommand(string.Format(format, args)))
            {
            dbCommand.CommandType = CommandType.Text;
            // The arguments also go as parameters @p0, @p1, ... for the texts that take their values so.
            for (var i = 0; i < args.Length; i++) dbCommand.Parameters.Add(new NpgsqlParameter("p" + i, args[i]));

            return ReadFindRows(dbCommand.ExecuteReader());
            }
         }

      /// <summary>
      /// Performs a direct SQL query and does not return anything. Autocommited after execution.
      /// </summary>
      public int ExecuteNonQuery(string format, params object[] args)
         {
         using (var cmd = _connection.CreateCommand())
            {
            cmd.CommandText = string.Format(format, args);
            cmd.CommandType = CommandType.Text;

            // Returns the affected-row count reported by the provider.
            return cmd.ExecuteNonQuery();
            }
         }

      /// <summary>
      /// Collects baseobject for later Save operation.
      /// </summary>
      public void EntityObjectUpdated(Base baseObject) 
         {
         // Outside a transaction the change is queued on the facade; inside one, the transaction
         // collects it instead.
         if (_currentTransaction == null)
            {
            // Keep those untill SmartSave or DiscardUnsavedEntities
            _baseObjectsAltered ??= new List<Base>();

            // Contains uses Equals, so an object edited several times is queued once.
            if (!_baseObjectsAltered.Contains(baseObject))
               {
               _baseObjectsAltered.Add(baseObject);
               }
            }
         else
            {
            _currentTransaction.AddBaseObject(baseObject);
            }
         }

      internal List<Base> GetBaseObjectsAltered() 
         {
         // When nothing was ever queued a fresh empty list is returned, so adding to it does not
         // change facade state; otherwise the live list itself is returned.
         return _baseObjectsAltered ?? new List<Base>();
         }

      internal void ClearBaseObjectsAlteredList() 
         {
         _baseObjectsAltered?.Clear();
         }

      public bool HaveUnsavedEntities() 
         {
         return _baseObjectsAltered != null && _baseObjectsAltered.Any();
         }

      public void DiscardUnsavedEntities() 
         {
         if (_baseObjectsAltered == null)
            return;

         // Each queued object adds itself and its dependants to the shared list through the ref
         // parameter, so the work below covers the whole dependent graph.
         List<Base> dependingObjects = new List<Base>();
         foreach (Base baseObject in _baseObjectsAltered)
            {
            baseObject.ExtractBaseObjects(ref dependingObjects);
            }

         // A PublicId of 0 means none was assigned, so only nonzero ids are collected for release.
         List<int> publicIdToRelease = dependingObjects
            .Where(bo => bo is Object o && o.PublicId != 0)
            .Select(bo => ((Object)bo).PublicId)
            .ToList();

         // Only objects that already have a primary key have rows to remove; they are ordered by
         // ascending DeleteOrderNo, so an object numbered 1 is deleted before one numbered 2.
         List<Base> createdWithPk = dependingObjects
            .Where(bo => bo.HavePrimaryKey)
            .OrderBy(bo => bo.DeleteOrderNo)
            .ToList();

         dependingObjects.Clear();
         // Both lists are emptied before any delete runs; the work continues from the two derived
         // lists.
         _baseObjectsAltered.Clear();

         Kernel32.DebugLog("withPk: {0}", createdWithPk.Count);

         foreach (Base baseObject in createdWithPk)
            {
            Kernel32.DebugLog("Trying to delete created object {0}, #{1}", baseObject.GetType().Name, baseObject.PrimaryKey);
            DbCommand dbCommand = baseObject.CreateDeleteCommand(_connection);
            // Each delete runs as its own command on _connection.
            dbCommand.ExecuteNonQuery();
            }

         foreach (int pcId in publicIdToRelease)
            {
            // Public ids are released only after all the delete commands have run.
            DataDAO.PublicIdManager.ReleasePublicId(pcId);
            }
         }

      #endregion

      /// <summary>
      /// Field holder for one search result, filled row by row from the reader in
      /// ExecuteToFindRows.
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
      }

   #endregion

   }
