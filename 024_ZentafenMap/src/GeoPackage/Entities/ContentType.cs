namespace Zentafen.Map.GeoPackage.Entities;

/// <summary>
/// data_type of a gpkg_contents row (http://www.geopackage.org/spec/#gpkg_contents_cols).
/// </summary>
public enum ContentType
{
    Features,
    Tile,
    Attributes,
}

/// <summary>
/// z and m of a gpkg_geometry_columns row, stored value + 1: 0 prohibited, 1 mandatory, 2 optional.
/// Undefined: not loaded yet.
/// </summary>
public enum GpkgOrdinateOption
{
    Undefined = 0,
    Prohibited = 1,
    Mandatory = 2,
    Optional = 3,
}
