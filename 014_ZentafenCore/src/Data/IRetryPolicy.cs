using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zentafen.Db.Common.Data;

/// <summary>
/// Runs a database operation again when it fails for a passing reason (see DatabaseRetryPolicy).
/// </summary>
public interface IRetryPolicy
{
    void Execute(Action operation);
    TResult Execute<TResult>(Func<TResult> operation);
    Task Execute(Func<Task> operation, CancellationToken cancellationToken);
    Task<TResult> Execute<TResult>(Func<Task<TResult>> operation, CancellationToken cancellationToken);
}
