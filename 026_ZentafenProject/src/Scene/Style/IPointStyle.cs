/*
 * Declares an editable point style with Clone, and a single-point view with read-only shape and
 * color but settable size.
 */
using System.Text.Json.Serialization;

namespace Zentafen.Project.Scene.Style
{
    public interface IPointStyle
    {
        StyleColor Color { get; set; }
        float Size { get; set; }

        IPointStyle Clone();
    }

    public interface ISinglePointStyle
    {
        PointShape PointShape { get; }
        StyleColor Color { get; }
        float Size { get; set; }
    }
    public enum PointShape
    {
        Sphere,
        SquareBox,
        Diamond,
        Pyramid,
        Plus,
    }
}
