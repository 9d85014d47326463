namespace PrismCompatibility.ServiceLocator
{
    /// <summary>
    /// The application's current service locator. Null until the start sets a provider.
    /// </summary>
    public static class ServiceLocator
    {
        private static Func<IServiceLocator> _currentProvider;

        public static bool IsLocationProviderSet => _currentProvider != null;

        public static IServiceLocator Current => _currentProvider?.Invoke();

        public static void SetLocatorProvider(Func<IServiceLocator> newProvider)
        {
            _currentProvider = newProvider;
        }
    }
}
