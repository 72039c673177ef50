namespace Zentafen.Map.Utils
{
    /// <summary>
    /// The 3D engine's state: whether the licence in use includes 3D support (set by the licence
    /// check).
    /// </summary>
    public static class Map3DEngine
    {
        public static bool Have3DSupport { get; set; }
    }
}
