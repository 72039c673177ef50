// Stand-in for the Microsoft Fakes runtime (Microsoft.QualityTools.Testing.Fakes): Uncurrify, which
// turns a receiver-less shim delegate into one that takes the receiver first (typed by the first
// type argument; the others name the delegate's own parameters and are not needed here).
using System.Linq.Expressions;

namespace Microsoft.QualityTools.Testing.Fakes
{
    public static class FakesExtensions
    {
        public static Delegate Uncurrify(this Delegate shim) => Uncurrify(shim, typeof(object));
        public static Delegate Uncurrify<T0>(this Delegate shim) => Uncurrify(shim, typeof(T0));
        public static Delegate Uncurrify<T0, T1>(this Delegate shim) => Uncurrify(shim, typeof(T0));
        public static Delegate Uncurrify<T0, T1, T2>(this Delegate shim) => Uncurrify(shim, typeof(T0));
        public static Delegate Uncurrify<T0, T1, T2, T3>(this Delegate shim) => Uncurrify(shim, typeof(T0));
        public static Delegate Uncurrify<T0, T1, T2, T3, T4>(this Delegate shim) => Uncurrify(shim, typeof(T0));
        public static Delegate Uncurrify<T0, T1, T2, T3, T4, T5>(this Delegate shim) => Uncurrify(shim, typeof(T0));
        public static Delegate Uncurrify<T0, T1, T2, T3, T4, T5, T6>(this Delegate shim) => Uncurrify(shim, typeof(T0));
        public static Delegate Uncurrify<T0, T1, T2, T3, T4, T5, T6, T7>(this Delegate shim) => Uncurrify(shim, typeof(T0));
        public static Delegate Uncurrify<T0, T1, T2, T3, T4, T5, T6, T7, T8>(this Delegate shim) => Uncurrify(shim, typeof(T0));
        public static Delegate Uncurrify<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9>(this Delegate shim) => Uncurrify(shim, typeof(T0));
        public static Delegate Uncurrify<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10>(this Delegate shim) => Uncurrify(shim, typeof(T0));

        private static Delegate Uncurrify(Delegate shim, Type receiver)
        {
            if (shim == null)
                return null;
            var args = shim.GetType().GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToList();
            var body = Expression.Invoke(Expression.Constant(shim), args);
            return Expression.Lambda(body, args.Prepend(Expression.Parameter(receiver, "instance"))).Compile();
        }
    }
}
