/*
 * Maps the CLR type that an Npgsql reader reports for a column onto the matching DbType. It covers
 * booleans, dates, integer and floating types, strings and byte arrays.
 */
using System.Data;
using System.Data.Common;


namespace Npgsql;

public static class NpgsqlDataReaderExtension
{
    public static DbType GetFieldDbType(this NpgsqlDataReader reader, int ordinal)
    {
        var type = reader.GetFieldType(ordinal);

        if (typeof(bool) == type)
            return DbType.Boolean;
        if (typeof(DateTime) == type)
            return DbType.DateTime;
        if (typeof(short) == type)
            return DbType.Int16;
        if (typeof(int) == type)
            return DbType.Int32;
        if (typeof(long) == type)
            return DbType.Int64;
        if (typeof(decimal) == type)
            return DbType.Decimal;
        if (typeof(float) == type)
            return DbType.Single;
        if (typeof(double) == type)
            return DbType.Double;
        if (typeof(string) == type)
            return DbType.String;
        if (typeof(byte[]) == type)
            return DbType.Binary;

        // Any other column type, such as a Guid column, raises ArgumentException.
        throw new ArgumentException("Unsuported type: " + type);
    }
}
