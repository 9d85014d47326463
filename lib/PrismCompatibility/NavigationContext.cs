namespace PrismCompatibility
{
    /// <summary>
    /// What a view model is told when navigated to or from: the target and its parameters.
    /// </summary>
    public class NavigationContext
    {
        public NavigationContext(Uri uri, IDictionary<string, object> parameters = null)
        {
            Uri = uri;
            Parameters = parameters ?? new Dictionary<string, object>();
        }

        public Uri Uri { get; }

        public IDictionary<string, object> Parameters { get; }
    }
}
