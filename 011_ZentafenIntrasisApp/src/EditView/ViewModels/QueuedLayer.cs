/*
 * Holds a map layer together with an integer index; both can be changed after construction.
 */
using Zentafen.Map.Interfaces;

namespace Zentafen.IntrasisApp.EditView.ViewModels;

internal class QueuedLayer
{
    public QueuedLayer( ILayer layer, int index )
    {
        Layer = layer;
        Index = index;
    }
    public ILayer Layer { get; set; }
    public int Index { get; set; }
}
