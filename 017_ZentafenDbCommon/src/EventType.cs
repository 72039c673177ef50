/*
 * Kinds of change passed to IDataDAO.CreateEditObjectsEvent; default numbering runs from Forced at
 * 0 to Unknown at 13.
 */
namespace Zentafen.Db.Common;

public enum EventType {
    Forced,
    MetadataCreated,
    MetadataEdited,
    MetadataDeleted,
    ObjectCreated,
    ObjectDeleted,
    ObjectAttributeEdited,
    ObjectAttributeDeleted,
    ObjectChangeSubClass,
    GeoObjectEdited,
    RelationCreated,
    RelationDeleted,
    UpdateDbRequired,
    Unknown
}
