/*
 * Reads, counts and saves LBUsergroupAssignment records in one database table through the static
 * DataRepository.Provider. The SelectLBUsergroupAssignments overloads fill in defaults: -1 for no
 * row limit, no parameters, and control fields off. They all end in the seven-argument overload,
 * which builds the SQL text, runs it and maps each row to an entity. Saving puts the items in a
 * list and runs DataHelper.Save inside a provider transaction, with AfterSave as the after-save
 * callback that raises LBUsergroupAssignmentChanged. The table name and primary key column are
 * resolved once from the entity type into static fields, which the key lookups and SQL text use.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System {
    using global::System;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using global::System.Collections.Generic;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
    using global::System.Linq;
    using global::System.Data.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    public class SqlLBUsergroupAssignmentsRepository : ILBUsergroupAssignmentsRepository {
        
        /// <summary>
        /// Set only by the second constructor, so it stays null with the parameterless one, and is
        /// passed on unchanged to DataHelper.Save.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        public event EventHandler LBUsergroupAssignmentChanged;
        
        /// <summary>
        /// Handlers receive this repository as sender and EventArgs.Empty; nothing is raised when
        /// no handler is attached.
        /// </summary>
        private void OnLBUsergroupAssignmentChanged() {
            if ((LBUsergroupAssignmentChanged != null)) {
                LBUsergroupAssignmentChanged(this, EventArgs.Empty);
            }
        }
               
        /// <summary>
        /// Returns every row of the table, with no filter, no ordering, no per-row action and no
        /// control-field columns.
        /// </summary>
        public LBUsergroupAssignments Load() {
            return this.SelectLBUsergroupAssignments(null, null, null);
        }
        
        public SqlLBUsergroupAssignmentsRepository() {
        }
        
        public SqlLBUsergroupAssignmentsRepository(ICoreStartupInfo coreStartupInfo) {
            this._CoreStartupInfo = coreStartupInfo;
        }
        
        #region Default ( SelectAll ) EntityName Select Methods
        
        /// <summary>
        /// The select and count methods below read DataRepository.Provider directly rather than
        /// going through this property.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider {
            get {
                return DataRepository.Provider;
            }
        }
        
        public LBUsergroupAssignment LoadByPrimaryKey(global::System.Guid primaryKeyValue) {
            return this.SelectLBUsergroupAssignments(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] {
                        primaryKeyValue}, null).SingleOrDefault();
        }
        
        public LBUsergroupAssignments SelectLBUsergroupAssignments(string where, string orderby, Action<LBUsergroupAssignment> doForAll) {
            return this.SelectLBUsergroupAssignments(where, orderby, null, null, doForAll);
        }
        
        /// <summary>
        /// With isQueryControlFields true, the joined query also returns ModifierName and
        /// CreatorName for the matched row.
        /// </summary>
        public LBUsergroupAssignment LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields) {
            return this.SelectLBUsergroupAssignments(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] {
                        primaryKeyValue}, null, isQueryControlFields).SingleOrDefault();
        }
        
        public LBUsergroupAssignments SelectLBUsergroupAssignments(string where, string orderby, Action<LBUsergroupAssignment> doForAll, bool isQueryControlFields) {
            return this.SelectLBUsergroupAssignments(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        
        public LBUsergroupAssignments SelectLBUsergroupAssignments(FilterQueryBuilder fqb, Action<LBUsergroupAssignment> doForAll, bool isQueryControlFields) {
            // -1 is the no-limit marker: the core method leaves out the Top clause only when
            // MaxRowNumber is exactly -1.
            long MaxRowNumber = (!(fqb.MaxRowNumberUnlimited)) ? fqb.MaxRowNumber : -1;
            return this.SelectLBUsergroupAssignments(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }
        
        public LBUsergroupAssignments SelectLBUsergroupAssignments(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LBUsergroupAssignment> doForAll, bool isQueryControlFields) {
            return this.SelectLBUsergroupAssignments((-1), where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
        
        public LBUsergroupAssignments SelectLBUsergroupAssignments(FilterQueryBuilder fqb, Action<LBUsergroupAssignment> doForAll) {
            long MaxRowNumber = (!(fqb.MaxRowNumberUnlimited)) ? fqb.MaxRowNumber : -1;
            return this.SelectLBUsergroupAssignments(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }
        
        public LBUsergroupAssignments SelectLBUsergroupAssignments(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LBUsergroupAssignment> doForAll) {
            return this.SelectLBUsergroupAssignments((-1), where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        #endregion
        
        #region SelectLBUsergroupAssignments
        
        public LBUsergroupAssignments SelectLBUsergroupAssignments(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<LBUsergroupAssignment> doForAll, bool isQueryControlFields) {
            // The row map has to match the query shape: GetFullMap1 is used for the joined query
            // with the user-name columns, and GetFullMap for the plain select.
            var reader = (isQueryControlFields)? LBUsergroupAssignmentHelper.GetFullMap1(): LBUsergroupAssignmentHelper.GetFullMap();
            LBUsergroupAssignments Items = new LBUsergroupAssignments();
            LeegooBuilderProvider currentProvider = DataRepository.Provider;
            
            using (TransactionManager transaction = currentProvider.CreateTransaction()) {
                // A null or empty filter adds nothing; otherwise the caller's text is inserted
                // verbatim, so it must be valid SQL whose @p names match what the parameter mapper
                // binds.
                string whereClause = (string.IsNullOrEmpty(where)) ? string.Empty : " Where " + where;
                string orderByClause = (string.IsNullOrEmpty(orderby)) ? string.Empty : " Order By " + orderby;
                // Example: MaxRowNumber 10 with where "A=@p1" gives "Select Top 10 * from
                // dbo.<table> Where A=@p1". The control-field form left-joins SYS_BENUTZER twice,
                // on CHG_USER and REC_USER, so a row is still returned when no user matches, and
                // its name column is then NULL.
                string dbCommandText = isQueryControlFields? string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", ((MaxRowNumber == -1) ? string.Empty : ("Top " + MaxRowNumber.ToString())), dbTableName, whereClause, orderByClause): string.Format("Select {0} * from dbo.{1}{2}{3}", ((MaxRowNumber == -1) ? string.Empty : ("Top " + MaxRowNumber.ToString())), dbTableName, whereClause, orderByClause);
                using (DbCommand dbCommand = transaction.Database.GetSqlStringCommand(dbCommandText)) {
                    dbCommand.CommandTimeout = currentProvider.DefaultCommandTimeout;
                    
                    // Parameters are bound only when a mapper is given, and parameterValues must
                    // then be non-null, or Select throws. Null values become DBNull.Value, which
                    // ADO.NET needs in order to send SQL NULL.
                    if ((parameterMapper != null)) {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select((x => ((x != null)
                                        ? x
                                        : DBNull.Value))).ToArray());
                    }
                    using (NullableDataReader reader1 = new NullableDataReader(transaction.Database.ExecuteReader(dbCommand))) {
                        while (reader1.Read()) {
                            // doForAll sees each mapped entity before AcceptChanges is called on
                            // it and before it is added to the result.
                            LBUsergroupAssignment LBUsergroupAssignment = reader.MapRow(reader1);
                            if ((doForAll != null)) {
                                doForAll(LBUsergroupAssignment);
                            }
                            LBUsergroupAssignment.AcceptChanges();
                            Items.Add(LBUsergroupAssignment);
                        }
                    }
                }
                // Returning inside the using block still disposes the transaction after the reader
                // and command are closed.
                return Items;
            }
        }
        #endregion
        
        #region Save
        
        #region Standard Save Methods

		/// <summary>
		/// Returns null on success, or the CoreErrorInfo from the list overload on failure.
		/// </summary>
		public CoreErrorInfo Save(LBUsergroupAssignment lBUsergroupAssignment) {
            List<LBUsergroupAssignment> items = new List<LBUsergroupAssignment>();
            items.Add(lBUsergroupAssignment);
            return this.Save(items);
        }
        
        public CoreErrorInfo Save(IList<LBUsergroupAssignment> lBUsergroupAssignments) {
            CoreErrorInfo errorInfo = null;
            using (TransactionManager transaction = DataRepository.Provider.CreateTransaction()) {
                // All items share one transaction. Any exception rolls back every item and is
                // returned as a CoreErrorInfo rather than rethrown.
                transaction.BeginTransaction();
                try {
                    this.Save(transaction, lBUsergroupAssignments);
                    transaction.Commit();
                } catch (Exception ex) {
                    transaction.Rollback();
                    errorInfo = new CoreErrorInfo(ex);
                }
            }
            return errorInfo;
        }
        
        /// <summary>
        /// Lets callers include the save in a transaction they already hold: nothing here commits
        /// or rolls back, and exceptions reach the caller.
        /// </summary>
        internal void Save(TransactionManager trm, LBUsergroupAssignment lBUsergroupAssignment) {
            List<LBUsergroupAssignment> items = new List<LBUsergroupAssignment>();
            items.Add(lBUsergroupAssignment);
            this.Save(trm, items);
        }   

        internal void Save(TransactionManager trm, IList<LBUsergroupAssignment> lBUsergroupAssignments) {
            // The before-save and last callbacks do nothing; only the after-save callback has an
            // effect, through AfterSave.
            DataHelper.Save(trm, lBUsergroupAssignments, (tm, p) => { }, (tm, p) => AfterSave(tm, p), p => { }, _CoreStartupInfo);
        }
        
        private void AfterSave(TransactionManager tm, LBUsergroupAssignment lBUsergroupAssignment) {
            this.OnLBUsergroupAssignmentChanged();
        }
        #endregion      
  
        #endregion
        
        #region CountLBUsergroupAssignments
        
        /// <summary>
        /// Gets row count.
        /// </summary>
        /// <returns>Integer value</returns>
        public int CountLBUsergroupAssignments(FilterQueryBuilder fqb)
		{
            // Only the filter and its parameters are used; the builder's row limit and ordering do
            // not affect the count.
            return this.CountLBUsergroupAssignments(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        
        public int CountLBUsergroupAssignments(string where)
		{
            return CountLBUsergroupAssignments(where, null, null);
        }
        
        public int CountLBUsergroupAssignments(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
            // The -1 is overwritten whenever the query runs; a failing query throws instead of
            // returning it.
            int count = -1;
            LeegooBuilderProvider currentProvider = DataRepository.Provider;

            using (TransactionManager transaction = currentProvider.CreateTransaction()) {
                string whereClause = (string.IsNullOrEmpty(where)) ? string.Empty : " Where " + where;
                // Example: where "_main.A=@p1" gives "select count(0) from (Select * from
                // dbo.<table> as _main Where _main.A=@p1) as _sq_". The _main alias lets filter
                // text qualify columns.
                string dbCommandText = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
                using (DbCommand dbCommand = transaction.Database.GetSqlStringCommand(dbCommandText)) {
                    dbCommand.CommandTimeout = currentProvider.DefaultCommandTimeout;
                    
                    // Unlike the select path, binding depends on parameterValues rather than the
                    // mapper, so passing values also requires passing a mapper.
                    if ((parameterValues != null)) {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select((x => ((x != null)
                                        ? x
                                        : DBNull.Value))).ToArray());
                    }
                    // ExecuteScalar returns object, and SQL Server's count yields an int, so the
                    // cast unboxes it directly.
                    count = (int)transaction.Database.ExecuteScalar(dbCommand);
                }
            }
            return count;
        }
        #endregion

        #region DataRepository Properties and Fields 
        /// <summary>
        /// Both statics are resolved when the type is first used. Single() requires
        /// LBUsergroupAssignment to have exactly one key property, otherwise type initialization
        /// throws.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(LBUsergroupAssignment), DataHelper.KeyPropertiesCache(typeof(LBUsergroupAssignment)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(LBUsergroupAssignment));
        #endregion    
    }
}
