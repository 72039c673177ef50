/*
 * Extension methods on Object that read attribute values by attribute MetaId.
 * GetMemberForAttribute looks for the AttributeMember in the Class's ObjectDef first and then in
 * the SubClass's. The typed getters fetch the Attribute through GetAttribute and pass allowNull on
 * to its GetValue. The plural getters return every value of an attribute, or null when it is
 * absent.
 */
using Zentafen.Db.Common;
using System.Collections.Generic;
using System.Linq;



namespace Zentafen.DataAccess.Entities
{
  public static class ObjectExtensions
  {
    #region Polymorphic-specific extension functions

    public static AttributeMember GetMemberForAttribute(this Object obj, int metaId)
    {
      // The Class's own ObjectDef wins; SubClass is consulted only when there is no match there
      // and a SubClass is set. Returns null if neither has it.
      AttributeMember member = obj.Class.ObjectDef.AttributeMembers
                              .FirstOrDefault(am => am.AttributeDef.MetaId == metaId);
      if (member == null && obj.SubClass != null)
      {
        member = obj.SubClass.ObjectDef.AttributeMembers
                                          .FirstOrDefault(am => am.AttributeDef.MetaId == metaId);
      }
      return member;
    }

    // Int

    public static int? GetIntAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
      // A missing attribute gives null when allowNull is true and throws MissingAttributeException
      // otherwise; a present one still passes allowNull on to GetValue. The other typed getters
      // below follow the same pattern.
      Attribute att = obj.GetAttribute(attributeMetaId);
      if (att != null)
      {
        return att.GetValue<int?>(allowNull);
      }
      if (!allowNull)
      {
        throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
      }
      return null;
    }

    // Decimal

    public static double? GetDecimalAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
      Attribute att = obj.GetAttribute(attributeMetaId);
      if (att != null)
      {
        // Decimal attributes are read as double values.
        return att.GetValue<double?>(allowNull);
      }
      if (!allowNull)
      {
        throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
      }
      return null;
    }

    // String

    public static string GetStringAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
      Attribute att = obj.GetAttribute(attributeMetaId);
      if (att != null)
      {
        return att.GetValue<string>(allowNull);
      }
      if (!allowNull)
      {
        throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
      }
      return null;
    }

    // Bool

    public static bool? GetBoolAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
      Attribute att = obj.GetAttribute(attributeMetaId);
      if (att != null)
      {
        return att.GetValue<bool?>(allowNull);
      }
      if (!allowNull)
      {
        throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
      }
      return null;
    }

    // DateTime

    public static System.DateTime? GetDateTimeAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
      Attribute att = obj.GetAttribute(attributeMetaId);
      if (att != null)
      {
        return att.GetValue<System.DateTime?>(allowNull);
      }
      if (!allowNull)
      {
        throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
      }
      return null;
    }

    // Byte array

    public static byte[] GetByteArrayAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
      Attribute att = obj.GetAttribute(attributeMetaId);
      if (att != null)
      {
        return att.GetValue<byte[]>(allowNull);
      }
      if (!allowNull)
      {
        throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
      }
      return null;
    }
    #endregion // Polymorphic-specific extension functions

    #region Values

    // Returns all values for attribute with id 'attribMetaId' of type 'int'. A 'null'-reference is returned if attribute doesn't exist.

    public static IEnumerable<int> GetIntAttributeValues(this Object obj, int attributeMetaId)
    {
      // Null, not an empty sequence, when the object has no such attribute, so callers must check
      // before enumerating.
      Attribute att = obj.GetAttribute(attributeMetaId);
      return att?.GetValues<int>();
    }

    // Returns all values for attribute with id 'attribMetaId' of type 'decimal'. A 'null'-reference is returned if attribute doesn't exist.

    public static IEnumerable<double> GetDecimalAttributeValues(this Object obj, int attributeMetaId)
    {
      // Like the single-value getter, this reads decimal attributes as double values.
      Attribute att = obj.GetAttribute(attributeMetaId);
      return att?.GetValues<double>();
    }

    // Returns all values for attribute with id 'attribMetaId' of type 'string'. A 'null'-reference is returned if attribute doesn't exist.

    public static IEnumerable<string> GetStringAttributeValues(this Object obj, int attributeMetaId)
    {
      Attribute att = obj.GetAttribute(attributeMetaId);
      return att?.GetValues<string>();
    }
    #endregion // Values
  }
}
