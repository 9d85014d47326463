/*
 * Reads, counts and saves ConfiguratorLookup records in a single SQL table through the shared
 * DataRepository.Provider. Every select overload ends in the seven-argument
 * SelectConfiguratorLookups. That method builds the SELECT text from an optional row limit, where
 * fragment and order-by fragment, binds parameters through an IParameterMapper, maps each row and
 * runs an optional callback. It then resets the row's change flags before collecting it. The save
 * overloads wrap single items in lists and end in DataHelper.Save, passing along the startup info
 * given to the constructor. Counting wraps the filtered select in a count subquery, while table
 * and column names are resolved once from ConfiguratorLookup metadata into static fields.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
    public class SqlConfiguratorLookupsRepository : IConfiguratorLookupsRepository
    {
        #region Statische Felder
        private static string dbFieldNameConfiguratorID = DataHelper.GetFieldName(typeof(ConfiguratorLookup), "ConfiguratorID");
        /// <summary>
        /// Single() throws during type initialization if ConfiguratorLookup has no key property or
        /// more than one, so the primary-key lookups rely on exactly one key.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ConfiguratorLookup), DataHelper.KeyPropertiesCache(typeof(ConfiguratorLookup)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(ConfiguratorLookup));
        #endregion

        #region Felder
        /// <summary>
        /// Used only when passing it on to DataHelper.Save; it is null when the parameterless
        /// constructor is used.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
        #endregion

        #region Methoden: Load Typisiert
        public ConfiguratorLookups Load(Guid ConfiguratorID)
        {
            // The column is not qualified with the table name here, and OneParameterMapper binds
            // @p1 from the one-element value array.
            return SelectConfiguratorLookups(string.Format("{0}=@p1", dbFieldNameConfiguratorID), null,
                new OneParameterMapper(), new object[] { ConfiguratorID }, null);
        }
        #endregion

        #region Methoden: LoadAll
        /// <summary>
        /// Lädt die vollständige Liste der <see cref="ConfiguratorLookup"/>-Datensätze.
        /// </summary>
        /// <returns>Die Sammlung der angeforderten Datensätze.</returns>
        public ConfiguratorLookups Load()
        {
            // Null where and order-by fragments give an unfiltered select of the whole table with
            // no Top clause and no sorting.
            return SelectConfiguratorLookups(null, null, null);
        }
        #endregion

        #region Konstruktor und dessen Hilfsmethoden
        /// <summary>
        /// Initialisierung einer neuen Instanz der <see cref="SqlConfiguratorLookupsRepository"/>-Klasse
        ///  ohne Startinformationen.
        /// </summary>
        public SqlConfiguratorLookupsRepository() : this(null)
        {
        }

        /// <summary>
        /// Initialisierung einer neuen Instanz der <see cref="SqlConfiguratorLookupsRepository"/> Klasse 
        /// mit den übergebenen Startinformationen.
        /// </summary>
        /// <param name="coreStartupInfo"> Die Startinformationen.</param>
        public SqlConfiguratorLookupsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }
        #endregion

        #region IBaseRepository-Members

    public ILeegooBuilderProvider CurrentProvider
    {
      // Returns the shared static provider, independent of the startup info held by this instance.
      get { return DataRepository.Provider; }
    }
        #endregion

        #region Methoden: SELECTEN

        public ConfiguratorLookup LoadByPrimaryKey(Guid primaryKeyValue)
        {
          // The column is qualified with the table name; SingleOrDefault returns null when no row
          // matches and throws if several rows match.
          return SelectConfiguratorLookups(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
              new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }
        #endregion

    #region semi-intern Selects
        public ConfiguratorLookups SelectConfiguratorLookups(string where, string orderby, Action<ConfiguratorLookup> doForAll)
        {
          return SelectConfiguratorLookups(where, orderby, null, null, doForAll);
        }
        #endregion

    #region Methoden: Select abhängig von Flag
        public ConfiguratorLookup LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
          // With isQueryControlFields true, the loaded record also carries the modifier and
          // creator user names from the joined select.
          return SelectConfiguratorLookups(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
              new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public ConfiguratorLookups SelectConfiguratorLookups(string where, string orderby, Action<ConfiguratorLookup> doForAll, bool isQueryControlFields)
        {
          return SelectConfiguratorLookups(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        #endregion

    #region SelectConfiguratorLookups: FQB-Methoden
        public ConfiguratorLookups SelectConfiguratorLookups(FilterQueryBuilder fqb, Action<ConfiguratorLookup> doForAll, bool isQueryControlFields)
        {
          // A limit of -1 is the sentinel for no Top clause; for example, MaxRowNumber 50 yields
          // "Select Top 50 ...".
          long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
          return SelectConfiguratorLookups(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

       public ConfiguratorLookups SelectConfiguratorLookups(FilterQueryBuilder fqb, Action<ConfiguratorLookup> doForAll)
        {
          long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
          return SelectConfiguratorLookups(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }
        #endregion

        #region SelectConfiguratorLookups: WhereString-Implementierung
        public ConfiguratorLookups SelectConfiguratorLookups(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorLookup> doForAll, bool isQueryControlFields)
        {
          return SelectConfiguratorLookups(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public ConfiguratorLookups SelectConfiguratorLookups(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorLookup> doForAll)
        {
          return SelectConfiguratorLookups(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
      }
        #endregion

        #region SelectConfiguratorLookups: Implementierung
        public ConfiguratorLookups SelectConfiguratorLookups(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ConfiguratorLookup> doForAll, bool isQueryControlFields)
        {
            // GetFullMap1 is chosen for control-field queries, which add the ModifierName and
            // CreatorName columns, so the mapper always matches the shape of the select built
            // below.
            var row = isQueryControlFields ? ConfiguratorLookupHelper.GetFullMap1() : ConfiguratorLookupHelper.GetFullMap();
            ConfiguratorLookups configuratorLookups = new ConfiguratorLookups();
            var db = DataRepository.Provider;
            using (TransactionManager trm = db.CreateTransaction())
            {
                // Fragments are inserted verbatim into the SQL text, so values should arrive as
                // placeholders such as @p1 bound by the mapper; a null or empty fragment drops the
                // clause entirely.
                string whereClauseString = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderByClauseString = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                // The control-field form left-joins SYS_BENUTZER twice, on CHG_USER for the
                // modifier and on REC_USER for the creator, so rows without a matching user still
                // appear with null names; for example, limit 10 and where "X=@p1" give "Select Top
                // 10 T.*, b.USERNAME As ModifierName, ... Where X=@p1".
                string selectClause = isQueryControlFields
                    ? string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                        MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName,
                        whereClauseString, orderByClauseString)
                    : string.Format(@"Select {0} * from dbo.{1}{2}{3}",
                        MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName,
                        whereClauseString, orderByClauseString);

                using (DbCommand cmd = trm.Database.GetSqlStringCommand(selectClause))
                {
                    cmd.CommandTimeout = db.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null values are replaced by DBNull.Value so the provider sends SQL NULL;
                        // parameterValues must be non-null whenever a mapper is passed, since
                        // Select is called on it.
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    using (IDataReader rdr = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (rdr.Read())
                        {
                            ConfiguratorLookup configuratorLookup = row.MapRow(rdr);
                            // The callback runs before AcceptChanges, so any property changes it
                            // makes count as loaded state rather than pending edits.
                            if (doForAll != null) doForAll(configuratorLookup);
                            ObjectChangeTrackerExtensions.AcceptChanges(configuratorLookup); // alle Änderungsflags zurücksetzen!
                            // Records are added in reader order, which follows the order-by
                            // fragment when one is given.
                            configuratorLookups.Add(configuratorLookup);
                        }
                    }
                }
            }
            return configuratorLookups;
        }
        #endregion

        #region Methoden: SAVEN

        #region CAN und eigener Save: Methoden rufen jeweils auf: ConfiguratorLookups
        public CoreErrorInfo Save(ConfiguratorLookup configuratorLookup)
        {
          List<ConfiguratorLookup> configuratorLookups = new List<ConfiguratorLookup>();
          configuratorLookups.Add(configuratorLookup);
          return this.Save(configuratorLookups);
        }

         public CoreErrorInfo Save(IList<ConfiguratorLookup> configuratorLookups)
         {
         // Stays null when everything succeeds, so a null result means the list was saved.
         CoreErrorInfo returnValue = null;
         using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
         {
           // One explicit transaction covers the whole list, so a failure on any item rolls back
           // every item.
           trm.BeginTransaction();
           try
           {
             Save(trm, configuratorLookups);
             trm.Commit();
           }
           catch (Exception ex)
           {
             trm.Rollback();
             // The exception is not rethrown; the caller only sees it wrapped in the returned
             // CoreErrorInfo.
             returnValue = new CoreErrorInfo(ex);
           }
         }
         return returnValue;
       }
        #endregion

      #region Save: Speicherfunktionen

      /// <summary>
      /// Works inside a transaction the caller has already opened and neither commits nor rolls
      /// back; the caller owns the transaction.
      /// </summary>
      internal void Save(TransactionManager trm, ConfiguratorLookup configuratorLookup)
        {
          List<ConfiguratorLookup> configuratorLookups = new List<ConfiguratorLookup>();
          configuratorLookups.Add(configuratorLookup);
          Save(trm, configuratorLookups);
        }

      internal void Save(TransactionManager trm, IList<ConfiguratorLookup> configuratorLookups)
        {
          // The three empty lambdas hand DataHelper.Save no extra work for its hooks, so only its
          // own save logic runs for each item.
          DataHelper.Save(trm, configuratorLookups,
              (tm, p) => { },
              (tm, p) => { },
              p => { },
              _CoreStartupInfo);
        }
      #endregion
    #endregion

    #region Methoden: COUNTEN

    public int CountConfiguratorLookups(FilterQueryBuilder fqb)
    {
      // Only the where clause and parameters of the builder are used; its row limit and ordering
      // do not affect the count.
      return CountConfiguratorLookups(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
    }

    public int CountConfiguratorLookups(string @where)
    {
      return CountConfiguratorLookups(@where, null, null);
    }

    public int CountConfiguratorLookups(string @where, IParameterMapper parameterMapper, object[] parameterValues)
    {
      int returnValue = -1;
      var db = DataRepository.Provider;
      using (TransactionManager trm = db.CreateTransaction())
      {
        string whereClauseString = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);


        // The table is aliased _main inside a subquery aliased _sq_, so where fragments may refer
        // to _main columns; count(0) counts every row the inner select returns.
        string selectClause = string.Format(@"select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",
            dbTableName, whereClauseString);

        using (DbCommand cmd = trm.Database.GetSqlStringCommand(selectClause))
        {
          cmd.CommandTimeout = db.DefaultCommandTimeout;
          // Unlike the select path, the check is on the values rather than the mapper, so a mapper
          // must be supplied whenever parameterValues is non-null.
          if (parameterValues != null)
            parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
          // ExecuteScalar returns the single count cell, which Convert.ToInt32 turns into the
          // result.
          returnValue = Convert.ToInt32(trm.Database.ExecuteScalar(cmd));
        }

      }
      return returnValue;
    }
    #endregion
  }
}
