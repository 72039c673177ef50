/*
 * Runs database calls through Polly retry policies that repeat an operation after transient
 * PostgreSQL or connection failures, with a fixed pause between attempts. The constructor builds
 * one synchronous and one asynchronous policy. The Execute overloads only hand the operation to
 * the matching policy. ValidRetryException decides, for both policies, which exceptions earn
 * another attempt.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using NHibernate.Connection;
using NHibernate;
using NHibernate.Exceptions;
using Npgsql;
using Polly;
using Polly.Retry;

namespace Zentafen.Db.Common.Data
{
    public class DatabaseRetryPolicy : IRetryPolicy
    {
        private readonly RetryPolicy _retryPolicy;
        private readonly AsyncRetryPolicy _retryPolicyAsync;

        /// <summary>
        /// With the defaults, an operation runs at most five times (one try plus four retries).
        /// Each retry waits 5 seconds, so there are up to 20 seconds of waiting before the last
        /// exception propagates.
        /// </summary>
        public DatabaseRetryPolicy(int retryCount = 4, int waitBetweenRetries = 5)
        {
            RetryCount = retryCount;
            WaitBetweenRetries = waitBetweenRetries;
            // The retry count is read once, here, so later changes to RetryCount have no effect.
            // The wait lambda reads WaitBetweenRetriesInMilliseconds on every retry.
            _retryPolicy = Policy.Handle<Exception>((e) => ValidRetryException(e))
                .WaitAndRetry(RetryCount, _ => TimeSpan.FromMilliseconds(WaitBetweenRetriesInMilliseconds));

            // Only NpgsqlException and its subclasses reach the filter, so the "Connection is not
            // open" case is retried on the synchronous path only.
            _retryPolicyAsync = Policy.Handle<NpgsqlException>((e) => ValidRetryException(e))
                    .WaitAndRetryAsync(RetryCount, _ => TimeSpan.FromMilliseconds(WaitBetweenRetriesInMilliseconds));
        }

        public int RetryCount { get; set; }
        public int WaitBetweenRetries { get; set; }
        public int WaitBetweenRetriesInMilliseconds { get { return WaitBetweenRetries * 1000; } }

        public void Execute(Action operation)
        {
            _retryPolicy.Execute(operation);
        }

        public TResult Execute<TResult>(Func<TResult> operation)
        {
            return _retryPolicy.Execute(operation);
        }

        public async Task Execute(Func<Task> operation, CancellationToken cancellationToken)
        {
            await _retryPolicyAsync.ExecuteAsync(_ => operation(), cancellationToken);
        }

        public async Task<TResult> Execute<TResult>(Func<Task<TResult>> operation, CancellationToken cancellationToken)
        {
            return await _retryPolicyAsync.ExecuteAsync<TResult>(_ => operation(), cancellationToken);
        }

        public static bool ValidRetryException(Exception ex)
        {
            if (ex is PostgresException pgEx && pgEx.SqlState == "57P03")
                return true;

            if (ex is InvalidOperationException ioEx && ioEx.Message == "Connection is not open")
                return true;

            if (ex is NpgsqlException npgEx && npgEx.IsTransient)
                return true;

            return false;
        }
    }
}
