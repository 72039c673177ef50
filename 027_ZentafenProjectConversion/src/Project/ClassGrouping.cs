/*
 * Records, per class id, which two attributes group that class. Each attribute is a GroupAttribute
 * pairing a GroupAttributeType with an attribute definition id.
 */
using Zentafen.Common;
using System;

namespace Zentafen.ProjectConversion.Project
{
    [Serializable]
    public class ClassGrouping
    {
        public int ClassId { get; set; }
        public GroupAttribute PrimaryGroupAttribute { get; set; }
        public GroupAttribute SecondaryGroupAttribute { get; set; }

        public ClassGrouping () { }

        public ClassGrouping(int classDefMetaId, GroupAttribute primary, GroupAttribute secondary)
        {
            ClassId = classDefMetaId;
            PrimaryGroupAttribute = primary;
            // When the primary attribute is a Classification, the secondary argument is discarded
            // and the same primary instance fills both slots. Primary must not be null here
            // because its Type is read.
            SecondaryGroupAttribute = primary.Type == GroupAttributeType.Classification ? 
                primary : secondary;
        }
    }

    [Serializable]
    public class GroupAttribute
    {
        public GroupAttributeType Type { get; set; }
        public int AttributeDefId { get; set; }

        public GroupAttribute () { }

        public GroupAttribute (GroupAttributeType type, int attributeDefId)
        {
            Type = type;
            AttributeDefId = attributeDefId;
        }
    }
}
