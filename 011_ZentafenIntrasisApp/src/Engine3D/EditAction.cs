/*
 * Edit history actions: undo or redo.
 */
namespace Zentafen.IntrasisApp.Engine3D
{
    public enum EditAction
    {
        Undo,
        Redo
    }
}
