/*
 * A link row joining an event to a definition, holding both ids and the resolved objects.
 */
namespace Zentafen.Db.Common
{
    public interface IDefinitionEventRel
    {
        int EventId { get; }
        int DefinitionId { get; }

        IEvent Event { get; }
        IDefinition Definition { get; }
    }
}
