/*
 * Reads, saves and counts AttributeRuleAssignment rows in SQL Server through the shared static
 * Data.DataRepository.Provider. Every select overload ends in the seven-argument
 * SelectAttributeRuleAssignments. That method builds a "Select [Top n] ..." statement from
 * caller-supplied where and order-by text, binds optional parameters, then maps each row, runs the
 * doForAll callback and calls AcceptChanges before adding the row to the result. The public Save
 * overloads open and commit a transaction around the internal Save, which passes the list to
 * DataHelper.Save with BeforeSave as its hook and turns any exception into a returned
 * CoreErrorInfo. Counting wraps the same filtered select in a count subquery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System.Data;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic
{
    public class SqlAttributeRuleAssignmentsRepository : IAttributeRuleAssignmentsRepository, IBaseRepository
    {
        #region Members

        /// <summary>
        /// Resolved once per type from AttributeRuleAssignment metadata and used as the dbo.{table}
        /// target of every query.
        /// </summary>
        private static String dbTableName = DataAccess.Persistence.Data.DataHelper.GetTableName(typeof(AttributeRuleAssignment));
        private static String dbFieldNamePrimaryKey = DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(AttributeRuleAssignment),
                DataAccess.Persistence.Data.DataHelper.KeyPropertiesCache(typeof(AttributeRuleAssignment)).Single().Name);
        /// <summary>
        /// Handed on to DataHelper.Save; it stays null when the parameterless constructor is used.
        /// </summary>
        ICoreStartupInfo _CoreStartupInfo;
        #endregion

        #region Constructor
        public SqlAttributeRuleAssignmentsRepository()
        {
        }

        public SqlAttributeRuleAssignmentsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        #endregion

        #region IBaseRepository
        /// <summary>
        /// Returns the process-wide static provider, not one bound to this instance.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return Data.DataRepository.Provider; }
        }

        #endregion

        #region Interface IAttributeRuleAssignmentsRepository

        public AttributeRuleAssignment LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return SelectAttributeRuleAssignments(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new Object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        /// <summary>
        /// Binds no parameters, so any values must be written into the where text itself; control
        /// fields are not queried.
        /// </summary>
        public AttributeRuleAssignments SelectAttributeRuleAssignments(String where, String orderby, Action<AttributeRuleAssignment> doForAll)
        {
            return SelectAttributeRuleAssignments(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// When isQueryControlFields is true, the loaded item also carries the modifier and creator
        /// user names from the joined query.
        /// </summary>
        public AttributeRuleAssignment LoadByPrimaryKey(Guid primaryKeyValue, Boolean isQueryControlFields)
        {
            return SelectAttributeRuleAssignments(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new Object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public AttributeRuleAssignments SelectAttributeRuleAssignments(String where, String orderby, Action<AttributeRuleAssignment> doForAll, Boolean isQueryControlFields)
        {
            return SelectAttributeRuleAssignments(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public AttributeRuleAssignments SelectAttributeRuleAssignments(FilterQueryBuilder fqb, Action<AttributeRuleAssignment> doForAll, Boolean isQueryControlFields)
        {
            // -1 is the "no limit" sentinel recognised by the main select, so
            // MaxRowNumberUnlimited overrides whatever MaxRowNumber holds.
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectAttributeRuleAssignments(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public AttributeRuleAssignments SelectAttributeRuleAssignments(String where, String orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<AttributeRuleAssignment> doForAll, Boolean isQueryControlFields)
        {
            return SelectAttributeRuleAssignments(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public AttributeRuleAssignments SelectAttributeRuleAssignments(FilterQueryBuilder fqb, Action<AttributeRuleAssignment> doForAll)
        {
            var maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectAttributeRuleAssignments(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public AttributeRuleAssignments SelectAttributeRuleAssignments(String where, String orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<AttributeRuleAssignment> doForAll)
        {
            return SelectAttributeRuleAssignments(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        public AttributeRuleAssignments SelectAttributeRuleAssignments(Int64 MaxRowNumber, String where, String orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<AttributeRuleAssignment> doForAll, Boolean isQueryControlFields)
        {
            // GetFullMap1 is used with control fields because that query adds the ModifierName and
            // CreatorName columns to the table columns.
            IRowMapper<AttributeRuleAssignment> rowMapper = isQueryControlFields ? AttributeRuleAssignmentHelper.GetFullMap1() : AttributeRuleAssignmentHelper.GetFullMap();
            AttributeRuleAssignments tempAttributeRuleAssignments = new AttributeRuleAssignments();
            LeegooBuilderProvider _provider = Data.DataRepository.Provider;
            // The TransactionManager only supplies the Database and is disposed afterwards; no
            // BeginTransaction is called, so the read runs without an explicit transaction.
            using (TransactionManager trm = _provider.CreateTransaction())
            {
                // A null or empty where or orderby drops the clause. Non-empty text is inserted
                // verbatim, so in the joined query, columns that SYS_BENUTZER also has need the
                // table prefix, as LoadByPrimaryKey gives its key column.
                String whereClause = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
                String orderByClause = String.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);

                // Example: with MaxRowNumber 50, where "X=@p1" and no control fields, the SQL is
                // "Select Top 50 * from dbo.{table} Where X=@p1". The control-field form
                // left-joins SYS_BENUTZER twice, as b on CHG_USER and c on REC_USER, so rows
                // without a matching user are kept with null names.
                String sql =
                    (isQueryControlFields) ? String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause) : 
                    String.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause); 

                using (DbCommand cmd = trm.Database.GetSqlStringCommand(sql))
                {
                    cmd.CommandTimeout = _provider.DefaultCommandTimeout;
                    // Parameters are bound only when a mapper is given, and parameterValues must
                    // then be non-null because Select is called on it.
                    if (parameterMapper != null)
                    {
                        //Replace null with DBNull
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }

                    // The nested usings dispose the reader first, then the command, then the
                    // transaction manager.
                    using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            var current = rowMapper.MapRow(reader); // here the current item from the db is mapped to an AttributeRuleAssignment object

                            // The callback runs before AcceptChanges, so edits it makes to the
                            // item become part of the accepted loaded state rather than pending
                            // changes.
                            if (doForAll != null)
                            { doForAll(current); }

                            current.AcceptChanges();
                            tempAttributeRuleAssignments.Add(current); //The current AttributeRuleAssignment object is inserted into the AttributeRuleAssignments collection
                        }
                    }
                }
            }

            return tempAttributeRuleAssignments;
        }

        #endregion

        #region Save
        /// <summary>
        /// Wrapping the item in a one-element list lets a single transaction path serve both
        /// overloads.
        /// </summary>
        public CoreErrorInfo Save(AttributeRuleAssignment attributeRuleAssignment)
        {
            List<AttributeRuleAssignment> tempAttributeRuleAssignment = new List<AttributeRuleAssignment>();
            tempAttributeRuleAssignment.Add(attributeRuleAssignment);
            return Save(tempAttributeRuleAssignment);
        }

        public CoreErrorInfo Save(IList<AttributeRuleAssignment> attributeRuleAssignments)
        {
            // Stays null on success; callers detect failure by a non-null result.
            CoreErrorInfo _Current = null;
            using (TransactionManager trm = Data.DataRepository.Provider.CreateTransaction())
            {
                // The commit happens only after the whole list is saved. Any exception rolls back
                // every item and is returned as CoreErrorInfo, not rethrown.
                trm.BeginTransaction();
                try
                {
                    Save(trm, attributeRuleAssignments);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    _Current = new CoreErrorInfo(ex);
                }
            }
            return _Current;
        }

        /// <summary>
        /// The internal overloads use the caller's transaction and neither commit nor catch, so
        /// exceptions reach the caller, who decides on commit or rollback, possibly together with
        /// other work in that transaction.
        /// </summary>
        internal void Save(TransactionManager trm, AttributeRuleAssignment attributeRuleAssignment)
        {
            List<AttributeRuleAssignment> tempAttributeRuleAssignment = new List<AttributeRuleAssignment>();
            tempAttributeRuleAssignment.Add(attributeRuleAssignment);
            Save(trm, tempAttributeRuleAssignment);
        }

        internal void Save(TransactionManager trm, IList<AttributeRuleAssignment> attributeRuleAssignments)
        {
            // Only the first delegate does work, calling BeforeSave for each item; the other two
            // hooks are empty.
            DataHelper.Save(trm, attributeRuleAssignments,
                delegate(TransactionManager tm, AttributeRuleAssignment p)
                {
                    BeforeSave(tm, p);
                },
                delegate(TransactionManager tm, AttributeRuleAssignment p)
                {
                },
                delegate(AttributeRuleAssignment p)
                {

                }, _CoreStartupInfo);
        }

        /// <summary>
        /// For an assignment in Deleted state, this removes the FO_TEXTMERKMALDICTIONARY rows whose
        /// FO_MERKMALLOGAT_ID equals its LogicAttributeAssignmentsID, in the same transaction tm.
        /// Items in any other state are left untouched.
        /// </summary>
        private void BeforeSave(TransactionManager tm, AttributeRuleAssignment attributeRuleAssignment)
        {
            if (attributeRuleAssignment.State() == ObjectState.Deleted)
            {
                using (DbCommand cmd = tm.Database.GetSqlStringCommand(@"DELETE FROM FO_TEXTMERKMALDICTIONARY where FO_MERKMALLOGAT_ID = @logatid"))
                {
                    tm.Database.AddInParameter(cmd, "@logatid", DbType.Guid, attributeRuleAssignment.LogicAttributeAssignmentsID);
                    Utility.ExecuteNonQuery(tm, cmd);
                }
            }
        }


        #endregion

        #region REPORTING METHODS

        public Int32 CountAttributeRuleAssignments(FilterQueryBuilder fqb)
        {
            return CountAttributeRuleAssignments(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public Int32 CountAttributeRuleAssignments(string where)
        {
            return CountAttributeRuleAssignments(where, null, null);
        }

        public Int32 CountAttributeRuleAssignments(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int _count = -1;
            LeegooBuilderProvider _provider = Data.DataRepository.Provider;
            using (TransactionManager trm = _provider.CreateTransaction())
            {
                String whereClause = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
                // Example: where "A=1" gives "select count(0) from (Select * from dbo.{table} as
                // _main Where A=1) as _sq_". The where text may refer to the table as _main, and
                // no Top or order-by applies.
                String sql_Query =
                String.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
                using (DbCommand cmd = trm.Database.GetSqlStringCommand(sql_Query))
                {
                    cmd.CommandTimeout = _provider.DefaultCommandTimeout;
                    // Binding is keyed on parameterValues being present, and the mapper then
                    // assigns them with nulls turned into DBNull.
                    if (parameterValues != null)
                    {
                        //Replace null with DBNull
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // SQL Server's count returns int, so the unboxing cast to int matches the
                    // scalar's type.
                    _count = (int)trm.Database.ExecuteScalar(cmd);
                }
            }

            return _count;
        }
        #endregion
    }
}
