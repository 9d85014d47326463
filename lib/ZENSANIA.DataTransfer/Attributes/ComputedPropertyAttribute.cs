namespace ZENSANIA.DataTransfer.Attributes
{
    /// <summary>Marks a property computed from other properties (paths like "PersonItem.Name"), which a query must load for it.</summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ComputedPropertyAttribute : Attribute
    {
        public ComputedPropertyAttribute(params string[] sourceProperties)
        {
            SourceProperties = sourceProperties ?? Array.Empty<string>();
        }

        public string[] SourceProperties { get; }
    }
}
