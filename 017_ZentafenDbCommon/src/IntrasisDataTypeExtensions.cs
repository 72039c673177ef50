using System;
using Microsoft.Win32;
using Zentafen.Translations;

namespace Zentafen.Db.Common
{
	/// <summary>
	/// Extension methods for IntrasisDataType
	/// </summary>
	public static class IntrasisDataTypeExtensions
	{
		/// <summary>
		/// Determines wether this DataType has a length property, and hence needs a length value set
		/// when using AddAttributeDef or UpdateAttributeDef
		/// </summary>
		/// <param name="val"></param>
		/// <returns>True if this has a length property that must be set, false otherwise</returns>
		public static bool CanHaveLength(this IntrasisDataType val)
		{
			// Counter, Decimal and Integer report a length as well as the string-like types, so
			// callers must supply a length for them too; Date, Boolean, Text, BLOB and NotSet
			// never need one.
			switch (val)
			{
				case IntrasisDataType.Counter:
				case IntrasisDataType.Decimal:
				case IntrasisDataType.Integer:
				case IntrasisDataType.Password:
				case IntrasisDataType.String:
				case IntrasisDataType.Path:
					return true;
				default:
					return false;
			}
		}


		/// <summary>
		/// Determines whether a value is safe for public use
		/// </summary>
		/// <param name="val"></param>
		/// <returns>True if the value is safe for public use false otherwise</returns>
		public static bool IsPublic(this IntrasisDataType val)
		{
			// Every type except Password counts as public, including NotSet and any value not
			// named in the enum.
			return val != IntrasisDataType.Password;
		}


		/// <summary>
		/// Gets the name of this constant for user feedback
		/// </summary>
		public static string PublicName(this IntrasisDataType val)
		{
			// Values without a localised name, such as NotSet, fall back to the enum identifier,
			// so the result is not always translated.
			switch (val)
			{
				case IntrasisDataType.BLOB:
					return Strings.BLOBPublicName;
				case IntrasisDataType.Boolean:
					return Strings.BooleanPublicName;
				case IntrasisDataType.Counter:
					return Strings.CounterPublicName;
				case IntrasisDataType.Date:
					return Strings.DatePublicName;
				case IntrasisDataType.Decimal:
					return Strings.DecimalPublicName;
				case IntrasisDataType.Integer:
					return Strings.IntegerPublicName;
				case IntrasisDataType.Password:
					return Strings.PasswordPublicName;
				case IntrasisDataType.String:
					return Strings.StringPublicName;
				case IntrasisDataType.Text:
					return Strings.TextPublicName;
				case IntrasisDataType.Path:
					return Strings.PathPublicName;
				default:
					return val.ToString();
			}
		}

		/// <summary>
		/// Attemps to find the an IntrasisDataType Value that matches the supplied string
		/// </summary>
		/// <param name="publicName"></param>
		/// <param name="ignoreCase"></param>
		/// <returns>An IntrasisDataType if it finds one that matches the supplied string, NotSet otherwise</returns>
		/// <remarks>
		/// <para>
		/// The purpose of this method is to aid with localisation for clients.  
		/// </para>
		/// </remarks>
		public static IntrasisDataType IntrasisDataTypeFromPublicName(string publicName, bool ignoreCase)
		{
			// This is the inverse of PublicName and must list the same types; a type added there
			// but not here would come back as NotSet. If two localised names ever compare equal,
			// the earlier check wins. The comparison uses the current culture.
			if (string.Compare(publicName, Strings.BLOBPublicName, ignoreCase) == 0)
				return IntrasisDataType.BLOB;
			else if (string.Compare(publicName, Strings.BooleanPublicName, ignoreCase) == 0)
				return IntrasisDataType.Boolean;
			else if (string.Compare(publicName, Strings.CounterPublicName, ignoreCase) == 0)
				return IntrasisDataType.Counter;
			else if (string.Compare(publicName, Strings.DatePublicName, ignoreCase) == 0)
				return IntrasisDataType.Date;
			else if (string.Compare(publicName, Strings.DecimalPublicName, ignoreCase) == 0)
				return IntrasisDataType.Decimal;
			else if (string.Compare(publicName, Strings.IntegerPublicName, ignoreCase) == 0)
				return IntrasisDataType.Integer;
			else if (string.Compare(publicName, Strings.PasswordPublicName, ignoreCase) == 0)
				return IntrasisDataType.Password;
			else if (string.Compare(publicName, Strings.StringPublicName, ignoreCase) == 0)
				return IntrasisDataType.String;
			else if (string.Compare(publicName, Strings.TextPublicName, ignoreCase) == 0)
				return IntrasisDataType.Text;
			else if (string.Compare(publicName, Strings.PathPublicName, ignoreCase) == 0)
				return IntrasisDataType.Path;
			else

				return IntrasisDataType.NotSet;
		}


		/// <summary>
		/// Returns the System.Type for this DataType, throws InvalidCastException for IntrasisDataType.Counter or invalud value
		/// </summary>
		public static Type IntrasisDataTypeToType(this IntrasisDataType val)
		{
			// Decimal maps to Double, not System.Decimal, and String, Text, Path and Password all
			// map to System.String, so the Type alone cannot tell those four apart.
			switch (val)
			{
				case IntrasisDataType.Boolean:
					return typeof(Boolean);
				case IntrasisDataType.Date:
					return typeof(DateTime);
				case IntrasisDataType.Decimal:
					return typeof(System.Double);
				case IntrasisDataType.Integer:
					return typeof(System.Int32);
				case IntrasisDataType.String:
					return typeof(System.String);
				case IntrasisDataType.Text:
					return typeof(System.String);
				case IntrasisDataType.Path:
					return typeof(System.String);
				case IntrasisDataType.Password:
					return typeof(System.String);
				case IntrasisDataType.BLOB:
					return typeof(System.Byte[]);
				// Counter has no mapped Type and throws here even though CanHaveLength accepts it;
				// callers that walk every type have to handle this case.
				case IntrasisDataType.Counter:
					throw new InvalidCastException("IntrasisDataType.Counter cant be cast to Type");
				default:
					throw new InvalidCastException($"Cant cast {val}");
			}
		}
	}
}
