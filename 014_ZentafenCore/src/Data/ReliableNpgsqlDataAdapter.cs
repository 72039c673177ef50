/*
 * A DbDataAdapter whose select, insert, update and delete commands are typed as
 * ReliableNpgsqlCommand, so fills and updates run through each command's retry policy. The
 * constructors route every select command through EnsureReliableCommand, which refuses a plain
 * NpgsqlCommand or any other DbCommand. The row event helpers convert Npgsql's statement type to
 * the System.Data one.
 */
using System;
using System.Data;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;

namespace Zentafen.Db.Common.Data;

public class ReliableNpgsqlDataAdapter : DbDataAdapter
{
    public ReliableNpgsqlDataAdapter()
    {
    }

    /// <summary>
    /// Casting to DbCommand picks the validating constructor instead of calling this one again.
    /// </summary>
    public ReliableNpgsqlDataAdapter(ReliableNpgsqlCommand selectCommand)
        : this((DbCommand)selectCommand)
    {
    }

    public ReliableNpgsqlDataAdapter(DbCommand selectCommand)
    {
        SelectCommand = EnsureReliableCommand(selectCommand);
    }

    public ReliableNpgsqlDataAdapter(string selectCommandText, ReliableNpgsqlConnection connection)
    {
        if (string.IsNullOrWhiteSpace(selectCommandText))
            throw new ArgumentException("Select command text must be provided.", nameof(selectCommandText));

        ArgumentNullException.ThrowIfNull(connection);
        // CreateDbCommand already returns a ReliableNpgsqlCommand, so the check passes it through
        // unchanged.
        SelectCommand = EnsureReliableCommand(connection.CreateDbCommand(selectCommandText));
    }

    public new ReliableNpgsqlCommand? SelectCommand
    {
        // Because of the as cast, a command of another type stored through a base DbDataAdapter
        // reference reads back here as null; the same holds for the insert, update and delete
        // properties.
        get => base.SelectCommand as ReliableNpgsqlCommand;
        set => base.SelectCommand = value;
    }

    public new ReliableNpgsqlCommand? InsertCommand
    {
        get => base.InsertCommand as ReliableNpgsqlCommand;
        set => base.InsertCommand = value;
    }

    public new ReliableNpgsqlCommand? UpdateCommand
    {
        get => base.UpdateCommand as ReliableNpgsqlCommand;
        set => base.UpdateCommand = value;
    }

    public new ReliableNpgsqlCommand? DeleteCommand
    {
        get => base.DeleteCommand as ReliableNpgsqlCommand;
        set => base.DeleteCommand = value;
    }

    protected RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow dataRow, IDbCommand command, Npgsql.StatementType statementType, DataTableMapping tableMapping)
    {
        return new RowUpdatedEventArgs(dataRow, command, ConvertStatementType(statementType), tableMapping);
    }

    protected RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command, Npgsql.StatementType statementType, DataTableMapping tableMapping)
    {
        return new RowUpdatingEventArgs(dataRow, command, ConvertStatementType(statementType), tableMapping);
    }

    private static ReliableNpgsqlCommand EnsureReliableCommand(DbCommand command)
    {
        ArgumentNullException.ThrowIfNull(command);
        if (command is ReliableNpgsqlCommand reliableCommand) return reliableCommand;
        // A bare NpgsqlCommand is rejected with a message naming the wrapper it needs; any other
        // DbCommand gets the general message below.
        if (command is NpgsqlCommand) throw new ArgumentException("Wrap the NpgsqlCommand in ReliableNpgsqlCommand to enable retry semantics.", nameof(command));
        throw new ArgumentException("Command must be a ReliableNpgsqlCommand instance.", nameof(command));
    }

    private static System.Data.StatementType ConvertStatementType(Npgsql.StatementType statementType)
    {
        // Merge has no System.Data counterpart and is mapped to Batch; any value not listed throws
        // ArgumentOutOfRangeException.
        return statementType switch
        {
            Npgsql.StatementType.Select => System.Data.StatementType.Select,
            Npgsql.StatementType.Insert => System.Data.StatementType.Insert,
            Npgsql.StatementType.Update => System.Data.StatementType.Update,
            Npgsql.StatementType.Delete => System.Data.StatementType.Delete,
            Npgsql.StatementType.Merge => System.Data.StatementType.Batch,
            _ => throw new ArgumentOutOfRangeException(nameof(statementType), $"Unsupported StatementType: {statementType}")
        };
    }
}
