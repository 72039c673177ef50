/*
 * Lets an object hand out one associated ILayer through a read-only property.
 */
namespace Zentafen.Map.Interfaces;

public interface ILayerHolder
{
	ILayer Layer { get; }
}
