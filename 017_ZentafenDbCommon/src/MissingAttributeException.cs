/*
 * Exception carrying the attribute meta id, class id and object id of a failed attribute lookup.
 * It also records whether the attribute was absent from the metadata or only from the object.
 */
namespace Zentafen.Db.Common;

/// <summary>
/// Occurs when trying to access attribute in object and attribute was not found
/// </summary>
public class MissingAttributeException : ApplicationException
{
    public MissingAttributeException(int attributeMetaId, int classId, int objectId, bool missingFromMetadata)
        : base("Specified Attribute does not exist in class.")
    {
        AttributeMetaId = attributeMetaId;
        ClassId = classId;
        ObjectId = objectId;
        MissingFromMetadata = missingFromMetadata;
    }

    public int AttributeMetaId { get; private set; }
    public int ClassId { get; private set; }
    public int ObjectId { get; private set; }

    public bool MissingFromMetadata { get; private set; }

    public override string ToString()
    {
        // MissingFromMetadata only chooses between the two message wordings; both include all
        // three ids.
        return MissingFromMetadata
            ? $"Attribute with MetaId: {AttributeMetaId} does not exist in Metadata for object with ObjectId: {ObjectId} and ClassId: {ClassId}"
            : $"Attribute with MetaId: {AttributeMetaId} does not exist for object with ObjectId: {ObjectId} and ClassId: {ClassId}";
    }
}
