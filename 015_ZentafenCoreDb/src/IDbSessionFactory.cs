/*
 * Declares three ways to build a SessionBase from an IdfFile: two session-creation overloads and
 * one for database initialization.
 */
using Zentafen.SystemUtils;
using NHibernate;

namespace Zentafen.Db.Common
{
	public interface IDbSessionFactory
	{
		/// <summary>
		/// Callers that omit them pass a null application name and false for importSession.
		/// </summary>
		SessionBase CreateNewSession(IMessageService messageBoxService, IdfFile idfFile, string applicationName = null,
			bool importSession = false);

		SessionBase CreateNewSession(IMessageService messageBoxService, IdfFile idfFile, SessionFlushMode flushMode);

		SessionBase OpenIdfFileForDbInitialization(IdfFile idfFile);
	}
}
