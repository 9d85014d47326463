/*
 * Reads and writes LBUser rows through the provider's current database. Most loaders build a WHERE
 * fragment that compares a column with @p1 and pass it to the seven-argument SelectLBUsers, which
 * builds the SELECT, maps each row, runs an optional callback and marks the object unchanged.
 * LoadLBUsers first fills instance hashtables with usergroups, group assignments, companies and
 * persons, then attaches them to each user in the SelectLBUsers callback, so those tables must be
 * filled before the user query runs. Saving wraps DataHelper.Save in a transaction, and the
 * after-save hook stores group assignments and may insert a theme setting. Counting wraps the
 * filtered select in a count subquery.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	
	/// <summary>
	/// This class is the datasource for the LBUser.
	/// </summary>
	public class SqlLBUsersRepository : ILBUsersRepository
	{	
		/// <summary>
		/// Column and table names are resolved once from the LBUser mapping, so the queries use the
		/// mapped database names rather than the property names.
		/// </summary>
		private static string dbFieldNameLoginName = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(LBUser), "LoginName");
		
		private static string dbFieldNameWindowsLogin = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(LBUser), "WindowsLogin");
		
		private static string dbFieldNamePersonID = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(LBUser), "PersonID");
		
		/// <summary>
		/// Single() needs LBUser to have exactly one key property; with none or several, the static
		/// initialiser throws and the class cannot be used.
		/// </summary>
		private static string dbFieldNamePrimaryKey = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetFieldName(typeof(LBUser), ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.KeyPropertiesCache(typeof(LBUser)).Single().Name);
		
		private static string dbTableName = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.GetTableName(typeof(LBUser));
		
		public LBUser LoadByLoginName(string loginName)
		{
			// Both sides are upper-cased, so "Admin" matches "ADMIN". SingleOrDefault returns null
			// when nothing matches and throws when two users share the name ignoring case.
			return this.SelectLBUsers(String.Format("UPPER({0})=UPPER(@p1)", dbFieldNameLoginName), null, new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.OneParameterMapper(), new object[] { loginName }, null).SingleOrDefault();
		}

		public LBUser LoadByWindowsLogin(string windowsLogin)
		{
			// Uses the same case-insensitive match as the login name and throws if more than one
			// user has this Windows login.
			return this.SelectLBUsers(String.Format("UPPER({0})=UPPER(@p1)", dbFieldNameWindowsLogin), null, new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.OneParameterMapper(), new object[] { windowsLogin }, null).SingleOrDefault();
		}

		public LBUsers LoadAllByWindowsLogin(string windowsLogin)
		{
			// Returns every match for the Windows login, or an empty collection, so duplicates do
			// not throw here.
			return this.SelectLBUsers(String.Format("UPPER({0})=UPPER(@p1)", dbFieldNameWindowsLogin), null, new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.OneParameterMapper(), new object[] { windowsLogin }, null);
		}

		/// <summary>
		/// Returns users assigned to the given group only when that group's GROUPTYPE is '1'; for
		/// any other group the inner filter yields no rows and the result is empty. Rows are mapped
		/// directly with LBUserHelper.FullMap, so no callback, TOP or control-field columns apply.
		/// </summary>
		public LBUsers LoadByUsergroupID(Guid lbUsergroupID)
		{
			var database = ((SqlDatabase)ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.CurrentDatabase);
			var result = new LBUsers();
			using (global::System.Data.Common.DbCommand databaseCommand = database.GetSqlStringCommand("SELECT * FROM SYS_BENUTZER WHERE SYS_BENUTZER_ID in (SELECT SYS_BENUTZER_ID FROM SYS_BENUTZERGRP WHERE SYS_USERGROUP_ID = @SYS_USERGROUP_ID AND SYS_USERGROUP_ID in (select SYS_USERGROUP_ID from SYS_USERGROUP where GROUPTYPE='1'))"))
			{
				database.AddInParameter(databaseCommand, "@SYS_USERGROUP_ID", DbType.Guid, lbUsergroupID);
				using (global::System.Data.IDataReader dataReader = database.ExecuteReader(databaseCommand))
				{
					using (var reader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(dataReader))
					{
						while (reader.Read())
						{
							var user = new LBUser();							
							LBUserHelper.FullMap(user, reader);
							// AcceptChanges after mapping makes each loaded user report as
							// unchanged rather than newly added.
							user.AcceptChanges();
							result.Add(user);
						}
					}
				}
			}

			return result;
		}

		public LBUsers LoadAllUsers()
		{
			// With no filter, order or callback, every row of the user table is returned.
			return this.SelectLBUsers(null, null, null);
		}

		/// <summary>
		/// These lookup tables are repository state shared between the steps of LoadLBUsers and its
		/// user callback; each call rebuilds them from scratch.
		/// </summary>
		Hashtable h_tableUsergroups;
		Hashtable h_tableUsergroupAssignments;
		Hashtable h_tableCompany;
		Hashtable h_tablePerson;

		/// <summary>
		/// Loads all users with person, company and group assignments attached, using one query per
		/// related table instead of one per user. The order is required: groups before assignments,
		/// companies before persons, and all of them before the user select that reads them.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsers LoadLBUsers()
		{
			SqlDatabase database = (SqlDatabase)ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.CurrentDatabase;

			//lade Usergroups
			h_tableUsergroups = new Hashtable();
			using (global::System.Data.Common.DbCommand databaseCommand = database.GetSqlStringCommand("SELECT * FROM SYS_USERGROUP WHERE SYS_USERGROUP_ID in (SELECT SYS_USERGROUP_ID from SYS_BENUTZERGRP)"))
			{
				using (global::System.Data.IDataReader dataReader = database.ExecuteReader(databaseCommand))
				{
					using (var reader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(dataReader))
					{
						while (reader.Read())
						{
							var usergroup = new LBUsergroup();							
							LBUsergroupHelper.FullMap(usergroup, reader);
							usergroup.AcceptChanges();
							// Keyed by the raw SYS_USERGROUP_ID value; only groups that appear in
							// at least one assignment are loaded.
							h_tableUsergroups[reader["SYS_USERGROUP_ID"]] = usergroup;
						}
					}
				}
			}

			//lade Usergroupassignemnts
			h_tableUsergroupAssignments = new Hashtable();
			using (global::System.Data.Common.DbCommand databaseCommand = database.GetSqlStringCommand("SELECT * from SYS_BENUTZERGRP"))
			{
				using (global::System.Data.IDataReader dataReader = database.ExecuteReader(databaseCommand))
				{
					using (var reader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(dataReader))
					{
						while (reader.Read())
						{
							//liste der Gruppen des Users holen
							LBUsergroupAssignments lst = h_tableUsergroupAssignments[reader["SYS_BENUTZER_ID"]] as LBUsergroupAssignments;
							// The first row for a user creates that user's list and later rows
							// append to it, so three rows for one user id give one list of three
							// assignments.
							if (lst == null)
							{
								lst = new LBUsergroupAssignments();
								h_tableUsergroupAssignments.Add(reader["SYS_BENUTZER_ID"], lst);
							}
							var assignment = new LBUsergroupAssignment();							
							LBUsergroupAssignmentHelper.FullMap(assignment, reader);
							//lade Usergroup
							assignment.LbuserGroup = h_tableUsergroups[assignment.GroupID] as LBUsergroup;
							if (assignment.LbuserGroup == null)
							{
								// When no group was loaded for that id, an empty LBUsergroup is
								// used, so LbuserGroup is never null for callers.
								assignment.LbuserGroup = new LBUsergroup();
							}
							assignment.AcceptChanges();
							lst.Add(assignment);
						}
					}
				}
			}

			//lade Company
			h_tableCompany = new Hashtable();
			// Loads only companies linked to a contact that belongs to some user.
			using (global::System.Data.Common.DbCommand databaseCommand = database.GetSqlStringCommand(@"SELECT * FROM STAMM_FIRMA
            where STAMM_FIRMA_ID in (Select STAMM_FIRMA_ID from dbo.STAMM_KONTAKT Where STAMM_KONTAKT_ID in
                    (Select STAMM_KONTAKT_ID From SYS_BENUTZER))"))
			{
				using (global::System.Data.IDataReader dataReader = database.ExecuteReader(databaseCommand))
				{
					using (var reader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(dataReader))
					{
						while (reader.Read())
						{
							var company = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem();							
							ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData.CompanyItemHelper.FullMap(company, reader);
							company.AcceptChanges();
							h_tableCompany[reader["STAMM_FIRMA_ID"]] = company;
						}
					}
				}
			}

			//lade Person
			h_tablePerson = new Hashtable();
			using (global::System.Data.Common.DbCommand databaseCommand = database.GetSqlStringCommand(@"Select * from dbo.STAMM_KONTAKT Where STAMM_KONTAKT_ID in
                    (Select STAMM_KONTAKT_ID From SYS_BENUTZER)"))
			{
				using (global::System.Data.IDataReader dataReader = database.ExecuteReader(databaseCommand))
				{
					using (var reader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(dataReader))
					{
						while (reader.Read())
						{
							var person = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem();							
							ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData.PersonItemHelper.FullMap(person, reader);
							// Attaches the company loaded above, or null when InternalCompanyID
							// has no entry in the company table.
							person.Company = h_tableCompany[person.InternalCompanyID] as ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem;
							person.AcceptChanges();
							// Keyed by STAMM_KONTAKT_ID, which is the key the user callback looks
							// up through PersonID.
							h_tablePerson[reader["STAMM_KONTAKT_ID"]] = person;
						}
					}
				}
			}
			h_tableCompany = new Hashtable();
			using (global::System.Data.Common.DbCommand databaseCommand = database.GetSqlStringCommand(@"Select * from dbo.STAMM_KONTAKT Where STAMM_KONTAKT_ID in
                    (Select STAMM_KONTAKT_ID From SYS_BENUTZER)"))
			{
				using (global::System.Data.IDataReader dataReader = database.ExecuteReader(databaseCommand))
				{
					using (var reader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(dataReader))
					{
						while (reader.Read())
						{
							var person = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem();							
							ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData.PersonItemHelper.FullMap(person, reader);
							person.AcceptChanges();
							h_tablePerson[person.InternalCompanyID] = person;
						}
					}
				}
			}

			//lade den User
			var userlist = this.SelectLBUsers(null, dbFieldNameLoginName, user =>
			{
				// A user without PersonID gets null; otherwise the person from the table, or null
				// if none was loaded for that id.
				user.Person = user.PersonID == null ? null : h_tablePerson[user.PersonID] as PersonItem;
				user.UserGroupAssignments = h_tableUsergroupAssignments[user.UserID] as LBUsergroupAssignments;
				// Users without assignment rows get an empty list instead of null.
				user.UserGroupAssignments = user.UserGroupAssignments ?? new LBUsergroupAssignments();
			});
			// The person and company tables are released here; the group and assignment tables
			// stay referenced by the repository until the next call.
			h_tablePerson = null;
			h_tableCompany = null;
			return userlist;
		}

		public LBUsers LoadByPersonID(Guid personID, bool isQueryControlFields)
		{
			// The column is qualified with the table name so the filter stays unambiguous when
			// isQueryControlFields adds the joined user aliases b and c.
			return this.SelectLBUsers(String.Format("{0}.{1}=@p1", dbTableName,dbFieldNamePersonID), null, new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.OneParameterMapper(), new object[] { personID }, null, isQueryControlFields);
		}	

		#region Contructors
		/// <summary>
		/// Passed on to DataHelper.Save, and AfterSave reads LoginUserID from it when inserting a
		/// theme setting; the parameterless constructor leaves it null.
		/// </summary>
		private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ICoreStartupInfo _CoreStartupInfo;

		public SqlLBUsersRepository() { }

		public SqlLBUsersRepository(Core.ICoreStartupInfo coreStartupInfo) { _CoreStartupInfo= coreStartupInfo; }
		#endregion

		#region Provider access
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ILeegooBuilderProvider CurrentProvider { get { return ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider; } }
		#endregion

		#region Methods 
		/// <summary>
		/// Returns null when no user has this key.
		/// </summary>
		public LBUser LoadByPrimaryKey(global::System.Guid primaryKeyValue)
		{
			return this.SelectLBUsers(String.Format("{0}.{1}=@p1", dbTableName,dbFieldNamePrimaryKey), null, new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}
		
		/// <summary>
		/// Runs without parameters, without a row limit and without control fields.
		/// </summary>
		public LBUsers SelectLBUsers(string where, string orderby, Action<LBUser> doForAll) 
		{
			return this.SelectLBUsers(where, orderby, null, null, doForAll);
		}

		public LBUser LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
		{
			return this.SelectLBUsers(String.Format("{0}.{1}=@p1", dbTableName,dbFieldNamePrimaryKey), null, new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		public LBUsers SelectLBUsers(string where, string orderby, Action<LBUser> doForAll, bool isQueryControlFields)
		{
			return this.SelectLBUsers(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		public LBUsers SelectLBUsers(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, Action<LBUser> doForAll, bool isQueryControlFields)
		{
			// An unlimited builder is turned into -1, which the core overload treats as "no TOP
			// clause".
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return this.SelectLBUsers(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public LBUsers SelectLBUsers(string where, string orderby, Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues, Action<LBUser> doForAll, bool isQueryControlFields)
		{
			return this.SelectLBUsers(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
		public LBUsers SelectLBUsers(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb, Action<LBUser> doForAll)
		{
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return this.SelectLBUsers(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}

		public LBUsers SelectLBUsers(string where, string orderby,
			Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues,
			Action<LBUser> doForAll)
		{
			return this.SelectLBUsers(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		public LBUsers SelectLBUsers(long MaxRowNumber, string where, string orderby,
			Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues,
			Action<LBUser> doForAll, bool isQueryControlFields)
		{
		    // Picks the row map that matches the query shape chosen below: the control-field query
		    // returns the extra ModifierName and CreatorName columns.
		    var map = isQueryControlFields ? LBUserHelper.GetFullMap1() : LBUserHelper.GetFullMap();
            
			var result = new LBUsers();
			var provider = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
			using (var trm = provider.CreateTransaction())
			{
				// Where and order fragments are inserted verbatim, with a leading keyword only
				// when not empty. Example: where "X=@p1" and MaxRowNumber 10 give "Select Top 10 *
				// from dbo.<table> Where X=@p1"; with -1 the TOP part is left empty.
				string wh = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);
				string order = String.IsNullOrEmpty(orderby) ? String.Empty : String.Format(" Order By {0}", orderby);
				string sql;

				if (isQueryControlFields)
				{
                    // Left outer joins keep users whose CHG_USER or REC_USER is null or matches no
                    // user; their ModifierName or CreatorName is then null.
                    sql = String.Format(@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
	                                    MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(),
	                                    dbTableName,
	                                    wh,
	                                    order);
                }
				else
				{
					sql = String.Format("Select {0} * from dbo.{1}{2}{3}",
						MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber.ToString(),
						dbTableName,
						wh,
						order);
				}

				using (var cmd = trm.Database.GetSqlStringCommand(sql))
				{
					// Uses the provider's default timeout rather than the command's own.
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
						// Null values become DBNull so they are sent as SQL NULL; when a mapper is
						// given, parameterValues must not be null.
						parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					using (var rdr = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(trm.Database.ExecuteReader(cmd)))
					{
						while (rdr.Read())
						{
							// The callback sees the freshly mapped user before AcceptChanges, so
							// anything it assigns counts as loaded state; then the user is added
							// in reader order.
							var user = map.MapRow(rdr);
							if (doForAll != null) doForAll(user);
							user.AcceptChanges();
							result.Add(user);
						}
					}
				}
			}
			return result;
		}
		
		#endregion
		
		#region Save methods

		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(LBUser lBUser)
		{
			// Wraps the single user in a list so it shares the transactional path of the list
			// overload.
			var temp = new List<LBUser>();
			temp.Add(lBUser);
			return this.Save(temp);
		}

		/// <summary>
		/// Returns null on success. On any exception the whole transaction is rolled back and the
		/// exception comes back wrapped in CoreErrorInfo instead of being thrown, so either every
		/// user in the list is saved or none is.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo Save(IList<LBUser> lBUsers)
		{
			ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo ret = null;
			using (var trm = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.CreateTransaction())
            {
				trm.BeginTransaction();  
                try
                {
					this.Save(trm, lBUsers);
					trm.Commit();
                }
                catch(Exception ex)
                {
                    trm.Rollback();
					ret = new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CoreErrorInfo(ex);
                }
            }
			return ret;
        }

		/// <summary>
		/// The internal overloads run inside the caller's transaction and neither commit nor roll
		/// back; a thrown exception propagates to the caller.
		/// </summary>
		internal void Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm, LBUser lBUser)
		{
			var temp = new List<LBUser>();
			temp.Add(lBUser);
			this.Save(trm, temp);
		}

		internal void Save(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm, IList<LBUser> lBUsers)
		{
			// Only the after-save callback does work; it receives each saved user with the same
			// transaction manager.
			ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.Save<LBUser>(trm, lBUsers, (tm, p) => 
			{
			}, (tm, p) => 
			{
				AfterSave(tm, p);
			}, p =>
			{
			}, _CoreStartupInfo);
		}
		
		
		/// <summary>Wird aufgerufen nachdem gespeichert wird</summary>
		/// <param name="tm">Der Transaction Manager für DB-Zugriff</param>
		/// <param name="lBUser">Das zu ändernde Element- erst nach dem speichern wird es als Standardtheme übernommen</param>
		private void AfterSave(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager tm, LBUser lBUser)
		{
			//Gruppenzuordnungen speichern
			ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataHelper.Save<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsergroupAssignment>(tm, lBUser.UserGroupAssignments, null, null, null
				, _CoreStartupInfo);

			// Stays empty unless a user setting with this context is found.
			String standardTheme = "";

		    // Deleted or unchanged users skip the theme check entirely.
		    if (lBUser.State() == ObjectState.Added || lBUser.State()==ObjectState.Modified)
		    {
				//Holen des designateten Templates
				using (var dbCommand = tm.Connection.CreateCommand())
				{
					dbCommand.CommandTimeout = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.DefaultCommandTimeout;
					// Looks for the user's own setting whose KONTEXT is STANDARDTHEMENAME.
					dbCommand.CommandText = "Select * FROM SYS_USERSETTINGS WHERE KONTEXT = @p1 AND SYS_BENUTZER_ID = @p2";
					tm.Database.AddInParameter(dbCommand, "@p1", DbType.String, "STANDARDTHEMENAME");
					tm.Database.AddInParameter(dbCommand, "@p2", DbType.Guid, lBUser.UserID);

					using (var dbReader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(
							tm.ExecuteReader(dbCommand)
							))
					{
						while (dbReader.Read())
						{
							// With several rows, the last one read wins; `as string` yields null
							// for a NULL or non-string value, and the empty check below treats
							// that like no setting.
							standardTheme = dbReader["VALUE"] as string;
						}
					}
				}

				//Wenn so ein Setting nicht existiert, holen des Standardevaluationstemplates von SYS_SETTINGS/STANDARDTHEME 
				//und verteilen dieses an alle USER ohne gültige einstellung
				if (standardTheme.IsNullOrEmpty())
				{
					// Filled from the global SYS_SETTINGS row whose PARAMETER is
					// STANDARDTHEMENAME, again keeping the last row read.
					var templateName = "";
					using (var dbCommand = tm.Connection.CreateCommand())
					{
						dbCommand.CommandTimeout = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.DefaultCommandTimeout;
						dbCommand.CommandText = "Select * FROM SYS_SETTINGS WHERE PARAMETER = @p1";
						tm.Database.AddInParameter(dbCommand, "@p1", DbType.String, "STANDARDTHEMENAME");

						using (var dbReader = new ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader.NullableDataReader(
							tm.ExecuteReader(dbCommand)
							))
						{
							while (dbReader.Read())
							{
								templateName = dbReader["VALUE"] as string;
							}
						}

						//jetzt setzen wir das dem User zu
						if (!templateName.IsNullOrEmpty())
						{
							using (tm.Connection.CreateCommand())
							{
								// The inserted row stores the value "Theme=<templateName>" under
								// the fixed PARAMETER and KONTEXT shown; for a template named Blue
								// the value is "Theme=Blue".
								var insertStmt = @"INSERT INTO SYS_USERSETTINGS
                            (SYS_USERSETTINGS_ID, SYS_BENUTZER_ID, [PARAMETER], VALUE, REC_DATE, CHG_DATE, REC_USER, CHG_USER, KONTEXT)
                            VALUES(@param1, @param2, N'ProjectsAndProposalsView.ProjectsAndProposalsViewUserControl', @param3, @param4, @param5, @param6, @param7, N'ProjectsAndProposalsViewModel')";

								// The command that read SYS_SETTINGS is reused, so its @p1
								// parameter is still attached when the insert runs.
								dbCommand.CommandTimeout = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider.DefaultCommandTimeout;
								dbCommand.CommandText = insertStmt;
								tm.Database.AddInParameter(dbCommand, "@param1", DbType.Guid, Guid.NewGuid());
								tm.Database.AddInParameter(dbCommand, "@param2", DbType.Guid, lBUser.UserID);
								tm.Database.AddInParameter(dbCommand, "@param3", DbType.String, "Theme=" + templateName);
								// Creation and change times are both the server's local current
								// time, and creator and changer are both the logged-in user from
								// the startup info.
								tm.Database.AddInParameter(dbCommand, "@param4", DbType.DateTime, DateTime.Now);
								tm.Database.AddInParameter(dbCommand, "@param5", DbType.DateTime, DateTime.Now);
								tm.Database.AddInParameter(dbCommand, "@param6", DbType.Guid, _CoreStartupInfo.LoginUserID);
								tm.Database.AddInParameter(dbCommand, "@param7", DbType.Guid, _CoreStartupInfo.LoginUserID);

								tm.ExecuteNonQuery(dbCommand);
							}
						}
					}
				}
			}
		}
		
		#endregion
		

		
		#region CountLBUsers methods

		/// <summary>
		/// Counts with the builder's where clause and parameters; the builder's row limit and order
		/// are not used.
		/// </summary>
		public int CountLBUsers(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.FilterQueryBuilder fqb)
		{
			return this.CountLBUsers(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}
	
		public int CountLBUsers(string where)
		{
			// Counts without parameters; the where fragment must then contain no parameter
			// placeholders.
			return CountLBUsers(where, null, null);
		}
		
        public int CountLBUsers(string where, Microsoft.Practices.EnterpriseLibrary.Data.IParameterMapper parameterMapper, object[] parameterValues)
		{
			int result = -1;
			LeegooBuilderProvider provider = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Provider;
	 		
			using(ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.TransactionManager trm = provider.CreateTransaction())
			{
				string wh = String.IsNullOrEmpty(where) ? String.Empty : String.Format(" Where {0}", where);

				// The filtered select is wrapped as a subquery, so "X=@p1" gives "select count(0)
				// from (Select * from dbo.<table> as _main Where X=@p1) as _sq_"; the where text
				// can refer to the table through the _main alias.
				string sql = String.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",
					dbTableName,
					wh);
				
				using(global::System.Data.Common.DbCommand cmd = trm.Database.GetSqlStringCommand(sql))
				{
					cmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Parameters are assigned only when values are given, and then parameterMapper
                    // must not be null.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
                    }
					// COUNT returns an int, so the cast matches the scalar type returned for this
					// query.
					result = (int)trm.Database.ExecuteScalar(cmd);
				}
			}
			return result;
		}	
		
		#endregion
	}
}

#pragma warning restore 1591
