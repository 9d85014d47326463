/*
 * Reads, counts and saves project documents through the shared DataRepository provider, and each
 * public call opens its own transaction manager. Every read overload ends in the seven-argument
 * SelectProjectDocuments. That method assembles a SELECT from an optional TOP limit, WHERE text
 * and ORDER BY text, binds parameters through a mapper, and maps each row to a ProjectDocument. It
 * then runs an optional callback on the item and accepts its changes. Public saves commit a list
 * as one unit or roll back and return the error, while the internal overloads write into a
 * transaction the caller already owns. Counting wraps the same filter in a count subquery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    public partial class SqlProjectDocumentsRepository : IProjectDocumentsRepository
    {
        /// <summary>
        /// Passed to DataHelper.Save; it stays null when the parameterless constructor is used.
        /// </summary>
        ICoreStartupInfo _CoreStartupInfo;

        public SqlProjectDocumentsRepository()
        {
        }

        public SqlProjectDocumentsRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }

        #region IBaseRepository Members

        public ILeegooBuilderProvider CurrentProvider
        {
            // The provider is global rather than per instance, so every repository instance reads
            // and writes through the same one.
            get { return DataRepository.Provider; }
        }

        #endregion
        #region IProjectDocumentsRepository Members

        public ProjectDocument LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // SingleOrDefault returns null when no row matches and throws if more than one does.
            // The column is table-qualified so the same filter still works in the joined
            // control-field query.
            return SelectProjectDocuments(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                                          null, 
                                          new PrimaryKeyParameterMapper() , 
                                          new object[] { primaryKeyValue }, 
                                          null).SingleOrDefault();
        }

        public ProjectDocuments SelectProjectDocuments(string @where, string orderby, Action<ProjectDocument> doForAll)
        {
            // No mapper is passed, so nothing is bound and the WHERE text must not reference
            // parameters.
            return SelectProjectDocuments(@where, orderby, null, null, doForAll);
        }

        public ProjectDocument LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // With isQueryControlFields true, the query adds the joined ModifierName and
            // CreatorName columns and maps rows with GetFullMap1.
            return SelectProjectDocuments(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                                          null,
                                          new PrimaryKeyParameterMapper(),
                                          new object[] { primaryKeyValue },
                                          null,
                                          isQueryControlFields).SingleOrDefault();
        }

        public ProjectDocuments SelectProjectDocuments(string @where, string orderby, Action<ProjectDocument> doForAll, bool isQueryControlFields)
        {
            return SelectProjectDocuments(@where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public ProjectDocuments SelectProjectDocuments(FilterQueryBuilder fqb, Action<ProjectDocument> doForAll, bool isQueryControlFields)
        {
            // An unlimited builder maps to -1, which means no TOP clause. ParamsValue is cast to
            // object[], so any other non-null type throws InvalidCastException.
            long rowCount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectProjectDocuments(rowCount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public ProjectDocuments SelectProjectDocuments(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProjectDocument> doForAll, bool isQueryControlFields)
        {
            return SelectProjectDocuments(-1, @where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }


        #region V02.05.01j

        public ProjectDocuments SelectProjectDocuments(FilterQueryBuilder fqb, Action<ProjectDocument> doForAll)
        {
            long rowCount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // Same as the builder overload above, but always without control fields.
            return SelectProjectDocuments(rowCount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
        }

        public ProjectDocuments SelectProjectDocuments(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProjectDocument> doForAll)
        {
            return SelectProjectDocuments(-1, @where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        #endregion

        public ProjectDocuments SelectProjectDocuments(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProjectDocument> doForAll, bool isQueryControlFields)
        {
            var rowMap = isQueryControlFields ? ProjectDocumentHelper.GetFullMap1() : ProjectDocumentHelper.GetFullMap();
            var result = new ProjectDocuments();

            var provider = DataRepository.Provider;
            using (var transactionManager = provider.CreateTransaction())
            {
                var filterClause = string.IsNullOrEmpty(@where) ? String.Empty : String.Format(" Where {0}", @where);
                var orderBy = string.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);
                // Only -1 means unlimited; any other value, including 0, becomes a TOP clause.
                var maxRow = MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString();
                // In the control-field form, * is qualified with the table name so only document
                // columns are taken from it, and the two names come from the left-joined user
                // rows.
                string sqlString = isQueryControlFields ? @"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}"
                     : "Select {0} * from dbo.{1}{2}{3}";
                using (var cmd = transactionManager.Database.GetSqlStringCommand(String.Format(sqlString, maxRow, dbTableName, filterClause, orderBy)))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // parameterValues must be non-null whenever a mapper is given, or Select
                        // throws ArgumentNullException. Null entries become DBNull.Value.
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    using (var reader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(transactionManager.Database.ExecuteReader(cmd)))
                    {
                        while (reader.Read())
                        {
                            ProjectDocument obj = rowMap.MapRow(reader);

                            if (doForAll != null)
                            {
                                // The callback runs before AcceptChanges, so any edits it makes
                                // count as part of the loaded state rather than as pending
                                // changes.
                                doForAll(obj);
                            }
                            obj.AcceptChanges();
                            result.Add(obj);
                        }
                    }
                }
            }
            return result;
        }

        public CoreErrorInfo Save(ProjectDocument projectDocument)
        {
            var projectDocuments = new List<ProjectDocument>();
            // A single document is wrapped in a list so it takes the same transactional path as a
            // batch.
            projectDocuments.Add(projectDocument);
            return Save(projectDocuments);
        }

        public CoreErrorInfo Save(IList<ProjectDocument> projectDocuments)
        {
            // Returns null on success. On failure every document in the list is rolled back and
            // the exception is returned as CoreErrorInfo.
            CoreErrorInfo ci = null;

            using (var transactionManager = DataRepository.Provider.CreateTransaction())
            {
                transactionManager.BeginTransaction();

                try
                {
                    Save(transactionManager, projectDocuments);

                    transactionManager.Commit();
                }
                catch (Exception exc)
                {
                    transactionManager.Rollback();
                    ci = new CoreErrorInfo(exc);
                }
            }
            return ci;
        }

        /// <summary>
        /// This overload neither begins nor commits anything; the caller's transaction manager owns
        /// the transaction.
        /// </summary>
        internal void Save(TransactionManager trm, ProjectDocument projectDocument)
        {
            var projectDocuments = new List<ProjectDocument>();
            projectDocuments.Add(projectDocument);
            Save(trm, projectDocuments);
        }

        internal void Save(TransactionManager trm, IList<ProjectDocument> projectDocuments)
        {
            // The empty lambdas are no-op hooks passed to DataHelper.Save.
            DataHelper.Save<ProjectDocument>(trm, projectDocuments, ((tm, p) => { }), ((tm, p) => { }), ((p) => { }), this._CoreStartupInfo);
        }

        public int CountProjectDocuments(FilterQueryBuilder fqb)
        {
            return CountProjectDocuments(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }

        public int CountProjectDocuments(string @where)
        {
            return CountProjectDocuments(@where, null, null);
        }

        public int CountProjectDocuments(string @where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int count = -1;
            var provider = DataRepository.Provider;
            using (var transactionManager = provider.CreateTransaction())
            {
                var filterClause = string.IsNullOrEmpty(@where) ? String.Empty : String.Format(" Where {0}", @where);
                // The main table is aliased _main inside the subquery, so WHERE text can reference
                // it. With where "X=@p1" the text becomes "select count(0) from (Select * from
                // dbo.T as _main Where X=@p1) as _sq_".
                string sqlString = String.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, filterClause);
                using (var cmd = transactionManager.Database.GetSqlStringCommand(sqlString))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Binding depends on parameterValues rather than on the mapper, so a mapper is
                    // required whenever values are supplied.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // The initial -1 is always replaced here or the call throws; the scalar is
                    // unboxed directly to int.
                    count = (int)transactionManager.Database.ExecuteScalar(cmd);
                }
            }
            return count;
        }

        #endregion
    }
}
