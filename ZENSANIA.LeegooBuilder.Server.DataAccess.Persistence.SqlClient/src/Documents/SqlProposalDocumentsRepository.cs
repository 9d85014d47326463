/*
 * Reads, counts and writes ProposalDocument rows in a SQL table whose table and column names are
 * read once from DataHelper metadata into static fields. Read paths build a SQL string, bind
 * positional parameters with nulls replaced by DBNull.Value, map each row to a ProposalDocument
 * and call AcceptChanges on it before adding it to a ProposalDocuments collection. Every
 * SelectProposalDocuments overload ends in the seven-argument one. Writes go through
 * DataHelper.Save, either in a transaction this class opens and commits or rolls back, or in a
 * caller's transaction through the internal overloads. The startup info given to the constructor
 * is passed to each of those DataHelper.Save calls.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    using global::System;
    using global::System.Data;
    using global::System.Data.Common;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
   	using Z.ExtensionMethods;

    public class SqlProposalDocumentsRepository : IProposalDocumentsRepository
    {
        /// <summary>
        /// These names come from DataHelper metadata for ProposalDocument, not from literals, so
        /// the SQL built below follows its mapping. They are computed once, when the type is first
        /// used.
        /// </summary>
        private static string dbFieldNameInternalProposalID = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ProposalDocument), "InternalProposalID");
        private static string dbFieldNameLanguage = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ProposalDocument), "Language");
        /// <summary>
        /// Single() makes type initialization throw unless ProposalDocument has exactly one key
        /// property, so composite or missing keys are not supported here.
        /// </summary>
        private static string dbFieldNamePrimaryKey = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(ProposalDocument), ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.KeyPropertiesCache(typeof(ProposalDocument)).Single().Name);
        private static string dbTableName = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetTableName(typeof(ProposalDocument));

        public ProposalDocuments Load(Guid InternalProposalID, string Language)
        {
            // Matches rows for the proposal whose language equals the given one or is '*', so
            // language-neutral documents come back with every language. {1} appears twice in the
            // format, so both comparisons use the same column. TwoParameterMapper binds the two
            // values to @p1 and @p2.
            return this.SelectProposalDocuments(string.Format("{0}=@p1 AND ({1}=@p2 OR {1}='*')", dbFieldNameInternalProposalID, dbFieldNameLanguage), null, new TwoParameterMapper(), new object[] { InternalProposalID, Language }, null);
        }

        public ProposalDocuments LoadHeaders(Guid InternalProposalID, string Language)
        {
            return this.LazyLoad(InternalProposalID, Language);
        }

        /// <summary>
        /// Uses a fixed column list and GetFullMap2 instead of select *, and joins the user table
        /// so that creator and modifier names come back with each row.
        /// </summary>
        private ProposalDocuments LazyLoad(Guid InternalProposalID, string language)
        {
            IRowMapper<ProposalDocument> rowMapper = ProposalDocumentHelper.GetFullMap2();

            ProposalDocuments ary = new ProposalDocuments();
            TransactionManager trm = DataRepository.Provider.CreateTransaction();

            // Every column is qualified with the table name because the joined user table also has
            // columns, and unqualified names could be ambiguous.
            string strCondition = string.Format("[{2}].[{0}]=@p1 AND ([{2}].[{1}]=@p2 OR [{2}].[{1}]='*')", dbFieldNameInternalProposalID, dbFieldNameLanguage, dbTableName);

			// strCondition is never empty here, so the result is always " Where " followed by the
			// condition.
			string strDeleteCondition = string.IsNullOrEmpty(strCondition) ? string.Empty : string.Format(" Where {0}", strCondition);

            // An empty strTop leaves no Top clause, so all matching rows are returned.
            string strTop = string.Empty;

            // Both joins are left outer joins, so a document whose CHG_USER or REC_USER has no
            // matching user still comes back, with a null name.
            string strSQL = string.Format(@"Select {0} [{1}].[KONFIG_TEXTBELEG_ID], [{1}].[KONFIG_BELEG_ID], [{1}].[POSI], [{1}].[SPRACHE]
                                            ,[{1}].[VORLAGENAME], [{1}].[VORLAGENSET], [{1}].[VORLAGETYP], [{1}].[DOKART],[{1}].[BENENNUNG]
                                            ,[{1}].[BEMERKUNG], [{1}].[STATFRG], [{1}].[STAMM_FIRMA_ID1], [{1}].[STAMM_KONTAKT_ID1]
                                            ,[{1}].[STAMM_FIRMA_ID2], [{1}].[STAMM_KONTAKT_ID2], [{1}].[SUBSEQUENT], [{1}].[TYPE], [{1}].[PARENT], [{1}].[COPYRELEVANT]
                                            ,[{1}].[REC_DATE], [{1}].[CHG_DATE], [{1}].[REC_USER], [{1}].[CHG_USER], [{1}].[COMPRESSED], [{1}].[SPRACHE2], [{1}].[SYS_PROFILE_ID],
                    b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    				Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", strTop, dbTableName, strDeleteCondition, "");

            var sqlAccessor = trm.Database.CreateSqlStringAccessor<ProposalDocument>(strSQL, new TwoParameterMapper(), rowMapper);
            var listSqlParams = new object[] { InternalProposalID, language };
            // The parameters are given in the order @p1 then @p2, so the proposal ID comes first
            // and the language second.
            var enumerable = sqlAccessor.Execute
            (
                listSqlParams.Select
                (
                    x =>
                    (
                        (object)x ?? (object)DBNull.Value
                    )
                ).ToArray()
            );
            foreach (ProposalDocument ogt in enumerable)
            {
                // AcceptChanges is called on each document before it is collected, as in the
                // general select method.
                ogt.AcceptChanges();
                ary.Add(ogt);
            }
            trm.Dispose();

            return ary;

        }



        /// <summary>
        /// Only marks the document. The row is removed when Save writes it, in its own transaction,
        /// and any error comes back as the returned CoreErrorInfo.
        /// </summary>
        public CoreErrorInfo DeleteProposalDocument(ProposalDocument proposalDocument)
        {
            proposalDocument.MarkAsDeleted();
            return this.Save(proposalDocument);
        }

        public CoreErrorInfo SaveProposalDocument(ProposalDocument proposalDocument)
        {
            return this.Save(proposalDocument);
        }

        /// <summary>
        /// Returns null when the whole tree was written and committed. If any step throws, the
        /// transaction is rolled back, so no part of the tree is stored, and the exception is
        /// wrapped in the result.
        /// </summary>
        public CoreErrorInfo Save(ProposalDocumentsTree pdTree)
        {
            CoreErrorInfo cei = null;
            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    this.save(trm, pdTree);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    cei = new CoreErrorInfo(ex);
                }
            }
            return cei;
        }

        private void save(TransactionManager trm, ProposalDocumentsTree pdTree)
        {
            // Skip(1) leaves the root tree item out of both passes, so only the items below the
            // root are written.
            var rootItem = pdTree.Root.RootTreeItem;
            // All inserts and updates are written before any delete, because the two passes run
            // one after the other in the same transaction.
            DataHelper.Save(trm, rootItem.DepthFirstEnumerator.Skip(1).Where(x => x.State() != ObjectState.Deleted),
                null,
                (tm, p) =>
                {
                },
                p =>
                {
                },
                _CoreStartupInfo);

            // Deleted items are written in the reverse of the depth-first enumeration order used
            // for the first pass.
            DataHelper.Save(trm, rootItem.DepthFirstEnumerator.Skip(1).Where(x => x.State() == ObjectState.Deleted).Reverse(),
                null,
                (tm, p) =>
                {
                },
                p =>
                {
                },
                _CoreStartupInfo);
        }

        /// <summary>
        /// Leaves _CoreStartupInfo null, and that null is what every later DataHelper.Save call
        /// receives.
        /// </summary>
        public SqlProposalDocumentsRepository()
        {
        }

        public SqlProposalDocumentsRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }

        public ILeegooBuilderProvider CurrentProvider
        { get { return DataRepository.Provider; } }

        #region
        public ProposalDocument LoadByPrimaryKey(Guid primaryKeyValue)
        {
            return this.SelectProposalDocuments($"{dbTableName}.{dbFieldNamePrimaryKey}=@p1",
                                                null, new PrimaryKeyParameterMapper(),
                                                new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        /// <summary>
        /// Passes no parameter mapper and no values, so the where clause must not contain
        /// parameters.
        /// </summary>
        public ProposalDocuments SelectProposalDocuments(string where, string orderby, Action<ProposalDocument> doForAll)
        {
            return this.SelectProposalDocuments(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// With isQueryControlFields true, the returned document also carries the creator and
        /// modifier user names from the joined query.
        /// </summary>
        public ProposalDocument LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            return this.SelectProposalDocuments($"{dbTableName}.{dbFieldNamePrimaryKey}=@p1",
                                                null, new PrimaryKeyParameterMapper(),
                                                new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public ProposalDocuments SelectProposalDocuments(string where, string orderby, Action<ProposalDocument> doForAll, bool isQueryControlFields)
        {
            return this.SelectProposalDocuments(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// An unlimited builder maps to -1, which the main overload reads as no Top clause. For
        /// example, MaxRowNumber 50 yields "Select Top 50 ...".
        /// </summary>
        public ProposalDocuments SelectProposalDocuments(FilterQueryBuilder fqb, Action<ProposalDocument> doForAll, bool isQueryControlFields)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return this.SelectProposalDocuments(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public ProposalDocuments SelectProposalDocuments(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProposalDocument> doForAll, bool isQueryControlFields)
        {
            return this.SelectProposalDocuments(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public ProposalDocuments SelectProposalDocuments(FilterQueryBuilder fqb, Action<ProposalDocument> doForAll)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;

            return this.SelectProposalDocuments(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public ProposalDocuments SelectProposalDocuments(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProposalDocument> doForAll)
        {
            return this.SelectProposalDocuments(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// where and orderby are inserted as they are, so callers supply valid SQL fragments.
        /// Values must be bound through parameterMapper, not written into the text.
        /// </summary>
        public ProposalDocuments SelectProposalDocuments(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ProposalDocument> doForAll, bool isQueryControlFields)
        {
            // The row mapper must match the select chosen below: GetFullMap1 for the joined query
            // with user names, GetFullMap for the plain select *.
            IRowMapper<ProposalDocument> rowMapper = isQueryControlFields ? ProposalDocumentHelper.GetFullMap1() : ProposalDocumentHelper.GetFullMap();

            ProposalDocuments ary = new ProposalDocuments();
            LeegooBuilderProvider provider = DataRepository.Provider;
            using (ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager outerTransactionManager = provider.CreateTransaction())
            {
                // An empty or null where or orderby drops the clause entirely instead of leaving a
                // bare keyword.
                string strCondition = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string strOrderBy = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // With -1 there is no Top. For example, MaxRowNumber 10 with table T and no filter
                // gives "Select Top 10 * from dbo.T".
                string strSelect = isQueryControlFields ?
                       string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", (MaxRowNumber != -1) ? "Top " + MaxRowNumber.ToString() : string.Empty, dbTableName, strCondition, strOrderBy)
                      :
                       string.Format("Select {0} * from dbo.{1}{2}{3}", (MaxRowNumber != -1) ? "Top " + MaxRowNumber.ToString() : string.Empty, dbTableName, strCondition, strOrderBy);

                using (DbCommand dbCommand = outerTransactionManager.Database.GetSqlStringCommand(strSelect))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

                    // With no mapper, parameterValues is never read, so it may be null.
                    if (parameterMapper != null)
                    {
                        // Null values are replaced with DBNull.Value before binding.
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => (object)x ?? (object)DBNull.Value).ToArray());
                    }

                    using (IDataReader nullableReader = new NullableDataReader(outerTransactionManager.Database.ExecuteReader(dbCommand)))
                    {
                        while (nullableReader.Read())
                        {
                            ProposalDocument t = rowMapper.MapRow(nullableReader);
                            if (doForAll != null)
                            {
                                // doForAll sees each document before AcceptChanges, so changes it
                                // makes are accepted along with the loaded values.
                                doForAll(t);
                            }
                            t.AcceptChanges();
                            ary.Add(t);
                        }
                    }
                }
            }

            return ary;
        }
        #endregion
        #region CRUD
        /// <summary>
        /// Wraps the single document in a list so it shares the list path, including its
        /// transaction and error handling.
        /// </summary>
        public CoreErrorInfo Save(ProposalDocument proposalDocument)
        {
            List<ProposalDocument> proposalDocumentList = new List<ProposalDocument>();
            proposalDocumentList.Add(proposalDocument);

            return this.Save(proposalDocumentList);
        }

        /// <summary>
        /// Returns null on success. If any document fails, everything is rolled back and the
        /// exception is returned wrapped in CoreErrorInfo, not thrown.
        /// </summary>
        public CoreErrorInfo Save(IList<ProposalDocument> proposalDocuments)
        {
            CoreErrorInfo cei = null;

            using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    this.Save(trm, proposalDocuments);
                    trm.Commit();
                }
                catch (Exception ex)
                {
                    trm.Rollback();
                    cei = new CoreErrorInfo(ex);
                }
            }

            return cei;
        }

        internal void Save(TransactionManager trm, ProposalDocument proposalDocument)
        {
            List<ProposalDocument> proposalDocumentList = new List<ProposalDocument>();
            proposalDocumentList.Add(proposalDocument);
            this.Save(trm, proposalDocumentList);
        }

        /// <summary>
        /// Does not begin, commit or roll back the transaction, so the caller owns it and decides
        /// the outcome. The empty callbacks add no work around each save.
        /// </summary>
        internal void Save(TransactionManager trm, IList<ProposalDocument> proposalDocuments)
        {
            DataHelper.Save(trm, proposalDocuments, (tm, p) => { }, (tm, p) => { }, p => { }, this._CoreStartupInfo);
        }
        #endregion
        #region Count

        /// <summary>
        /// Only the where clause and its parameters are used. The builder's row limit and order do
        /// not affect the count.
        /// </summary>
        public int CountProposalDocuments(FilterQueryBuilder fqb)
        {
            return this.CountProposalDocuments(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }

        public int CountProposalDocuments(string where)
        {
            return this.CountProposalDocuments(where, null, null);
        }

        /// <summary>
        /// iRet starts at -1, but it is replaced by the scalar whenever the query runs. If the
        /// query throws, the exception is not caught here.
        /// </summary>
        public int CountProposalDocuments(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int iRet = -1;
            LeegooBuilderProvider provider = DataRepository.Provider;
            using (ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager outerTransactionManager = provider.CreateTransaction())
            {
                string strCondition = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // The filter is applied inside a subquery on the unaliased table, so a where clause
                // may refer to the table by its name. count(0) returns a SQL int,
                // which is why the scalar can be cast to int directly.
                string strSelect = string.Format("select count(0) from (Select * from dbo.{0}{1}) as _sq_", dbTableName, strCondition);
                using (DbCommand dbCommand = outerTransactionManager.Database.GetSqlStringCommand(strSelect))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;

                    // The check is on parameterValues, so a call with no values skips binding, as
                    // CountProposalDocuments(where) relies on.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => (object)x ?? (object)DBNull.Value).ToArray());
                    }

                    iRet = (int)outerTransactionManager.Database.ExecuteScalar(dbCommand);
                }
            }

            return iRet;
        }
        #endregion

        /// <summary>
        /// Set only by the constructor that takes it, and passed to each DataHelper.Save call.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
    }
}
