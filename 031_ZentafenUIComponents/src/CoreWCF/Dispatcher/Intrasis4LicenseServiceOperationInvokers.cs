/*
 * Registers the four license service operation invokers once, when the module loads, because the
 * method is marked as a module initializer.
 */
namespace CoreWCF.Dispatcher
{
	internal sealed class Intrasis4LicenseServiceOperationInvokers
	{
		[System.Runtime.CompilerServices.ModuleInitializerAttribute]
		internal static void RegisterOperationInvokers()
		{
			GetLicenseOperationInvoker.RegisterOperationInvoker();
			KeepLicenseAliveOperationInvoker.RegisterOperationInvoker();
			ReturnLicenseOperationInvoker.RegisterOperationInvoker();
			GetUsageInfoOperationInvoker.RegisterOperationInvoker();
		}
	}
}
