/*
 * Reads, counts and saves rows of the user-settings table through the data repository's provider.
 * Every load ends in the seven-argument SelectUserSettings: it builds a SELECT from a where text,
 * an optional order and an optional row cap, binds values through a parameter mapper, and maps
 * each row. A row repeating an earlier row's user, context and parameter is marked deleted, so
 * saving a loaded set removes it. The delete methods load a user's rows, mark them and pass them
 * to Save, which runs DataHelper.Save in one transaction. Before a new item is written, BeforeSave
 * looks for a stored row with the same three key values and turns the insert into an update.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	///<summary>
	///Class is used to retrieve and manipulate the SYS_USERSETTINGS table in underlying database.
	///</summary>
	public class SqlUserSettingsRepository : IUserSettingsRepository
	{
		/// <summary>
		/// Handed on to DataHelper.Save; null when the parameterless constructor is used.
		/// </summary>
		private ICoreStartupInfo _CoreStartupInfo;

		#region now tested methods
		/// <summary>
		/// get all UserSetting items of given user  and context
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		public UserSettings LoadByUserContext(Guid userID, string context)
		{
			// Sorting by CHG_DATE descending puts the newest row of each user/context/parameter
			// first, so SelectUserSettings keeps it and marks older copies deleted. Example:
			// copies changed at 10:00 and 09:00 give the 10:00 row accepted and the 09:00 row
			// deleted.
			return SelectUserSettings(string.Format("{0}=@p1 AND {1}=@p2", dbFieldNameUserID, dbFieldNameContext), "CHG_DATE desc",
					new TwoParameterMapper(), new object[] { userID, context }, null);
		}
		/// <summary>
		/// get all UserSetting items of given user context and given parameter
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="context"></param>
		/// <param name="parameter"></param>
		/// <returns></returns>
		public UserSettings LoadByUserContextAndParameter(Guid userID, string context, string parameter)
		{
			// No order is given here, so if duplicates exist, the copy kept is whichever the
			// database returns first.
			return SelectUserSettings(string.Format("{0}=@p1 AND {1}=@p2 AND {2}=@p3", dbFieldNameUserID, dbFieldNameContext, dbFieldNameParameter),
											null, new ThreeParameterMapper(), new object[] { userID, context, parameter }, null);
		}
		/// <summary>
		/// all UserSetting items of given userID
		/// </summary>
		/// <param name="userID"></param>
		/// <returns></returns>
		public UserSettings LoadAllUserSettingsByUser(Guid userID)
		{
			// Only the user ID goes into the where text; the format string never uses the two
			// further arguments.
			return SelectUserSettings(string.Format("{0}=@p1 ", dbFieldNameUserID, dbFieldNameContext, dbFieldNameParameter), null,
							new OneParameterMapper(), new object[] { userID }, null);
		}
		/// <summary>
		/// all UserSetting items of given user are set to deleted
		/// </summary>
		/// <param name="userID"></param>
		/// <returns></returns>
		public CoreErrorInfo DeleteAllUserSettingsByUser(Guid userID)
		{
			// Rows already marked deleted as duplicates during loading stay deleted. The result is
			// null when the save succeeds.
			UserSettings userSettings = LoadAllUserSettingsByUser(userID);
			foreach (var userSetting in userSettings)
			{
				userSetting.MarkAsDeleted();
			}
			return Save(userSettings);
		}
		/// <summary>
		/// all UserSetting items of given user are set to deleted
		/// </summary>
		/// <param name="userID"></param>
		/// <param name="contextName">the contextName is  like the paremeter (for is like method) al UserSetting's context containing that contextName are deleted</param>
		/// <returns></returns>
		public CoreErrorInfo DeleteUserSettingsByUserContext(Guid userID, string contextName)
		{
			UserSettings userSettings = LoadAllUserSettingsByUser(userID);
			foreach (var userSetting in userSettings)
			{
				// The test is true when Context is null, because ?. yields null and null != false,
				// or when Context contains contextName as a substring. Example: contextName "Grid"
				// deletes "MainGrid" and "GridLayout"; an empty contextName matches every context.
				if (userSetting.Context?.Contains(contextName) != false) userSetting.MarkAsDeleted();
			}
			return Save(userSettings);
		}
		#endregion

		public SqlUserSettingsRepository()
			: this(null)
		{
		}

		public SqlUserSettingsRepository(ICoreStartupInfo coreStartupInfo)
		{
			_CoreStartupInfo = coreStartupInfo;
		}

		/// <summary>
		/// Read from DataRepository.Provider on every call; nothing is cached.
		/// </summary>
		public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}

		public UserSettingItem LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// SingleOrDefault gives null when no row matches and throws if more than one item
			// comes back.
			return SelectUserSettings(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
		}

		/// <summary>
		/// No mapper or values are passed, so the where text must hold any values inline.
		/// </summary>
		public UserSettings SelectUserSettings(string where, string orderby, Action<UserSettingItem> doForAll)
		{
			return SelectUserSettings(where, orderby, null, null, doForAll);
		}

		public UserSettingItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			// When isQueryControlFields is true, the query also joins creator and modifier names
			// from SYS_BENUTZER.
			return SelectUserSettings(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		public UserSettings SelectUserSettings(string where, string orderby, Action<UserSettingItem> doForAll, bool isQueryControlFields)
		{
			return SelectUserSettings(where, orderby, null, null, doForAll, isQueryControlFields);
		}
		public UserSettings SelectUserSettings(FilterQueryBuilder fqb, Action<UserSettingItem> doForAll, bool isQueryControlFields)
		{
			// -1 means the SQL gets no TOP clause.
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectUserSettings(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}
		public UserSettings SelectUserSettings(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<UserSettingItem> doForAll, bool isQueryControlFields)
		{
			return SelectUserSettings(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}
		public UserSettings SelectUserSettings(FilterQueryBuilder fqb, Action<UserSettingItem> doForAll)
		{
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectUserSettings(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
		}
		public UserSettings SelectUserSettings(string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<UserSettingItem> doForAll)
		{
			return SelectUserSettings(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		public UserSettings SelectUserSettings(long MaxRowNumber, string @where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<UserSettingItem> doForAll, bool isQueryControlFields)
		{
			// GetFullMap1 also reads ModifierName and CreatorName, which only the joined query
			// below returns, so the mapper choice must match the SQL choice.
			IRowMapper<UserSettingItem> mapper = isQueryControlFields ? UserSettingItemHelper.GetFullMap1() : UserSettingItemHelper.GetFullMap();
			UserSettings items = new UserSettings();

			LeegooBuilderProvider provider = DataRepository.Provider;
			// The transaction manager only supplies the Database here; no transaction is begun.
			using (TransactionManager tm = provider.CreateTransaction())
			{
				// get the lookup table data from the DB
				string whereCondition = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				string orderByCondition = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
				// Example: MaxRowNumber 10 without control fields gives "Select Top 10 * from
				// dbo.<table> Where ... Order By ..."; -1 leaves the cap out. The where and order
				// texts are inserted verbatim, so values should arrive as @p parameters.
				string sql = isQueryControlFields ? string.Format(
					@"Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER
    		   		Left Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName,
								whereCondition, orderByCondition) : String.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber, dbTableName, whereCondition, orderByCondition);
				using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sql))
				{
					dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
					if (parameterMapper != null)
					{
						// Null values become DBNull.Value so they are sent as SQL NULL.
						// parameterValues must be non-null whenever a mapper is given.
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					using (NullableDataReader reader = new NullableDataReader(tm.Database.ExecuteReader(dbCommand)))
					{
						// Build the objects from the reader
						while (reader.Read())
						{
							var item = mapper.MapRow(reader);
							// doForAll sees every mapped row, duplicates included, before its
							// state is set below.
							if (doForAll != null) doForAll(item);

							// search for redundant entries with lower CHG_DATE
							if (items.Any(x => x.UserID == item.UserID && x.Context == item.Context && x.UserSettingParameter == item.UserSettingParameter))
							{
								item.MarkAsDeleted();
							}
							else
							{
								// The kept row is accepted as loaded, so it counts as unchanged
								// until edited.
								item.AcceptChanges();
							}

							// Duplicates are added as well, marked deleted, so they reach Save
							// together with the rest of the collection.
							items.Add(item);
						}
					}
				}
			}
			return (items);
		}

		#region save methods
		/// <summary>
		/// save a single entity
		/// </summary>
		/// <param name="userSettingItem"></param>
		/// <returns>CCoreErrorInfo object that describes the exception occurred during the save, it is null if no errors occurred</returns>
		public CoreErrorInfo Save(UserSettingItem userSettingItem)
		{
			List<UserSettingItem> list = new List<UserSettingItem>();
			list.Add(userSettingItem);
			// Wrapped in a list so a single item takes the same transactional path.
			return Save(list);
		}
		public CoreErrorInfo Save(IList<UserSettingItem> userSettings)
		{
			// Stays null on success, so a null result means everything was saved.
			CoreErrorInfo info = null;
			using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
			{
				tm.BeginTransaction();
				try
				{
					// All items are saved in one transaction; any exception rolls back every one
					// of them.
					Save(tm, userSettings);
					tm.Commit();
				}
				catch (Exception ex)
				{
					tm.Rollback();
					// The exception is not rethrown; callers must check the returned info.
					info = new CoreErrorInfo(ex);
				}
			}
			return info;
		}
		/// <summary>
		/// Uses the caller's transaction: no commit or rollback here, and exceptions reach the
		/// caller.
		/// </summary>
		internal void Save(TransactionManager trm, UserSettingItem userSettingItem)
		{
			List<UserSettingItem> list = new List<UserSettingItem>();
			list.Add(userSettingItem);
			Save(trm, list);
		}
		internal void Save(TransactionManager trm, IList<UserSettingItem> userSettings)
		{
			// Only the first hook does work, running BeforeSave on each item; the two other hooks
			// are empty.
			DataHelper.Save<UserSettingItem>(trm, userSettings,
				delegate (TransactionManager tm, UserSettingItem p)
				{
					this.BeforeSave(tm, p);
				},
				delegate (TransactionManager tm, UserSettingItem p)
				{
				},
			   p =>
			   {
			   },
				_CoreStartupInfo);
		}


		private void BeforeSave(TransactionManager tm, UserSettingItem userSettingItem)
		{
			// Only New items are checked; modified or deleted items pass through unchanged.
			if (userSettingItem.State() == ObjectState.New)
			{
				// Looks up a stored row with the same user, parameter and context, naming the
				// columns directly instead of using the cached field names.
				var id = DataHelper.Query<Guid?>(tm,
					"SELECT SYS_USERSETTINGS_ID FROM SYS_USERSETTINGS WHERE SYS_BENUTZER_ID=@SYS_BENUTZER_ID and PARAMETER=@PARAMETER and KONTEXT=@KONTEXT", null,
					new { SYS_BENUTZER_ID = userSettingItem.UserID, PARAMETER = userSettingItem.UserSettingParameter, KONTEXT = userSettingItem.Context }).FirstOrDefault();
				if (id.HasValue)
				{
					// Taking over the stored ID and marking the item modified makes the save
					// update that row, so saving the same setting twice does not add a second row.
					userSettingItem.UserSettingID = id.Value;
					userSettingItem.MarkAsModified();
					// The three key fields are recorded as their own original values, so the
					// change tracker sees them as unchanged.
					userSettingItem.ChangeTracker.RecordOriginalValue("UserID", userSettingItem.UserID);
					userSettingItem.ChangeTracker.RecordOriginalValue("Context", userSettingItem.Context);
					userSettingItem.ChangeTracker.RecordOriginalValue("UserSettingParameter", userSettingItem.UserSettingParameter);
				}
			}
		}
		#endregion

		#region count
		public int CountUserSettings(FilterQueryBuilder fqb)
		{
			return CountUserSettings(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
		}
		public int CountUserSettings(string where)
		{
			return CountUserSettings(where, null, null);
		}

		public int CountUserSettings(string @where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			int retValue = -1;

			LeegooBuilderProvider dataRepository = DataRepository.Provider;
			using (TransactionManager tm = dataRepository.CreateTransaction())
			{
				// get the lookup table data from the DB
				string whereCondition = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
				// Example: where "KONTEXT=@p1" gives "select count(0) from (Select * from
				// dbo.<table> as _main Where KONTEXT=@p1) as _sq_"; the where text may name
				// columns through the _main alias.
				string sql = String.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereCondition);
				using (DbCommand dbCommand = tm.Database.GetSqlStringCommand(sql))
				{
					dbCommand.CommandTimeout = dataRepository.DefaultCommandTimeout;
					// Binding depends on the values, not the mapper: if values are given, a mapper
					// is required, and a mapper given without values is ignored.
					if (parameterValues != null)
					{
						parameterMapper.AssignParameters(dbCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());
					}
					// The scalar is cast straight to int, so the count must come back as an int.
					retValue = (int)tm.Database.ExecuteScalar(dbCommand);
				}
			}
			return (retValue);
		}
		#endregion

		#region Local data members for querying
		// the db column names for query methods
		private static readonly string dbFieldNameUserID = DataHelper.GetFieldName(typeof(UserSettingItem), "UserID");
		private static readonly string dbFieldNameContext = DataHelper.GetFieldName(typeof(UserSettingItem), "Context");
		private static readonly string dbFieldNameParameter = DataHelper.GetFieldName(typeof(UserSettingItem), "UserSettingParameter");
		#endregion

		#region Local data members for CRUD methods
		// the db column name for primary key field
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(UserSettingItem), DataHelper.KeyPropertiesCache(typeof(UserSettingItem)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(UserSettingItem));
		#endregion
	}
}
