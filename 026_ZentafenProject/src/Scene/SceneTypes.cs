namespace Zentafen.Project.Scene
{
    #region TiledModelData

    /// <summary>
    /// Layer face visibility settings
    /// </summary>
    public enum LayerFaceCulling
    {
        /// <summary>
        /// Show layer from both sides
        /// </summary>
        ViewBothSides,
        /// <summary>
        /// Hide back side of layer
        /// </summary>
        HideBackSide,
        /// <summary>
        /// Hide front side of layer
        /// </summary>
        HideFrontSide
    };

    /// <summary>
    /// Model style (ie how to display the model (as points, mesh, colored mesh, textured mesh)
    /// </summary>
    public enum ModelStyle
    {
        /// <summary>
        /// Render as points
        /// </summary>
        PointCloud,
        /// <summary>
        /// Render as mesh
        /// </summary>
        Mesh,
        /// <summary>
        /// Render as mesh with colors
        /// </summary>
        ColorMesh,
        /// <summary>
        /// Render as textured mesh
        /// </summary>
        TexturedMesh,
        /// <summary>
        /// The names the layer properties dialog uses for the mesh and the coloured mesh.
        /// </summary>
        Wireframe = Mesh,
        Both = ColorMesh
    };

    /// <summary>
    /// Model type/source
    /// </summary>
    public enum ModelSourceType
    {
        /// <summary>
        /// Source is an obj file
        /// </summary>
        ObjFile,
        /// <summary>
        /// Source is a Intrasis Tiled Model
        /// </summary>
        TiledModel,
        /// <summary>
        /// Source is a Intrasis Obj Model (not tiled)
        /// </summary>
        IntrasisObjModel,
        GltfFile,
        GlbFile
    };
    #endregion
}
