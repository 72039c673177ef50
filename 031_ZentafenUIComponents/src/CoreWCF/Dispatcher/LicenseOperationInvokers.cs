/*
 * Connects calls to the license service with the CoreWCF dispatcher through one invoker class per
 * operation. Each invoker casts the service instance to IZentafen4LicenseService and takes the
 * user string from inputs[0]; GetUsageInfoAsync takes no inputs. It awaits the matching method and
 * returns its result with an empty outputs array. AllocateInputs sizes the input array the
 * dispatcher fills, with one slot for the user or none. Each class's RegisterOperationInvoker
 * stores a new instance keyed by the operation's signature string.
 */
using System.Threading.Tasks;

namespace CoreWCF.Dispatcher
{
	internal sealed class GetLicenseOperationInvoker : IOperationInvoker
	{
		public async ValueTask<(object returnVal, object[] outputs)> InvokeAsync(object instance, object[] inputs)
		{
			// A null input stays null, and any other value must be a string or the cast throws.
			string user = (inputs[0] == null) ? null : (string)inputs[0];
			bool result = await ((global::IZentafen4LicenseService)instance).GetLicenseAsync(user);
			object[] outputs = AllocateOutputs();
			return (result, outputs);
		}

		public object[] AllocateInputs()
		{
			return new object[1];
		}

		object[] AllocateOutputs()
		{
			// Array.Empty returns a shared empty array, so no array is allocated per call.
			return System.Array.Empty<object>();
		}

		internal static void RegisterOperationInvoker()
		{
			DispatchOperationRuntimeHelpers.RegisterOperationInvoker("IZentafen4LicenseService.GetLicenseAsync(string)", new GetLicenseOperationInvoker());
		}
	}
	internal sealed class KeepLicenseAliveOperationInvoker : IOperationInvoker
	{
		public async ValueTask<(object returnVal, object[] outputs)> InvokeAsync(object instance, object[] inputs)
		{
			string user = (inputs[0] == null) ? null : (string)inputs[0];
			bool result = await ((global::IZentafen4LicenseService)instance).KeepLicenseAliveAsync(user);
			object[] outputs = AllocateOutputs();
			return (result, outputs);
		}

		public object[] AllocateInputs()
		{
			return new object[1];
		}

		object[] AllocateOutputs()
		{
			return System.Array.Empty<object>();
		}

		internal static void RegisterOperationInvoker()
		{
			DispatchOperationRuntimeHelpers.RegisterOperationInvoker("IZentafen4LicenseService.KeepLicenseAliveAsync(string)", new KeepLicenseAliveOperationInvoker());
		}
	}
	internal sealed class ReturnLicenseOperationInvoker : IOperationInvoker
	{
		public async ValueTask<(object returnVal, object[] outputs)> InvokeAsync(object instance, object[] inputs)
		{
			string user = (inputs[0] == null) ? null : (string)inputs[0];
			await ((global::IZentafen4LicenseService)instance).ReturnLicenseAsync(user);
			object[] outputs = AllocateOutputs();
			// ReturnLicenseAsync returns a plain Task with no value, so null is passed back as the
			// return value.
			return (null, outputs);
		}

		public object[] AllocateInputs()
		{
			return new object[1];
		}

		object[] AllocateOutputs()
		{
			return System.Array.Empty<object>();
		}

		internal static void RegisterOperationInvoker()
		{
			DispatchOperationRuntimeHelpers.RegisterOperationInvoker("IZentafen4LicenseService.ReturnLicenseAsync(string)", new ReturnLicenseOperationInvoker());
		}
	}
	internal sealed class GetUsageInfoOperationInvoker : IOperationInvoker
	{
		public async ValueTask<(object returnVal, object[] outputs)> InvokeAsync(object instance, object[] inputs)
		{
			var result = await ((global::IZentafen4LicenseService)instance).GetUsageInfoAsync();
			object[] outputs = AllocateOutputs();
			return (result, outputs);
		}

		public object[] AllocateInputs()
		{
			// The operation has no parameters, so the dispatcher gets an empty input array.
			return System.Array.Empty<object>();
		}

		object[] AllocateOutputs()
		{
			return System.Array.Empty<object>();
		}

		internal static void RegisterOperationInvoker()
		{
			DispatchOperationRuntimeHelpers.RegisterOperationInvoker("IZentafen4LicenseService.GetUsageInfoAsync()", new GetUsageInfoOperationInvoker());
		}
	}
}
