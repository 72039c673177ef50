using Zentafen.Db.Common;

namespace Zentafen.Project.Scene.Style
{
    /// <summary>
    /// Style properties used by user
    /// </summary>
    public interface ISingleStyle
    {
        /// <summary>
        /// StyleType and GeoObjectType together tell which style interface a consumer may cast to.
        /// </summary>
        StyleType StyleType { get; }
        GeoObjectType GeoObjectType { get; }

        /// <summary>
        /// returns a sceneSymbolInfo - used by 3D presenters to paint the object when they are loaded
        /// </summary>
        /// <returns>SceneSymbolInfo</returns>
        SceneSymbolInfo GetSceneSymbolInfo();

        /// <summary>
        /// this color is used to display this layer in the legend app.
        /// </summary>
        StyleColor Color { get; }

        /// <summary>
        /// Clone gives a copy that can be edited without changing the layer style.
        /// </summary>
        ISingleStyle Clone();

    }
}
