/*
 * An NHibernate interceptor that allows saves and dirty flushes only when a principal has been set
 * up by InitSecurity. It also raises an event after each transaction completes and passes SQL
 * preparation on to PostGisSqlInterceptor. InitSecurity must run before any write, since without a
 * principal every save throws a guest-account SecurityException. Admins may write anything, while
 * other users are refused only for the metadata entity types listed in IsMetaData.
 */
using System;
using System.Threading;
using Zentafen.Db.Common;
using NHibernate;
using NHibernate.Type;
using Zentafen.DbModel.Entities;

namespace Zentafen.DbModel
{
    public class SecurityInterceptor : EmptyInterceptor, ISecurityInterceptor
    {
        private CustomPrincipal _customPrincipal;

        #region ISecurityInterceptor Members
        public void InitSecurity(bool isAdmin, string name, int publicId)
        {
            // The new principal wraps the identity already on the thread, or null when no
            // principal is set, and then replaces Thread.CurrentPrincipal for this thread.
            _customPrincipal = new CustomPrincipal(isAdmin, name, publicId, Thread.CurrentPrincipal?.Identity);
            Thread.CurrentPrincipal = _customPrincipal;
        }

        public override bool OnSave(object entity, object id, object[] state, string[] propertyNames, NHibernate.Type.IType[] types)
        {
            SaveAllowed(entity, id, state, propertyNames, types);
            // Returning false tells NHibernate the state array was not modified, so a write is
            // refused only by throwing.
            return false;
        }

        public override bool OnFlushDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, NHibernate.Type.IType[] types)
        {
            SaveAllowed(entity, id, currentState, previousState, propertyNames, types);
            return false;
        }

		public event EventHandler TransactionFinished;

		public override void AfterTransactionCompletion(ITransaction tx)
		{
			base.AfterTransactionCompletion(tx);
			// Subscribers receive a null sender and empty arguments, so they cannot tell which
			// transaction finished or how it ended.
			TransactionFinished?.Invoke(null, EventArgs.Empty);
		}

        public int UserId
        {
            // Reads 0 until InitSecurity has run.
            get { return _customPrincipal?.PublicId ?? 0; }
        }

        public override NHibernate.SqlCommand.SqlString OnPrepareStatement(NHibernate.SqlCommand.SqlString sql)
        {
            return PostGisSqlInterceptor.OnPrepareStatement(sql);
        }

        #endregion

        /// <summary>
        /// The checks run in order: a missing principal is rejected first, an admin then returns at
        /// once, and only a non-admin writing a metadata type is refused.
        /// </summary>
        private void SaveAllowed(object entity, object id, object[] state, string[] propertyNames, IType[] types)
        {
            if (_customPrincipal == null)
            {
                throw new SecurityException(SecurityErrorType.GuestAccount, entity);
            }
			if (_customPrincipal.IsAdmin)
			{
				return;
			}
			if (IsMetaData(entity))
			{
			    throw new SecurityException(SecurityErrorType.NotAdmin, entity);
			}
        }

        /// <summary>
        /// Applies the same checks as the save overload, and neither state array affects the
        /// outcome.
        /// </summary>
        private void SaveAllowed(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types)
        {
            if (_customPrincipal == null)
            {
                throw new SecurityException(SecurityErrorType.GuestAccount, entity);
            }
			if (_customPrincipal.IsAdmin)
			{
				return;
			}
			if (IsMetaData(entity))
			{
				throw new SecurityException(SecurityErrorType.NotAdmin, entity);
			}
        }

        private static bool IsMetaData(object entity)
        {
            return (entity is AlternativeDef) || (entity is AlternativeMember) || (entity is AttributeDef) ||
           (entity is AttributeMember) || (entity is ClassDef) || (entity is Definition) || (entity is GeoObjectDef) ||
           (entity is GraduateSymbolDef) || (entity is InfoGroupDef) || (entity is ObjectDef) ||
           (entity is RelationDef) || (entity is RelationRule) || (entity is RelationTypeDef) || (entity is SubClassDef) ||
            (entity is SymbolDef) || (entity is VersionReference); 
        }
    }
}
