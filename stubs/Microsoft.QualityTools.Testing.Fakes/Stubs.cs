// Stand-in for the Microsoft Fakes runtime (Microsoft.QualityTools.Testing.Fakes), stub half: what
// a generated stub asks when a member has no delegate of its own (its behaviour), whom it tells of
// each call (its observer), and the value holder behind properties.
using System.Reflection;

namespace Microsoft.QualityTools.Testing.Fakes.Stubs
{
    public interface IStub
    {
        IStubBehavior InstanceBehavior { get; set; }
    }

    public interface IStub<T> : IStub
    {
    }

    public interface IPartialStub
    {
        /// <summary>Whether members without a delegate run the stubbed type's own code.</summary>
        bool CallBase { get; set; }
    }

    public interface IStubObservable
    {
        IStubObserver InstanceObserver { get; set; }
    }

    public interface IStubObserver
    {
        /// <summary>A stub member was entered; stubCall is bound to the member on the stub.</summary>
        void Enter(Type stubbedType, Delegate stubCall, params object[] arguments);
    }

    public interface IStubBehavior
    {
        TResult Result<TStub, TResult>(TStub target, string name) where TStub : IStub;
        void VoidResult<TStub>(TStub target, string name) where TStub : IStub;
        void ValueAtEnterAndReturn<TStub, TValue>(TStub target, string name, ref TValue value) where TStub : IStub;
        /// <summary>A value to back a property of the stub <paramref name="name" />, if this behaviour keeps values.</summary>
        bool TryGetValue<TValue>(object name, out TValue value);
    }

    public static class StubBehaviors
    {
        private sealed class Behavior : IStubBehavior
        {
            private readonly bool defaultValue;
            public Behavior(bool defaultValue) { this.defaultValue = defaultValue; }

            public TResult Result<TStub, TResult>(TStub target, string name) where TStub : IStub
            {
                VoidResult(target, name);
                return default;
            }

            public void VoidResult<TStub>(TStub target, string name) where TStub : IStub
            {
                if (!defaultValue)
                    throw new NotImplementedException($"{typeof(TStub).FullName}.{name} has no delegate.");
            }

            public void ValueAtEnterAndReturn<TStub, TValue>(TStub target, string name, ref TValue value) where TStub : IStub
                => VoidResult(target, name);

            public bool TryGetValue<TValue>(object name, out TValue value)
            {
                value = default;
                return defaultValue;
            }
        }

        /// <summary>Throws NotImplementedException for every member without a delegate.</summary>
        public static IStubBehavior NotImplemented { get; } = new Behavior(false);

        /// <summary>Returns default values, leaves ref values as they are, and backs properties with a field.</summary>
        public static IStubBehavior DefaultValue { get; } = new Behavior(true);

        /// <summary>The behaviour of stubs that have none of their own.</summary>
        public static IStubBehavior Current { get; set; } = NotImplemented;

        public static IStubBehavior GetValueOrCurrent(IStubBehavior behavior) => behavior ?? Current;
    }

    public static class StubObservers
    {
        /// <summary>The observer of stubs that have none of their own (none by default).</summary>
        public static IStubObserver Current { get; set; }

        public static IStubObserver GetValueOrCurrent(IStubObserver observer) => observer ?? Current;
    }

    public static class StubRuntime
    {
        /// <summary>A delegate of delegateType bound to target's getter or setter of the property declared on declaringType.</summary>
        public static Delegate BindProperty(Type delegateType, object target, Type declaringType, string name, bool getter, Type propertyType)
        {
            var property = declaringType.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, propertyType, Type.EmptyTypes, null)
                ?? declaringType.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, propertyType, Type.EmptyTypes, null);
            return Delegate.CreateDelegate(delegateType, target, getter ? property.GetGetMethod(true) : property.GetSetMethod(true));
        }
    }

    /// <summary>The field behind a stub property: the getter returns what the setter last wrote.</summary>
    public sealed class StubValueHolder<T>
    {
        private T value;

        public StubValueHolder(T value) { this.value = value; }

        public FakesDelegates.Func<T> GetGetter() => () => value;

        public FakesDelegates.Action<T> GetSetter() => v => value = v;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StubClassAttribute : Attribute
    {
        public StubClassAttribute(Type stubbedType) { StubbedType = stubbedType; }
        public Type StubbedType { get; }
    }
}

