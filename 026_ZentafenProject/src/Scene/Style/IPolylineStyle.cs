using System.Text.Json.Serialization;

namespace Zentafen.Project.Scene.Style
{
    /// <summary>
    /// Polyline style that can pick a line style by value of ValueField.
    /// </summary>
    public interface IPolylineStyle
    {
        /// <summary>
        /// returns a valid polylinestyle
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        SinglePolylineStyle GetPolylineStyle(string value);

        /// <summary>
        /// value field should always have a value
        /// </summary>
        string ValueField { get; }

        /// <summary>
        /// Width and Color are the base line settings shown for the whole layer.
        /// </summary>
        float Width { get; set; }
        StyleColor Color { get; set; }

        SceneSymbolInfo GetSceneSymbolInfo();
        IPolylineStyle Clone();
    }
    /// <summary>
    /// Read-only view of one line symbol; only Width can be changed.
    /// </summary>
    public interface ISinglePolylineStyle
    {
        StyleColor Color { get; }
        float Width { get; set; }
    }
}
