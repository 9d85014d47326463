using System;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Delegate to support easy Filter Mechanism via ViewModel implementation
    /// </summary>
    /// <param name="preparedQueryable">Prepared Queryable to be Filtered</param>
    /// <returns>Returns the IQueryable and EfFilterInstance that implements the filter (indirectly)</returns>
    public delegate AddFilterCriteriaResult<T> FilterDelegate<T>(IQueryable<T> preparedQueryable) where T : class;
}
