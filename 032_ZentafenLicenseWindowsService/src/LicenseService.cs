using System.ServiceProcess;
using CoreWCF;
using CoreWCF.Configuration;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Zentafen.LicenseWCFService;

namespace Zentafen.LicenseWindowsService
{
    /// <summary>
    /// The Windows service that serves the licence service over HTTP. One service instance keeps the
    /// taken seats for every client. The address is the setting the clients read
    /// (ZENTAFEN_LICENSE_SERVICE_URL), on this computer by default.
    /// </summary>
    public class LicenseService : ServiceBase
    {
        private WebApplication _host;

        public LicenseService()
        {
            ServiceName = "ZentafenLicenseService";
        }

        protected override void OnStart(string[] args)
        {
            var address = new Uri(Environment.GetEnvironmentVariable("ZENTAFEN_LICENSE_SERVICE_URL") ?? "http://localhost:5000/LicenseWCFService/Zentafen4LicenseService/");
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(address.GetLeftPart(UriPartial.Authority));
            builder.Services.AddSingleton<Zentafen4LicenseService>();
            _host = builder.Build();
            _host.UseServiceModel(serviceBuilder => serviceBuilder
                .AddService<Zentafen4LicenseService>()
                .AddServiceEndpoint<Zentafen4LicenseService, Zentafen.LicenseWCFService.IZentafen4LicenseService>(new BasicHttpBinding(), address.AbsolutePath));
            _host.StartAsync().GetAwaiter().GetResult();
        }

        protected override void OnStop()
        {
            _host.StopAsync().GetAwaiter().GetResult();
        }
    }
}
