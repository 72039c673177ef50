/*
 * A record of a deleted object tied to an event. It keeps the class and subclass as strings, along
 * with the object and public ids.
 */
namespace Zentafen.Db.Common
{
    public interface IDeletedObject
    {
        int EventId { get; set; }
        string Class { get; set; }
        string SubClass { get; set; }
        int ObjectId { get; set; }
        int PublicId { get; set; }

        IEvent Event { get; set; }
    }
}
