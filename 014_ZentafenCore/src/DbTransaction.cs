/*
 * Wraps an NHibernate transaction behind IDbTransaction and forwards commit, rollback and dispose
 * straight to it.
 */
using System;

namespace Zentafen.Db.Common
{
    public class DbTransaction : IDbTransaction
    {
        internal DbTransaction(NHibernate.ITransaction transaction)
        {
            // A null transaction is rejected here, so the forwarding methods can call through
            // without checking for null.
            NHibernateTransaction = transaction ?? throw new ArgumentNullException();
        }

        internal NHibernate.ITransaction NHibernateTransaction { get; private set; }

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
