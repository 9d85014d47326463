namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmProject
{
    /// <summary>
    /// Marks whether the duration of a method's calls is logged.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PerformanceLogAttribute : Attribute
    {
        public PerformanceLogAttribute(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; }
    }
}
