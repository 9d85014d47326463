/*
 * Reads and saves rows of the custom tool table through the provider held by DataRepository. Every
 * list query goes through the seven-argument SelectCustomTools, which builds SELECT text with an
 * optional TOP, WHERE and ORDER BY. On request it also left-joins the user table for creator and
 * modifier names, then maps each row into a tracked entity. LoadCustomTools instead reads the
 * whole table into a DataSet and hands it to a tree builder keyed by the id and PARENT columns.
 * Saving walks that tree depth first inside one transaction, writing live items before deleted
 * ones.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Data;
	using global::System.Data.Common;
    using global::System.Linq;
	using global::System.Text;
	using Microsoft.Practices.EnterpriseLibrary.Data;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
	using NullableReader = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

	/// <summary>
	/// Sql implementation of ICustomToolsRepository.
	/// </summary>
	public class SqlCustomToolsRepository : ICustomToolsRepository
	{
		/// <summary>
		/// The command timeout
		/// </summary>
		private int CommandTimeout;
        /// <summary>
        /// Set only by the one-argument constructor and passed into both DataHelper.Save calls; it
        /// stays null when the parameterless constructor is used.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        /// <summary>
        /// Returns every row of the table with no filter, no ordering, no per-row action and the
        /// plain column set.
        /// </summary>
        public TrackableCollection<CustomTool> LoadHeaders()
        {
            return this.SelectCustomTools(null, null, null);
        }




        public CustomTools LoadCustomTools()
        {

            // Rows reach the tree builder sorted by the LFD column.
            DataSet ds = DataRepository.Provider.CurrentDatabase.ExecuteDataSet(CommandType.Text, "Select * from dbo." + dbTableName + " order by LFD");
            DataTable dt = ds.Tables[0];
            var customTools = new CustomTools();

            customTools.BeginInit();
            // The whole tree is filled between BeginInit and EndInit, and the callback copies each
            // row's columns onto the item created for it.
            new TreeStructureCreator("SYS_TOOLS_ID", "PARENT").CreateAllTreeStructureItems(customTools, dt, (x, y) => DoForAll(x, y));
            customTools.EndInit();

            dt.Dispose();
            ds.Dispose();

            return customTools;

        }

        private void DoForAll(CustomTool project, DataRow dataRow)
        {
            CustomToolHelper.FullMap(project, dataRow);
        }

		/// <summary>
		/// We will call this method whenever the object is created
		/// </summary>
		public SqlCustomToolsRepository()
		{
			this.OnCreated();
		}

		/// <summary>
		/// Called whenever the object is created.
		/// </summary>
		private void OnCreated()
		{
			// Both constructors end here, so CommandTimeout always starts as the provider's
			// default.
			this.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		}

        /// <summary>
        /// We will call this method whenever the object is created
        /// </summary>
        /// 
        public SqlCustomToolsRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
            this.OnCreated();
        }


        /// <summary>
        /// Gets the current provider.
        /// </summary>
        /// <value>The current provider.</value>
        public ILeegooBuilderProvider CurrentProvider
		{
			// Reads DataRepository.Provider on every access rather than keeping a copy.
			get { return DataRepository.Provider; }
		}

        #region CustomToolsRepository_SelectMethods

        /// <summary>
        /// Select Method for table CustomTool by primary key.
        /// </summary>
        /// <param name="primaryKeyValue">The Id.</param>
        public CustomTool LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // Produces text of the form "Table.Key=@p1" from the cached names, and
            // PrimaryKeyParameterMapper binds the key value to @p1.
            var where = string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey);
            // SingleOrDefault gives null when no row matches and throws if more than one does.
            return SelectCustomTools(where, null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        public TrackableCollection<CustomTool> SelectCustomTools(string where, string orderby, Action<CustomTool> doForAll)
        {
            return this.SelectCustomTools(where, orderby, null, null, doForAll);
        }

        public CustomTool LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            var where = string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey);
            // Same lookup, but with isQueryControlFields set to true the entity also gets the
            // modifier and creator names from the joined user rows.
            return SelectCustomTools(where, null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }
        /// <summary>
        /// Select Method for table CustomTool.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="doForAll">The do for all.</param>
        public TrackableCollection<CustomTool> SelectCustomTools(string where, string orderby, Action<CustomTool> doForAll, bool isQueryControlFields)
        {
            return this.SelectCustomTools(where, orderby, null, null, doForAll, isQueryControlFields);

        }

        public TrackableCollection<CustomTool> SelectCustomTools(FilterQueryBuilder fqb, Action<CustomTool> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder maps to -1, which the core select turns into a query with no
            // TOP.
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return this.SelectCustomTools(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public TrackableCollection<CustomTool> SelectCustomTools(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CustomTool> doForAll, bool isQueryControlFields)
        {
            // -1 means no row limit.
            return this.SelectCustomTools(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public TrackableCollection<CustomTool> SelectCustomTools(FilterQueryBuilder fqb, Action<CustomTool> doForAll)
        {
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // Passes false, so the plain column set is used without the user joins.
            return this.SelectCustomTools(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public TrackableCollection<CustomTool> SelectCustomTools(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CustomTool> doForAll)
        {
            return this.SelectCustomTools(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public TrackableCollection<CustomTool> SelectCustomTools(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<CustomTool> doForAll, bool isQueryControlFields)
        {
            // The mapper must match the column set chosen below, so both depend on the same flag.
            var mapper = isQueryControlFields ? CustomToolHelper.GetFullMap1() : CustomToolHelper.GetFullMap();

            var collection = new TrackableCollection<CustomTool>();
            var dp = DataRepository.Provider;

            // The transaction manager is used here only to reach its Database; BeginTransaction is
            // not called for reads.
            using (var tm = dp.CreateTransaction())
            {
                // A null or empty argument yields no clause; otherwise a leading space is added so
                // the pieces join into valid SQL.
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderbyClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                // Example: with MaxRowNumber 10, table T and where "A=1", the plain form is
                // "Select Top 10 * from dbo.T Where A=1". The joined form aliases SYS_BENUTZER
                // twice, as b and c, so a where text should qualify its columns with the table
                // name, as LoadByPrimaryKey does. Left outer joins keep rows whose CHG_USER or
                // REC_USER has no matching user, with null names.
                string select = isQueryControlFields ? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		   Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderbyClause)
                        : string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderbyClause);


                using (var cmd = tm.Database.GetSqlStringCommand(select))
                {
                    cmd.CommandTimeout = dp.DefaultCommandTimeout;

                    // When a mapper is given, parameterValues must be non-null. Null entries
                    // become DBNull.Value because ADO.NET parameters need it to send SQL NULL.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    using (var reader = new NullableReader.NullableDataReader(tm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            var entity = mapper.MapRow(reader);
                            // The callback runs before AcceptChanges, so any edits it makes are
                            // accepted and the entity still enters the collection as unchanged.
                            if (doForAll != null) doForAll(entity);
                            entity.AcceptChanges();
                            collection.Add(entity);
                        }
                    }
                }
            }

            return collection;
        }

        #endregion

        #region CustomToolsRepository_Save

        /// <summary>
        /// Save CustomTool
        /// </summary>
        /// <param name="customTool">The CustomTool.</param>
        /// <returns></returns>
        public CoreErrorInfo Save(CustomTool customTool)
        {
            var ci = (CoreErrorInfo)null;
            try
            {
            }
            catch (Exception ex)
            {
                ci = new CoreErrorInfo(ex);
            }
            return ci;
        }

        /// <summary>
        /// Save
        /// </summary>
        /// <param name="customTools"></param>
        /// <returns></returns>
        public CoreErrorInfo Save(CustomTools customTools)
        {
            // Returns null on success. On any exception the transaction is rolled back and the
            // exception is returned wrapped in CoreErrorInfo instead of being thrown.
            var ci = (CoreErrorInfo)null;
            using (var tm = DataRepository.Provider.CreateTransaction())
            {
                tm.BeginTransaction();
                try
                {
                    this.Save(tm, customTools);
                    tm.Commit();
                }
                catch (Exception ex)
                {
                    tm.Rollback();
                    ci = new CoreErrorInfo(ex);
                }
            }
            return ci;
        }
        /// <summary>
        /// Save 
        /// </summary>
        /// <param name="trm"></param>
        /// <param name="customTools"></param>
        public void Save(TransactionManager trm, CustomTools customTools)
        {
            // The root tree item is only a container; Skip(1) below keeps it out of both save
            // passes.
            var rootItem = customTools.Root.RootTreeItem;
            // First pass: every item not marked Deleted is written in depth-first order from the
            // root, with no-op callbacks.
            DataHelper.Save<CustomTool>(trm,
                rootItem.DepthFirstEnumerator.Skip(1).Where(x => x.State() != ObjectState.Deleted),
                null,
                (tm, p) => { },
                p => { },
                _CoreStartupInfo);

            // Second pass runs after the writes and handles only deleted items. It reverses the
            // depth-first order so that items reached later, such as children listed after their
            // parent, are processed first.
            DataHelper.Save(trm,
                rootItem.DepthFirstEnumerator.Skip(1).Where(x =>
                {
                    return x.State() == ObjectState.Deleted;
                }
                ).Reverse(),
                null,
                (tm, p) => { },
                p => { },
                _CoreStartupInfo);
        }



        #endregion

        #region CustomToolsRepository_QueryMethods

        /// <summary>
        /// Count for FilterQueryBuilder
        /// </summary>
        /// <param name="fqb"></param>
        /// <returns></returns>
        public int CountCustomTools(FilterQueryBuilder fqb)
        {
            // Only the filter and its parameters are used; the builder's ordering and row limit do
            // not affect a count.
            return this.CountCustomTools(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        #endregion


        #region CustomToolsRepository_CountMethods


        /// <summary>
        /// Count Method for table CustomTool.
        /// </summary>
        /// <param name="where">The where.</param>
        public int CountCustomTools(string where)
        {
            // No mapper or values, so the where text must not contain parameter placeholders.
            return this.CountCustomTools(where, null, null);
        }

        /// <summary>
        /// Count Method for table CustomTool.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="parameterMapper">The parameter mapper.</param>
        /// <param name="parameterValues">The parameter values.</param>
        public int CountCustomTools(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {

            int retValue = -1;
            var _dp = DataRepository.Provider;
            using (var tm = _dp.CreateTransaction())
            {
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // Example: table T and where "A=1" give "select count(0) from (Select * from dbo.T
                // as _main Where A=1) as _sq_". Inside the subquery the table is aliased _main,
                // which a where text may use.
                string select = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);

                using (var cmd = tm.Database.GetSqlStringCommand(select))
                {
                    cmd.CommandTimeout = _dp.DefaultCommandTimeout;
                    // Binding is keyed on parameterValues, so passing values also requires passing
                    // a mapper.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    // COUNT returns a SQL int, which unboxes directly to Int32. Any exception
                    // propagates to the caller, so -1 is never returned.
                    retValue = ((int)tm.Database.ExecuteScalar(cmd));

                }
            }
            return retValue;
        }

        #endregion

        /// <summary>
        /// Resolved once from CustomTool's metadata when the type is initialized, and shared by
        /// every query built here.
        /// </summary>
        private static string dbTableName = DataHelper.GetTableName(typeof(CustomTool));
        /// <summary>
        /// Single() requires CustomTool to have exactly one key property; with none or several,
        /// type initialization fails and the class cannot be used.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(CustomTool), DataHelper.KeyPropertiesCache(typeof(CustomTool)).Single().Name);

    } // End of class
    
} // End of namespace
