/*
 * Links a geo-object definition to an object definition by their two ids and resolves each end
 * lazily from the DbCache on first read. Key joins the ids with an underscore; for example
 * GeoObjDefId 5 and ObjectDefId 12 give "5_12". GeoObjDef is a second name for GeoObjectDef and
 * reads and writes the same backing field.
 */
using System.Diagnostics;

namespace Zentafen.DataAccess.Entities
{
    public class GeoObjectRule
    {
        public GeoObjectRule(DbaFacade dbFacade)
        {
            DbCache = dbFacade.GetDbCache();
        }

        private DbCache DbCache { get; }

        public int GeoObjDefId { get; set; }

        public int ObjectDefId { get; set; }

        public string Key => string.Format("{0}_{1}", GeoObjDefId, ObjectDefId);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GeoObjectDef _geoObjectDef;
        public GeoObjectDef GeoObjectDef
        {
            // A null lookup result is not kept, so the cache is asked again on the next read.
            get { return _geoObjectDef ?? (_geoObjectDef = DbCache.GetGeoObjectDef(GeoObjDefId)); }
            set { _geoObjectDef = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectDef _objectDef;
        public ObjectDef ObjectDef
        {
            get { return _objectDef ?? (_objectDef = DbCache.GetObjectDef(ObjectDefId)); }
            set { _objectDef = value; }
        }

        public GeoObjectDef GeoObjDef
        {
            get { return GeoObjectDef; }
            set { GeoObjectDef = value; }
        }
    }
}
