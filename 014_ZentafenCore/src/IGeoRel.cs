/*
 * A link between one geo object and one object, by id and by reference.
 */
namespace Zentafen.Db.Common
{
    public interface IGeoRel
    {
        int GeoObjectId { get; set; }
        int ObjectId { get; set; }
        
        IObject Object { get; }
        IGeoObject GeoObject { get; }
    }
}
