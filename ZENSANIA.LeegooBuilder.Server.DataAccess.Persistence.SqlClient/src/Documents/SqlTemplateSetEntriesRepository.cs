/*
 * Reads, counts and saves TemplateSetEntry rows in one SQL Server table through the global
 * provider on DataRepository. Each load overload ends in the seven-argument
 * SelectTemplateSetEntries. That method builds a SELECT from table and column names resolved once
 * from the entity's mapping, binds values through an IParameterMapper and maps each row into the
 * returned collection. Save overloads end in the internal list Save, which passes the entries to
 * DataHelper.Save. The public Save wraps that call in its own transaction and turns any exception
 * into a CoreErrorInfo. Counting wraps the same filtered select in a count subquery.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
  public class SqlTemplateSetEntriesRepository : ITemplateSetEntriesRepository
  {
    /// <summary>
    /// Stays null when the parameterless constructor is used, and is passed as-is to
    /// DataHelper.Save.
    /// </summary>
    private ICoreStartupInfo _CoreStartupInfo;

    private static string dbFieldNameTemplateHeaderID = DataHelper.GetFieldName(typeof(TemplateSetEntry), "TemplateHeaderID");

    private static string dbFieldSTAMM_DGTEXTMODULE_ID = DataHelper.GetFieldName(typeof(TemplateSetEntry), "TextModuleID");

    /// <summary>
    /// Single() requires TemplateSetEntry to have exactly one key property; otherwise the static
    /// initializer throws and the whole type becomes unusable.
    /// </summary>
    private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(TemplateSetEntry), DataHelper.KeyPropertiesCache(typeof(TemplateSetEntry)).Single().Name);

    private static string dbTableName = DataHelper.GetTableName(typeof(TemplateSetEntry));

    #region ITemplateSetEntriesRepository Members

    public TemplateSetEntries LoadByTemplateHeaderID(global::System.Guid TemplateHeaderID)
    {
      // The header column is compared unqualified against @p1, which OneParameterMapper binds, and
      // results are sorted by the literal column Posi.
      return this.SelectTemplateSetEntries(String.Format("{0}=@p1", dbFieldNameTemplateHeaderID), "Posi", new OneParameterMapper(), new object[] { TemplateHeaderID }, null);
    }


    /// <summary>
    /// Returns the matching entries rather than a flag; an empty collection means the text module
    /// is used by no entry.
    /// </summary>
    public TemplateSetEntries ExistsStamm_DGTextModule_IDInDGTemplate(global::System.Guid guidStamm_DGTextModule_ID)
    {
      return this.SelectTemplateSetEntries(
          String.Format("{0}.{1}=@p1", SqlTemplateSetEntriesRepository.dbTableName, SqlTemplateSetEntriesRepository.dbFieldSTAMM_DGTEXTMODULE_ID),
          null,
          new PrimaryKeyParameterMapper(),
          new object[] { guidStamm_DGTextModule_ID },
          null);

    }

    #endregion

    public SqlTemplateSetEntriesRepository()
    {
    }

    public SqlTemplateSetEntriesRepository(ICoreStartupInfo coreStartupInfo)
    {
      this._CoreStartupInfo = coreStartupInfo;
    }

    #region ICrudRepository Members

    public ILeegooBuilderProvider CurrentProvider
    {
      // Returns the shared provider, so every instance reports the same one regardless of its
      // constructor.
      get { return DataRepository.Provider; }
    }

    public TemplateSetEntry LoadByPrimaryKey(global::System.Guid primaryKeyValue)
    {
      // SingleOrDefault gives null when no row matches and throws if more than one does.
      return SelectTemplateSetEntries(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
    }

    public TemplateSetEntries SelectTemplateSetEntries(string where, string orderby, Action<TemplateSetEntry> doForAll)
    {
      // With no mapper or values, the where text must not contain parameter placeholders.
      return SelectTemplateSetEntries(where, orderby, null, null, doForAll);
    }

    #endregion

    #region ITemplateSetEntriesRepository Members

    public TemplateSetEntry LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
    {
      return SelectTemplateSetEntries(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
          null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
    }

    public TemplateSetEntries SelectTemplateSetEntries(string where, string orderby, Action<TemplateSetEntry> doForAll, bool isQueryControlFields)
    {
      return SelectTemplateSetEntries(where, orderby, null, null, doForAll, isQueryControlFields);
    }

    public TemplateSetEntries SelectTemplateSetEntries(FilterQueryBuilder fqb, Action<TemplateSetEntry> doForAll, bool isQueryControlFields)
    {
      // -1 is the sentinel for "no TOP clause"; for example, MaxRowNumber 50 yields "Select Top 50
      // * from dbo.<table>...".
      Int64 MaxRowNumber = fqb.MaxRowNumberUnlimited ? (-1) : fqb.MaxRowNumber;
      return SelectTemplateSetEntries(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
    }

    public TemplateSetEntries SelectTemplateSetEntries(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetEntry> doForAll, bool isQueryControlFields)
    {
      return SelectTemplateSetEntries(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
    }

    public TemplateSetEntries SelectTemplateSetEntries(FilterQueryBuilder fqb, Action<TemplateSetEntry> doForAll)
    {
      Int64 MaxRowNumber = fqb.MaxRowNumberUnlimited ? (-1) : fqb.MaxRowNumber;
      return SelectTemplateSetEntries(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
    }

    public TemplateSetEntries SelectTemplateSetEntries(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetEntry> doForAll)
    {
      return SelectTemplateSetEntries(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
    }

    public TemplateSetEntries SelectTemplateSetEntries(Int64 MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<TemplateSetEntry> doForAll, bool isQueryControlFields)
    {
      // The map choice follows isQueryControlFields, the same flag that picks the joined query
      // below.
      var TemplateSetEntryHelperMappFun = isQueryControlFields ? TemplateSetEntryHelper.GetFullMap1() : TemplateSetEntryHelper.GetFullMap();

      TemplateSetEntries TemplateSetEntrys = new TemplateSetEntries();

      LeegooBuilderProvider provider = DataRepository.Provider;

      // No transaction is begun here; the manager is used only for its Database.
      using (TransactionManager tm = provider.CreateTransaction())
      {
        // where and orderby are inserted into the SQL as text; only the values bound by the mapper
        // travel as parameters.
        string where_ = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

        string sort = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

        // With control fields, SYS_BENUTZER is joined twice, on CHG_USER and REC_USER, to add
        // ModifierName and CreatorName. The outer joins keep entries whose user is missing.
        // Example without control fields: MaxRowNumber 10 and where "X=@p1" give "Select Top 10 *
        // from dbo.<table> Where X=@p1".
        string sql = isQueryControlFields
             ? String.Format(
                    @"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                    MaxRowNumber == (-1) ? string.Empty : ("Top " + (MaxRowNumber).ToString()), dbTableName, where_, sort)
             : String.Format(
                     @"Select {0} * from dbo.{1}{2}{3}",
                     MaxRowNumber == (-1) ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, where_, sort);

        using (DbCommand cmd = tm.Database.GetSqlStringCommand(sql))
        {
          cmd.CommandTimeout = provider.DefaultCommandTimeout;
          if (parameterMapper != null)
          {
            // Nulls become DBNull.Value because ADO.NET parameters need it to send SQL NULL. When
            // a mapper is given, parameterValues must be non-null or the query throws.
            var vals = (from x in parameterValues
                        select x ?? DBNull.Value).ToArray();

            parameterMapper.AssignParameters(cmd, vals);
          }
          using (NullableDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(cmd)))
          {
            while (reader.Read())
            {
              // The callback runs on each record before AcceptChanges and before the record is
              // added to the result.
              var record = TemplateSetEntryHelperMappFun.MapRow(reader);
              if (doForAll != null)
                doForAll(record);

              record.AcceptChanges();

              TemplateSetEntrys.Add(record);
            }
          }
        }
      }
      return TemplateSetEntrys;
    }

    #endregion

    #region INonGenericUpdateRepository Members

    /// <summary>
    /// Wraps the single entry in a list so it takes the same transactional path as a batch.
    /// </summary>
    public CoreErrorInfo Save(TemplateSetEntry templateSetEntry)
    {
      List<TemplateSetEntry> templateSetEntries = new List<TemplateSetEntry>();

      templateSetEntries.Add(templateSetEntry);

      return this.Save(templateSetEntries);
    }

    /// <summary>
    /// Returns null on success. On any exception, the whole batch is rolled back and the error is
    /// returned instead of thrown.
    /// </summary>
    public CoreErrorInfo Save(IList<TemplateSetEntry> templateSetEntries)
    {
      CoreErrorInfo _CoreErrorInfo = null;

      using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
      {
        tm.BeginTransaction();

        try
        {
          this.Save(tm, templateSetEntries);

          tm.Commit();
        }
        catch (Exception ex)
        {
          tm.Rollback();

          _CoreErrorInfo = new CoreErrorInfo(ex);
        }
      }

      return _CoreErrorInfo;
    }

    #endregion

    #region Internal Save Methods

    /// <summary>
    /// The internal overloads use the caller's transaction and never commit or roll back, so they
    /// can take part in a larger unit of work.
    /// </summary>
    internal void Save(TransactionManager trm, TemplateSetEntry templateSetEntry)
    {
      List<TemplateSetEntry> templateSetEntries = new List<TemplateSetEntry>();

      templateSetEntries.Add(templateSetEntry);

      this.Save(trm, templateSetEntries);
    }

    internal void Save(TransactionManager trm, IList<TemplateSetEntry> templateSetEntries)
    {
      // The two transaction callbacks and the per-entry callback are empty, so only the entries
      // themselves are handed on.
      DataHelper.Save(
        trm,
        templateSetEntries,
        (TransactionManager tm, TemplateSetEntry p) => { },
        (TransactionManager tm, TemplateSetEntry p) => { },
        (TemplateSetEntry p) => { },
        _CoreStartupInfo);
    }

    #endregion

    #region ITemplateSetEntriesRepository Members

    public int CountTemplateSetEntries(FilterQueryBuilder fqb)
    {
      return this.CountTemplateSetEntries(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
    }

    public int CountTemplateSetEntries(string where)
    {
      return this.CountTemplateSetEntries(where, null, null);
    }

    public int CountTemplateSetEntries(string where, IParameterMapper parameterMapper, object[] parameterValues)
    {
      var nCount = -1;
      LeegooBuilderProvider provider = DataRepository.Provider;

      using (TransactionManager tm = provider.CreateTransaction())
      {
        string where_ = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

        // The filter is applied inside a subquery whose table alias is _main, so where can
        // reference _main. For example, "X=@p1" yields "select count(0) from (Select * from
        // dbo.<table> as _main Where X=@p1) as _sq_".
        string sql = String.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",
            dbTableName, where_);

        using (DbCommand command = tm.Database.GetSqlStringCommand(sql))
        {
          command.CommandTimeout = provider.DefaultCommandTimeout;
          // Binding depends on parameterValues rather than the mapper, so a mapper must always
          // accompany non-null values.
          if (parameterValues != null)
          {
            var vals = (from x in parameterValues
                        select x ?? DBNull.Value).ToArray();

            parameterMapper.AssignParameters(command, vals);
          }

          // count(0) returns a SQL int, which matches the direct cast of the scalar result.
          nCount = (int)tm.Database.ExecuteScalar(command);
        }
      }

      return nCount;
    }

    #endregion
  }
}
