/*
 * A link row joining an object to an event, by id and by reference.
 */
namespace Zentafen.Db.Common
{
    public interface IObjectEventRel
    {
        int EventId { get; set; }
        int ObjectId { get; set; }
        
        IEvent Event { get; }
        IObject Object { get; }
    }
}
