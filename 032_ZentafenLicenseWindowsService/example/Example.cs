using Zentafen.LicenseWindowsService;

/// <summary>
/// Does the part of the Windows service control manager: starts the licence service, then stops it.
/// </summary>
internal class Example : LicenseService
{
    private static void Main(string[] args)
    {
        var service = new Example();
        service.OnStart(args);
        Console.WriteLine(service.ServiceName + " started.");
        service.OnStop();
        Console.WriteLine(service.ServiceName + " stopped.");
    }
}
