using System;
using System.Data.OleDb;

namespace Zentafen.Import.Utils
{
    public static class SystemDataExtensions
    {
        /// <summary>
        /// Matching is on the lower-cased short type name, so a CLR float is matched as "single".
        /// Any type not listed maps to VarChar.
        /// </summary>
        public static OleDbType ToOleDataType(this Type columnType)
        {
            switch (columnType.Name.ToLower())
            {
                case "int16":
                    return OleDbType.SmallInt;
                case "int32":
                    return OleDbType.Integer;
                case "int64":
                    return OleDbType.BigInt;
                case "single":
                    return OleDbType.Single;
                case "double":
                    return OleDbType.Double;
                case "boolean":
                    return OleDbType.Boolean;
                case "string":
                    return OleDbType.VarChar;
                default:
                    return OleDbType.VarChar;
            }
        }
    }
}
