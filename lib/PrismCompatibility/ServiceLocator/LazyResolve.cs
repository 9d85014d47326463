using Autofac;

namespace PrismCompatibility.ServiceLocator
{
    /// <summary>
    /// Resolves T from the lifetime scope that created this wrapper on first access of Value, so two
    /// services can depend on each other without a construction cycle.
    /// </summary>
    public class LazyResolve<T>
    {
        private readonly Lazy<T> _value;

        public LazyResolve(ILifetimeScope scope)
        {
            _value = new Lazy<T>(() => scope.Resolve<T>());
        }

        public T Value => _value.Value;
    }
}
