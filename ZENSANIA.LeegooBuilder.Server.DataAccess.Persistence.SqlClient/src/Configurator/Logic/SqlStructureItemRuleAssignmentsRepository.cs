using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic
{
	/// <summary>
	/// This class is a data access class for structureitemruleassignments table.
	/// </summary>
	public class SqlStructureItemRuleAssignmentsRepository : DataAccess.Core.Configurator.Logic.IStructureItemRuleAssignmentsRepository
	{
		/// <summary>
		/// Resolved once per type from the entity's key metadata; Single() makes the type
		/// initializer throw unless the entity declares exactly one key property.
		/// </summary>
		static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(StructureItemRuleAssignment),
			DataHelper.KeyPropertiesCache(typeof(StructureItemRuleAssignment)).Single().Name);

		/// <summary>
		/// The table name comes from the entity type, so the SQL built below always targets
		/// dbo.&lt;this name&gt;.
		/// </summary>
		static string dbTableName = DataHelper.GetTableName(typeof(StructureItemRuleAssignment));

		/// <summary>
		/// Stays null when the parameterless constructor is used; it is passed through to
		/// DataHelper.Save as it is.
		/// </summary>
		ICoreStartupInfo _CoreStartupInfo;


		public SqlStructureItemRuleAssignmentsRepository()
		{
		}

		public SqlStructureItemRuleAssignmentsRepository(ICoreStartupInfo coreStartupInfo)
		{
			this._CoreStartupInfo = coreStartupInfo;
		}


		/// <summary>
		/// Reads the shared DataRepository provider on each access; nothing here is held per
		/// instance.
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}

		#region LoadByPrimaryKey

		public DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The key value is bound as @p1 rather than put into the SQL text. SingleOrDefault
			// returns null when no row matches and throws if the key matches more than one row.
			return SelectStructureItemRuleAssignments(
				String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
				// params mapper
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

		/// <summary>
		/// 	<para>This function loads an instance of <see cref="StructureItemRuleAssignment"/> class from the database.</para>
		/// </summary>
		/// <param name="where">Specifies the condition for new instances to meet [can be <see langword="null"/>].</param>
		/// <param name="orderby">Specifies a sort expression for sorting new instances [can be <see langword="null"/>].</param>		
		/// <param name="doForAll">Specifies a delegate doing anything new StructureItemRuleAssignment should do.</param>
		public DataAccess.Core.Configurator.Logic.StructureItemRuleAssignments SelectStructureItemRuleAssignments(string where, string orderby,
			Action<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> doForAll)
		{
			return SelectStructureItemRuleAssignments(where, orderby, null, null, doForAll);
		}

		/// <summary>
		/// Same as the overload above, but it can also load CreatorName and ModifierName through
		/// the user joins.
		/// </summary>
		public DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			return SelectStructureItemRuleAssignments(
                String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
				// params mapper
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}


		/// <summary>
		/// 	<para>This function loads an instance of <see cref="StructureItemRuleAssignment"/> class from the database.</para>
		/// </summary>
		/// <param name="where">Specifies the condition for new instances to meet [can be <see langword="null"/>].</param>
		/// <param name="orderby">Specifies a sort expression for sorting new instances [can be <see langword="null"/>].</param>		
		/// <param name="doForAll">Specifies a delegate doing anything new StructureItemRuleAssignment should do.</param>
		/// <param name="isQueryControlFields">Indicates whether query control fields (CreatorName and ModifierName).</param>
		public DataAccess.Core.Configurator.Logic.StructureItemRuleAssignments SelectStructureItemRuleAssignments(string where,
			string orderby, Action<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> doForAll,
			bool isQueryControlFields)
		{
			return SelectStructureItemRuleAssignments(where, orderby, null, null, doForAll, isQueryControlFields);
		}


		/// <summary>
		/// An unlimited builder is turned into -1, the value the core query reads as "no Top
		/// clause"; otherwise MaxRowNumber caps the rows.
		/// </summary>
		public DataAccess.Core.Configurator.Logic.StructureItemRuleAssignments SelectStructureItemRuleAssignments(FilterQueryBuilder fqb,
			Action<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> doForAll, bool isQueryControlFields)
		{
			// For example, MaxRowNumber 50 with the unlimited flag unset produces "Select Top 50
			// ...".
			long maxCount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectStructureItemRuleAssignments(maxCount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// 	<para>This function loads an instance of <see cref="StructureItemRuleAssignment"/> class from the database.</para>
		/// </summary>
		/// <param name="where">Specifies the condition for new instances to meet [can be <see langword="null"/>].</param>
		/// <param name="orderby">Specifies a sort expression for sorting new instances [can be <see langword="null"/>].</param>
		/// <param name="parameterMapper">Specifies mapper for avoiding wrapping parameters array in a new array in <paramref name="parameterValues"/> parameter [can be <see langword="null"/>].</param>
		/// <param name="parameterValues">Specifies parameters array.</param>
		/// <param name="doForAll">Specifies a delegate doing anything new StructureItemRuleAssignment should do.</param>
		/// <param name="isQueryControlFields"><c>true</c> if query control fields (CreatorName and ModifierName), false otherwise.</param>
		public DataAccess.Core.Configurator.Logic.StructureItemRuleAssignments SelectStructureItemRuleAssignments(string where, string orderby,
			IParameterMapper parameterMapper, object[] parameterValues, Action<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> doForAll,
			bool isQueryControlFields)
		{
			// -1 means no row limit.
			return SelectStructureItemRuleAssignments(-1L, @where, orderby, parameterMapper, parameterValues, doForAll,
			  isQueryControlFields);
		}

		public DataAccess.Core.Configurator.Logic.StructureItemRuleAssignments SelectStructureItemRuleAssignments(FilterQueryBuilder fqb,
			Action<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> doForAll)
		{
			// Same mapping as the other FilterQueryBuilder overload, but control fields are never
			// queried.
			long maxCount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectStructureItemRuleAssignments(maxCount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		/// <summary>
		/// 	<para>This function loads an instance of <see cref="StructureItemRuleAssignment"/> class from the database.</para>
		/// </summary>
		/// <param name="where">Specifies the condition for new instances to meet [can be <see langword="null"/>].</param>
		/// <param name="orderby">Specifies a sort expression for sorting new instances [can be <see langword="null"/>].</param>
		/// <param name="parameterMapper">Specifies mapper for avoiding wrapping parameters array in a new array in <paramref name="parameterValues"/> parameter [can be <see langword="null"/>].</param>
		/// <param name="parameterValues">Specifies parameters array.</param>
		/// <param name="doForAll">Specifies a delegate doing anything new StructureItemRuleAssignment should do.</param>
		public DataAccess.Core.Configurator.Logic.StructureItemRuleAssignments SelectStructureItemRuleAssignments(string where, string orderby,
			IParameterMapper parameterMapper, object[] parameterValues, Action<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> doForAll)
		{
			return SelectStructureItemRuleAssignments(-1L, @where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// 	<para>This function loads an instance of <see cref="StructureItemRuleAssignment"/> class from the database.</para>
		/// </summary>
		/// <param name="MaxRowNumber">Specifies how many rows will be returned at max.</param>
		/// <param name="where">Specifies the condition for new instances to meet [can be <see langword="null"/>].</param>
		/// <param name="orderby">Specifies a sort expression for sorting new instances [can be <see langword="null"/>].</param>
		/// <param name="parameterMapper">Specifies mapper for avoiding wrapping parameters array in a new array in <paramref name="parameterValues"/> parameter [can be <see langword="null"/>].</param>
		/// <param name="parameterValues">Specifies parameters array.</param>
		/// <param name="doForAll">Specifies a delegate doing anything new <see cref="StructureItemRuleAssignment"/> should do.</param>
		/// <param name="isQueryControlFields">Indicates whether query control fields (CreatorName and ModifierName).</param>
		public DataAccess.Core.Configurator.Logic.StructureItemRuleAssignments SelectStructureItemRuleAssignments(long MaxRowNumber,
			string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues,
			Action<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> doForAll, bool isQueryControlFields)
		{
			// GetFullMap1 also expects the CreatorName and ModifierName columns, so it must only
			// be paired with the joined query below. GetFullMap is used with the plain select.
			var rowMapper = isQueryControlFields ? StructureItemRuleAssignmentHelper.GetFullMap1() : StructureItemRuleAssignmentHelper.GetFullMap();
			var structureitemruleassignments = new DataAccess.Core.Configurator.Logic.StructureItemRuleAssignments();

			var provider = DataRepository.Provider;
			// A transaction manager is created only to reach its Database; no transaction is
			// begun, so the read runs outside an explicit transaction.
			using (var trm = provider.CreateTransaction())
			{
				// The where and order by strings are inserted as raw SQL text. Only the values
				// passed through parameterMapper are bound as parameters.
				var whereSyntax = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", @where);
				var orderbySyntax = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// With control fields, both joins to SYS_BENUTZER are left outer joins. A row
				// whose CHG_USER or REC_USER has no matching user is still returned, with a null
				// name. In the where and order by text, columns must then be qualified with the
				// table name to avoid clashing with the aliases b and c.
				var syntax = isQueryControlFields
					? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereSyntax, orderbySyntax)
					: string.Format(@"Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereSyntax,
					  orderbySyntax);

				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(syntax))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					// Null parameter values are replaced with DBNull.Value because ADO.NET does
					// not send a CLR null as SQL NULL. When a mapper is given, parameterValues
					// must not be null.
					if (parameterMapper != null) parameterMapper.AssignParameters(dbCommand, (parameterValues.Select(x => x == null ? DBNull.Value : x)).ToArray());

					using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
					{
						while (reader.Read())
						{
							// doForAll runs before AcceptChanges. Any changes it makes therefore
							// count as the loaded state, and the entity is not left marked as
							// modified.
							var entity = rowMapper.MapRow(reader);
							if (doForAll != null) doForAll(entity);
							entity.AcceptChanges();
							structureitemruleassignments.Add(entity);
						}
					}
				}
			}

			return structureitemruleassignments;
		}

		/// <summary>
		/// 	<para>This function saves the deleted or modified instance of <see cref="StructureItemRuleAssignment" /> to the database.</para>
		/// </summary>
		/// <param name="structureItemRuleAssignment">Specifies the instance of <see cref="StructureItemRuleAssignment" /> to process.</param>
		public CoreErrorInfo Save(DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment structureItemRuleAssignment)
		{
			// Wraps a single entity in a list so it shares the batch path and the transaction
			// handling.
			return Save(new List<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> { structureItemRuleAssignment });
		}

		/// <summary>
		/// 	<para>This function saves the deleted or modified instances of <see cref="StructureItemRuleAssignment" /> to the database.</para>
		/// </summary>
		/// <param name="structureItemRuleAssignments">Specifies the instances of <see cref="StructureItemRuleAssignment" /> to process.</param>
		public CoreErrorInfo Save(IList<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> structureItemRuleAssignments)
		{
			// Null means success. On failure, the exception is returned wrapped in a CoreErrorInfo
			// instead of being thrown.
			CoreErrorInfo result = null;
			using (var trm = DataRepository.Provider.CreateTransaction())
			{
				trm.BeginTransaction();
				try
				{
					Save(trm, structureItemRuleAssignments);
					trm.Commit();
				}
				catch (Exception ex)
				{
					// Any failure in the batch rolls back every entity in it, so the batch is
					// saved all or nothing.
					trm.Rollback();
					result = new CoreErrorInfo(ex);
				}
			}
			return result;
		}

		/// <summary>
		/// Internal overloads run inside a transaction owned by the caller; they neither commit nor
		/// roll back.
		/// </summary>
		internal void Save(TransactionManager trm, DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment structureItemRuleAssignment)
		{
			Save(trm, new List<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> { structureItemRuleAssignment });
		}

		internal void Save(TransactionManager trm, IList<DataAccess.Core.Configurator.Logic.StructureItemRuleAssignment> structureItemRuleAssignments)
		{
			// The two hooks that take the transaction manager and the hook that takes only the
			// entity are all empty, so no extra work is done per entity.
			DataHelper.Save(
				trm, structureItemRuleAssignments,
				(tm, p) => { },
				(tm, p) => { },
				(p) => { },
				_CoreStartupInfo);
		}

		#endregion

		public int CountStructureItemRuleAssignments(FilterQueryBuilder fqb)
		{
			return CountStructureItemRuleAssignments(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		public int CountStructureItemRuleAssignments(string where)
		{
			return CountStructureItemRuleAssignments(where, null, null);
		}

		public int CountStructureItemRuleAssignments(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// -1 is returned only if the query does not complete; an exception propagates rather
			// than being caught here.
			var result = -1;
			var provider = DataRepository.Provider;
			using (var trm = provider.CreateTransaction())
			{
				var whereSyntax = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", @where);
				// The filter runs inside a subquery with the alias _main, so in the where text the
				// table can be referred to as _main.
				var syntax = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereSyntax);

				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(syntax))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					// Unlike the select, this checks parameterValues and not the mapper: passing
					// values without a mapper throws.
					if (parameterValues != null) parameterMapper.AssignParameters(dbCommand, (parameterValues.Select(x => x == null ? DBNull.Value : x)).ToArray());
					// The cast to int relies on COUNT returning int.
					result = (int)trm.Database.ExecuteScalar(dbCommand);
				}
			}
			return result;
		}

	}
}
