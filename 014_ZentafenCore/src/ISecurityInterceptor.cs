/*
 * Hooks that mirror NHibernate's IInterceptor callbacks, covering load, save, flush and delete
 * through transaction begin and completion. It adds InitSecurity, which takes an admin flag, a
 * name and a public id, and a TransactionFinished event.
 */
using System;
using System.Collections;
using NHibernate.SqlCommand;
using NHibernate;
using NHibernate.Type;

namespace Zentafen.Db.Common
{
    public interface ISecurityInterceptor
    {
        event EventHandler TransactionFinished;
        int UserId { get; }

        void InitSecurity(bool isAdmin, string name, int publicId);

        /// <summary>
        /// Under NHibernate's interceptor convention, a true result from OnSave, OnFlushDirty or
        /// OnLoad means the state array was changed in place.
        /// </summary>
        bool OnSave(object entity, object id, object[] state, string[] propertyNames, IType[] types);
        bool OnFlushDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types);
        void AfterTransactionCompletion(ITransaction tx);

        void OnDelete(object entity, object id, object[] state, string[] propertyNames, IType[] types);
        void OnCollectionRecreate(object collection, object key);
        void OnCollectionRemove(object collection, object key);
        void OnCollectionUpdate(object collection, object key);
        bool OnLoad(object entity, object id, object[] state, string[] propertyNames, IType[] types);
        
        void PostFlush(ICollection entities);
        void PreFlush(ICollection entitites);

        /// <summary>
        /// The same convention applies to these results: null from IsTransient, FindDirty or
        /// Instantiate leaves NHibernate to its default behavior.
        /// </summary>
        bool? IsTransient(object entity);
        object Instantiate(string clazz, EntityMode entityMode, object id);
        string GetEntityName(object entity);
        object GetEntity(string entityName, object id);
        int[] FindDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types);
        void AfterTransactionBegin(ITransaction tx);
        void BeforeTransactionCompletion(ITransaction tx);
        void SetSession(ISession session);
        SqlString OnPrepareStatement(SqlString sql);
    }
}
