/*
 * Wraps an NpgsqlCommand so that every execute and prepare call runs through an IRetryPolicy,
 * while the DbCommand properties pass straight to the wrapped command. Each public execute method
 * hands the policy a private Internal method as a delegate. That method first opens the command's
 * connection if it is not open, then makes the matching Npgsql call, so every attempt the policy
 * makes repeats the open check. A ReliableNpgsqlConnection assigned as the connection is unwrapped
 * to its inner NpgsqlConnection. ToSqlText renders the command text with the parameter values
 * written in by position.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Npgsql;

namespace Zentafen.Db.Common.Data;

public class ReliableNpgsqlCommand : DbCommand
{
    private readonly IRetryPolicy _retryPolicy;
    private readonly NpgsqlCommand _underlyingSqlCommand;

    public ReliableNpgsqlCommand(NpgsqlCommand command, IRetryPolicy retryPolicy)
    {
        // Both dependencies are required; a null command or policy throws ArgumentNullException
        // before anything else is set.
        _underlyingSqlCommand = command ?? throw new ArgumentNullException(nameof(command));
        _retryPolicy = retryPolicy ?? throw new ArgumentNullException(nameof(retryPolicy));
    }

    /// <summary>
    /// Chains to the validating constructor first, so the transaction is only set on a non-null
    /// command; it is stored on the wrapped command, which is also where DbTransaction reads it.
    /// </summary>
    public ReliableNpgsqlCommand(NpgsqlCommand command, NpgsqlTransaction transaction, IRetryPolicy retryPolicy) : this(command, retryPolicy)
    {
        _underlyingSqlCommand.Transaction = transaction;
    }

    public override void Cancel()
    {
        _underlyingSqlCommand.Cancel();
    }

    public override int ExecuteNonQuery()
    {
        // The method group is passed rather than its result, so the call runs inside the policy
        // instead of before it.
        return _retryPolicy.Execute(InternalExecuteNonQuery);
    }

    public override object? ExecuteScalar()
    {
        return _retryPolicy.Execute(InternalExecuteScalar);
    }

    /// <summary>
    /// Hides DbCommand.ExecuteReader to return the typed NpgsqlDataReader; a call made through a
    /// DbCommand reference goes to ExecuteDbDataReader instead, which is also wrapped in the
    /// policy.
    /// </summary>
    public new NpgsqlDataReader ExecuteReader()
    {
        return _retryPolicy.Execute(() => InternalExecuteReader());
    }

    public new NpgsqlDataReader ExecuteReader(CommandBehavior commandBehavior)
    {
        return _retryPolicy.Execute(() => InternalExecuteReader(commandBehavior));
    }

    public override void Prepare()
    {
        _retryPolicy.Execute(InternalPrepare);
    }

    // DbCommand Members

    public override string CommandText
    {
        get => _underlyingSqlCommand.CommandText;
        set => _underlyingSqlCommand.CommandText = value;
    }

    public override int CommandTimeout
    {
        get => _underlyingSqlCommand.CommandTimeout;
        set => _underlyingSqlCommand.CommandTimeout = value;
    }

    public override CommandType CommandType
    {
        get => _underlyingSqlCommand.CommandType;
        set => _underlyingSqlCommand.CommandType = value;
    }

    public override UpdateRowSource UpdatedRowSource
    {
        get => _underlyingSqlCommand.UpdatedRowSource;
        set => _underlyingSqlCommand.UpdatedRowSource = value;
    }

    public new NpgsqlParameterCollection Parameters => _underlyingSqlCommand.Parameters;

    protected override System.Data.Common.DbTransaction? DbTransaction
    {
        get => _underlyingSqlCommand.Transaction;
        // A non-null transaction that is not an NpgsqlTransaction makes this cast throw
        // InvalidCastException.
        set => _underlyingSqlCommand.Transaction = (NpgsqlTransaction?)value;
    }

    protected override DbConnection? DbConnection
    {
        get => _underlyingSqlCommand.Connection;
        set
        {
            // The wrapped NpgsqlCommand only takes an NpgsqlConnection, so the wrapper is
            // unwrapped here; as a result the getter returns the inner NpgsqlConnection, not the
            // wrapper that was set.
            if (value is ReliableNpgsqlConnection reliableNpgsqlConnection)
            {
                _underlyingSqlCommand.Connection = reliableNpgsqlConnection.GetInternalConnection();
            }
            else
            {
                // Null passes through the cast and clears the connection; any other non-Npgsql
                // DbConnection throws InvalidCastException.
                _underlyingSqlCommand.Connection = (NpgsqlConnection?)value;
            }
        }
    }

    protected override DbParameterCollection DbParameterCollection => _underlyingSqlCommand.Parameters;

    public override bool DesignTimeVisible
    {
        get => _underlyingSqlCommand.DesignTimeVisible;
        set => _underlyingSqlCommand.DesignTimeVisible = value;
    }

    protected override DbParameter CreateDbParameter()
    {
        return _underlyingSqlCommand.CreateParameter();
    }

    protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
    {
        return _retryPolicy.Execute(() => InternalExecuteDbDataReader(behavior));
    }

    // End DbCommand Members

    // Other methods

    public string ToSqlText()
    {
        string sql = CommandText;
        List<NpgsqlParameter> parameters = Parameters.ToArray().ToList();
        // Chooses the placeholder style from the text: any "@p" means names like @p1 and @p2,
        // otherwise positional $1 and $2. Either way, parameter i maps to the number i + 1, not to
        // its ParameterName.
        string parameterNameFormat = sql.Contains("@p") ? "@p{0}" : "${0}";

        // Runs from the last parameter down so that longer names are replaced first. With 12
        // parameters, @p12, @p11 and @p10 are replaced before @p1, which would otherwise also
        // match the start of @p10.
        for (int i = parameters.Count - 1; i >= 0; i--)
        {
            NpgsqlParameter param = parameters[i];
            string paramName = string.Format(parameterNameFormat, i + 1);


            // String, fixed-length ANSI string and DateTime values are wrapped in single quotes;
            // all other types use ToString, and a null Value leaves an empty string in its place.
            switch (param.DbType)
            {
                case DbType.AnsiString:
                case DbType.DateTime:
                case DbType.String:
                case DbType.AnsiStringFixedLength:
                    sql = sql.Replace(paramName, $"'{param.Value}'");
                    break;
                default:
                    sql = sql.Replace(paramName, param.Value?.ToString() ?? "");
                    break;
            }

        }

        return sql; // Final SQL statement with values substituted
    }


    // Internal method
    private int InternalExecuteNonQuery()
    {
        // Opening inside the retried delegate means each attempt reopens a connection that has
        // dropped; when the command has no connection, nothing is opened here. The other Internal
        // methods repeat this step before their own Npgsql call.
        if (_underlyingSqlCommand.Connection?.State != ConnectionState.Open)
        {
            _underlyingSqlCommand.Connection?.Open();
        }

        try
        {
            return _underlyingSqlCommand.ExecuteNonQuery();
        }
        catch (Exception)
        {
            throw;
        }
    }

    private object? InternalExecuteScalar()
    {
        if (_underlyingSqlCommand.Connection?.State != ConnectionState.Open)
        {
            _underlyingSqlCommand.Connection?.Open();
        }

        return _underlyingSqlCommand.ExecuteScalar();
    }

    private NpgsqlDataReader InternalExecuteReader()
    {
        if (_underlyingSqlCommand.Connection?.State != ConnectionState.Open)
        {
            _underlyingSqlCommand.Connection?.Open();
        }

        return _underlyingSqlCommand.ExecuteReader();
    }


    private NpgsqlDataReader InternalExecuteReader(CommandBehavior commandBehavior)
    {
        if (_underlyingSqlCommand.Connection?.State != ConnectionState.Open)
        {
            _underlyingSqlCommand.Connection?.Open();
        }

        return _underlyingSqlCommand.ExecuteReader(commandBehavior);
    }

    private void InternalPrepare()
    {
        if (_underlyingSqlCommand.Connection?.State != ConnectionState.Open)
        {
            _underlyingSqlCommand.Connection?.Open();
        }

        _underlyingSqlCommand.Prepare();
    }

    private DbDataReader InternalExecuteDbDataReader(CommandBehavior behavior)
    {
        if (_underlyingSqlCommand.Connection?.State != ConnectionState.Open)
        {
            _underlyingSqlCommand.Connection?.Open();
        }

        return _underlyingSqlCommand.ExecuteReader(behavior);
    }
}
