/*
 * Exposes a read-only flag telling whether cloning is enabled.
 */
namespace Zentafen.IntrasisApp.Components.Attributes
{
    public interface IAttributeGridCloneController
    {
        public bool IsCloneEnabled { get; }
    }
}
