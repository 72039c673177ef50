/*
 * Turns IConfiguration sections into ConnectionInfo objects by binding them through the options
 * system of a short-lived host, so data-annotation validation applies to the bound values.
 * Connection also decrypts the stored password, and ConnectionForDb then replaces that password
 * with one the caller supplies.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using NHibernate.Tool.hbm2ddl;
using Microsoft.Extensions.Options;

namespace Zentafen.Core.Db
{
    public static class ConnectionInfoHelper
    {

		

        public static ConnectionInfo ConnectionCdr(this IConfiguration config)
        {
            // Every call builds a new host only to bind and validate the options; the host is not
            // stored anywhere.
            var builder = Host.CreateApplicationBuilder();
            builder.Services.AddOptions<ConnectionInfo>()
                .Bind(config.GetSection(nameof(ConnectionTypeCdr)))
                .ValidateDataAnnotations()
                .ValidateOnStart();

            var app = builder.Build();
            var options = app.Services.GetRequiredService<IOptions<ConnectionInfo>>().Value;

            return options;
        }

        public static ConnectionInfo Connection(this IConfiguration config)
        {
            var builder = Host.CreateApplicationBuilder();
            builder.Services.AddOptions<ConnectionInfo>()
                .Bind(config.GetSection(nameof(ConnectionType)))
                .ValidateDataAnnotations()
                .ValidateOnStart();

            var app = builder.Build();
            var info = app.Services.GetRequiredService<IOptions<ConnectionInfo>>().Value;

            // Overwrites the configured password with PasswordDecryptionService's result, which is
            // null when UserPassword is null.
            info.Password = app.Services.GetRequiredService<PasswordDecryptionService>().DecryptUserPassword(info);

            return info;
        }

        public static ConnectionInfo ConnectionForDb(this IConfiguration config, string? password)
        {
            var info = config.Connection();
            info.Password = password;

            return info;
        }

    }
}
