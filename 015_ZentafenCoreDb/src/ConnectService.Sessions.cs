using Zentafen.Core.Enums;
using NHibernate;
using NHibernate.Linq;
using Microsoft.Extensions.DependencyInjection;
using Zentafen.Core.Db;


namespace Zentafen.Core.Db
{
    public partial class ConnectService
    {

        /// <summary>
        /// Creates a new instance of database connection using <see cref="ISessionFactory"/> and returns it as <see cref="ISession"/>.
        /// </summary>
        /// <returns>NHibernate session instance.</returns>
        public ISession CreateSession()
        {
            // The password is decrypted on every call. A null UserPassword gives null.
            var decryptedPassword = ServiceProvider.GetRequiredService<PasswordDecryptionService>().DecryptUserPassword(Info);

            // The factory is keyed by Info. The password and the assembly only affect the first
            // build for that key.
            return SessionFactoryCache.BuildSessionFactory(
                ConnectionUtils.SessionFactoryEquivalenceKey(Info),
                setupOptions,
                ConnectionUtils.ForConnectionInfo(decryptedPassword, Info),
                this.GetType().Assembly
            ).OpenSession();
        }

    }

}
