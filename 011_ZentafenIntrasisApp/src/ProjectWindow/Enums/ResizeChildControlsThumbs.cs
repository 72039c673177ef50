/*
 * The four corner thumbs used to resize child controls.
 */
namespace Zentafen.IntrasisApp.ProjectWindow.Enums
{
    public enum ResizeChildControlsThumbs
    {
        TopLeft,
        TopRight,
        BotLeft,
        BotRight
    }
}
