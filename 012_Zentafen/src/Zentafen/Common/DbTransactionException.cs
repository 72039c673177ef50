/*
 * Wraps an exception from a database transaction under a fixed message; ToString gives only the
 * wrapped exception's text.
 */
using System;

namespace Zentafen.Common
{
    public class DbTransactionException : Exception
    {
        public DbTransactionException(Exception innerException) : base("Exception during DB transaction.", innerException)
        {
        }

        public override string ToString()
        {
            return InnerException.ToString();
        }
    }
}
