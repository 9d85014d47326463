using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects
{
    /// <summary>
    /// Parameters to list the distinct values of one project property.
    /// </summary>
    public class GetProjectUniqueValuesArgs
    {
        public FilterControlItemValues FilterCriteria { get; set; }

        public string PropertyName { get; set; }
    }
}
