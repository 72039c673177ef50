using System.Data;
using NHibernate;
using NHibernate.Dialect;
using NHibernate.SqlTypes;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// Custom MsSql2012Dialect that maps long strings to varchar(MAX) in NHibernate for MsSQL
    /// </summary>
    public class CustomSqlDialect : MsSql2012Dialect
    {
        public override string GetTypeName(SqlType sqlType)
        {
            if (sqlType.LengthDefined && sqlType.DbType == DbType.String)
            {
                // Only string columns: length 4001 or -1 becomes varchar(MAX), while 4000 falls
                // through to the base dialect.
                if (sqlType.Length > 4000 || sqlType.Length == -1)
                { return "varchar(MAX)"; }
            }

            return base.GetTypeName(sqlType);
        }

        public override bool SupportsCurrentTimestampSelection => true;

    }
}
