using System.Reflection;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper
{
    public static class FilterQueryValueExtensions
    {
        /// <summary>
        /// The value of the filter's public property <paramref name="propertyName"/>, or <paramref name="defaultValue"/>
        /// when there is no filter, no such property, or the value is null or of another type.
        /// </summary>
        public static T Filter<T>(this FilterQuery filter, string propertyName, T defaultValue, bool ignoreCase)
        {
            if (filter == null || string.IsNullOrEmpty(propertyName))
            {
                return defaultValue;
            }

            var flags = BindingFlags.Public | BindingFlags.Instance | (ignoreCase ? BindingFlags.IgnoreCase : BindingFlags.Default);
            var property = filter.GetType().GetProperty(propertyName, flags);
            return property?.GetValue(filter) is T value ? value : defaultValue;
        }
    }
}
