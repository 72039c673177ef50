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

        public T? ExecuteQuery<T>(string sql)
        {
            var connection = new NpgsqlConnection(Info.ConnectString);

            connection.Open();
            try
            {
                if (typeof(T) == typeof(int))
                {
                    var affectedrows = connection.ExecuteScalar(sql);
                    connection.Close();

                    if (affectedrows == null)
						throw new IntrasisException("Could not execute sql query.");
					return (T)affectedrows;
                }
                else
                {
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
                    var affectedrows = connection.ExecuteScalar(sql, args);
                    connection.Close();

                    if (affectedrows == null)
						throw new IntrasisException("Could not execute sql query.");
					return (T)affectedrows;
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
