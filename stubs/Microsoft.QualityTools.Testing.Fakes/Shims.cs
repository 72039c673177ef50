// Stand-in for the Microsoft Fakes runtime (Microsoft.QualityTools.Testing.Fakes), shim half.
// Shims cannot detour here: the real runtime detours calls through the CLR profiler that ships
// with Visual Studio on Windows, and there is none. A shim can be made over an instance, but
// setting a detour, a shim behaviour or a binding throws NotSupportedException.
using System.Reflection;

namespace Microsoft.QualityTools.Testing.Fakes.Shims
{
    public interface IShimBehavior
    {
    }

    public static class ShimBehaviors
    {
        private sealed class Named : IShimBehavior
        {
            private readonly string name;
            public Named(string name) { this.name = name; }
            public override string ToString() => name;
        }

        /// <summary>Throws for every member without a detour.</summary>
        public static IShimBehavior NotImplemented { get; } = new Named("NotImplemented");
        /// <summary>Defers to the behaviour current when a member is called.</summary>
        public static IShimBehavior CurrentProxy { get; } = new Named("CurrentProxy");

        public static void AttachToType(Type type, IShimBehavior behavior) => ShimRuntime.NoDetours(type, "behavior");
    }

    public static class ShimRuntime
    {
        public static void SetShimPublicInstance(Delegate shim, Type type, object instance, string name, Type returnType, params Type[] parameterTypes)
            => NoDetours(type, name);

        public static void SetShimNonPublicInstance(Delegate shim, Type type, object instance, string name, Type returnType, params Type[] parameterTypes)
            => NoDetours(type, name);

        public static void Bind<TInstance, TShim, TInterface>(TShim shim, TInterface target) where TShim : ShimBase<TInstance>
            => NoDetours(typeof(TInstance), typeof(TInterface).Name);

        internal static void NoDetours(Type type, string member)
            => throw new NotSupportedException($"Shims cannot detour {type.FullName}.{member}: this runtime has no detour engine.");
    }

    public abstract class ShimBase<T>
    {
        /// <summary>A shim with no target object.</summary>
        protected ShimBase() { }

        protected ShimBase(T instance) { Instance = instance; }

        public T Instance { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ShimClassAttribute : Attribute
    {
        public ShimClassAttribute(Type shimmedType) { ShimmedType = shimmedType; }
        public Type ShimmedType { get; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class ShimMethodAttribute : Attribute
    {
        public ShimMethodAttribute(string name, int flags) : this(name, (BindingFlags)flags) { }
        public ShimMethodAttribute(string name, BindingFlags flags) { Name = name; Flags = flags; }
        public string Name { get; }
        public BindingFlags Flags { get; }
    }
}
