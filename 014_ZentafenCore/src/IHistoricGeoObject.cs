
/*
 * A stored past state of a geo object under an event. ObjectId and SymbolId are nullable, so a
 * record may exist without either.
 */
namespace Zentafen.Db.Common
{
    using NetTopologySuite.Geometries;
    public interface IHistoricGeoObject
    {
        int Id { get; set; }
        int? ObjectId { get; set; }
        int EventId { get; set; }
        int MetaId { get; set; }
        int? SymbolId { get; set; }
        Geometry Geometry { get; set; }
        Raster Raster { get; set; }
        
        IEvent Event { get; set; }
    }
}
