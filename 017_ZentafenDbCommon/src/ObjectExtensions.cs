using System;
using System.Collections.Generic;
using System.Linq;


namespace Zentafen.Db.Common
{
	public class StringAttributeValues
	{
		readonly IObject _object;

		public StringAttributeValues(IObject obj)
		{
			_object = obj;
		}

		public string this[int metaId]
		{
			get
			{
				// A null object is reported only when the indexer is read, not when the wrapper is
				// constructed.
				if (_object == null)
					throw new ApplicationException("_object is null!");
				// A missing attribute is allowed here, and null becomes an empty string. Several
				// values are joined with "|" instead of returning only the first.
				return _object.GetStringAttributeValue(metaId, true, true) ?? string.Empty;
			}
		}
	}

	public class IntAttributeValues
	{
		readonly IObject _object;

		public IntAttributeValues(IObject obj)
		{
			_object = obj;
		}

		public int? this[int metaId]
		{
			get
			{
				if (_object == null)
					throw new ApplicationException("_object is null!");
				return _object.GetIntAttributeValue(metaId, true);
			}
		}
	}

	public class BooleanAttributeValues
	{
		readonly IObject _object;

		public BooleanAttributeValues(IObject obj)
		{
			_object = obj;
		}

		public bool? this[int metaId]
		{
			get
			{
				if (_object == null)
					throw new ApplicationException("_object is null!");
				return _object.GetBoolAttributeValue(metaId, true);
			}
		}
	}

	public class DecimalAttributeValues
	{
		readonly IObject _object;

		public DecimalAttributeValues(IObject obj)
		{
			_object = obj;
		}

		public double? this[int metaId]
		{
			get
			{
				if (_object == null)
					throw new ApplicationException("_object is null!");
				return _object.GetDecimalAttributeValue(metaId, true);
			}
		}
	}

	public class DateTimeAttributeValues
	{
		readonly IObject _object;

		public DateTimeAttributeValues(IObject obj)
		{
			_object = obj;
		}

		public DateTime? this[int metaId]
		{
			get
			{
				if (_object == null)
					throw new ApplicationException("_object is null!");
				return _object.GetDateTimeAttributeValue(metaId, true);
			}
		}
	}

	public class TextAttributeValues
	{
		readonly IObject _object;

		/// <summary>
		/// Only the first free text of an attribute is used.
		/// </summary>
		public TextAttributeValues(IObject obj)
		{
			_object = obj;
		}

		public string this[int metaId]
		{
			get
			{
				if (_object == null)
					throw new ApplicationException("_object is null!");

				// A missing attribute, or one with no free texts, gives an empty string. Only
				// FreeTexts[0] is decoded, and double quotes are removed from the result.
				var att = _object.GetAttribute(metaId, AttributeHandling.ReturnNull);
				if (att == null || att.FreeTexts.Count <= 0)
					return string.Empty;
				else
					return
						DbUtils.DecodeRTF(att.FreeTexts[0], false, false, Constants.FreeTextDisplayLength).Replace("\"", string.Empty);
			}
		}
	}

	/// <summary>
	/// Contains extension methods for IObject
	/// </summary>
	public static class ObjectExtensions
	{
		/// <summary>
		/// Returns the IAttributeMember matching the supplied meta id, or null if there is none
		/// </summary>
		public static IAttributeMember GetMemberForAttribute(this IObject obj, int metaId)
		{
			// Attributes on the class's own definition are searched first. The subclass is
			// searched only when the class has no match, so a meta id present on both resolves to
			// the class member.
			var att = obj.Class.ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDef.MetaId == metaId);
			if (att == null && obj.SubClass != null)
				att = obj.SubClass.ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDef.MetaId == metaId);

			return att;
		}

		/// <summary>
		/// Returns the value of the attribute matching the supplied meta id
		/// </summary>
		/// <param name="allowNull">If this is false then an exception (MissingAttributeException) will be thrown if the value is null</param>
		public static int? GetIntAttributeValue(this IObject obj, int attributeMetaId, bool allowNull = true)
		{
			// ReturnNull makes a missing attribute come back as null instead of throwing. That
			// lets allowNull decide between returning null and raising MissingAttributeException.
			var att = obj.GetAttribute(attributeMetaId, AttributeHandling.ReturnNull);
			if (att != null)
				return att.GetValue<int?>(allowNull);
			else
			{
				if (!allowNull)
					throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
				else
					return null;
			}
		}

		/// <summary>
		/// Returns the value of the attribute matching the supplied meta id
		/// </summary>
		/// <param name="allowNull">If this is false then an exception (MissingAttributeException) will be thrown if the value is null</param>
		public static double? GetDecimalAttributeValue(this IObject obj, int attributeMetaId, bool allowNull = true)
		{
			var att = obj.GetAttribute(attributeMetaId, AttributeHandling.ReturnNull);
			if (att != null)
				return att.GetValue<double?>(allowNull);
			else
			{
				if (!allowNull)
					throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
				else
					return null;
			}
		}

		/// <summary>
		/// Returns the value of the attribute matching the supplied meta id
		/// </summary>
		/// <param name="allowNull">If this is false then an exception (MissingAttributeException) will be thrown if the value is null</param>
		public static string? GetStringAttributeValue(this IObject obj, int attributeMetaId, bool allowNull = true, bool joinMultiple = false)
		{
			var att = obj.GetAttribute(attributeMetaId, AttributeHandling.ReturnNull);
			if (att != null)
			{
				// With joinMultiple, blank entries are dropped and duplicates removed before
				// joining. For example "a", "", "a", "b" gives "a|b". With one value or fewer,
				// only GetValue is used.
				if (joinMultiple && att.AttributeValues.Count > 1)
					return string.Join("|", att.GetValues<string>().Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToArray());
				else
					return att.GetValue<string>(allowNull);
			}

			if (!allowNull)
				throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
			else
				return null;
		}

		/// <summary>
		/// Returns the value of the attribute matching the supplied meta id
		/// </summary>
		/// <param name="allowNull">If this is false then an exception (MissingAttributeException) will be thrown if the value is null</param>
		public static bool? GetBoolAttributeValue(this IObject obj, int attributeMetaId, bool allowNull = true)
		{
			var att = obj.GetAttribute(attributeMetaId, AttributeHandling.ReturnNull);
			if (att != null)
				return att.GetValue<bool?>(allowNull);
			else
			{
				if (!allowNull)
					throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
				else
					return null;
			}
		}

		/// <summary>
		/// Returns the value of the attribute matching the supplied meta id
		/// </summary>
		/// <param name="allowNull">If this is false then an exception (MissingAttributeException) will be thrown if the value is null</param>
		public static DateTime? GetDateTimeAttributeValue(this IObject obj, int attributeMetaId, bool allowNull = true)
		{
			var att = obj.GetAttribute(attributeMetaId, AttributeHandling.ReturnNull);
			if (att != null)
				return att.GetValue<DateTime?>(allowNull);
			else
			{
				if (!allowNull)
					throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
				else
					return null;
			}
		}

		/// <summary>
		/// Returns the value of the attribute matching the supplied meta id
		/// </summary>
		/// <param name="allowNull">If this is false then an exception (MissingAttributeException) will be thrown if the value is null</param>
		public static byte[] GetByteArrayAttributeValue(this IObject obj, int attributeMetaId, bool allowNull = true)
		{
			var att = obj.GetAttribute(attributeMetaId, AttributeHandling.ReturnNull);
			if (att != null)
				return att.GetValue<byte[]>(allowNull);
			else
			{
				if (!allowNull)
					throw new MissingAttributeException(attributeMetaId, obj.ClassId, obj.ObjectId, false);
				else
					return null;
			}
		}

		/// <summary>
		/// Returns null when sttribute matching the supplied id is not found
		/// </summary>
		public static IEnumerable<int> GetIntAttributeValues(this IObject obj, int attributeMetaId)
		{
			// Unlike the single-value getters, these return null, not an empty sequence, when the
			// attribute is missing, so callers must check for null before enumerating.
			var att = obj.GetAttribute(attributeMetaId, AttributeHandling.ReturnNull);
			if (att != null)
				return att.GetValues<int>();
			return null;
		}

		/// <summary>
		/// Returns null when sttribute matching the supplied id is not found
		/// </summary>
		public static IEnumerable<double> GetDecimalAttributeValues(this IObject obj, int attributeMetaId)
		{
			var att = obj.GetAttribute(attributeMetaId, AttributeHandling.ReturnNull);
			if (att != null)
				return att.GetValues<double>();
			return null;
		}

		/// <summary>
		/// Returns null when sttribute matching the supplied id is not found
		/// </summary>
		public static IEnumerable<string> GetStringAttributeValues(this IObject obj, int attributeMetaId)
		{
			var att = obj.GetAttribute(attributeMetaId, AttributeHandling.ReturnNull);
			if (att != null)
				return att.GetValues<string>();
			return null;
		}
	}
}
