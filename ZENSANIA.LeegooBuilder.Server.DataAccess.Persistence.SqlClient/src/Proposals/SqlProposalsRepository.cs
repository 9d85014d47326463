/*
 * Reads and writes proposal rows in the proposal table through SQL text assembled at run time. The
 * read paths (by project, by id list, by key, by external id, by filter dictionary or by
 * FilterQueryBuilder) each build a where fragment and pass it to one central SelectProposals,
 * which adds TOP, WHERE, ORDER BY and, if asked, joins that add user names. CreateWhereDefinition
 * turns the caller's right flags into an OR-ed condition, and several read paths combine it with
 * their own filter. Custom definition values and related companies, persons and users are loaded
 * later into proposals already read. Saves run inside a transaction whose before-save hook also
 * saves the configuration. The startup info field must be set before OnCreated runs, because
 * OnCreated passes it on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Microsoft.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals
{	
	using Proposals = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals;

	/// <summary>
	/// Implements both repository interfaces with no base class beyond object. Other repositories
	/// are fetched on demand through DataRepository.Repository, using the stored startup info.
	/// </summary>
	public class SqlProposalsRepository : IProposalsRepository, IBaseRepository
	{	
		#region Private fields
		/// <summary>
		/// Column names are resolved once, when the type is initialised, from the mapping metadata
		/// of Proposal. Every query in the class then reuses them.
		/// </summary>
		private static string dbFieldNameProposalID = DataHelper.GetFieldName(typeof(Proposal), "ProposalID");
		private static string dbFieldNameExteranlID = DataHelper.GetFieldName(typeof(Proposal), "ExternalId");
		/// <summary>
		/// Single() needs exactly one key property on Proposal. With zero or several, it throws
		/// during type initialisation, so the class cannot be used at all.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(Proposal), DataHelper.KeyPropertiesCache(typeof(Proposal)).Single().Name);
		/// <summary>
		/// The mapped table name. It is inserted after "dbo." in the select and count statements,
		/// and it also qualifies the primary key column in the LoadByPrimaryKey queries.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(Proposal));

		/// <summary>
		/// Set in OnCreated from the provider default. It is applied to the definition query in the
		/// private LoadCustomDefinitionValues and to the command in BeforeSave, while
		/// SelectProposals and CountProposals read the provider default directly.
		/// </summary>
		private int CommandTimeout;

		/// <summary>
		/// Built once per instance in OnCreated. BeforeSave uses it to save a proposal's
		/// configuration inside the same transaction.
		/// </summary>
		private SqlConfigurationRepository confRep;

		/// <summary>
		/// Stays null when the parameterless constructor is used. It is handed to every
		/// DataRepository.Repository call and to ProposalHelper.LoadConfiguration.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;
		#endregion
		
		
        /// <summary>
        /// Load all Proposals by ProjectID with Proposal Header
        /// </summary>	
        /// <param name="projectID"></param>
        public Proposals LoadHeadersByProjectID(Guid? projectID, LBUser currentUser, List<Core.LoadProposalUserRightEnums> listProposalUserRightEnums)
        {
            // A null result means the user may see all proposals, so only the project condition
            // remains. Any other result is ANDed with the project condition.
            string where = CreateWhereDefinition(currentUser, listProposalUserRightEnums);
            // Example: with rights [OwnProposals] the where becomes "(KONFIG_PROJEKT_ID=@p1) AND
            // ((REC_USER = '<user id>'))".
            if (where == null)
                where = string.Format("KONFIG_PROJEKT_ID=@p1");
            else
                where = string.Format("(KONFIG_PROJEKT_ID=@p1)") + " AND (" + where + ")";

            // @p1 is filled from projectID through PrimaryKeyParameterMapper. A null projectID
            // becomes DBNull in SelectProposals, and "=" never matches NULL, so no rows come back.
            return SelectProposals(where, null, new PrimaryKeyParameterMapper(), new object[] { projectID }, null);
        }

        /// <summary>
        /// Returns a list of Proposals based on a delivered list of InternalProposalIds
        /// </summary>
        /// <param name="currentUser"></param>
        /// <param name="listProposalUserRightEnums"></param>
        /// <param name="proposalIds"></param>
        public Proposals GetProposals(List<Guid> proposalIds, LBUser currentUser, List<LoadProposalUserRightEnums> listProposalUserRightEnums)
        {
            // An empty id list returns null, not an empty collection, so callers must check for
            // null.
            if (proposalIds.Count == 0)
            {
                return null;
            }

            List<string> proposalIdsAsString = new List<string>();
            // Each id becomes a quoted literal such as '{guid}', and the literals are joined with
            // commas to form the IN list.
            proposalIds.ForEach(item => proposalIdsAsString.Add("'{" + item.ToString() + "}'"));
            string where1 = string.Join(",", proposalIdsAsString);
            // With the "all proposals" right, where is null and only the IN list filters.
            // Otherwise the rights condition is ANDed on. Example: two ids plus OwnProposals gives
            // "(KONFIG_BELEG_ID in ('{a}','{b}') and ((REC_USER = '...')))".
            string where = CreateWhereDefinition(currentUser, listProposalUserRightEnums);
            where = where == null ? "(KONFIG_BELEG_ID in (" + where1 + "))" : "(KONFIG_BELEG_ID in (" + where1 + ") and (" + where + "))";

            // No parameter mapper is passed because the ids are written directly into the SQL
            // text.
            return SelectProposals(where, null, null);
        }       

        public Proposal LoadByProposalID(string proposalID)
        {
            // SingleOrDefault returns null when nothing matches and throws when more than one row
            // has this proposal id.
            return SelectProposals(string.Format("{0}=@p1", dbFieldNameProposalID), null, new OneParameterMapper(), new object[] { proposalID }, null).SingleOrDefault();
        }

        /// <summary>
        /// Loads all Proposals of current User with their custom definition values
        /// </summary>
        /// <param name="currentUser"></param>
        /// <param name="listProposalUserRightEnums"></param>
        public Proposals LoadHeaders(LBUser currentUser, List<LoadProposalUserRightEnums> listProposalUserRightEnums)
        {
            // The same rights condition is used twice: once to select the proposals and once to
            // limit the custom values query to those same proposals.
            string where = CreateWhereDefinition(currentUser, listProposalUserRightEnums);
            var proposals = SelectProposals(where, null, null);
            // Must run after the select, because it indexes the returned proposals by
            // InternalProposalID and fills their value collections.
            LoadAllCustomDefinitionValuesToProposals(proposals, where);
            return proposals;
        }

        /// <summary>
        /// Returns null for unrestricted access, "(1 = 2)" (matches no rows) when no flag adds a
        /// condition, and otherwise "(1 = 2)" followed by " OR " and each granted condition. It can
        /// also fill currentUser.Person and Person.Company as a side effect, so the user object
        /// passed in is changed.
        /// </summary>
        private string CreateWhereDefinition(LBUser currentUser, List<LoadProposalUserRightEnums> listProposalUserRightEnums)
        {
            // The group list is only tested against null, to decide whether the user-group
            // conditions below apply. Its contents are not read.
            var lbUsersGroups = DataRepository.Repository<ILBUsergroupsRepository>(_CoreStartupInfo).LoadByUserID(currentUser.UserID);

            // Lazily loads the person and company onto the user object, so later calls reuse them
            // and skip these lookups.
            if (currentUser.Person == null && currentUser.PersonID != null)
                currentUser.Person = DataRepository.Repository<IPersonsRepository>(_CoreStartupInfo).LoadByPrimaryKey(currentUser.PersonID.Value);

            // Uses null-conditional access because Person can still be null when PersonID was
            // null.
            if (currentUser.Person?.Company == null && currentUser.Person?.InternalCompanyID != null)
                currentUser.Person.Company = DataRepository.Repository<ICompaniesRepository>(_CoreStartupInfo).LoadByPrimaryKey(currentUser.Person.InternalCompanyID.Value);

            var internalCompanyID = currentUser.Person?.Company?.InternalCompanyID;
            // The company type picks which numbered company column is compared below. Example:
            // CompanyType 3 gives STAMM_FIRMA_ID3, and a missing company or type falls back to
            // STAMM_FIRMA_ID1.
            var companyTypeCounter = currentUser.Person?.Company?.CompanyType ?? 1;
            var businesField = currentUser.Person?.BusinessField;

            // The seed condition is always false. An empty flag list, or flags whose data is
            // missing, leaves the user with no visible proposals.
            string where = "(1 = 2)";

            foreach (LoadProposalUserRightEnums listProposalUserRightEnum in listProposalUserRightEnums)
            {
                // AllProposals wins regardless of position: where becomes null and the loop stops,
                // discarding any conditions already built.
                if (listProposalUserRightEnum.ToString().Equals(LoadProposalUserRightEnums.AllProposals.ToString()))
                {
                    where = null;
                    break;
                }

                // This is a plain assignment, not an append, so it replaces the seed and any
                // condition added by earlier flags in the list. With [OwnBusifieldProposals,
                // OwnProposals] only the REC_USER condition survives.
                if (listProposalUserRightEnum.ToString().Equals(LoadProposalUserRightEnums.OwnProposals.ToString()))
                {
                    where = string.Format("(REC_USER = '{0}')", currentUser.UserID);
                }

                // Only applies when the person has a business field. Example: field 5 after the
                // seed gives "(1 = 2) OR (BUSIFIELD = '5')".
                if (listProposalUserRightEnum.ToString().Equals(LoadProposalUserRightEnums.OwnBusifieldProposals.ToString()) && businesField.HasValue)
                {
                    if (!string.IsNullOrEmpty(where))
                    {
                        where += " OR ";
                    }
                    where += string.Format("(BUSIFIELD = '{0}')", businesField);
                }

                // Only applies when the user's person has a company with an internal id. The
                // column suffix comes from companyTypeCounter.
                if (listProposalUserRightEnum.ToString().Equals(LoadProposalUserRightEnums.OwnSupplierProposals.ToString()) && internalCompanyID.HasValue)
                {                    
                    if (!string.IsNullOrEmpty(where))
                    {
                        where += " OR ";
                    }
                    where += string.Format("(STAMM_FIRMA_ID{0} = '{1}')", companyTypeCounter, internalCompanyID);
                }

                // The subquery yields every user who shares at least one usergroup of GROUPTYPE
                // '1' with the current user. The four group flags below compare different proposal
                // columns against it. It is rebuilt on each pass, but the text is the same every
                // time.
                string subSelectOfUserGroups = string.Format(
                    "(select DISTINCT(SYS_BENUTZER_ID) from SYS_BENUTZERGRP " +
                    "where (SYS_USERGROUP_ID in " +
                        "(select SYS_USERGROUP_ID from SYS_USERGROUP " +
                        "where (GROUPTYPE = '1') " +
                        "AND(SYS_USERGROUP_ID in (select SYS_USERGROUP_ID from SYS_BENUTZERGRP where SYS_BENUTZER_ID = '{0}')))))", currentUser.UserID);

                // REC_USER holds the creating user. The three following flags test the BEARBEITER,
                // BEARBEITER2 and BEARBEITER3 columns against the same user set.
                if (listProposalUserRightEnum.ToString().Equals(LoadProposalUserRightEnums.OwnUserGroupProposals.ToString()) && lbUsersGroups != null)
                {
                    if (!string.IsNullOrEmpty(where))
                    {
                        where += " OR ";
                    }
                    where += string.Format("(REC_USER in {0})", subSelectOfUserGroups);
                }

                if (listProposalUserRightEnum.ToString().Equals(LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner1.ToString()) && lbUsersGroups != null)
                {
                    if (!string.IsNullOrEmpty(where))
                    {
                        where += " OR ";
                    }
                    where += string.Format("(BEARBEITER in {0})", subSelectOfUserGroups);
                }

                if (listProposalUserRightEnum.ToString().Equals(LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner2.ToString()) && lbUsersGroups != null)
                {
                    if (!string.IsNullOrEmpty(where))
                    {
                        where += " OR ";
                    }
                    where += string.Format("(BEARBEITER2 in {0})", subSelectOfUserGroups);
                }

                if (listProposalUserRightEnum.ToString().Equals(LoadProposalUserRightEnums.OwnUserGroupProposalsRegardingOwner3.ToString()) && lbUsersGroups != null)
                {
                    if (!string.IsNullOrEmpty(where))
                    {
                        where += " OR ";
                    }
                    where += string.Format("(BEARBEITER3 in {0})", subSelectOfUserGroups);
                }
            }

            // The caller receives null, "(1 = 2)", or the OR chain. It is always a bare fragment,
            // and callers add their own brackets.
            return where;
        }

        public Proposals LoadHeadersByFilterConditions(Dictionary<string, object> filterConditions)
        {
            StringBuilder whereCondition = new StringBuilder();
            var paramNames = new List<string>();
            var paramValues = new object[filterConditions.Count];

            // ElementAt enumerates the dictionary again on each call. Key and value for index i
            // come from the same enumeration order, so names and values stay paired.
            for (int i = 0; i < filterConditions.Count; i++)
            {
                // Example: {"NAME": "abc", "NR": 5} gives "[NAME] like @p0 and [NR] like @p1".
                whereCondition.AppendFormat(@"{0} like @p{1}", QuoteColumnName(filterConditions.ElementAt(i).Key), i.ToString());
                if (i < (filterConditions.Count - 1))
                {
                    whereCondition.Append(" and ");
                }

                paramNames.Add(string.Format(@"p{0}", i.ToString()));
                // A null value is replaced by an empty string, which becomes "%%" below and
                // matches every non-null column value.
                var item = filterConditions.ElementAt(i).Value ?? string.Empty;
                // Only strings are wrapped for a substring match ("abc" becomes "%abc%"). Other
                // values are formatted as text with no wildcards, so 5 becomes "5" and matches by
                // LIKE on its text form.
                paramValues[i] = item.GetType() == typeof(string) ? string.Format(@"%{0}%", item) : string.Format(@"{0}", item);
            }

            // The parameter names are given to CustomParameterMapper in the same order as
            // paramValues, so p0 pairs with paramValues[0].
            string where = whereCondition.ToString();
            CustomParameterMapper paramsMapper = new CustomParameterMapper(paramNames.ToArray());

            return SelectProposals(where, null, paramsMapper, paramValues, null);
        }

        /// <summary>
        /// Splits a possibly dotted name, trims each part, strips existing brackets and re-brackets
        /// it. Example: " dbo . [Name]" becomes "[dbo].[Name]". SqlCommandBuilder doubles any "]"
        /// inside a part.
        /// </summary>
        private static string QuoteColumnName(string name)
        {
            using (var builder = new SqlCommandBuilder())
            {
                return string.Join(".", name.Split('.').Select(part => builder.QuoteIdentifier(builder.UnquoteIdentifier(part.Trim()))));
            }
        }

        /// <summary>
        /// Combines the caller's filter with the rights condition. When the filter sets a row
        /// limit, it counts matches first and returns an error response instead of loading too many
        /// rows.
        /// </summary>
        public ProposalsResponse LoadHeaders(FilterQuery filterProposal, LBUser currentUser, List<LoadProposalUserRightEnums> listProposalUserRightEnums)
        {
            // The rights condition is only applied when the filter is a FilterProposal and both
            // user and rights are supplied. Otherwise the builder made from the bare filter is
            // used.
            FilterProposal filterProposalForHeaders = filterProposal as FilterProposal;

            FilterQueryBuilder fqb = new FilterQueryBuilder(filterProposal);
            // Note that AttributesWhere is written back onto the caller's filter object, so the
            // rights condition stays on it after this call returns.
            if (filterProposalForHeaders != null && currentUser != null && listProposalUserRightEnums != null)
            {
                // where condition for all proposals current user is allowed to see
                string where = CreateWhereDefinition(currentUser, listProposalUserRightEnums);

                // set where for proposals current user is allowed to see
                if (!string.IsNullOrEmpty(where))
                {
                    // Example: AttributesWhere "(X = 1)" and rights "(1 = 2) OR (BUSIFIELD = '5')"
                    // give "(X = 1) AND ((1 = 2) OR (BUSIFIELD = '5'))".
                    if (!string.IsNullOrEmpty(filterProposalForHeaders.AttributesWhere))
                    {
                        filterProposalForHeaders.AttributesWhere = filterProposalForHeaders.AttributesWhere + " AND (" + where + ")";
                    }
                    else
                    {
                        filterProposalForHeaders.AttributesWhere = "(" + where + ")";
                    }
                }

                // create FilterQueryBuilder for all proposals current user is allowed to see
                if (string.IsNullOrEmpty(filterProposalForHeaders.AttributesWhere))
                {
                    fqb = new FilterQueryBuilder(filterProposal);
                }
                else
                {
                    // The combined attribute condition is passed with AND, so the builder joins it
                    // to the filter's own criteria.
                    fqb = new FilterQueryBuilder(filterProposal, filterProposalForHeaders.AttributesWhere, LogicalOperatorType.AND);
                }                
            }

            // Überprüfung ob MaxRowNumber überschritten wird!
            if (!filterProposal.NotCheckMaxRowNumber && filterProposal.MaxRowNumber > 0)
            {
                // überprüfen wie viele Proposals geladen werden (Vorabfrage)
                int x = CountProposals(fqb);

                // CountProposals runs only when the limit is positive and checking is not switched
                // off. The count uses the same builder as the real select, so both see the same
                // rows.
                if (x > filterProposal.MaxRowNumber)
                {
                    // The exception is not thrown. It is only wrapped so that the tag can carry
                    // the actual row count and the limit for the caller to report.
                    var coreError = new CoreErrorInfo(new Exception("MaxRowNumberLimitExceeded")) { Tag = new ProposalsErrorInfoTag { NumberOfRecords = x, FilterMaxRowNumber = filterProposal.MaxRowNumber } };
                    // On this path ObjectData is an empty Proposals collection, not null.
                    return new ProposalsResponse { ErrorInfo = coreError, ObjectData = new Proposals() };
                }
            }

            // The builder's MaxRowNumber also becomes a TOP clause unless it is marked unlimited.
            return new ProposalsResponse { ObjectData = SelectProposals(fqb, null) };
        }

        /// <summary>
        /// Delegates entirely to ProposalHelper, passing the stored startup info.
        /// </summary>
        public void LoadConfiguration(Proposal proposal)
        {
            ProposalHelper.LoadConfiguration(proposal, _CoreStartupInfo);
        }
        
        /// <summary>
        /// Loads the companies1 to 4 depending on the parameter companiesSet
        /// </summary>
        /// <param name="proposal">The proposal</param>
        /// <param name="companiesSet">The companies which should be loaded</param>
        public void LoadCompanies(Proposal proposal, LoadCompaniesSet companiesSet)
        {
            // The companies are assigned between BeginUpdate and EndUpdate, so the Proposal can
            // treat all selected assignments as one update.
            proposal.BeginUpdate();

            // companiesSet is a flag set. Each branch tests its own bit, so any combination of
            // companies can be loaded in one call.
            if ((companiesSet & LoadCompaniesSet.Company1ID) == LoadCompaniesSet.Company1ID)
            {
                // A null id leaves the existing Company1 property untouched rather than clearing
                // it. The same holds for the other branches.
                if (proposal.Company1ID != null)
                {
                    proposal.Company1 = DataRepository.Repository<ICompaniesRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Company1ID.Value);
                }
            }
                
            if ((companiesSet & LoadCompaniesSet.Company2ID) == LoadCompaniesSet.Company2ID)
            {
                if (proposal.Company2ID != null)
                {
                    proposal.Company2 = DataRepository.Repository<ICompaniesRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Company2ID.Value);
                }
            }

            if ((companiesSet & LoadCompaniesSet.Company3ID) == LoadCompaniesSet.Company3ID)
            {
                if (proposal.Company3ID != null)
                {
                    proposal.Company3 = DataRepository.Repository<ICompaniesRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Company3ID.Value);
                }
            }

            if ((companiesSet & LoadCompaniesSet.Company4ID) == LoadCompaniesSet.Company4ID)
            {
                if (proposal.Company4ID != null)
                {
                    proposal.Company4 = DataRepository.Repository<ICompaniesRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Company4ID.Value);
                }
            }

            if ((companiesSet & LoadCompaniesSet.RepresentativeCompanyID) == LoadCompaniesSet.RepresentativeCompanyID)
            {
                if (proposal.RepresentativeCompanyID != null)
                {
                    proposal.RepresentativeCompany = DataRepository.Repository<ICompaniesRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.RepresentativeCompanyID.Value);
                }
            }

            // This must be reached for each BeginUpdate. An exception from a repository call above
            // would skip it.
            proposal.EndUpdate();
        }
        
        /// <summary>
        /// Loads all customDefinitionValues for given proposal
        /// </summary>
        /// <param name="proposal">The proposal</param>
        public void LoadCustomDefinitionValues(Proposal proposal)
        {
            //clear old values
            proposal.ProposalCustomDefinitionValues =
                LoadCustomDefinitionValues(proposal.InternalProposalID, x => { x.Proposal = proposal; });
        }

        /// <summary>
        /// Returns the values of one proposal in two queries. The first finds each definition that
        /// this proposal has a value for. The second reads the values and links each one to its
        /// definition. Returns an empty collection when no definition is found, and then the second
        /// query does not run.
        /// </summary>
        private ProposalCustomDefinitionValues LoadCustomDefinitionValues(Guid proposalID, Action<ProposalCustomDefinitionValueItem> doForAll)
        {
            // The cast assumes that the current provider database is a SQL Server database.
            SqlDatabase sqlDatabase = (SqlDatabase)(DataRepository.Provider.CurrentDatabase);
            Hashtable lookupDefinitionItems = new Hashtable();

            // Selects only definitions referenced by this proposal's values, not all definitions.
            string query = @"Select * From KONFIG_BELEG_CUSTOMDEFINITION cd
Where cd.KONFIG_BELEG_CUSTOMDEFINITION_ID In (Select cv.KONFIG_BELEG_CUSTOMDEFINITION_ID From KONFIG_BELEG_CUSTOMVALUE cv Where cv.KONFIG_BELEG_ID = @KONFIG_BELEG_ID)";

            using (DbCommand commandDefinition = sqlDatabase.GetSqlStringCommand(query))
            {
                sqlDatabase.AddInParameter(commandDefinition, "@KONFIG_BELEG_ID", DbType.Guid, proposalID);
                commandDefinition.CommandTimeout = CommandTimeout;
                using (IDataReader reader = sqlDatabase.ExecuteReader(commandDefinition))
                {
                    using (NullableDataReader nullableDataReader = new NullableDataReader(reader))
                    {
                        while (nullableDataReader.Read())
                        {
                            object key = nullableDataReader["KONFIG_BELEG_CUSTOMDEFINITION_ID"];
                            // The Hashtable indexer returns null for a missing key, so the pattern
                            // fails and a new item is mapped. A key already present is skipped, so
                            // each definition id is mapped once.
                            if (!(lookupDefinitionItems[key] is ProposalCustomDefinitionItem item))
                            {
                                item = new ProposalCustomDefinitionItem();
                                ProposalCustomDefinitionItemHelper.FullMap(item, nullableDataReader);
                                // Marks the freshly mapped definition as unchanged, so loading
                                // does not count as an edit.
                                item.AcceptChanges();
                                lookupDefinitionItems.Add(key, item);
                            }
                        }
                    }
                }
            }

            // The collection is created before the early return, so the caller receives an empty
            // collection rather than null.
            ProposalCustomDefinitionValues col = new ProposalCustomDefinitionValues();

            // no custom definition
            if(lookupDefinitionItems.Count <= 0)
            {
                return col;
            }

            // This query is bound to the same proposal id, so every value returned references a
            // definition that the first query found.
            string values = @"Select * From KONFIG_BELEG_CUSTOMVALUE cv Where cv.KONFIG_BELEG_ID = @KONFIG_BELEG_ID";

            using (DbCommand commandValues = sqlDatabase.GetSqlStringCommand(values))
            {
                sqlDatabase.AddInParameter(commandValues, "@KONFIG_BELEG_ID", DbType.Guid, proposalID);

                using (IDataReader reader = sqlDatabase.ExecuteReader(commandValues))
                {
                    using (NullableDataReader nullableDataReader = new NullableDataReader(reader))
                    {
                        while (nullableDataReader.Read())
                        {
                            var lvalue = new ProposalCustomDefinitionValueItem();
                            ProposalCustomDefinitionValueItemHelper.FullMap(lvalue, nullableDataReader);
                            // Looks the definition up by the value's definition id, so values that
                            // share a definition share one item instance.
                            lvalue.ProposalCustomDefinitionItem = lookupDefinitionItems[lvalue.ProposalCustomDefinitionID] as ProposalCustomDefinitionItem;
                            // Each definition points back to the collection being built, which
                            // gives a link from definition to sibling values.
                            lvalue.ProposalCustomDefinitionItem.ProposalCustomDefinitionValues = col;

                            // The callback runs before AcceptChanges, so whatever it sets (the
                            // Proposal link in the public overload) is not recorded as a change.
                            doForAll?.Invoke(lvalue);

                            lvalue.AcceptChanges();
                            col.Add(lvalue);
                        }
                    }
                }

                lookupDefinitionItems = null;

                return col;
            }
        }

        /// <summary>
        /// Loads all customDefinitionValues for all given proposals
        /// </summary>
        private void LoadAllCustomDefinitionValuesToProposals(Proposals proposals, string where)
        {
            // Fills the value collections for a whole list of proposals in two set-based queries,
            // instead of querying once per proposal.
            SqlDatabase sqlDatabase = (SqlDatabase)(DataRepository.Provider.CurrentDatabase);
            Hashtable lookupDefinitionItems = new Hashtable();

            // Every proposal gets an empty collection first, so proposals with no values, or an
            // early return below, still end with a non-null collection.
            foreach (Proposal p in proposals)
            {
                p.ProposalCustomDefinitionValues = new ProposalCustomDefinitionValues();
            }

            // All definitions are loaded without filtering, because the values of many proposals
            // may reference any of them.
            string query = @"Select * From KONFIG_BELEG_CUSTOMDEFINITION";

            using (DbCommand commandDefinition = sqlDatabase.GetSqlStringCommand(query))
            {
                using (IDataReader reader = sqlDatabase.ExecuteReader(commandDefinition))
                {
                    using (NullableDataReader nullableDataReader = new NullableDataReader(reader))
                    {
                        while (nullableDataReader.Read())
                        {
                            object key = nullableDataReader["KONFIG_BELEG_CUSTOMDEFINITION_ID"];
                            if (!(lookupDefinitionItems[key] is ProposalCustomDefinitionItem item))
                            {
                                item = new ProposalCustomDefinitionItem();
                                ProposalCustomDefinitionItemHelper.FullMap(item, nullableDataReader);
                                item.AcceptChanges();
                                lookupDefinitionItems.Add(key, item);
                            }
                        }
                    }
                }
            }

            // no custom definition
            if (lookupDefinitionItems.Count <= 0)
            {
                return;
            }

            // ToDictionary throws if two proposals in the list share an InternalProposalID.
            Dictionary<Guid, Proposal> proposalLookup = proposals.ToDictionary(item => item.InternalProposalID, item => item);

            // Without a where (unrestricted rights), every stored value is read. With one, values
            // are limited to proposals that match the same condition used to select them.
            string values = @"Select * From KONFIG_BELEG_CUSTOMVALUE";
            if (!string.IsNullOrEmpty(where))
            {
                values += " where KONFIG_BELEG_ID in (select KONFIG_BELEG_ID from KONFIG_BELEG where " + where + ")";
            }
                
            using (DbCommand commandDefinition = sqlDatabase.GetSqlStringCommand(values))
            {
                using (IDataReader reader = sqlDatabase.ExecuteReader(commandDefinition))
                {
                    using (NullableDataReader nullableDataReader = new NullableDataReader(reader))
                    {
                        while (nullableDataReader.Read())
                        {
                            var lvalue = new ProposalCustomDefinitionValueItem();
                            ProposalCustomDefinitionValueItemHelper.FullMap(lvalue, nullableDataReader);
                            // Values are matched to their definition by id, so the value's
                            // ProposalCustomDefinitionItem refers to an item that the first query
                            // loaded.
                            lvalue.ProposalCustomDefinitionItem = lookupDefinitionItems[lvalue.ProposalCustomDefinitionID] as ProposalCustomDefinitionItem;

                            lvalue.AcceptChanges();

                            // Values whose proposal is not in the loaded list are read but
                            // dropped.
                            if (proposalLookup.TryGetValue(lvalue.ProposalID, out Proposal item))
                            {
                                item?.ProposalCustomDefinitionValues.Add(lvalue);
                                // The back-reference is reassigned for each matching value, so a
                                // shared definition ends up pointing to the collection of the last
                                // proposal read that uses it.
                                lvalue.ProposalCustomDefinitionItem.ProposalCustomDefinitionValues = item?.ProposalCustomDefinitionValues;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the persons 1 to 4 depending on the parameter personsSet
        /// </summary>
        /// <param name="proposal">The proposal</param>
        /// <param name="personsSet">The persons which should be loaded</param>
        public void LoadPersons(Proposal proposal, LoadPersonsSet personsSet)
        {
            // Follows the same flag-and-null-check pattern as LoadCompanies. Each selected person
            // is loaded with the full query and company info.
            proposal.BeginUpdate();
            
            if ((personsSet & LoadPersonsSet.Person1) == LoadPersonsSet.Person1)
            {
                if (proposal.Person1ID != null)
                {
                    // A null Person1ID leaves Person1 unchanged. Each set flag costs one separate
                    // repository call.
                    proposal.Person1 = DataRepository.Repository<IPersonsRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Person1ID.Value, true/*fullQuery*/, true/*withCompanyInfo*/);
                }
            }

            if ((personsSet & LoadPersonsSet.Person2) == LoadPersonsSet.Person2)
            {
                if (proposal.Person2ID != null)
                {
                    proposal.Person2 = DataRepository.Repository<IPersonsRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Person2ID.Value, true/*fullQuery*/, true/*withCompanyInfo*/);
                }
            }

            if ((personsSet & LoadPersonsSet.Person3) == LoadPersonsSet.Person3)
            {
                if (proposal.Person3ID != null)
                {
                    proposal.Person3 = DataRepository.Repository<IPersonsRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Person3ID.Value, true/*fullQuery*/, true/*withCompanyInfo*/);
                }
            }

            if ((personsSet & LoadPersonsSet.Person4) == LoadPersonsSet.Person4)
            {
                if (proposal.Person4ID != null)
                {
                    proposal.Person4 = DataRepository.Repository<IPersonsRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Person4ID.Value, true/*fullQuery*/, true/*withCompanyInfo*/);
                }
            }

            if ((personsSet & LoadPersonsSet.PersonSignature1) == LoadPersonsSet.PersonSignature1)
            {
                if (proposal.PersonSignature1ID != null)
                {
                    proposal.PersonSignature1 = DataRepository.Repository<IPersonsRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.PersonSignature1ID.Value, true/*fullQuery*/, true/*withCompanyInfo*/);
                }
            }

            if ((personsSet & LoadPersonsSet.PersonSignature2) == LoadPersonsSet.PersonSignature2)
            {
                if (proposal.PersonSignature2ID != null)
                {
                    proposal.PersonSignature2 = DataRepository.Repository<IPersonsRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.PersonSignature2ID.Value, true/*fullQuery*/, true/*withCompanyInfo*/);
                }
            }

            if ((personsSet & LoadPersonsSet.RepresentativePerson) == LoadPersonsSet.RepresentativePerson)
            {
                if (proposal.RepresentativePersonID != null)
                {
                    proposal.RepresentativePerson = DataRepository.Repository<IPersonsRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.RepresentativePersonID.Value, true/*fullQuery*/, true/*withCompanyInfo*/);
                }
            }

            proposal.EndUpdate();
        }

        /// <summary>
        /// Loads the LBUsers 1 to 3 depending on the parameter lbUsersSet
        /// </summary>
        /// <param name="proposal">The proposal</param>
        /// <param name="lbUsersSet">The LBUsers which should be loaded</param>
        public void LoadLBUsers(Proposal proposal, LoadLBUsersSet lbUsersSet)
        {
            // Loads up to three owner users through the user repository, each selected by its own
            // flag bit.
            proposal.BeginUpdate();

            if ((lbUsersSet & LoadLBUsersSet.Owner1ID) == LoadLBUsersSet.Owner1ID)
            {
                if (proposal.Owner1ID != null)
                {
                    // The second argument is passed as true for every owner.
                    proposal.Owner1 = DataRepository.Repository<ILBUsersRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Owner1ID.Value, true);
                }
            }

            if ((lbUsersSet & LoadLBUsersSet.Owner2ID) == LoadLBUsersSet.Owner2ID)
            {
                if (proposal.Owner2ID != null)
                {
                    proposal.Owner2 = DataRepository.Repository<ILBUsersRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Owner2ID.Value, true);
                }
            }

            if ((lbUsersSet & LoadLBUsersSet.Owner3ID) == LoadLBUsersSet.Owner3ID)
            {
                if (proposal.Owner3ID != null)
                {
                    proposal.Owner3 = DataRepository.Repository<ILBUsersRepository>(_CoreStartupInfo).LoadByPrimaryKey(proposal.Owner3ID.Value, true);
                }
            }

            proposal.EndUpdate();
        }

        /// <summary>
        /// Matches on the external id column. SingleOrDefault returns null when nothing matches and
        /// throws if the external id occurs more than once.
        /// </summary>
        public Proposal GetProposalByExternalID(string externalID)
        {
            return SelectProposals(dbFieldNameExteranlID + "=@p1", null, new OneParameterMapper(), new object[] { externalID }, null).SingleOrDefault();
        }
		
		#region Constructors
		/// <summary>
		/// Leaves _CoreStartupInfo null, so the configuration repository and all repository lookups
		/// receive null startup info.
		/// </summary>
		public SqlProposalsRepository() : base()
		{
			OnCreated();
		}
		
		/// <summary>
		/// Shared setup for both constructors. It reads _CoreStartupInfo, so that field must
		/// already be set when this runs.
		/// </summary>
		private void OnCreated()
		{
            this.confRep = new SqlConfigurationRepository(_CoreStartupInfo);
			this.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		}

        /// <summary>
        /// Stores the startup info before calling OnCreated, so the configuration repository is
        /// built with it.
        /// </summary>
        public SqlProposalsRepository(ICoreStartupInfo coreStartupInfo) : base()
		{
			this._CoreStartupInfo = coreStartupInfo;
			OnCreated();
		}

        /// <summary>
        /// Returns the static provider, so every instance reports the same one.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }
        #endregion
		
		#region LoadByPrimaryKey (Primary Key)
		/// <summary>
        ///   Loads an entity from the database using its Primary Key.
        /// </summary>		
				
		public Proposal LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The key column is qualified with the table name. This keeps it unambiguous when the
			// control-field query joins SYS_BENUTZER.
			return SelectProposals(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }
				
		#endregion

        #region SelectProposals

        /// <summary>
        ///  Selects Proposals from the database using a DataAccess API style expression query.
        /// </summary>
        /// <param name="where">
        ///  Specifies the selection criteria for the query.
        /// </param> 
        /// <param name="orderby">
        ///  Specifies the sort criteria for the query.
        /// </param> 
        public Proposals SelectProposals(string where, string orderby, Action<Proposal> doForAll)
		{
            // Passes no mapper and no values, so the where text must contain no parameters.
            return SelectProposals(where, orderby, null, null, doForAll);
        }

        /// <summary>
        ///   Loads an entity from the database using its Primary Key.
        /// </summary>
        public Proposal LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
        {
            // With isQueryControlFields true, the result also carries ModifierName and CreatorName
            // taken from the joined user table.
            return SelectProposals(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        /// <summary>
        ///  Selects Proposals from the database using a DataAccess API style expression query.
        /// </summary>
        /// <param name="where">
        ///  Specifies the selection criteria for the query.
        /// </param> 
        /// <param name="orderby">
        ///  Specifies the sort criteria for the query.
        /// </param> 
        public Proposals SelectProposals(string where, string orderby, Action<Proposal> doForAll, bool isQueryControlFields)
        {
            return SelectProposals(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        #endregion

        #region SelectProposals
        /// <summary>
        ///  Selects Proposals from the database using a FilterQueryBuilder.
        /// </summary>
        /// <param name="fqb">
        ///  Specifies the selection criteria for the query.
        /// </param> 
        public Proposals SelectProposals(FilterQueryBuilder fqb, Action<Proposal> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel for "no TOP clause" in the central SelectProposals.
            long rowCount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectProposals(rowCount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        ///  Selects Proposals from the database using a DataAccess API style expression query.
        /// </summary>
        /// <param name="where">
        ///  Specifies the selection criteria for the query.
        /// </param> 
        /// <param name="orderby">
        ///  Specifies the sort criteria for the query.
        /// </param> 
        /// <param name="parameterValues">
        ///  Specifies the prepared statement  parameter values. This parameter can be null if the 'where' parameter doesn't contain prepared statements.<br>
        ///  Example: "AddressID = AD! ABC1 AND Name = AD? p_name"
        /// </param>
        /// <param name="parameterMapper">
        ///  Specifies parameter mappings which are used when formatting statement parameters.
        /// </param> 
        public Proposals SelectProposals(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Proposal> doForAll, bool isQueryControlFields)
        {
            // -1 means no row limit.
            return SelectProposals(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
        #endregion
        #region SelectProposals

        /// <summary>
        ///  Selects Proposals from the database using a FilterQueryBuilder.
        /// </summary>
        /// <param name="fqb">
        ///  Specifies the selection criteria for the query.
        /// </param> 

        public Proposals SelectProposals(FilterQueryBuilder fqb, Action<Proposal> doForAll)
        {
            long rowCount = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectProposals(rowCount, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        ///  Selects Proposals from the database using a DataAccess API style expression query.
        /// </summary>
        /// <param name="where">
        ///  Specifies the selection criteria for the query.
        /// </param> 
        /// <param name="orderby">
        ///  Specifies the sort criteria for the query.
        /// </param> 
        /// <param name="parameterValues">
        ///  Specifies the prepared statement  parameter values. This parameter can be null if the 'where' parameter doesn't contain prepared statements.<br>
        ///  Example: "AddressID = AD! ABC1 AND Name = AD? p_name"
        /// </param>
        /// <param name="parameterMapper">
        ///  Specifies parameter mappings which are used when formatting statement parameters.
        /// </param> 
        public Proposals SelectProposals(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Proposal> doForAll)
        {
            return SelectProposals(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }
		#endregion
		
        #region SelectProposals

        /// <summary>
        ///  Selects Proposals from the database using a DataAccess API style expression query.
        /// </summary>
        /// <param name="MaxRowNumber">
        ///  Specifies the top count of records that would be returned by selection. 
        /// </param> 
        /// <param name="where">
        ///  Specifies the selection criteria for the query.
        /// </param> 
        /// <param name="orderby">
        ///  Specifies the sort criteria for the query.
        /// </param> 
        /// <param name="parameterValues">
        ///  Specifies the prepared statement  parameter values. This parameter can be null if the 'where' parameter doesn't contain prepared statements.<br>
        ///  Example: "AddressID = AD! ABC1 AND Name = AD? p_name"
        /// </param>
        /// <param name="parameterMapper">
        ///  Specifies parameter mappings which are used when formatting statement parameters.
        /// </param> 
        public Proposals SelectProposals(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<Proposal> doForAll, bool isQueryControlFields)
        {
            // Chooses the mapper that matches the query shape: GetFullMap1 for the joined query
            // with the two user-name columns, GetFullMap for the plain select.
            Microsoft.Practices.EnterpriseLibrary.Data.IRowMapper<Proposal> rowMapper = isQueryControlFields ? ProposalHelper.GetFullMap1() : ProposalHelper.GetFullMap();
            Proposals col = new Proposals();
            var provider = DataRepository.Provider;
			// Builds "Select [Top n] ... from dbo.<table>[ Where ...][ Order By ...]". Example:
			// MaxRowNumber 50, where "A=@p1", empty orderby gives "Select Top 50 * from
			// dbo.<table> Where A=@p1". Only -1 omits TOP, so 0 yields "Top 0" and returns no
			// rows. The left outer joins keep proposals whose change or record user has no match.
			using (TransactionManager transactionManager = provider.CreateTransaction())
			{
                // build where clause
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

                // build order by
                string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                // build sql query with or witout control fields
                string cmdText = isQueryControlFields ?
                    string.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		                Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", 
                                        MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause) :
                    string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderByClause);
                
                // execute sql command
				using (DbCommand cmd = transactionManager.Database.GetSqlStringCommand(cmdText))
				{
                    // Uses the provider default timeout, not the instance CommandTimeout field.
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
                        // Nulls are replaced by DBNull.Value so that they are sent as SQL NULL.
                        // When a mapper is given, parameterValues must not be null, because Select
                        // is called on it.
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
					// The reader is wrapped in NullableDataReader before being passed to the row
					// mapper.
					using (IDataReader reader = new NullableDataReader(transactionManager.Database.ExecuteReader(cmd)))
					{
						while (reader.Read())
						{
							Proposal c = rowMapper.MapRow(reader);
                            // The callback sees each row before AcceptChanges, so its edits are
                            // absorbed as the loaded state rather than tracked as changes.
                            doForAll?.Invoke(c);
                            c.AcceptChanges();
							col.Add(c);
						}
					}
				}
			}
			// Returns an empty collection, never null, when no rows match.
			return col;
		}
		#endregion


        #region Save methods

        /// <summary>
        /// Wraps the single proposal in a list so that it is saved through the same transactional
        /// path.
        /// </summary>
        public CoreErrorInfo Save(Core.Proposals.Proposal proposal)
        {
            List<Core.Proposals.Proposal> proposals = new List<Core.Proposals.Proposal>();
            proposals.Add(proposal);
            return Save(proposals);
        }

        /// <summary>
        /// Returns null on success. On any exception, everything saved in this call is rolled back
        /// and the exception comes back wrapped in CoreErrorInfo rather than being thrown.
        /// </summary>
        public CoreErrorInfo Save(IList<Core.Proposals.Proposal> proposals)
        {
            CoreErrorInfo coreError = null;
            using (TransactionManager t = DataRepository.Provider.CreateTransaction())
            {
                // The transaction starts before any write. The configuration and text-document
                // updates in BeforeSave run inside it too.
                t.BeginTransaction();
                try
                {
                    Save(t, proposals);
                    t.Commit();
                }
                catch (Exception e)
                {
                    // Rollback covers all proposals in the list, so a failure on a later item also
                    // undoes earlier ones.
                    t.Rollback();
                    coreError = new CoreErrorInfo(e);
                }
            }

            return coreError;
        }

        /// <summary>
        /// Takes the caller's transaction and neither commits nor rolls back, so it can be part of
        /// a larger unit of work.
        /// </summary>
        internal void Save(TransactionManager trm, Core.Proposals.Proposal proposal)
        {
            List<Core.Proposals.Proposal> proposals = new List<Core.Proposals.Proposal>();
            proposals.Add(proposal);
            Save(trm, proposals);
        }

        internal void Save(TransactionManager trm, IList<Core.Proposals.Proposal> proposals)
        {
            // DataHelper.Save performs the row writes. Only the before hook does work here, and
            // the after-create and after-update hooks are empty.
            DataHelper.Save(trm, proposals,
                // Before
                (tm, p) => BeforeSave(tm, p),
                // After create
                (tm, p) => { },
                // After update
                p => { },
                _CoreStartupInfo
                );
        }

        /// <summary>
        /// Runs for each proposal before DataHelper writes it, using the same transaction.
        /// </summary>
        private void BeforeSave(TransactionManager tm, Core.Proposals.Proposal proposal)
        {            
            // The attached configuration is saved first, through the configuration repository.
            if (proposal.Configuration != null)
            {
                this.confRep.Save(tm, proposal.Configuration);
            }
            // for a newly added proposal, reset PARENT of the text documents referring to it
            if (proposal.State() == ObjectState.Added)
            {
                // Only for proposals in the Added state: the command clears PARENT on every
                // KONFIG_TEXTBELEG row carrying this proposal id.
                using (DbCommand cmd = tm.Connection.CreateCommand())
                {
                    cmd.CommandTimeout = CommandTimeout;
                    cmd.CommandText = @"
BEGIN
update KONFIG_TEXTBELEG  set PARENT = null where KONFIG_BELEG_ID = @KONFIG_BELEG_ID;
END";
                    // The id is bound as a Guid parameter, and the command runs through
                    // Utility.ExecuteNonQuery on the transaction manager.
                    tm.Database.AddInParameter(cmd, "@KONFIG_BELEG_ID", DbType.Guid, proposal.InternalProposalID);
                    Utility.ExecuteNonQuery(tm, cmd);
                }
            }
        }
        #endregion      
        
        #region CountProposals  
        /// <summary>
        ///  Counts the number of rows that match the specified criteria.
        /// </summary>
        /// <param name="fqb">
        ///  Specifies the selection criteria for the query.
        /// </param>
        public int CountProposals(FilterQueryBuilder fqb)
        {
            // Uses the same where clause, mapper and values that SelectProposals would use for
            // this builder, but ignores its order and row limit.
            return CountProposals(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        
        /// <summary>
        ///  Counts the number of rows that match the specified criteria.
        /// </summary>
        /// <param name="where">
        ///  Specifies the selection criteria for the query.
        /// </param>
        public int CountProposals(string where)
        {
            // Without a mapper or values, the where text must contain no parameters.
            return CountProposals(where, null, null);
        }


        /// <summary>
        ///  Counts the number of rows that match the specified criteria.
        /// </summary>
        /// <param name="where">
        ///  Specifies the selection criteria for the query.
        /// </param>
        /// <param name="parameterValues">
        ///  Specifies the prepared statement  parameter values. This parameter can be null if the 'where' parameter doesn't contain prepared statements.<br>
        ///  Example: "AddressID = AD! ABC1 AND Name = AD? p_name"
        /// </param>
        public int CountProposals(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            int retval = -1;
            var provider = DataRepository.Provider;
            // Wraps the filtered select as a subquery aliased _sq_, inside which the table is
            // aliased _main, and counts its rows. An empty where counts the whole table.
            using (TransactionManager transactionManager = provider.CreateTransaction())
            {
                // build where clause
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);

                // build sql query
                string cmdText = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);

                // execute sql command
                using (DbCommand cmd = transactionManager.Database.GetSqlStringCommand(cmdText))
                {
                    cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Parameters are bound only when values are given, and a mapper must then be
                    // supplied as well.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
                    // COUNT returns an int on SQL Server, so the scalar is unboxed directly to
                    // int.
                    retval = (int)transactionManager.Database.ExecuteScalar(cmd);
                }
            }

            return retval;
        }
        #endregion
    }
	
}
