/*
 * Acts as a single entry point over the database. It exposes MetaDAO, DataDAO and SysDefs, loads
 * entities by id, class or column value, and offers summary queries keyed by object, class or geo
 * object id. Lower-level work goes through BeginTransaction or BeginAttributeTransaction, which
 * return the disposable IDbTransaction, and through ExecuteScalar, ExecuteReader and
 * ExecuteNonQuery. Cache control sits alongside in ClearCache, Evict, Refresh and the Preload
 * methods.
 */
using System.Collections;
using Zentafen.Db.Common.Data;
using Zentafen.Db.Common.Interfaces;
using NetTopologySuite.Geometries;
using Npgsql;
using NHibernate.SqlCommand;
using System.Collections.Generic;
using System;
using System.Data;

namespace Zentafen.Db.Common
{
    public interface IDbFacade
    {
        /// <summary>
        /// With no argument, clearPool is false; passing true is the only way to ask Close to clear
        /// the pool as well.
        /// </summary>
        void Close(bool clearPool = false);

        IMetaDAO MetaDAO { get; }
        IDataDAO DataDAO { get; }
        ISysDefs SysDefs { get; }

        void ClearCache();
        void SaveNewEntity(object entityObject, bool useStatelessSession = false);

        /// <summary>
        /// Both take a column name plus a value of any type; the generic form returns entities of T
        /// instead of IObject.
        /// </summary>
        IList<IObject> QueryObjectsByValue(string columnName, object value);
        IList<T> ListEntitiesOfTypeByValue<T>(string columnName, object value);

        IObject GetObjectByObjectId(int objectId);
        IObject GetObjectByPublicId(int publicId);
        IClassDef GetObjectClassByPublicId(int publicId);
        T Get<T>(int id);
        IList<T> ListEntitiesOfType<T>();
        IList<T> ListEntitiesOfIType<T>();
        IList<IObject> ListObjectsByClass(int classId);
        IList<IObject> ListObjectsBySubClass(int subClassId);
        IList<IDefinition> ListDefinitions();
        IList<IClassDef> LoadClassDefs();
        byte[] GetBinaryValue(int attributeId);
        void SetBinaryValue(int attributeId, byte[] value);
        ReliableNpgsqlCommand MakeSetBinaryValueCommand();

        /// <summary>
        /// The int? type allows a null objectId; several List queries below take a nullable class
        /// or object id in the same way.
        /// </summary>
        SortedList<int, string> ListAttributesWithBinaryValue(int? objectId);
        IList<IAttributeDef> GetBlobDefsForGenericStorage(IObject obj);
        IList<IAttribute> GetExistingBlobs(IObject obj, BLOBType blobType);

        SortedSet<string> ListObjectNames(int? classMetaId = null, int? subClassMetaId = null);
        IList<IAttribute> ListAttributesByAttributeDef(int metaId);
        SortedList<int, int> ListOriginIds();
        SortedList<int, DateTimeInfo> ListObjectCreateInfo(int? classId, bool fromGeoObjects);
        SortedList<int, DateTimeInfo> ListObjectLastEditInfo(int? classId);
        HashSet<int> ListObjectsWithBlobAttributes(int? classId);
        HashSet<int> ListObjectsWithFreeTextAttributes(int? classId);
        /// <summary>
        /// Results nest: an outer SortedList keyed by int holds an inner SortedList&lt;int, int&gt;
        /// of counts.
        /// </summary>
        SortedList<int, SortedList<int, int>> ListObjectParentRelationCounts(int? classId);
        SortedList<int, SortedList<int, int>> ListObjectChildRelationCounts(int? classId);
        SortedList<int, int> ListGeoObjectIdToObjectIdMapping(HashSet<int> objectIds);
        SortedList<int, RasterObjectInfo> ListRasterObjectInfos(HashSet<int> geoObjectIds);
        /// <summary>
        /// The out sql parameter hands back a string alongside the list. The parameterless overload
        /// takes no filters at all.
        /// </summary>
        List<RasterId> ListGeoObjectIdsWithRaster(int? classId, int? subClassId, HashSet<int> objectIds, out string sql);
        List<RasterId> ListGeoObjectIdsWithRaster();
        /// <summary>
        /// rasterIds defaults to null, so calling ListGeoObjectRaster() with no argument is legal.
        /// </summary>
        SortedList<int, GeoTiff> ListGeoObjectRaster(List<RasterId> rasterIds = null);
        string SaveRasterToDirectory(GeoTiff geoTiff, string directoryPath);
        SortedList<int, int[]> ListThumbnailAttributeInfos(int thumbnailMetaId);

        List<GeoObjectType> ListGeoObjectTypesForObjects(HashSet<int> objectIds);
        HashSet<int> ListGeoObjectSymbolIdsForObjects(HashSet<int> objectIds);

        bool HaveConnectedGeoObjects(IClassDef classDef);
        bool HaveConnectedGeoObjects(ISubClassDef subClassDef);
        bool HaveConnectedGeoObjects(IClassDef classDef, ISubClassDef subClassDef);

        int GeoObjectCountForSymbolDef(int symbolDefId);
        int ObjectCountForClass(int classId);
        int AttributeCountForAttributeDef(int metaId);
        int DefinitionCountForVersionReference(int versionReferenceId);

        SortedList<int, SpatialSystem> ListSpatialSystems();
        SortedList<int, HeightSystem> ListHeightSystems();

        IList<IClassDef> ListClassesWithGeometry();
        IList<IClassDef> ListClassesWithObjects();

        IList<ISubClassDef> ListSubClassesWithObjects(int classMetaId);
        IList<ISubClassDef> ListSubClassesWithObjects();

        IList<ISubClassDef> ListSubClassesWithGeometry(int? classMetaId, IGeoObjectDef geoObjectDef = null);
        bool HasSubclassLessObjectWithGeometry(int classMetaId, IGeoObjectDef geoObjectDef = null);

        bool ClassHasObjects(int classId);
        bool SubClassHasObjects(int subClassId);

        IObject GetSystemObject();

        void Evict(object obj);
        void Refresh(object obj);
        void ReloadClassSubclassSymbols();

        IObject GetSiteObject();

        IEnumerable<IClassDef> ListCreatableClasses(IDbUser user, bool includeSite = false);
        bool ObjectIdIsOrigin(int objectId);
        List<IObject> ListCreators();
        List<DateTime> ListCreatedTimes();

        // Utility methods
        bool ClassIsPreloaded(int classId);
        /// <summary>
        /// PreloadClassAttributes is overloaded on whether an attributeDefId is given. Each form is
        /// paired with an IsPreloaded check that takes the same arguments.
        /// </summary>
        void PreloadClassAttributes(int classId);
        bool ClassAttributeDefIsPreloaded(int classId, int attributeDefId);
        void PreloadClassAttributes(int classId, int attributeDefId);

        /// <summary>
        /// Both transaction methods default to ReadCommitted and return IDbTransaction, which
        /// extends IDisposable, so a using block can bound its lifetime.
        /// </summary>
        IDbTransaction BeginTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted);
        IDbTransaction BeginAttributeTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted);
        object ExecuteScalar(string format, params object[] args);
        /// <summary>
        /// The returned NpgsqlDataReader keeps its connection busy until it is closed or disposed.
        /// Dispose it before issuing another command on the same connection.
        /// </summary>
        NpgsqlDataReader ExecuteReader(string format, params object[] args);
        int ExecuteNonQuery(string format, params object[] args);
    }
}
