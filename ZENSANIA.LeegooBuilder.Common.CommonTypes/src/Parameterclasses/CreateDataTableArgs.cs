/*
 * Groups the inputs for building a data table over an Entity Framework DbSet of T: a primary key
 * field name, a field name mapping, a filter delegate, query settings and a nullable module name.
 * A second type carries the prepared queryable and any extra queries.
 */
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    // the input parameter class is better in a separate file cause generic type
    public class CreateDataTableArgs<T> where T : class
    {
        public ModuleName? SystemViewModuleName { get; set; }

        public DbSet<T> LeadingEntity { get; set; }

        public string PrimaryKeyFieldName { get; set; }

        public Dictionary<string, string> FieldNameMapping { get; set; }

        public FilterDelegate<T> AddFilterCriteria { get; set; }

        public QuerySettings QuerySettings { get; set; }
    }

    public class AddFilterCriteriaResult<T> where T : class
    {
        /// <summary>
        /// Marked required, so an object initializer must set it and a result cannot be created
        /// without the prepared query; AdditionalQueries may stay null.
        /// </summary>
        public required IQueryable<T> PreparedQueryable { get; set; }

        public List<IQueryable<T>> AdditionalQueries { get; set; }
    }
}
