/*
 * Converts between ContentType values and the lowercase data_type strings used in gpkg_contents.
 * The two methods are inverses over the three supported values, and both throw for anything else.
 * Tile maps to the plural "tiles".
 */
using System;

namespace Zentafen.Map.GeoPackage.Entities;

/// <summary>
/// http://www.geopackage.org/spec/#gpkg_contents_cols
/// </summary>
public static class ContentTypeExtensions
{
    public static string ToText(this ContentType contentType)
    {
        switch (contentType)
        {
            case ContentType.Features:
                return "features";
            case ContentType.Tile:
                return "tiles";
            case ContentType.Attributes:
                return "attributes";
            default:
                throw new ApplicationException($"Unsupported contentType: {contentType}");
        }
    }

    /// <summary>
    /// Matching is case-sensitive, so "Features" throws, and a null string also falls through to
    /// the default branch.
    /// </summary>
    public static ContentType FromText(this string contentType)
    {
        switch (contentType)
        {
            case "features":
                return ContentType.Features;
            case "tiles":
                return ContentType.Tile;
            case "attributes":
                return ContentType.Attributes;
            default:
                throw new ApplicationException($"Unsupported contentType: {contentType}");
        }
    }
}
