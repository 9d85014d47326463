/*
 * Reads and writes system settings held in one database table, where each row pairs a parameter
 * name with a string value. Typed lookups turn an enum member into its upper-cased name, load the
 * matching row through LoadSysSettingItemByParameterName, and return its value or a hard-coded
 * fallback. Saves create a row with a fresh GUID when none exists and write only when the value
 * differs. All reads funnel into the seven-argument SelectSysSettings, which builds SQL text and
 * maps rows, and all writes funnel into DataHelper.Save inside a transaction. Table and column
 * names come from static fields resolved from SysSettingItem metadata.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global
{
    public class SqlSysSettingsRepository : ISysSettingsRepository
    {
        /// <summary>
        /// Set only by the constructor that takes it; it stays null with the parameterless
        /// constructor. It is passed on to DataHelper.Save for every write.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        #region ISystemParameterRepository Members
        
	    /// <summary>
        /// Loads all Systemparameter
        /// </summary>
        /// <returns></returns>
        public SysSettings LoadSysSettings()
        {
            // Null where and order-by mean no filter and no sort, so every row is loaded. The
            // chain of overloads ends with a row limit of -1, which means no Top clause.
            return SelectSysSettings(null, null, null);
        }

	    /// <summary>
	    /// Returns the stored value for an enum parameter, or the fallback when no row exists. A
	    /// row that exists with a null value returns that null, not the fallback.
	    /// </summary>
	    public string GetParameterValue(SysSettingsParameter parameter)
	    {
		    // Enum.GetName returns null for a value that is not a defined member, such as a cast
		    // integer, so such values return null without a query.
		    string parameterName = Enum.GetName(typeof(SysSettingsParameter), parameter);
		    if (parameterName == null)
		    {
			    return null;
		    }
		    // Names are upper-cased the same way when saved, so lookups here match rows written by
		    // SaveParameterValue.
		    parameterName = parameterName.ToUpper();
		    // Try to get Parameter from Database
		    SysSettingItem systemParameter = LoadSysSettingItemByParameterName(parameterName);
		    if (systemParameter == null)
		    {
			    return GetFallbackValueForSystemParameter(parameter);
		    }
		    return systemParameter.Value;
	    }


        /// <summary>
        /// Hard-coded defaults used only when the database has no row for the parameter. For
        /// example, SCRIPT_COMMAND_TIMEOUT gives "-1" and SCALEINFO_RECORDCOUNT gives "5".
        /// </summary>
        public string GetFallbackValueForSystemParameter(SysSettingsParameter parameter)
        {
            switch (parameter)
            {
                case SysSettingsParameter.CURRENCYCODE:
                    return "EUR";
                case SysSettingsParameter.REGIONCULTURE:
                    return "de-DE";
                case SysSettingsParameter.SCRIPT_COMMAND_TIMEOUT:
                    return (-1).ToString();
                case SysSettingsParameter.SCALEINFO_RECORDCOUNT:
                    return 5.ToString();
                case SysSettingsParameter.LABELDESIGNER_WORDPROCESSOR:
                    return "TextControl";

                // Every mail-flag parameter, like any parameter not listed, has no fallback and
                // yields null.
                case SysSettingsParameter.ENABLE_MAIL_ON_EXPORT_FAILED:
                case SysSettingsParameter.ENABLE_MAIL_ON_EXPORT_SUCCESS:
                
                case SysSettingsParameter.ENABLE_MAIL_ON_IMPORT_FAILED:
                case SysSettingsParameter.ENABLE_MAIL_ON_IMPORT_SUCCESS:
                
                case SysSettingsParameter.ENABLE_MAIL_ON_JOBERROR:
                case SysSettingsParameter.ENABLE_MAIL_ON_BARLABELSERVICE:
                
                case SysSettingsParameter.ENABLE_MAIL_ON_SCRIPT_FAILED:
                case SysSettingsParameter.ENABLE_MAIL_ON_SCRIPT_SUCCESS:
                
                case SysSettingsParameter.ENABLE_MAIL_ON_USERLOCKED:
                case SysSettingsParameter.ENABLE_MAIL_ON_USERLOGIN:
                case SysSettingsParameter.ENABLE_MAIL_ON_USERLOGOFF:
                case SysSettingsParameter.ENABLE_MAIL_ON_USERLOGIN_FAILED:

                case SysSettingsParameter.ENABLE_MAIL_ON_WEIGHINGSCALE_DIFFERENCE:
                    return null;
                default:
                    return null;
            }
        }

	    /// <summary>
	    /// Returns null both after a successful save and when the stored value already equals the
	    /// new one. It returns an error object for an undefined enum value or a failed save; it
	    /// does not throw for either.
	    /// </summary>
	    public CoreErrorInfo SaveParameterValue(SysSettingsParameter parameter, string parameterValue)
	    {
		    string parameterName = Enum.GetName(typeof(SysSettingsParameter), parameter);
		    if (parameterName == null)
		    {
				return new CoreErrorInfo(new Exception("Invalid Systemsettings parameter"));				
		    }
		    parameterName = parameterName.ToUpper();
		    SysSettingItem systemParameter = LoadSysSettingItemByParameterName(parameterName);
		    if (systemParameter == null)
		    {
                // A missing row is created in memory only. It is inserted by Save below, and only
                // if the value comparison finds a difference.
                systemParameter = new SysSettingItem
                {
                    SystemSettingID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                    ParameterName =  parameterName
                };
		    }
		    // An ordinal string comparison. An unchanged value skips the database write entirely.
		    if (systemParameter.Value != parameterValue)
		    {
				systemParameter.Value = parameterValue;
				return Save(systemParameter);
		    }

		    return null;
	    }

	    /// <summary>
	    /// Unlike GetParameterValue, this throws for an undefined enum value and never consults
	    /// GetFallbackValueForSystemParameter.
	    /// </summary>
	    public SystemEmailNotification GetEmailNotification(CoreNotificationEvent eventEnum)
	    {
		    string parameterName = Enum.GetName(typeof(CoreNotificationEvent), eventEnum);
		    if (parameterName == null)
		    {
				throw new Exception(string.Format("Cannot Parse enum '{0}'", eventEnum));
		    }
		    parameterName = parameterName.ToUpper();

		    Boolean active;
            // Boolean.TryParse accepts "True" or "False" in any letter case. A missing row (null
            // value) or any other text leaves the notification inactive.
            if (Boolean.TryParse(GetValueByParameterName(parameterName), out active) == false)
		    {
			    active = false;
		    }
		    return new SystemEmailNotification
		    {
			    NotificationEvent = eventEnum,
			    Active = active
		    };
	    }

	    /// <summary>
	    /// Issues one database query per CoreNotificationEvent member, in enum order.
	    /// </summary>
	    public List<SystemEmailNotification> GetAllEmailNotifications()
	    {
		    List<SystemEmailNotification> result = new List<SystemEmailNotification>();
		    foreach (CoreNotificationEvent eventEnum in Enum.GetValues(typeof(CoreNotificationEvent)))
		    {
			    result.Add(GetEmailNotification(eventEnum));
		    }
		    return result;
	    }

	    public CoreErrorInfo SaveNotficationSetting(SystemEmailNotification notification)
	    {
		    // The stored flag uses the upper-cased event name as its parameter name, the same key
		    // GetEmailNotification reads.
		    string parameterName = Enum.GetName(typeof(CoreNotificationEvent), notification.NotificationEvent);
		    if (parameterName == null)
		    {
				return new CoreErrorInfo(new Exception(string.Format("No Event type for notifcation '{0}'", notification)));
		    }
		    parameterName = parameterName.ToUpper();
		    SysSettingItem systemParameter = LoadSysSettingItemByParameterName(parameterName);
		    if (systemParameter == null)
		    {
				systemParameter = new SysSettingItem();
                systemParameter.SystemSettingID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
                systemParameter.ParameterName = parameterName;
		    }
		    // Boolean.ToString yields "True" or "False", which GetEmailNotification parses back.
		    var newValue = notification.Active.ToString();
		    if (systemParameter.Value == newValue)
		    {
			    return null;
		    }
		    systemParameter.Value = newValue;
		    return Save(systemParameter);
	    }

	    /// <summary>
	    /// Select is lazy, and FirstOrDefault stops at the first non-null error, so notifications
	    /// after a failed one are not saved. Earlier ones stay committed, because each Save uses
	    /// its own transaction. An empty sequence or all successes return null.
	    /// </summary>
	    public CoreErrorInfo SaveNotificationSettings(IEnumerable<SystemEmailNotification> notifications)
	    {
		    return notifications.Select(SaveNotficationSetting).FirstOrDefault(result => result != null);
	    }

		/// <summary>
		/// The name is used exactly as given, with no upper-casing. A missing row returns null.
		/// </summary>
		public string GetValueByParameterName(string parameterName)
		{
			SysSettingItem systemParameter = LoadSysSettingItemByParameterName(parameterName);
			if (systemParameter == null)
			{
				return null;
			}
			return systemParameter.Value;
		}

		internal SysSettingItem LoadSysSettingItemByParameterName(string parameterName)
		{
			return SelectSysSettings(String.Format("{0}=@p1", dbFieldNameParameterName), null,
							new OneParameterMapper(),
							new object[] { parameterName },
							null).SingleOrDefault();
		}
        #endregion

        /// <summary>
        /// Parses a string into an Enum value.
        /// </summary>
        /// <param name="input">String value to parse.</param>
        /// <typeparam name="T">The enumeration type to which to convert input.</typeparam>
        /// <returns>An enumeration value equivalent to the value of input, or <c>null</c> if input could not be parsed.</returns>
        /// <exception cref="ArgumentException">Thrown when T is not an enumeration.</exception>
        /// <remarks>The comparison of input with the enumeration's member names is case-insensitive.</remarks>
        private static T? Parse<T>(string input) where T: struct
        {
            // Pre-condition check
            if (typeof(T).IsEnum == false) throw new ArgumentException("Generic Type 'T' must be an Enum");

            // Check if the input matches one of the enumeration's member names
            if (!String.IsNullOrEmpty(input) && Enum.GetNames(typeof(T)).Any(e => e.Trim().ToUpperInvariant() == input.Trim().ToUpperInvariant()))
            {
                // Convert the input to it's corresponding Enum value
                return (T)Enum.Parse(typeof(T), input, true);
            }

            // Nothing could be parsed, return default value
            return null;
        }

        /// <summary>
        /// Leaves _CoreStartupInfo null.
        /// </summary>
        public SqlSysSettingsRepository()
        {
        }

        public SqlSysSettingsRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        #region ISystemParameterRepository Members
        /// <summary>
        /// Returns the shared DataRepository.Provider, which is also the provider every query and
        /// save here uses.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider;}
        }
        #endregion

        #region ISystemParameterRepository Members
        


        /// <summary>
        ///		Returns a <see cref="SysSettingItem"/> object from the database.
        /// </summary>
        /// <param name="primaryKeyValue">Primary Key value for object to load.</param>
        /// <returns>A <see cref="SysSettingItem"/> object, or <c>null</c> if none was found.</returns>
        public SysSettingItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // Qualifies the key column with the table name, so the filter stays unambiguous if the
            // control-field joins are added.
            return
                SelectSysSettings(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                                  new PrimaryKeyParameterMapper(),
                                  new object[] { primaryKeyValue },
                                  null).SingleOrDefault();
        }

        /// <summary>
        /// Passes no parameter mapper, so the where text must not contain @ placeholders, because
        /// nothing would be bound to them.
        /// </summary>
        public SysSettings SelectSysSettings(string where, string orderby, Action<SysSettingItem> doForAll)
        {
            return SelectSysSettings(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// With isQueryControlFields true, the loaded item also carries the creator and modifier
        /// user names from the joined user table.
        /// </summary>
        public SysSettingItem LoadByPrimaryKey(Guid primaryKeyValue, Boolean isQueryControlFields)
        {
            return
                SelectSysSettings(String.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null,
                                  new PrimaryKeyParameterMapper(),
                                  new object[] { primaryKeyValue },
                                  null, isQueryControlFields).SingleOrDefault();
        }

        public SysSettings SelectSysSettings(String where, String orderby, Action<SysSettingItem> doForAll, Boolean isQueryControlFields)
        {
            return SelectSysSettings(where, orderby, null, null, doForAll, isQueryControlFields);
        }
        #endregion

        #region ISystemParameterRepository Members
        
        /// <summary>
        /// A MaxRowNumberUnlimited filter maps to the -1 sentinel, which means no Top clause. A
        /// MaxRowNumber of 50 otherwise yields "Select Top 50 ...".
        /// </summary>
        public SysSettings SelectSysSettings(FilterQueryBuilder fqb, Action<SysSettingItem> doForAll, Boolean isQueryControlFields)
        {
            var maxRowNumber = fqb.MaxRowNumberUnlimited
                ? -1
                : fqb.MaxRowNumber;

            return SelectSysSettings(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (Object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }


        public SysSettings SelectSysSettings(String where, String orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<SysSettingItem> doForAll, Boolean isQueryControlFields)
        {
            return SelectSysSettings(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }
		#endregion

		/// <summary>
		/// Same as the overload above, but always without the control-field joins.
		/// </summary>
		public SysSettings SelectSysSettings(FilterQueryBuilder fqb, Action<SysSettingItem> doForAll)
        {
            var maxRowNumber = fqb.MaxRowNumberUnlimited
                ? -1
                : fqb.MaxRowNumber;

            return SelectSysSettings(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (Object[])fqb.ParamsValue, doForAll, false);
        }


        public SysSettings SelectSysSettings(String where, String orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<SysSettingItem> doForAll)
        {
            return SelectSysSettings(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

		#region ISystemParameterRepository Members
		

        /// <summary>
        /// Every read path ends here. It builds the SQL text, binds parameters, runs the reader,
        /// and maps each row into a SysSettingItem. A result with no rows returns an empty
        /// SysSettings.
        /// </summary>
        public SysSettings SelectSysSettings(Int64 MaxRowNumber, String where, String orderby, IParameterMapper parameterMapper, Object[] parameterValues, Action<SysSettingItem> doForAll, Boolean isQueryControlFields)
        {
            // The full map with control fields also reads the ModifierName and CreatorName columns
            // that only the joined query supplies.
            var map = isQueryControlFields
                          ? SysSettingItemHelper.GetFullMap1()
                          : SysSettingItemHelper.GetFullMap();

            SysSettings sysSettings = new SysSettings();
            var provider = DataRepository.Provider;
            // The transaction manager is used only to reach the Database object. No transaction is
            // begun for reads.
            using (TransactionManager trm = provider.CreateTransaction())
            {
                var whereClause = String.IsNullOrEmpty(where)
                            ? String.Empty
                            : String.Format(" Where {0}", where);
                var orderbyClause = String.IsNullOrEmpty(orderby)
                                    ? String.Empty
                                    : String.Format(" Order By {0}", orderby);
		        // For example, MaxRowNumber 10 and where "X=@p1" without control fields give
		        // "Select Top 10 * from dbo.<table> Where X=@p1". With control fields, the two
		        // left outer joins keep rows whose CHG_USER or REC_USER has no match, giving null
		        // names.
		        var sqlSelect = isQueryControlFields
					? String.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
					                MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber,
					                dbTableName, whereClause, orderbyClause)
					: String.Format("Select {0} * from dbo.{1}{2}{3}",
                            MaxRowNumber == -1 ? String.Empty : "Top " + MaxRowNumber,
                            dbTableName, whereClause, orderbyClause);
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sqlSelect))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    if (parameterMapper != null)
                    {
                        // Null values are replaced by DBNull.Value, because ADO.NET does not send
                        // a null parameter value as SQL NULL. parameterValues must be non-null
                        // whenever a mapper is given.
                        parameterMapper.AssignParameters(dbCommand, 
                                                         parameterValues
                                                             .Select(x => x ?? DBNull.Value)
                                                             .ToArray());
                    }
                    using (var dr = new NullableDataReader(trm.Database.ExecuteReader(dbCommand)))
                    {
                        while (dr.Read())
                        {
                            var entity = map.MapRow(dr);
                            // The callback runs before AcceptChanges, so any edits it makes are
                            // included in what AcceptChanges accepts.
                            if (doForAll != null)
                            {
                                doForAll(entity);
                            }
                            entity.AcceptChanges();
							sysSettings.Add(entity);
						}
                    }
                }
            }
            return sysSettings;
        }

        /// <summary>
        /// Save an instance of <see cref="SysSettingItem"/> to the underlying database.
        /// </summary>
        /// <param name="sysSettingItem">Required. The <see cref="SysSettingItem"/> to save to the database.</param>
		/// <returns>The error that occurred while saving, or <c>null</c> on success.</returns>
		public CoreErrorInfo Save(SysSettingItem sysSettingItem)
        {
            // Wraps the single item so that both entry points share one transaction and error
            // path.
            var sysSettingItems = new List<SysSettingItem> { sysSettingItem };
			return Save(sysSettingItems);
        }

        /// <summary>
        /// Save an collection of instances of type <see cref="SysSettingItem"/> to the underlying database.
        /// </summary>
        /// <param name="sysSettings">Required. The collection to save to the database.</param>
		/// <returns>The error that occurred while saving, or <c>null</c> on success.</returns>
		public CoreErrorInfo Save(IList<SysSettingItem> sysSettings)
		{
			CoreErrorInfo saveError = null;
			using (TransactionManager trm = DataRepository.Provider.CreateTransaction())
			{
				// Unlike the read methods, writes begin an explicit transaction, so all items in
				// the list commit or roll back together.
				trm.BeginTransaction();
				try
				{
					Save(trm, sysSettings);
					trm.Commit();
				}
				catch (Exception ex)
				{
					// Any exception, including one thrown by Commit, is rolled back and returned
					// as a CoreErrorInfo rather than thrown.
					trm.Rollback();
					saveError =new CoreErrorInfo(ex);
				}
			}
			return saveError;
		}

        /// <summary>
        /// Save an instance of <see cref="SysSettingItem"/> to the underlying database.
        /// </summary>
        /// <param name="trm">Required. Transaction manager for executing save as part of a transaction.</param>
        /// <param name="sysSettingItem">Required. The entity to save to the database.</param>
        internal void Save(TransactionManager trm, SysSettingItem sysSettingItem)
        {
            // The caller owns the transaction and must commit or roll it back; exceptions
            // propagate out of this method.
            var sysSettingItems = new List<SysSettingItem> { sysSettingItem };
			Save(trm, sysSettingItems);
        }

        /// <summary>
        /// Save a collection of instances of type <see cref="SysSettingItem"/> to the underlying database.
        /// </summary>
        /// <param name="trm">Required. Transaction manager for executing save as part of a transaction.</param>
		/// <param name="sysSettings">The entities to save to the database.</param>
		internal void Save(TransactionManager trm, IList<SysSettingItem> sysSettings)
        {
	        // The three callbacks are empty, so no extra work runs around each entity while
	        // DataHelper.Save writes it.
	        DataHelper.Save(trm, sysSettings, (tm, entity) => { }, (tm, entity) => { }, entity => { }, _CoreStartupInfo);

        }

        #endregion

        #region ISystemParameterRepository Members
        
        /// <summary>
        /// Uses only the filter's where clause and parameters; its row limit and ordering do not
        /// affect the count.
        /// </summary>
        public int CountSysSettings(FilterQueryBuilder fqb)
        {
            return CountSysSettings(fqb.WhereClause, fqb.ParamsMapper, (Object[])fqb.ParamsValue);
        }


        /// <summary>
        /// Count all instances of type <see cref="SysSettingItem"/> in the underlying database.
        /// </summary>
        /// <returns>A count of the number of instances of the type.</returns>
        public int CountSysSettings(String where)
        {
            return CountSysSettings(where, null, null);
        }

        /// <summary>
        /// Count all instances of type <see cref="SysSettingItem"/> in the underlying database.
        /// </summary>
        /// <param name="where">Specifies a filter clause. Ex: OBJECT_NAME = @p0.</param>
        /// <param name="parameterMapper">Specifies the parameter mapper to use.</param>
        /// <param name="parameterValues">Specifies a list of parameter values to use.</param>
        /// <returns>A count of the number of instances of the type.</returns>
        public int CountSysSettings(String where, IParameterMapper parameterMapper, Object[] parameterValues)
        {
            var result = -1;
            var provider = DataRepository.Provider;
            using (TransactionManager trm = provider.CreateTransaction())
            {
                var whereClause = String.IsNullOrEmpty(where)
                            ? String.Empty
                            : String.Format(" Where {0}", where);
                // For example, where "X=@p1" gives "select count(0) from (Select * from
                // dbo.<table> as _main Where X=@p1) as _sq_". The where text may refer to the
                // table as _main.
                var sqlSelect = String.Format("select count(0) from " +
                    "(Select * from dbo.{0} as _main{1}) as _sq_",
                    dbTableName, whereClause);
                using (DbCommand dbCommand = trm.Database.GetSqlStringCommand(sqlSelect))
                {
                    dbCommand.CommandTimeout = provider.DefaultCommandTimeout;
                    // Binding depends on parameterValues rather than on the mapper, so passing
                    // values requires a non-null mapper.
                    if (parameterValues != null)
                    {
                        parameterMapper.AssignParameters(dbCommand, 
                                                         parameterValues
                                                             .Select(x => x ?? DBNull.Value)
                                                             .ToArray());
                    }
                    // The unboxing cast requires that the scalar come back as Int32.
                    result = (Int32)trm.Database.ExecuteScalar(dbCommand);
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// These static fields are initialized when the type is first used, before any query runs.
        /// </summary>
        private static string dbFieldNameParameterName = DataHelper.GetFieldName(typeof(SysSettingItem), "ParameterName");
        /// <summary>
        /// Single requires SysSettingItem to have exactly one key property; otherwise type
        /// initialization fails and no method of the class can be used.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(SysSettingItem), DataHelper.KeyPropertiesCache(typeof(SysSettingItem)).Single().Name);
        private static string dbTableName = DataHelper.GetTableName(typeof(SysSettingItem));
    }
}
