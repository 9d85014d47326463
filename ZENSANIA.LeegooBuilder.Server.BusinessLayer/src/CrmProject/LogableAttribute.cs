namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmProject
{
    /// <summary>
    /// Marks whether calls of a method are written to the log.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class LogableAttribute : Attribute
    {
        public LogableAttribute(bool isLogable)
        {
            IsLogable = isLogable;
        }

        public bool IsLogable { get; }
    }
}
