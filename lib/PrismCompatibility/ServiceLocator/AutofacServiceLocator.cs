/*
 * Maps service-locator calls onto the single Autofac lifetime scope given at construction; the
 * generic overloads cast the results of the Type-based ones.
 */
using Autofac;

namespace PrismCompatibility.ServiceLocator
{
    /// <summary>
    /// Service locator over an Autofac lifetime scope; a keyed lookup resolves a named registration.
    /// </summary>
    public class AutofacServiceLocator : IServiceLocator
    {
        private readonly ILifetimeScope _scope;

        public AutofacServiceLocator(ILifetimeScope scope)
        {
            _scope = scope ?? throw new ArgumentNullException(nameof(scope));
        }

        public object GetService(Type serviceType)
        {
            // ResolveOptional returns null for an unregistered type, while GetInstance throws for
            // one.
            return _scope.ResolveOptional(serviceType);
        }

        public object GetInstance(Type serviceType)
        {
            return _scope.Resolve(serviceType);
        }

        public object GetInstance(Type serviceType, string key)
        {
            // A null key falls back to the unnamed registration; any other key must match a named
            // one.
            return key == null ? _scope.Resolve(serviceType) : _scope.ResolveNamed(key, serviceType);
        }

        public IEnumerable<object> GetAllInstances(Type serviceType)
        {
            var enumerableType = typeof(IEnumerable<>).MakeGenericType(serviceType);
            // Resolves IEnumerable of the type, which Autofac fills with every registration of it,
            // or leaves empty when there is none.
            return ((System.Collections.IEnumerable)_scope.Resolve(enumerableType)).Cast<object>();
        }

        public TService GetInstance<TService>()
        {
            return (TService)GetInstance(typeof(TService));
        }

        public TService GetInstance<TService>(string key)
        {
            return (TService)GetInstance(typeof(TService), key);
        }

        public IEnumerable<TService> GetAllInstances<TService>()
        {
            return GetAllInstances(typeof(TService)).Cast<TService>();
        }
    }
}
