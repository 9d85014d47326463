/*
 * Reads, counts and saves project custom definition rows through the shared data provider. Every
 * query overload ends in one method that builds a SELECT with optional TOP, WHERE and ORDER BY
 * text, binds parameters, maps each row, runs an optional callback, accepts changes and collects
 * the item. Saving runs a list through a shared helper inside one transaction, with per-item
 * hooks: deletions first remove language entries for the definition, and modifications that
 * changed the property name rewrite that name in system views. The startup info passed to the
 * constructor stamps record-control fields and is handed to the save helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects
{
    public class SqlProjectCustomDefinitionsRepository : Core.Projects.IProjectCustomDefinitionsRepository
    {
        /// <summary>
        /// Set only by the second constructor and null otherwise, so NewProjectCustomDefinitionItem
        /// and the save paths that pass it need an instance built with startup info.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo = null;
		
		/// <summary>
		/// Database column for the SequentialNumber property, resolved once from the item type's
		/// mapping.
		/// </summary>
		internal static string dbProjectSequentialNumber = Data.DataHelper.GetFieldName(typeof(Core.Projects.ProjectCustomDefinitionItem), "SequentialNumber");
        public Core.Projects.ProjectCustomDefinitionItem NewProjectCustomDefinitionItem()
        {
            var newItem = new Core.Projects.ProjectCustomDefinitionItem();
            newItem.ProjectCustomDefinitionID = Data.DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            newItem.CustomDataType = CommonUtils.EnumToString(CustomDefinitionFieldDataType.NVarChar);

            // The next number is the highest LFD in the table plus one, or 1 when the table is
            // empty because ISNULL turns the NULL MAX into 0; with a highest value of 7 the new
            // item gets 8. The cast requires the scalar to come back as a boxed int.
            newItem.SequentialNumber =(int)Data.DataRepository.Provider.ExecuteScalar(CommandType.Text, "SELECT isNULL(MAX([LFD]), 0) FROM KONFIG_PROJEKT_CUSTOMDEFINITION")+1;

            // Dereferences the startup info, so this method needs the constructor that supplies
            // it.
            _CoreStartupInfo.AssignRecControlFields(newItem);

            return newItem;
        }
        public SqlProjectCustomDefinitionsRepository() { }
        public SqlProjectCustomDefinitionsRepository(ICoreStartupInfo coreStartupInfo)
            : this() { _CoreStartupInfo = coreStartupInfo; }

        #region Extended Operations
        /// <summary>
        /// Name of the single key column; Single() throws during type initialization if the item
        /// type declares no key property or more than one.
        /// </summary>
        private static string dbFieldNamePrimaryKey = Data.DataHelper.GetFieldName(typeof(Core.Projects.ProjectCustomDefinitionItem), Data.DataHelper.KeyPropertiesCache(typeof(Core.Projects.ProjectCustomDefinitionItem)).Single().Name);
        #endregion

        #region DbTableName
        /// <summary>
        /// Table name resolved once from the item type and used in the FROM clause and the
        /// table-qualified key filter.
        /// </summary>
        private static string dbTableName = Data.DataHelper.GetTableName(typeof(Core.Projects.ProjectCustomDefinitionItem));
        #endregion

        #region CurrentProvider
        /// <summary>
        /// Exposes the shared provider; the query and save methods below read it from
        /// DataRepository directly.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider { get { return Data.DataRepository.Provider; } }
        #endregion

        #region Query
        #region LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        public Core.Projects.ProjectCustomDefinitionItem LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            return SelectProjectCustomDefinitions(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }
        #endregion
        #region SelectProjectCustomDefinitions(string where, string orderby, Action<ProjectCustomDefinitionItem> doForAll)
        /// <summary>
        /// Passes no parameter mapper, so the where text is sent as written, with no row limit and
        /// no control-field columns.
        /// </summary>
        public Core.Projects.ProjectCustomDefinitions SelectProjectCustomDefinitions(string where, string orderby, Action<Core.Projects.ProjectCustomDefinitionItem> doForAll)
        {
            return SelectProjectCustomDefinitions(where, orderby, null, null, doForAll);
        }
        #endregion
        #region LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        /// <summary>
        /// Same key lookup, but isQueryControlFields selects the query that also returns creator
        /// and modifier names.
        /// </summary>
        public Core.Projects.ProjectCustomDefinitionItem LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectProjectCustomDefinitions(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }
        #endregion
        #region SelectProjectCustomDefinitions(string where, string orderby, Action<ProjectCustomDefinitionItem> doForAll, bool isQueryControlFields)
        public Core.Projects.ProjectCustomDefinitions SelectProjectCustomDefinitions(string where, string orderby, Action<Core.Projects.ProjectCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            return SelectProjectCustomDefinitions(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        #endregion
        #region SelectProjectCustomDefinitions(Data.FilterQueryBuilder fqb, Action<ProjectCustomDefinitionItem> doForAll, bool isQueryControlFields)
        public Core.Projects.ProjectCustomDefinitions SelectProjectCustomDefinitions(Data.FilterQueryBuilder fqb, Action<Core.Projects.ProjectCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel the core method reads as no TOP clause.
            long maxRowNumber = fqb.MaxRowNumberUnlimited?-1:fqb.MaxRowNumber;
            return SelectProjectCustomDefinitions(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
        #endregion
        #region SelectProjectCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProjectCustomDefinitionItem> doForAll, bool isQueryControlFields)
        public Core.Projects.ProjectCustomDefinitions SelectProjectCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Core.Projects.ProjectCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            return SelectProjectCustomDefinitions(-1,where,orderby,parameterMapper,parameterValues,doForAll,isQueryControlFields);
        }
        #endregion
        #region SelectProjectCustomDefinitions(Data.FilterQueryBuilder fqb, Action<ProjectCustomDefinitionItem> doForAll)
        public Core.Projects.ProjectCustomDefinitions SelectProjectCustomDefinitions(Data.FilterQueryBuilder fqb, Action<Core.Projects.ProjectCustomDefinitionItem> doForAll)
        {
            // Same conversion as above; control-field columns are not queried.
            long maxRowNumber =fqb.MaxRowNumberUnlimited?-1:fqb.MaxRowNumber;
            return SelectProjectCustomDefinitions(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }
        #endregion
        #region SelectProjectCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProjectCustomDefinitionItem> doForAll)
        public Core.Projects.ProjectCustomDefinitions SelectProjectCustomDefinitions(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Core.Projects.ProjectCustomDefinitionItem> doForAll)
        {
            return SelectProjectCustomDefinitions(-1,where,orderby,parameterMapper,parameterValues,doForAll,false);
        }
        #endregion
        #region SelectProjectCustomDefinitions(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProjectCustomDefinitionItem> doForAll, bool isQueryControlFields)
        public Core.Projects.ProjectCustomDefinitions SelectProjectCustomDefinitions(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Core.Projects.ProjectCustomDefinitionItem> doForAll, bool isQueryControlFields)
        {
            // GetFullMap1 is paired with the join query that adds ModifierName and CreatorName,
            // and GetFullMap with the plain SELECT *.
            var mapper = isQueryControlFields ? ProjectCustomDefinitionItemHelper.GetFullMap1() : ProjectCustomDefinitionItemHelper.GetFullMap();
            var result = new Core.Projects.ProjectCustomDefinitions();
            var provider = Data.DataRepository.Provider;
            // Unlike Save, BeginTransaction is not called here; the manager supplies the Database
            // and is disposed once reading ends.
            using (var trm = provider.CreateTransaction())
            {
                // The where and orderby strings are spliced in verbatim, so any values written
                // into them become part of the SQL text, while values in parameterValues are bound
                // through the mapper.
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                var orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // With MaxRowNumber 10 and where "LFD>@p1" the plain query reads "Select Top 10 *
                // from dbo.<table> Where LFD>@p1"; -1 drops the Top. The other query left-joins
                // SYS_BENUTZER twice to turn CHG_USER and REC_USER into user names, and the outer
                // joins keep rows whose user id has no match.
                var sql = (isQueryControlFields)
                    ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                        MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderClause)
                    : string.Format("Select {0} * from dbo.{1}{2}{3}",
                        MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderClause);
                using (var cmd = trm.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Null values become DBNull.Value before binding; parameterValues must be
                    // non-null whenever a mapper is given.
                    if (parameterMapper != null) { parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray()); }
                    using (var reader = new Data.NullableReader.NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            var item = mapper.MapRow(reader);
                            // The callback runs before AcceptChanges, so whatever it changes is
                            // taken as the loaded state and not tracked as a modification.
                            if (doForAll != null) { doForAll(item); }
                            item.AcceptChanges();
                            result.Add(item);
                        }
                    }
                }
            }
            // An empty collection, never null, when no row matches.
            return result;
        }
        #endregion
        #endregion
        #region Save
        #region Save(ProjectCustomDefinitionItem projectCustomDefinitionItem)
        public Core.CoreErrorInfo Save(Core.Projects.ProjectCustomDefinitionItem projectCustomDefinitionItem)
        {
            // Wraps the single item so it shares the list path and its transaction handling.
            return Save(new List<Core.Projects.ProjectCustomDefinitionItem>() { projectCustomDefinitionItem });
        }
        #endregion
        #region Save(IList<ProjectCustomDefinitionItem> projectCustomDefinitions)
        /// <summary>
        /// Returns null on success. Any exception rolls back the whole list and comes back wrapped
        /// in CoreErrorInfo instead of being thrown, so one failing item undoes the others.
        /// </summary>
        public Core.CoreErrorInfo Save(IList<Core.Projects.ProjectCustomDefinitionItem> projectCustomDefinitions)
        {
            CoreErrorInfo coreErrorInfo = null;
            using (var trm = Data.DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    Save(trm, projectCustomDefinitions);
                    trm.Commit();
                }
                catch (Exception ex) { trm.Rollback(); coreErrorInfo = new CoreErrorInfo(ex); }

            }
            return coreErrorInfo;
        }
        #endregion
        /// <summary>
        /// For callers that already own a transaction; nothing here commits or rolls back.
        /// </summary>
        internal void Save(Data.TransactionManager trm, Core.Projects.ProjectCustomDefinitionItem projectCustomDefinitionItem)
        {
            Save(trm, new List<Core.Projects.ProjectCustomDefinitionItem>() { projectCustomDefinitionItem });
        }
        internal void Save(Data.TransactionManager trm, IList<Core.Projects.ProjectCustomDefinitionItem> projectCustomDefinitions)
        {
            // DataHelper.Save calls the before and after hooks per item within trm; the third
            // callback is empty.
            Data.DataHelper.Save(trm, projectCustomDefinitions,
                (tm, p) => { BeforeSave(tm, p); },
                (tm, p) => { AfterSave(tm, p); },
                (p) => { }, _CoreStartupInfo);

        }

        #region Save Event
                /// <summary>
                /// For a deleted item, removes the language custom entries keyed by its definition
                /// id inside the same transaction, so a later failure rolls both back.
                /// </summary>
                private void BeforeSave(Data.TransactionManager tm, Core.Projects.ProjectCustomDefinitionItem projectCustomDefinitionItem)
        {
            #region ObjectState.Deleted
            if (projectCustomDefinitionItem.State() == ObjectState.Deleted)
            {
                System.CustomDefinitions.CommonSqlQueries.DeleteLanguageCustomEntriesByCustomDefinitionId(tm, projectCustomDefinitionItem.ProjectCustomDefinitionID);
            }
            #endregion
        }
        /// <summary>
        /// Acts only when State() reports Modified and the change tracker holds an original
        /// CustomPropertyName; renaming "Color" to "Colour" then replaces "Color" with "Colour" in
        /// system views under "Project.CustomDefinition". The cast throws if the stored original is
        /// not a string.
        /// </summary>
        private void AfterSave(Data.TransactionManager tm, Core.Projects.ProjectCustomDefinitionItem projectCustomDefinitionItem)
        {
            if (projectCustomDefinitionItem.State() == ObjectState.Modified)
            {
                object oldName = null;
                if (projectCustomDefinitionItem.ChangeTracker.OriginalValues.TryGetValue("CustomPropertyName", out oldName))
                {
                    Persistence.SqlClient.System.SqlSystemViewsRepository.ReplaceFieldName(tm, "Project.CustomDefinition", projectCustomDefinitionItem.CustomPropertyName, (string)oldName, _CoreStartupInfo);
                }
            }

        }

        #endregion

        #endregion


        #region CountProjectCustomDefinitions
        /// <summary>
        /// Uses only the builder's where clause and parameters; its row limit and order are ignored
        /// for counting.
        /// </summary>
        public int CountProjectCustomDefinitions(Data.FilterQueryBuilder fqb)
        {
            return CountProjectCustomDefinitions(fqb.WhereClause,fqb.ParamsMapper,fqb.ParamsValue);
        }

        public int CountProjectCustomDefinitions(string where)
        {
            return CountProjectCustomDefinitions(where, null, null);
        }

        public int CountProjectCustomDefinitions(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            var result = -1;
            var provider = Data.DataRepository.Provider;
            using (var trm = provider.CreateTransaction())
            {
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // The table is aliased _main inside the subquery, so where text can refer to
                // _main, and count(0) counts the filtered rows.
                var sql = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
                using (var cmd = trm.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // The mapper is used whenever values are given, so a non-null parameterValues
                    // needs a non-null parameterMapper.
                    if (parameterValues != null) { parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray()); }
                    result = (int)trm.Database.ExecuteScalar(cmd);
                }
            }
            return result;
        }
        #endregion

    }



}
