/*
 * Node kinds for the admin tree, numbered from None = 0. VersionRefsFolder lands on 18 and
 * VersionRef is pinned to 20, which leaves 19 unused.
 */
namespace Zentafen.DatabaseAdmin.ViewModels;

public enum TreeItemNodeType
{
    None = 0,
    Database,
    InfoGroupsFolder,
    InfoGroup,
    ClassesFolder,
    Class,
    ClassAttribute,
    SubClass,
    ClassGeoObjectsFolder,
    ClassGeoObject,
    ClassSymbol,
    RelationsFolder,
    RelationType,
    Relation,
    AttributesFolder,
    Attribute,
    GeoObjectsFolder,
    GeoObject,
    VersionRefsFolder,
    VersionRef = 20,

}
