/*
 * Counts the rows of the repository's table that match an optional SQL where fragment. The
 * FilterQueryBuilder overload and the plain-string overload both pass into the three-argument
 * version. That version wraps a filtered select in a subquery, binds any parameters on a fresh
 * command and reads the count back as a scalar.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using System;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData
{
	public partial class SqlCompanyCustomDefinitionsRepository
	{

        public int CountCompanyCustomDefinitions(FilterQueryBuilder fqb)
        {
            return CountCompanyCustomDefinitions(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountCompanyCustomDefinitions(string where)
		{
			return CountCompanyCustomDefinitions(where, null, null);
		}

		public int CountCompanyCustomDefinitions(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// -1 is only a starting value; a successful ExecuteScalar always overwrites it.
			int count = -1;
			var provider = DataRepository.Provider;
			using (var transactionManager = provider.CreateTransaction())
			{
				// An empty or null filter gives no Where. For example, "LFD > @p1" becomes " Where
				// LFD > @p1", which is appended after the "_main" alias.
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

				string select = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",
					dbTableName, whereClause);

				using (var sqlCommand = transactionManager.Database.GetSqlStringCommand(select))
				{
					sqlCommand.CommandTimeout = (int)provider.DefaultCommandTimeout;

					// The string-only overload passes null values, so no parameters are bound.
					// Otherwise any null values are sent as DBNull.Value.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(sqlCommand,
							parameterValues.Select(x => (x == null ? DBNull.Value : x)).ToArray());
					}

					count = (int)transactionManager.Database.ExecuteScalar(sqlCommand);
				}
			}
			return count;
		}

	}
}
