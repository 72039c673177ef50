
/*
 * A fully settable, flat copy of a geo object's ids, symbol, owner and geometry.
 * Equals(IGeoObject) compares it against a live geo object.
 */
namespace Zentafen.Db.Common
{
    using NetTopologySuite.Geometries;
    public interface IGeoObjectCache
    {
        int GeoObjectId { get; set; }
        int PublicId { get; set; }
        int MetaId { get; set; }
        int? SymbolId { get; set; }

        IObject Object { get; set; }
        Geometry Geometry { get; set; }

        bool Equals(IGeoObject geoObject);
    }
}
