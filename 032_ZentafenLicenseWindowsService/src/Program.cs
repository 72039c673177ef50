/*
 * Hosts one LicenseService instance as a Windows service, registering it with the service control
 * manager.
 */
using System.ServiceProcess;

namespace Zentafen.LicenseWindowsService
{
    internal static class Program
    {
        private static void Main()
        {
            ServiceBase[] ServicesToRun = new ServiceBase[]
            {
                new LicenseService()
            };

            // Blocks until the service stops.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
