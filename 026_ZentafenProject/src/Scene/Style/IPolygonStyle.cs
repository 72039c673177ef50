/*
 * Declares an editable polygon style that yields a SceneSymbolInfo and clones itself, and a
 * read-only view of fill and border settings.
 */
using System.Text.Json.Serialization;

namespace Zentafen.Project.Scene.Style
{
    public interface IPolygonStyle
    {
        float BorderWidth { get; set; }
        StyleColor BorderColor { get; set; }
        StyleColor FillColor { get; set; }

        SceneSymbolInfo GetSceneSymbolInfo();
        IPolygonStyle Clone();
    }
    public interface ISinglePolygonStyle
    {
        StyleColor FillColor { get; }
        float BorderWidth { get; }
        StyleColor BorderColor { get; }
    }
}
