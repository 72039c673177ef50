/*
 * Wraps an NHibernate transaction behind the IDbTransaction interface and passes Commit, Rollback
 * and Dispose straight through. A null transaction is refused at construction, so every call has a
 * transaction to act on.
 */
using System;
using Zentafen.Db.Common;
using NHibernate;

namespace Zentafen.Common
{
    public class DbTransaction : IDbTransaction
    {
        internal DbTransaction(ITransaction transaction)
        {
            NHibernateTransaction = transaction ?? throw new ArgumentNullException();
        }

        internal ITransaction NHibernateTransaction { get; private set; }

        public void Commit()
        {
            NHibernateTransaction.Commit();
        }

        public void Rollback()
        {
            NHibernateTransaction.Rollback();
        }

        public void Dispose()
        {
            NHibernateTransaction.Dispose();
        }
    }
}
