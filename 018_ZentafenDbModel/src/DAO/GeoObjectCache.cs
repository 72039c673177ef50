/*
 * Captures a geo object's identifiers, meta id, symbol id and geometry once, at construction,
 * together with a related object, and later compares that snapshot against an entity by meta id,
 * symbol id and geometry.
 */
using Zentafen.Db.Common;
using NetTopologySuite.Geometries;

namespace Zentafen.DbModel.DAO
{
    using Geometry = NetTopologySuite.Geometries.Geometry;
    public class GeoObjectCache(IGeoObject geoObject, IObject relObject): IGeoObjectCache
    {
        public int GeoObjectId { get; set; } = geoObject.ObjectId;

        /// <summary>
        /// Read through geoObject.Object when the cache is built, so the geo object's owning object
        /// must already be loaded.
        /// </summary>
        public int PublicId { get; set; } = geoObject.Object.PublicId;

        public int MetaId { get; set; } = geoObject.MetaId;

        public int? SymbolId { get; set; } = geoObject.SymbolId;

        public Zentafen.DbModel.Entities.Object? Object { get; set; } = relObject as Zentafen.DbModel.Entities.Object;

        public NetTopologySuite.Geometries.Geometry Geometry { get; set; } = geoObject.Geometry;

        public bool Equals(Zentafen.DbModel.Entities.GeoObject geoObject)
        {
            if (MetaId != geoObject.MetaId)
            {
                return false;
            }

            // Nullable comparison: two null symbol ids count as equal, while null against a value
            // differs.
            if (SymbolId != geoObject.SymbolId)
            {
                return false;
            }

            return Geometry.Equals(geoObject.Geometry);
        }

        /// <summary>
        /// Assigning anything other than the entity Object type stores null.
        /// </summary>
        IObject IGeoObjectCache.Object { get => Object; set => Object = value as Zentafen.DbModel.Entities.Object; }

        bool IGeoObjectCache.Equals(IGeoObject geoObject) => Equals(geoObject as Zentafen.DbModel.Entities.GeoObject);
    }
}
