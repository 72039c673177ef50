/*
 * A minimal transaction handle: Commit, Rollback, and IDisposable for use in a using block.
 */
using System;
using Npgsql;

namespace Zentafen.Db.Common
{
    public interface IDbTransaction : IDisposable
    {
        void Commit();
        void Rollback();
    }
}
