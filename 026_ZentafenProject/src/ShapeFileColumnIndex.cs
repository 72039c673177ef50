namespace Zentafen.Project;

/// <summary>
/// The columns of a draw layer's shapefile that DrawLayerBase writes: the category id first
/// (read back by name, "CatId"), the class definition id third.
/// </summary>
internal static class ShapeFileColumnIndex
{
    public const int CatId = 0;

    /// <summary>The category id column as a MapWinGIS category expression names it.</summary>
    public const string CatIdName = "[CatId]";
}
