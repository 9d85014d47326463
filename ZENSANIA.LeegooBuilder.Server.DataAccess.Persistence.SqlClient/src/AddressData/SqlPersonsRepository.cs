/*
 * Reads, counts, soft-deletes and saves rows of the person table whose table and column names come
 * from the PersonItem mapping, using Enterprise Library database objects from the shared
 * DataRepository provider. Most reads go through the seven-argument SelectPersons. It builds a
 * SELECT from optional TOP, WHERE and ORDER BY parts, binds positional parameters with nulls
 * turned into DBNull, maps each row, runs an optional per-item callback and marks the item
 * unchanged. getPersons follows the same steps but first queries SYS_BENUTZER to attach one LBUser
 * per person. Save writes persons in one transaction and then saves the linked users that changed,
 * filling in defaults for new ones.
 */
#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData
{
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.Data;
	using global::System.Data.Common;
	using global::System.Linq; 

	using Microsoft.Practices.EnterpriseLibrary.Data;
	using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
	// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Accounting;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;
	using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

	/// <summary>
	///	The SqlPersonsRepository class is an SqlClient implementation of the IPersonsRepository Repository.
	/// </summary>
	public class SqlPersonsRepository: ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository
	{		
		/// <summary>
		/// Set from the provider's default command timeout when the repository is created.
		/// SelectPersons and CountPersons read the timeout from the provider directly instead.
		/// </summary>
		private int CommandTimeout;
	
		/// <summary>
		/// Startup context for the current session. It is null after the parameterless constructor,
		/// so NewPerson's call to AssignRecControlFields would then throw.
		/// </summary>
		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreStartupInfo _CoreStartupInfo;
	
		/// <summary>
		/// Finds the default system view for new users. It reads the schema name from the
		/// SystemviewSystemstartname setting, loads that schema by name, and returns its header id,
		/// or null when no schema has that name.
		/// </summary>
		private Guid? GetDefaultSystemViewHeaderID()
		{
			var repo = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.ISysSettingsRepository>(_CoreStartupInfo);
			string systemViewSchemaName = repo.GetParameterValue(SysSettingsParameter.SystemviewSystemstartname);
			
			var theSystemView = DataRepository.Repository<ISystemViewSchemasRepository>(_CoreStartupInfo).LoadByName(systemViewSchemaName);
			
			return theSystemView?.SystemViewHeaderID;
		}

		/// <summary>
		/// Leaves _CoreStartupInfo null, which limits the members that can be used, as noted on the
		/// field.
		/// </summary>
		public SqlPersonsRepository()
		{
			this.OnCreated();
		}
		
		/// <summary>
		/// Keeps the startup context for saving, creating persons and loading linked users.
		/// </summary>
		public SqlPersonsRepository(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreStartupInfo coreStartupInfo)
		{
			this._CoreStartupInfo = coreStartupInfo;
			this.OnCreated();
		}

		/// <summary>
		/// Shared initialisation for both constructors.
		/// </summary>
		private void OnCreated()
		{
			this.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		}

		#region Properties
		/// <summary>
		/// Returns the same static provider that every query in this class uses.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ILeegooBuilderProvider CurrentProvider
		{
			get { 
				return DataRepository.Provider;
			}
		}

		#endregion Properties

    	#region LoadByPrimaryKey

		/// <summary>
		/// Loads a person row by its primary key.
		/// </summary>
		/// <param name="primaryKeyValue">The primary key value for the row to load.</param>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// Runs without control-field joins. SingleOrDefault returns null when no row matches
			// and throws if more than one row matches.
			return SelectPersons(
				String.Format(
					"{0}.{1}=@p1", 
					dbTableName, 
					dbFieldNamePrimaryKey), 
				null, 
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue }, 
				null)
				.SingleOrDefault();
		}

		/// <summary>
		/// Loads a person row by its primary key.
		/// </summary>
		/// <param name="primaryKeyValue">The primary key value for the row to load.</param>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			// The key column is qualified with the table name because, when isQueryControlFields
			// is set, the query joins SYS_BENUTZER twice as b and c, and a bare column name could
			// then be ambiguous.
			return SelectPersons(
				String.Format(
					"{0}.{1}=@p1", 
					dbTableName, 
					dbFieldNamePrimaryKey), 
				null, 
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue }, 
				null, 
				isQueryControlFields)
				.SingleOrDefault();
		}
		#endregion
		
		#region LoadByPrimaryKey
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields, bool loadLbuser)
		{
			// Same lookup as the previous overload. The linked users are loaded afterwards in a
			// separate query.
			ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem personItem = SelectPersons(
				String.Format(
					"{0}.{1}=@p1", 
					dbTableName, 
					dbFieldNamePrimaryKey), 
				null, 
				new PrimaryKeyParameterMapper(),
				new object[] { primaryKeyValue }, 
				null, 
				isQueryControlFields)
				.SingleOrDefault();
				
			// Users are loaded only when a person was found and loadLbuser is set. Otherwise
			// Lbuser keeps whatever the row mapper gave it.
			if (personItem != null && loadLbuser)
			{
				SqlLBUsersRepository rep = new SqlLBUsersRepository(_CoreStartupInfo);
				// The assignment is wrapped in BeginUpdate and EndUpdate on the item, in the same
				// way as in LoadRepresentativepersonOfCompany.
				personItem.BeginUpdate();
				personItem.Lbuser = rep.LoadByPersonID(primaryKeyValue, isQueryControlFields);
				personItem.EndUpdate();
			}

			return personItem;

		}

		#endregion
		
		#region LoadRepresentativePersonOfCompany
		/// <summary>
		/// Loads a related Company Representative.
		/// </summary>
		/// <param name="company">The Company of the Representative to load.</param>
		public void LoadRepresentativepersonOfCompany(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem company)
		{
			// Without a representative id the company is left untouched and no query is run.
			if (!company.RepresentativePersonID.HasValue)
			{
				return;
			}
			
			company.BeginUpdate();
			// Uses the plain overload, so the representative is loaded without control fields and
			// without linked users.
			company.RepresentativePerson = this.LoadByPrimaryKey(company.RepresentativePersonID.Value);
			company.EndUpdate();
		}
		#endregion
	
		#region LoadPersonsOfCompany
		/// <summary>
		/// Loads a collection of Person objects from the Person table by their foreign key companyID.
		/// </summary>
		/// <param name="company">The Company for which to load the persons</param>
		public void LoadPersonsOfCompany(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem company)
		{
			var internalCompanyID = company.InternalCompanyID;
			// Replaces company.Persons with a freshly loaded list. The callback sets each person's
			// Company back to this same company object.
			company.Persons = LoadPersonsByCompanyID(company.InternalCompanyID, company);
		}
		#endregion LoadPersonsOfCompany
		
		#region LoadPersonsByCompanyID

		/// <summary>
		/// Loads a collection of Person objects from the Person table by their foreign key companyID.
		/// </summary>
		/// <param name="companyID">Specifies the Company id for the Persons to select.</param>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons LoadPersonsByCompanyID(Guid companyID)
		{
			// Passes a null company, so the callback sets every loaded person's Company to null.
			return LoadPersonsByCompanyID(companyID, null);
		}

		/// <summary>
		/// Loads a collection of Person objects from the Person table by their foreign key companyID.
		/// </summary>
		/// <param name="companyID">Specifies the Company id for the Persons to select.</param>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons LoadPersonsByCompanyID(Guid companyID, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem company)
		{
			// The column stays unqualified because this overload passes no control-field flag and
			// so runs the query without joins. The company id is bound as @p1.
			return SelectPersons(String.Format(
								"{0}=@p1",
								dbFieldNameInternalCompanyID),
								null,
								new PrimaryKeyParameterMapper(),
								new object[] { companyID },
								(person) => { person.Company = company; });
		}
		#endregion  LoadPersonsByCompanyID
		
		#region GetPersonsByCompanyIDWithFilter

		/// <summary>
		/// Loads a collection of Person objects from the Person table by their foreign key companyID.
		/// </summary>
		/// <param name="companyID">Specifies the Company id for the Persons to select.</param>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons GetPersonsByCompanyIDWithFilter(Guid companyID, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FilterQuery filterPerson)
		{
			// Assign applies the caller's filter settings to fp, and CompanyID then narrows the
			// result to this company. The builder supplies where, order, row limit and parameters
			// to getPersons, which loads control fields and linked users.
			FilterPersonByCompanyID fp = new FilterPersonByCompanyID();
			fp.Assign(filterPerson);
			fp.CompanyID = companyID;
			FilterQueryBuilder b = new FilterQueryBuilder(fp);
			return getPersons(b, null, true);
		}
		
		#endregion
		
		#region public getPersons
		/// <summary>
		/// Loads persons for a filter builder and attaches their users. Two queries run inside one
		/// transaction scope wrapper. The first collects users from SYS_BENUTZER for the matching
		/// persons; the second reads the persons and links each one to its collected user by id.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons getPersons(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> doForAll, bool isQueryControlFields)
		{
			// -1 means no TOP clause. For example, a limit of 50 produces "Select Top 50 * from
			// dbo.<table> Where ...".
			long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			string where = fqb.WhereClause;
			string orderby = fqb.OrderBy;
			IParameterMapper parameterMapper = fqb.ParamsMapper;
			object[] parameterValues = fqb.ParamsValue;
			
            // An empty where or order by leaves its clause out completely rather than emitting a
            // bare keyword.
            string whereClasuse = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
            string sOrder_By = String.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);

            //Create Collection
            ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons res = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons();
            
            //use hashtable to reduce calls of lbuser
            Hashtable usersToBeAdded = new Hashtable();
            // Both the user query and the person query run inside this scope wrapper.
            using (var txWrapper = TransactionUtils.CreateTransactionScopeWrapper())
            {
            	//load user
           		using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
				{
					IRowMapper<LBUser> lbUserMapper = LBUserHelper.GetFullMap();
					// Reuses the person WHERE clause and its parameters in a subquery. Users are
					// therefore fetched for every person that matches the filter, regardless of
					// the TOP limit.
					string _getUsersSql = String.Format("select * from SYS_BENUTZER WHERE SYS_BENUTZER.STAMM_KONTAKT_ID in (Select STAMM_KONTAKT_ID from dbo.{0}{1})", dbTableName, whereClasuse);
					using(DbCommand dbCommand = trm.Database.GetSqlStringCommand(_getUsersSql))
					{
						if (parameterMapper != null)
						{
							// Null parameter values are replaced with DBNull.Value before binding.
							// The same values are bound again for the person query below.
							parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
						}
	
						using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
						{
							while (reader.Read())
							{
								// Keeps only the first user row for each STAMM_KONTAKT_ID, so a
								// person gets at most one user even when several rows share that
								// id.
								if (!(usersToBeAdded[reader["STAMM_KONTAKT_ID"]] is LBUser))
								{
									LBUser c = lbUserMapper.MapRow(reader);
									// Marks the loaded user unchanged. AfterSave saves only users
									// whose state is not Unchanged, so saving the person later
									// will not write this user back.
									c.AcceptChanges();
									usersToBeAdded.Add(reader["STAMM_KONTAKT_ID"], c);
								}
							}
						}
					}
				}
				
				// GetFullMap1 reads the extra ModifierName and CreatorName columns that the
				// control-field query selects.
				IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> personMapper =
					isQueryControlFields ? PersonItemHelper.GetFullMap1() : PersonItemHelper.GetFullMap();

                //Create Transaction
                using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
                {
                	// The control-field variant joins SYS_BENUTZER on CHG_USER and on REC_USER to
                	// read the user names of the last modifier and of the creator.
                	string sql = isQueryControlFields ? 
    				String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", 
    		   		MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClasuse, sOrder_By)
    		   		: 
					String.Format(
						"Select {0} * from dbo.{1}{2}{3}",
						MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(),
						dbTableName, whereClasuse, sOrder_By);

					using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sql))
					{
						if (parameterMapper != null)
						{
							parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
						}
		
						using (IDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
						{
		
							while (reader.Read())
							{
								ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem c = personMapper.MapRow(reader);
							
								//set lbuser
								ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser lbUser = usersToBeAdded[c.InternalPersonID] as ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
								// A matching user is wrapped in a new LBUsers collection with one
								// entry. Persons with no matching user keep the Lbuser value set
								// by the mapper.
								if ( lbUser != null)
								{
									c.Lbuser = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsers();
									c.Lbuser.Add(lbUser);
								}
	
								// The callback runs before AcceptChanges, so any changes it makes
								// become part of the item's unchanged state.
								if ( doForAll != null)
								{
									doForAll(c);
								}
								
								c.AcceptChanges();
								
								res.Add(c);
							}
						}
					}
				}
			}
            return res;
		}

		#endregion
		
		#region DeleteByPrimaryKey
		/// <summary>
		/// Returns null on success, or a CoreErrorInfo for any exception. For a SqlException the
		/// SQL error number is also stored in Tag.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue)
    	{
    		ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo res = null;
    		try {
				// Works directly on the provider's current database with its own connection,
				// outside a TransactionManager.
				SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
		
				using (DbCommand dbCommand = database.GetSqlStringCommand(
					"update STAMM_KONTAKT set STATUS=0 WHERE STAMM_KONTAKT_ID=@STAMM_KONTAKT_ID"))
				{
					// This parameter stays on the command and is used again by the reference count
					// after CommandText is replaced below.
					database.AddInParameter(dbCommand, "@STAMM_KONTAKT_ID", DbType.Guid, primaryKeyValue);
		
					using (DbConnection conn = database.CreateConnection())
					{
					conn.Open();
					// The STATUS update runs in a local transaction that is committed here, before
					// the reference count query.
					DbTransaction tran = conn.BeginTransaction();
					try
					{
						database.ExecuteNonQuery(dbCommand, tran);
						tran.Commit();
					}
					catch (Exception)
					{
						tran.Rollback();
						throw;
					}
					finally
					{
						tran.Dispose();
					}

					// Counts the KONFIG_BELEG rows that refer to the person through any of seven
					// columns.
					dbCommand.CommandText = 
						@"select count(0) cnt from KONFIG_BELEG where STAMM_KONTAKT_ID1=@STAMM_KONTAKT_ID or STAMM_KONTAKT_ID2=@STAMM_KONTAKT_ID 
                                                or STAMM_KONTAKT_ID3=@STAMM_KONTAKT_ID or STAMM_KONTAKT_ID4=@STAMM_KONTAKT_ID or STAMM_KONTAKT_ID10=@STAMM_KONTAKT_ID 
                                                or STAMM_KONTAKT_ID11=@STAMM_KONTAKT_ID or VERTRETER_KID=@STAMM_KONTAKT_ID";
					if ((int)database.ExecuteScalar(dbCommand) > 0)
					{
						// The thrown error is caught below and returned as a CoreErrorInfo, so
						// DeleteRecodByPrimaryKey is skipped.
						throw Core.AddressData.CanNotDeletePersonBecauseUsedInProposal.Create();
					}
					
					conn.Close();
					conn.Dispose();
					}
				}
				// Reached only when no KONFIG_BELEG row refers to the person.
				DataHelper.DeleteRecodByPrimaryKey<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem>(primaryKeyValue);
    		}
    		catch (Microsoft.Data.SqlClient.SqlException e)
    		{
    			res = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo(e);
    			res.Tag = e.Number;
    		} 
    		catch (Exception e)
    		{
    			res = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo(e);
    		}
    		return res;
		}
		#endregion
		#region NewPerson
	
		/// <summary>
		/// Builds an unsaved person with a new id from the core utils repository, the given
		/// company, IsActive set to 1, and record control fields from the startup context.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem NewPerson(Guid companyID)
		{
			ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem person = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem();
			person.InternalPersonID = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreUtilsRepository>().GetNewGuid();
			person.InternalCompanyID = companyID;
			person.IsActive = 1;
			_CoreStartupInfo.AssignRecControlFields(person);

			return person;
		}
		#endregion NewPerson

		public bool PersonIDExists(string personID)
		{
			// Applies Upper to both sides so the match ignores case. For example, "ab12" matches a
			// stored "AB12".
			const string cQueryEmployee = "Upper({0})=Upper(@p1)";
			return this.CountPersons(
				String.Format(
					cQueryEmployee, 
					dbFieldNamePERSONID), 
				new OneParameterMapper(), 
				new object[] { personID }) > 0;
		}

		/// <summary>
		/// 检查人员是否被使用，比如报价中使用了该人员ID
		/// </summary>
		public bool PersonIsInUse(Guid internalPersonID)
		{
			// The count query returns one row, so the loop reads cnt once. The value stays 0 if no
			// row is read.
			int resultCount = 0;
			SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

			using (DbCommand dbCommand = database.GetSqlStringCommand(
				@"select count(0) cnt from KONFIG_BELEG where STAMM_KONTAKT_ID1=@person or STAMM_KONTAKT_ID2=@person 
                                                                                                    or STAMM_KONTAKT_ID3=@person or STAMM_KONTAKT_ID4=@person or STAMM_KONTAKT_ID10=@person 
                                                                                                    or STAMM_KONTAKT_ID11=@person or VERTRETER_KID=@person"))
			{
				database.AddInParameter(dbCommand, "@person", DbType.Guid, internalPersonID);
				
				using (IDataReader reader = database.ExecuteReader(dbCommand))
				{
					using (NullableDataReader nullReader = new NullableDataReader(reader))
					{
						while (nullReader.Read())
						{
							resultCount = nullReader.GetInt32("cnt");
						}
					}
				}
			}
			return resultCount > 0;
		}

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons LoadPersonsOfAllLBUsers(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FilterQuery filterPerson = null)
		{
			// Keeps only persons whose id column value also appears in SYS_BENUTZER, that is,
			// persons who have a user.
			string extendWhere = String.Format("{0} in (select {0} from SYS_BENUTZER)", dbFieldNameKontaktID);
			if (filterPerson != null)
			{
				// With a filter, the extra condition is passed to FilterQueryBuilder together with
				// the filter. Both paths load without control fields.
				FilterQueryBuilder b = new FilterQueryBuilder(filterPerson, extendWhere);
				return SelectPersons(b, null);
			}
			else
			{
				return SelectPersons(extendWhere, null, null);
			}
		}

		/// <summary>
		/// SingleOrDefault returns null when no person has this external id and throws when several
		/// do.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem GetPersonByExternalID(string externalID)
		{
			//load from database
			return this.SelectPersons(
				dbFieldNameExteranlID + "=@p1",
				null,
				new OneParameterMapper(),
				new object[] { externalID }, null)
				.SingleOrDefault();
		}

		#region SelectPersons
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons SelectPersons(string where, string orderby, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> doForAll)
		{
			// Runs unparameterised, without a row limit and without control fields.
			return SelectPersons(where, orderby, null, null, doForAll);
		}

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons SelectPersons(string where, string orderby, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> doForAll, bool isQueryControlFields)
		{
			return SelectPersons(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		/// <summary>
		/// Turns an unlimited builder into -1, which suppresses the TOP clause.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons SelectPersons(FilterQueryBuilder fqb, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> doForAll, bool isQueryControlFields)
		{
			long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectPersons(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons SelectPersons(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> doForAll, bool isQueryControlFields)
		{
			// Runs with -1, so no row limit is applied.
			return SelectPersons(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons SelectPersons(FilterQueryBuilder fqb, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> doForAll)
		{
			long MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			// Same as the three-argument builder overload, but always without control fields.
			return SelectPersons(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons SelectPersons(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> doForAll)
		{
			return SelectPersons(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		/// <summary>
		/// Core reader that all the other SelectPersons overloads call. When parameterMapper is
		/// set, parameterValues must be non-null, because Select is called on it. Each row is
		/// mapped, passed to doForAll, marked unchanged and added to the result.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons SelectPersons(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> doForAll, bool isQueryControlFields)
		{
			IRowMapper<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> personMapper =
				isQueryControlFields ? PersonItemHelper.GetFullMap1() : PersonItemHelper.GetFullMap();

			//Create Collection
			ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons res = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.Persons();
			LeegooBuilderProvider provider = DataRepository.Provider;

			//Create Transaction
			using (TransactionManager trm = provider.CreateTransaction())
			{
				// Empty or null fragments are omitted, so a null where returns every row in the
				// table.
				string whereClasuse = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
				string sOrder_By = String.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);

				// Apart from the TOP value, the SQL is built the same way as in getPersons. The
				// control-field form needs the table-qualified column names used by the callers.
				string sql = isQueryControlFields ? 
				String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", 
					MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClasuse, sOrder_By)
				: 
				String.Format(
					"Select {0} * from dbo.{1}{2}{3}",
					MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(),
					dbTableName, whereClasuse, sOrder_By);

				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sql))
				{
					// Unlike getPersons, this query sets its command timeout from the provider.
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}

					using (NullableDataReader reader = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
					{
						while (reader.Read())
						{
							ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem c = personMapper.MapRow(reader);

							// The callback lets callers, such as LoadPersonsByCompanyID, set
							// properties on each item before it is marked unchanged.
							if (doForAll != null)
							{
								doForAll(c);
							}

							c.AcceptChanges();

							res.Add(c);
						}
					}
				}
			}
			return res;
		}
		#endregion SelectPersons

		#region Save
		/// <summary>
		/// Wraps the single person in a list and uses the list overload, including its transaction
		/// handling.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem personItem)
		{
			List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> persons = new List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem>();
			persons.Add(personItem);
			return Save(persons);
		}

		/// <summary>
		/// Saves all persons in one transaction. Any exception rolls back the whole batch and is
		/// returned as a CoreErrorInfo; success returns null.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> persons)
		{
			ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo res = null;
			using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
			{
				trm.BeginTransaction();
				try
				{
					Save(trm, persons);
					trm.Commit();
				}
				catch (Exception e)
				{
					trm.Rollback();
					res = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo(e);
				}
			}
			return res;
		}

		/// <summary>
		/// Internal overloads that let callers include person saves in a transaction they already
		/// hold. Exceptions pass through to the caller.
		/// </summary>
		internal void Save(TransactionManager trm, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem personItem)
		{
			List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> persons = new List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem>();
			persons.Add(personItem);
			Save(trm, persons);
		}

		internal void Save(TransactionManager trm, IList<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem> persons)
		{
			// Only the second callback does any work: it runs AfterSave for each person with the
			// same transaction. The other callbacks do nothing.
			DataHelper.Save<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem>(
				trm,
				persons,
				(tm, p) => { },
				(tm, p) => { AfterSave(tm, p); },
				(p) => { },
				_CoreStartupInfo);
		}

		/// <summary>
		/// Saves a person's linked users that are not in the Unchanged state. New users get the
		/// login language, a fresh UserID and the default system view header id.
		/// </summary>
		private void AfterSave(TransactionManager tm, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem personItem)
		{
			if (personItem.Lbuser != null)
			{
				Guid? defaultSystemViewHeaderID = null;
				List<LBUser> users = personItem.Lbuser.Where(x => x.State() != ObjectState.Unchanged).ToList();

				users.Where(x => x.State() == ObjectState.Added).ForEach(x =>
				{
					x.Language = _CoreStartupInfo.LoginLanguage;
					x.UserID = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreUtilsRepository>().GetNewGuid();
					// The header id is looked up once and shared by all new users. For example,
					// three new users cause one lookup. If the lookup returns null, HasValue stays
					// false, so the next new user triggers another lookup.
					if (!defaultSystemViewHeaderID.HasValue)
					{
						defaultSystemViewHeaderID = GetDefaultSystemViewHeaderID();
					}
					x.SystemViewHeaderID = defaultSystemViewHeaderID;
				});

				// Saves the changed users in the person's transaction, with no callbacks.
				DataHelper.Save<LBUser>(tm, users, null, null, null, _CoreStartupInfo);
			}
		}
		#endregion Save

		#region CountPersons
		public int CountPersons(FilterQueryBuilder fqb)
		{
			// Uses the builder's where clause and parameters. Its row limit and ordering do not
			// apply to the count.
			return CountPersons(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}

		public int CountPersons(string where)
		{
			return CountPersons(where, null, null);
		}

		public int CountPersons(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// Replaced by the scalar result. The cast assumes the query returns an int count.
			int res = -1;
			LeegooBuilderProvider provider = DataRepository.Provider;

			using (TransactionManager trm = provider.CreateTransaction())
			{
				string whereClasuse = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
				// Aliases the table as _main inside a subquery, so a where clause can refer to
				// _main. For example: "select count(0) from (Select * from dbo.<table> as _main
				// Where ...) as _sq_".
				string sql = String.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClasuse);

				using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sql))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					// Parameters are bound only when values are given, and in that case
					// parameterMapper must be non-null.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}

					res = (int)trm.Database.ExecuteScalar(dbCommand);
				}
			}
			return res;
		}
		#endregion CountPersons

		#region Field names
		/// <summary>
		/// Column and table names are resolved once from the PersonItem mapping and reused in every
		/// SQL string in the class.
		/// </summary>
		private static string dbFieldNameInternalCompanyID = DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem), "InternalCompanyID");
		private static string dbFieldNamePERSONID = DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem), "PersonID");
		private static string dbFieldNameKontaktID = DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem), "InternalPersonID");
		private static string dbFieldNameExteranlID = DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem), "ExternalId");
		/// <summary>
		/// Single requires PersonItem to have exactly one key property. Otherwise the static
		/// initialisation throws and the class cannot be used.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem), DataHelper.KeyPropertiesCache(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem));
		#endregion Field names
	}
}
#pragma warning restore 1591
