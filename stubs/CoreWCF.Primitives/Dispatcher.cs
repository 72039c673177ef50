// Stands in for CoreWCF.Primitives (CoreWCF.Dispatcher): the operation invoker contract and the
// registry of generated invokers, keyed by contract method signature.
using System.Collections.Concurrent;

namespace CoreWCF.Dispatcher
{
    public interface IOperationInvoker
    {
        object[] AllocateInputs();

        ValueTask<(object returnVal, object[] outputs)> InvokeAsync(object instance, object[] inputs);
    }

    public static class DispatchOperationRuntimeHelpers
    {
        internal static ConcurrentDictionary<string, IOperationInvoker> OperationInvokers { get; } = new();

        public static void RegisterOperationInvoker(string key, IOperationInvoker invoker)
        {
            OperationInvokers[key] = invoker;
        }
    }
}
