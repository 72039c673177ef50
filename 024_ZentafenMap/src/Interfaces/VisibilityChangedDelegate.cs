/*
 * Handler for ILayer.VisibilityChanged, passed the current visibility state.
 */
namespace Zentafen.Map.Interfaces
{
    public delegate void VisibilityChangedDelegate(bool currentState);
}
