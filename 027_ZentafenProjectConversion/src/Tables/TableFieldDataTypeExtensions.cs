/*
 * Maps TableFieldDataType values to CLR types and classifies them as numeric or not.
 */
using System;
namespace Zentafen.ProjectConversion.Tables
{
	public static class TableFieldDataTypeExtensions
	{
        /// <summary>
        /// Returns non-nullable CLR types, although JoinedField maps from nullable ones. Any
        /// unlisted enum value maps to String, as String itself does.
        /// </summary>
        public static Type ToNetType(this TableFieldDataType dataType)
        {
            switch (dataType)
            {
                case TableFieldDataType.Short:
                    return typeof(Int16);
                case TableFieldDataType.Int:
                    return typeof(Int32);
                case TableFieldDataType.Single:
                    return typeof(Single);
                case TableFieldDataType.Double:
                    return typeof(Double);
                case TableFieldDataType.String:
                    return typeof(String);
                case TableFieldDataType.DateTime:
                    return typeof(DateTime);
                default:
                    return typeof(String);
            }
        }

        /// <summary>
        /// Int, Short, Single and Double count as numerical; String, DateTime and any other value
        /// do not.
        /// </summary>
        public static bool IsNumerical(this TableFieldDataType dataType)
        {
            switch (dataType)
            {
                case TableFieldDataType.Int:
                case TableFieldDataType.Short:
                case TableFieldDataType.Single:
                case TableFieldDataType.Double:
                    return true;

                default:
                    return false;
            }
        }
	}
}
