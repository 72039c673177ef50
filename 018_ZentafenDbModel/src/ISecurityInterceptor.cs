/*
 * Declares a security hook whose members match NHibernate's interceptor callbacks for saving,
 * flushing, deleting, loading, collections, statements and transaction boundaries, plus the user
 * id, a security setup call and a TransactionFinished event.
 */
using System;
using System.Collections;
using NHibernate;
using NHibernate.SqlCommand;
using NHibernate.Type;

namespace Zentafen.DbModel
{
	public interface ISecurityInterceptor
	{
		event EventHandler TransactionFinished;

		// Properties
		int UserId { get; }

		// Methods
		void InitSecurity(bool isAdmin, string name, int publicId);
		/// <summary>
		/// As in NHibernate's interceptor contract, returning true means the state array was
		/// changed in place and must be used.
		/// </summary>
		bool OnSave(object entity, object id, object[] state, string[] propertyNames, IType[] types);
		bool OnFlushDirty(object entity, object id, object[] currentState, object[] previousState,
			string[] propertyNames, IType[] types);

		void AfterTransactionCompletion(ITransaction tx);
		void OnDelete(object entity, object id, object[] state, string[] propertyNames, IType[] types);
		void OnCollectionRecreate(object collection, object key);
		void OnCollectionRemove(object collection, object key);
		void OnCollectionUpdate(object collection, object key);
		bool OnLoad(object entity, object id, object[] state, string[] propertyNames, IType[] types);
		void PostFlush(ICollection entities);
		void PreFlush(ICollection entitites);
		/// <summary>
		/// Under NHibernate's contract, null defers the transient check to NHibernate's default
		/// logic.
		/// </summary>
		bool? IsTransient(object entity);
		object Instantiate(string clazz, object id);
		string GetEntityName(object entity);
		object GetEntity(string entityName, object id);
		/// <summary>
		/// Returning null under NHibernate's contract keeps NHibernate's own dirty checking.
		/// </summary>
		int[] FindDirty(object entity, object id, object[] currentState, object[] previousState,
			string[] propertyNames, IType[] types);
		void AfterTransactionBegin(ITransaction tx);
		void BeforeTransactionCompletion(ITransaction tx);
		void SetSession(ISession session);
		/// <summary>
		/// The returned SqlString is the SQL that is run.
		/// </summary>
		SqlString OnPrepareStatement(SqlString sql);
	}
}
