/*
 * Exception carrying the attribute meta id, class id and object id of a missing attribute;
 * ToString picks one of two messages depending on whether the attribute is missing from metadata
 * or from the object.
 */
using System;
using Zentafen.Db.Common;

namespace Zentafen.Db.Common;

public class MissingAttributeException : ApplicationException
{
    public MissingAttributeException(int attributeMetaId, int classId, int objectId, bool missingFromMetadata) :
        base("Specified Attribute does not exist in class.")
    {
        AttributeMetaId = attributeMetaId;
        ClassId = classId;
        ObjectId = objectId;
        MissingFromMetadata = missingFromMetadata;
    }

    public int AttributeMetaId { get; }

    public int ClassId { get; }

    public int ObjectId { get; }

    public bool MissingFromMetadata { get; }

    /// <summary>
    /// Returns only this message, without the stack trace that the default exception text would
    /// include.
    /// </summary>
    public override string ToString()
    {
        if (MissingFromMetadata)
        {
            return $"Attribute with MetaId: {AttributeMetaId} does not exist in Metadata " +
                   $"for object with ObjectId: {ObjectId} and ClassId: {ClassId}";
        }

        return $"Attribute with MetaId: {AttributeMetaId} does not exist for object " +
               $"with ObjectId: {ObjectId} and ClassId: {ClassId}";
    }
}
