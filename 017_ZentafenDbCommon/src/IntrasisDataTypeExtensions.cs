using System;
using Microsoft.Win32;
using Zentafen.Translations;

namespace Zentafen.Db.Common
{
	/// <summary>
	/// Extension methods for ZentafenDataType
	/// </summary>
	public static class IntrasisDataTypeExtensions
	{
		/// <summary>
		/// Determines wether this DataType has a length property, and hence needs a length value set
		/// when using AddAttributeDef or UpdateAttributeDef
		/// </summary>
		/// <param name="val"></param>
		/// <returns>True if this has a length property that must be set, false otherwise</returns>
		public static bool CanHaveLength(this ZentafenDataType val)
		{
			// Counter, Decimal and Integer report a length as well as the string-like types, so
			// callers must supply a length for them too; Date, Boolean, Text, BLOB and NotSet
			// never need one.
			switch (val)
			{
				case ZentafenDataType.Counter:
				case ZentafenDataType.Decimal:
				case ZentafenDataType.Integer:
				case ZentafenDataType.Password:
				case ZentafenDataType.String:
				case ZentafenDataType.Path:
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
		public static bool IsPublic(this ZentafenDataType val)
		{
			// Every type except Password counts as public, including NotSet and any value not
			// named in the enum.
			return val != ZentafenDataType.Password;
		}


		/// <summary>
		/// Gets the name of this constant for user feedback
		/// </summary>
		public static string PublicName(this ZentafenDataType val)
		{
			// Values without a localised name, such as NotSet, fall back to the enum identifier,
			// so the result is not always translated.
			switch (val)
			{
				case ZentafenDataType.BLOB:
					return Strings.BLOBPublicName;
				case ZentafenDataType.Boolean:
					return Strings.BooleanPublicName;
				case ZentafenDataType.Counter:
					return Strings.CounterPublicName;
				case ZentafenDataType.Date:
					return Strings.DatePublicName;
				case ZentafenDataType.Decimal:
					return Strings.DecimalPublicName;
				case ZentafenDataType.Integer:
					return Strings.IntegerPublicName;
				case ZentafenDataType.Password:
					return Strings.PasswordPublicName;
				case ZentafenDataType.String:
					return Strings.StringPublicName;
				case ZentafenDataType.Text:
					return Strings.TextPublicName;
				case ZentafenDataType.Path:
					return Strings.PathPublicName;
				default:
					return val.ToString();
			}
		}

		/// <summary>
		/// Attemps to find the an ZentafenDataType Value that matches the supplied string
		/// </summary>
		/// <param name="publicName"></param>
		/// <param name="ignoreCase"></param>
		/// <returns>An ZentafenDataType if it finds one that matches the supplied string, NotSet otherwise</returns>
		/// <remarks>
		/// <para>
		/// The purpose of this method is to aid with localisation for clients.  
		/// </para>
		/// </remarks>
		public static ZentafenDataType IntrasisDataTypeFromPublicName(string publicName, bool ignoreCase)
		{
			// This is the inverse of PublicName and must list the same types; a type added there
			// but not here would come back as NotSet. If two localised names ever compare equal,
			// the earlier check wins. The comparison uses the current culture.
			if (string.Compare(publicName, Strings.BLOBPublicName, ignoreCase) == 0)
				return ZentafenDataType.BLOB;
			else if (string.Compare(publicName, Strings.BooleanPublicName, ignoreCase) == 0)
				return ZentafenDataType.Boolean;
			else if (string.Compare(publicName, Strings.CounterPublicName, ignoreCase) == 0)
				return ZentafenDataType.Counter;
			else if (string.Compare(publicName, Strings.DatePublicName, ignoreCase) == 0)
				return ZentafenDataType.Date;
			else if (string.Compare(publicName, Strings.DecimalPublicName, ignoreCase) == 0)
				return ZentafenDataType.Decimal;
			else if (string.Compare(publicName, Strings.IntegerPublicName, ignoreCase) == 0)
				return ZentafenDataType.Integer;
			else if (string.Compare(publicName, Strings.PasswordPublicName, ignoreCase) == 0)
				return ZentafenDataType.Password;
			else if (string.Compare(publicName, Strings.StringPublicName, ignoreCase) == 0)
				return ZentafenDataType.String;
			else if (string.Compare(publicName, Strings.TextPublicName, ignoreCase) == 0)
				return ZentafenDataType.Text;
			else if (string.Compare(publicName, Strings.PathPublicName, ignoreCase) == 0)
				return ZentafenDataType.Path;
			else

				return ZentafenDataType.NotSet;
		}


		/// <summary>
		/// Returns the System.Type for this DataType, throws InvalidCastException for ZentafenDataType.Counter or invalud value
		/// </summary>
		public static Type IntrasisDataTypeToType(this ZentafenDataType val)
		{
			// Decimal maps to Double, not System.Decimal, and String, Text, Path and Password all
			// map to System.String, so the Type alone cannot tell those four apart.
			switch (val)
			{
				case ZentafenDataType.Boolean:
					return typeof(Boolean);
				case ZentafenDataType.Date:
					return typeof(DateTime);
				case ZentafenDataType.Decimal:
					return typeof(System.Double);
				case ZentafenDataType.Integer:
					return typeof(System.Int32);
				case ZentafenDataType.String:
					return typeof(System.String);
				case ZentafenDataType.Text:
					return typeof(System.String);
				case ZentafenDataType.Path:
					return typeof(System.String);
				case ZentafenDataType.Password:
					return typeof(System.String);
				case ZentafenDataType.BLOB:
					return typeof(System.Byte[]);
				// Counter has no mapped Type and throws here even though CanHaveLength accepts it;
				// callers that walk every type have to handle this case.
				case ZentafenDataType.Counter:
					throw new InvalidCastException("ZentafenDataType.Counter cant be cast to Type");
				default:
					throw new InvalidCastException($"Cant cast {val}");
			}
		}
	}
}
