/*
 * Wraps an NpgsqlConnection so that Open runs through an IRetryPolicy and every command it creates
 * is a ReliableNpgsqlCommand sharing the same policy. The properties, Close, ChangeDatabase and
 * the transaction methods pass straight to the inner connection without retry. The inner
 * connection can be built from a connection string or a builder, or an existing NpgsqlConnection
 * can be supplied. GetInternalConnection exposes the inner connection so ReliableNpgsqlCommand can
 * bind its wrapped command to it.
 */
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Zentafen.Db.Common.Data;

public class ReliableNpgsqlConnection : DbConnection
{
    private readonly NpgsqlConnection _underlyingConnection;
    private readonly IRetryPolicy _retryPolicy;
    private readonly NpgsqlConnectionStringBuilder _connectionStringBuilder;

    public ReliableNpgsqlConnection(string connectionString, IRetryPolicy retryPolicy)
    {
        // PersistSecurityInfo is set so that the password stays in the connection string the inner
        // connection reports after it opens.
        _connectionStringBuilder = new NpgsqlConnectionStringBuilder(connectionString) { PersistSecurityInfo = true };
        _retryPolicy = retryPolicy;
        _underlyingConnection = new NpgsqlConnection(_connectionStringBuilder.ConnectionString);
    }

    /// <summary>
    /// Keeps the caller's connection as the inner one; the builder is a separate parsed copy of its
    /// string with PersistSecurityInfo added, and the inner connection does not see that copy.
    /// </summary>
    public ReliableNpgsqlConnection(NpgsqlConnection connection, IRetryPolicy retryPolicy)
    {
        _connectionStringBuilder = new NpgsqlConnectionStringBuilder(connection.ConnectionString) { PersistSecurityInfo = true };
        _retryPolicy = retryPolicy;
        _underlyingConnection = connection;
    }

    public ReliableNpgsqlConnection(NpgsqlConnectionStringBuilder csBuilder, IRetryPolicy retryPolicy)
    {
        // Stores the caller's builder itself, so a later ConnectionString set on this wrapper also
        // changes that builder.
        _connectionStringBuilder = csBuilder;
        _retryPolicy = retryPolicy;
        _underlyingConnection = new NpgsqlConnection(_connectionStringBuilder.ConnectionString);
    }


    public override string ConnectionString
    {
        get => _underlyingConnection.ConnectionString;
        set
        {
            // The builder and the inner connection are updated together so the two hold the same
            // string.
            _connectionStringBuilder.ConnectionString = value;
            _underlyingConnection.ConnectionString = value;
        }
    }

    public override string Database => _underlyingConnection.Database;

    public override ConnectionState State => _underlyingConnection.State;

    public override string DataSource => _underlyingConnection.DataSource;

    public string Host => _underlyingConnection.Host;

    public override string ServerVersion => _underlyingConnection.ServerVersion;

    public Version PostgreSqlVersion => _underlyingConnection.PostgreSqlVersion;

    public int Port => _underlyingConnection.Port;

    public string UserName => _underlyingConnection.UserName;

    public int ProcessID => _underlyingConnection.ProcessID;


    /// <summary>
    /// Returns the typed NpgsqlTransaction at the default isolation level; like the other
    /// transaction methods, it is not retried.
    /// </summary>
    public NpgsqlTransaction BeginDbTransaction()
    {
        return _underlyingConnection.BeginTransaction();
    }

    protected override NpgsqlTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
        return _underlyingConnection.BeginTransaction(isolationLevel);
    }

    public NpgsqlTransaction BeginTransaction(IsolationLevel isolationLevel)
    {
        return _underlyingConnection.BeginTransaction(isolationLevel);
    }

    public override void ChangeDatabase(string databaseName)
    {
        _underlyingConnection.ChangeDatabase(databaseName);
    }

    public override void Close()
    {
        _underlyingConnection.Close();
    }

    public override void Open()
    {
        // The state check sits inside the retried delegate, so an attempt that finds the
        // connection already open does nothing, and calling Open on an open wrapper returns
        // without error.
        _retryPolicy.Execute(() =>
        {
            if (_underlyingConnection.State != ConnectionState.Open)
            {
                _underlyingConnection.Open();
            }
        });
    }

    public NpgsqlConnection GetInternalConnection()
    {
        return _underlyingConnection;
    }

    protected override DbCommand CreateDbCommand()
    {
        // Each command shares this connection's retry policy, and its inner NpgsqlCommand is
        // already bound to the inner connection.
        return new ReliableNpgsqlCommand(_underlyingConnection.CreateCommand(), _retryPolicy);
    }

    public ReliableNpgsqlCommand CreateDbCommand(string cmdText)
    {
        return new ReliableNpgsqlCommand(_underlyingConnection.CreateCommand(), _retryPolicy)
        {
            CommandText = cmdText
        };
    }

    public ReliableNpgsqlCommand CreateDbCommand(string cmdText, NpgsqlTransaction transaction)
    {
        NpgsqlCommand npgsqlCommand = _underlyingConnection.CreateCommand();
        // The transaction is set on the inner command before wrapping, as the
        // ReliableNpgsqlCommand constructor that takes a transaction does.
        npgsqlCommand.Transaction = transaction;

        return new ReliableNpgsqlCommand(npgsqlCommand, _retryPolicy)
        {
            CommandText = cmdText
        };
    }


}
