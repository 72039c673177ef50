/*
 * Runs SQL against PostgreSQL on a new Npgsql connection opened from Info.ConnectString for each
 * call. When T is int the query is read as a scalar or a row count; for any other T the first
 * mapped row is returned. Both overloads follow the same flow and close the connection in finally.
 * The second overload also passes args with the SQL.
 */
using Zentafen.Core.Enums;
using NHibernate;
using System;
using System.Linq;
using Microsoft.Extensions.Logging;
using Npgsql;
using NpgsqlTypes;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// Standard service layer. Defines SQL query methods. Subclasses must provide an implementation upon SESSION.
    /// </summary>
    public partial class ConnectService : IConnectService
    {

        /// <summary>
        /// With T as int, a result set gives its first cell, so SELECT count(*) returning 5 gives
        /// 5. A statement with no columns gives its affected-row count, so an UPDATE changing 3
        /// rows gives 3. A result set with columns but no rows throws IntrasisException.
        /// </summary>
        public T? ExecuteQuery<T>(string sql)
        {
            var connection = new NpgsqlConnection(Info.ConnectString);

            connection.Open();
            try
            {
                if (typeof(T) == typeof(int))
                {
                    object? affectedrows;
                    using (var reader = new NpgsqlCommand(sql, connection).ExecuteReader())
                    {
                        var hasColumns = reader.FieldCount > 0;
                        affectedrows = hasColumns && reader.Read() ? reader.GetValue(0) : null;
                        // The reader is closed before RecordsAffected is read, so the count is
                        // final when it is used. A negative RecordsAffected leaves the value null
                        // and leads to the throw.
                        reader.Close();
                        if (!hasColumns && reader.RecordsAffected >= 0)
                            affectedrows = reader.RecordsAffected;
                    }
                    connection.Close();

                    if (affectedrows == null)
						throw new IntrasisException("Could not execute sql query.");
					return (T)Convert.ChangeType(affectedrows, typeof(int));
                }
                else
                {
                    // ExecuteQueryList maps the rows to T and only the first is kept, or default
                    // when there are none.
                    return ExecuteQueryList<T>(sql, connection).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
				throw;
            }
            finally
            {
                connection.Close();
            }

          
        }

        public T? ExecuteQuery<T>(string sql, object? args)
        {
            var connection = new NpgsqlConnection(Info.ConnectString);
            connection.Open();
            try
            {
                if (typeof(T) == typeof(int))
                {
                    object? affectedrows;
                    // The parameters in args are sent with the SQL through the connection's
                    // ExecuteReader extension rather than through a plain NpgsqlCommand.
                    using (var reader = connection.ExecuteReader(sql, args))
                    {
                        var hasColumns = reader.FieldCount > 0;
                        affectedrows = hasColumns && reader.Read() ? reader.GetValue(0) : null;
                        reader.Close();
                        if (!hasColumns && reader.RecordsAffected >= 0)
                            affectedrows = reader.RecordsAffected;
                    }
                    connection.Close();

                    if (affectedrows == null)
						throw new IntrasisException("Could not execute sql query.");
					return (T)Convert.ChangeType(affectedrows, typeof(int));
                }
                else
                {
                    return ExecuteQueryList<T>(sql, connection, args).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
				throw;
            }
            finally
            {
                connection.Close();
            }

        }

    }
}
