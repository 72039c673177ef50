using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;

namespace Zentafen.DbModel.Entities;

/// <summary>
/// Various extension methods to make coding easier.
/// </summary>
public static class ObjectExtensions
{
    /// <summary>
    /// Returns the AttributeMember that is related to the argument attribute id
    /// for the object. If no member is found it will return null. This is possible
    /// because a conflation data editor can have a subclass that cannot use a particular
    /// member, especially if the main class is a legacy type.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="metaId">The attribute def id to search for in the def.</param>
    /// <returns>An AttributeMember which can be null if there was no match.</returns>
    public static AttributeMember GetMemberForAttribute(this Object obj, int metaId)
    {
        // Members of the main class def are searched first, so when both defs carry the same meta
        // id the class member wins and the subclass member is never returned.
        var ret = obj.Class.ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDef.MetaId == metaId);
        // The subclass is only consulted after the class misses; a null SubClass with no class
        // match yields null rather than an exception.
        if (ret == null && obj.SubClass != null)
        {
            ret = obj.SubClass.ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDef.MetaId == metaId);
        }

        // Null here is a normal outcome, so callers must check before using the member.
        return ret;
    }

    /// <summary>
    /// Gets an int attribute value of type signed Int32. If the attribute is
    /// not there it will still create a temporary attribute, but will not be
    /// saved into the DB.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="attributeMetaId">The attribute meta id.</param>
    /// <param name="allowNull">if set to <c>true</c> [allow null] and the attribute is missing. Otherwise an
    /// exception is thrown.</param>
    /// <returns>The attribute value or null.</returns>
    /// <exception cref="Intrasis.Db.Common.MissingAttributeException">Always thrown if the attribute is missing and
    /// allowNull is false.</exception>
    /// <remarks>
    /// If the attribute is null the method will throw a user friendly error
    /// message via a MissingAttributeException with user and developer messages.
    /// </remarks>
    public static int? GetIntAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
        // NoValidationNotSave is passed so that reading a value never validates or persists
        // anything, even when the attribute is created on the fly for this lookup.
        var a = obj.GetAttribute(attributeMetaId, AttributeHandling.NoValidationNotSave);
        if (a != null)
        {
            // A present attribute hands allowNull on to GetValue, so a present but empty value is
            // governed by the same flag as a missing attribute.
            return a.GetValue<int?>(allowNull);
        }

        // Reached only when no attribute exists at all; allowNull decides between an exception and
        // a null result.
        if (!allowNull)
        {
            // The final false is passed on every getter in this class, so all of them raise the
            // same kind of missing-attribute error.
            throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
        }

        // With allowNull true, a missing attribute and a stored null look the same to the caller.
        return null;
    }

    /// <summary>
    /// Gets the double attribute value.
    /// </summary>
    /// <param name="obj">The db object.</param>
    /// <param name="attributeMetaId">The attribute meta id.</param>
    /// <param name="allowNull">if set to <c>true</c> [allow null] and exception is thrown.</param>
    /// <returns>A double value or null.</returns>
    /// <exception cref="Intrasis.Db.Common.MissingAttributeException">Always thrown if the attribute is missing and
    /// allowNull is false.</exception>
    /// <remarks>
    /// <para>If the attribute is null the method will throw a user friendly error
    /// message via a MissingAttributeException with user and developer messages.</para>
    /// </remarks>
    public static double? GetDecimalAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
        // Same lookup as the int getter; the value is read as a double even though the method name
        // says decimal.
        var a = obj.GetAttribute(attributeMetaId, AttributeHandling.NoValidationNotSave);
        if (a != null)
        {
            // The stored value is requested as double?, so it comes back with double precision and
            // not as a System.Decimal.
            return a.GetValue<double?>(allowNull);
        }

        if (!allowNull)
        {
            // Missing attribute with allowNull false throws, matching the other single-value
            // getters.
            throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
        }

        return null;
    }

    /// <summary>
    /// Gets a string type attribute for the object. If the attribute is null the method will throw
    /// a user friendly error message via a MissingAttributeException with user and developer messages.
    /// </summary>
    /// <remarks>
    /// <para>In string fields we do not allow empty string values for an attribute. If an attribute is loaded
    /// from the DB and has an empty string it actually has a null value. If a string attribute gets an
    /// empty string value its the same as setting the value to null.</para>
    /// </remarks>
    public static string? GetStringAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
        // Same lookup and handling as the other getters; only the requested value type differs.
        var a = obj.GetAttribute(attributeMetaId, AttributeHandling.NoValidationNotSave);
        if (a != null)
        {
            // String is a reference type, so the generic argument carries no nullability;
            // allowNull alone governs whether a null result is accepted.
            return a.GetValue<string>(allowNull);
        }

        // An empty string is treated as null per the remarks above, so callers should not expect
        // an empty string here.
        if (!allowNull)
        {
            throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
        }

        return null;
    }

    /// <summary>
    /// Gets a bool value.
    /// If the attribute is null the method will throw
    /// a user friendly error message via a MissingAttributeException with user and developer messages.
    /// </summary>
    public static bool? GetBoolAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
        // Same lookup as the other getters; bool? lets an absent value be told apart from false.
        var a = obj.GetAttribute(attributeMetaId, AttributeHandling.NoValidationNotSave);
        if (a != null)
        {
            // Returning null instead of false keeps "not set" separate from a stored false.
            return a.GetValue<bool?>(allowNull);
        }

        if (!allowNull)
        {
            throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
        }

        return null;
    }

    /// <summary>
    /// Gets a System.DateTime attribute value.
    /// If the attribute is null the method will throw
    /// a user friendly error message via a MissingAttributeException with user and developer messages.
    /// </summary>
    public static System.DateTime? GetDateTimeAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
        // Same lookup as the other getters; the value is requested as a nullable DateTime.
        var a = obj.GetAttribute(attributeMetaId, AttributeHandling.NoValidationNotSave);
        if (a != null)
        {
            return a.GetValue<System.DateTime?>(allowNull);
        }

        if (!allowNull)
        {
            throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
        }

        return null;
    }

    /// <summary>
    /// Gets a byte array for the object from the attribute value.
    /// If the attribute is null the method will throw
    /// a user friendly error message via a MissingAttributeException with user and developer messages.
    /// </summary>
    public static byte[]? GetByteArrayAttributeValue(this Object obj, int attributeMetaId, bool allowNull)
    {
        // Same lookup as the other getters; the value is requested as a byte array.
        var a = obj.GetAttribute(attributeMetaId, AttributeHandling.NoValidationNotSave);
        if (a != null)
        {
            // The array comes from GetValue as is; whether it is shared with the attribute depends
            // on that method.
            return a.GetValue<byte[]>(allowNull);
        }

        if (!allowNull)
        {
            throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
        }

        return null;
    }

    /// <summary>
    /// Gets an enumerable collection of integers from a multi-value attribute.
    /// </summary>
    public static IEnumerable<int>? GetIntAttributeValues(this Object obj, int attributeMetaId)
    {
        // The multi-value getters have no allowNull flag; a missing attribute always yields null
        // and never throws.
        var a = obj.GetAttribute(attributeMetaId, AttributeHandling.NoValidationNotSave);
        if (a == null)
        {
            // Null means the attribute is missing, which callers must tell apart from an attribute
            // that exists with no values.
            return null;
        }

        // Values are read as non-nullable ints, unlike the nullable single-value getter.
        return a.GetValues<int>();
    }

    /// <summary>
    /// Gets an enumerable collection of doubles from a multi-value attribute.
    /// </summary>
    public static IEnumerable<double>? GetDecimalAttributeValues(this Object obj, int attributeMetaId)
    {
        // A missing attribute returns null, as in the int variant.
        var a = obj.GetAttribute(attributeMetaId, AttributeHandling.NoValidationNotSave);
        if (a == null)
        {
            // Null here means no attribute, not an empty list of values.
            return null;
        }

        // Values are read as non-nullable doubles even though the method name says decimal.
        return a.GetValues<double>();
    }

    /// <summary>
    /// Gets an enumerable collection of strings from a multi-value attribute.
    /// </summary>
    public static IEnumerable<string?>? GetStringAttributeValues(this Object obj, int attributeMetaId)
    {
        // A missing attribute returns null, as in the other multi-value getters.
        var a = obj.GetAttribute(attributeMetaId, AttributeHandling.NoValidationNotSave);
        if (a == null)
        {
            // Null here means no attribute, not an empty list of values.
            return null;
        }

        // The return type lets single entries be null, unlike the int and double variants.
        return a.GetValues<string>();
    }
}
