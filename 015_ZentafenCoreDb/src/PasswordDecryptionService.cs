using Microsoft.Extensions.DependencyInjection;
using System;

namespace Zentafen.Core.Db
{
    /// <summary>
    /// Service for handling password decryption based on configuration.
    /// </summary>
    public class PasswordDecryptionService(IServiceProvider serviceProvider)
    {
        /// <summary>
        /// Decrypt user password for a given ConnectionInfo using database password
        /// </summary>
        public string? DecryptUserPassword(ConnectionInfo? connectionInfo)
        {
            // A null ConnectionInfo and a null UserPassword both give null.
            if (connectionInfo?.UserPassword == null)
                return null;

            // Resolved per call. The configured Password, not the user's own, feeds DecryptForDb
            // as key material.
            string dbPassword = serviceProvider.GetRequiredService<CachedConfig>().Get<ConnectionInfo>().Password;
            return PasswordDecryptor.DecryptForDb(connectionInfo.UserPassword, dbPassword);
        }
    }
}
