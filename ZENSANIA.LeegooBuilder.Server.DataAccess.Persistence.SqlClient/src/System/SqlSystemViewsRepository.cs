/*
 * Reads and writes SystemView entities and the SYS_CUSTOMIZEPO position rows behind the
 * user-customizable list views, using SQL text built at run time. Every selection overload funnels
 * into the seven-argument SelectSystemViews, which adds optional TOP, WHERE and ORDER BY parts and
 * maps each row; counting follows the same pattern through CountSystemViews. Saves go through
 * DataHelper.Save inside a transaction, and after each item is written, AfterSave deletes the
 * SYS_USERSETTINGS rows tied to that view's module. Other queries find the customization header
 * referenced from the user's SYS_BENUTZER row and read view names, definitions and column
 * definitions through it, or copy views and rewrite field names. Both constructors call OnCreated,
 * which sets the instance fields rec_chg_user and CommandTimeout once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Properties;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using FieldCategory = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldCategory;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Channel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System
{
	public class SqlSystemViewsRepository : ISystemViewsRepository
	{
		/// <summary>
		/// Column and table names are resolved once, from the SystemView mapping, and shared by all
		/// instances; they are inserted into SQL text as written.
		/// </summary>
		private static string dbFieldNameSystemViewHeaderID = DataHelper.GetFieldName(typeof(SystemView), "SystemViewHeaderID");
		private static string dbFieldNameSystemViewModuleName = DataHelper.GetFieldName(typeof(SystemView), "ModuleName");
		private static string dbFieldNameSystemViewReferenceName = DataHelper.GetFieldName(typeof(SystemView), "ReferenceName");
		/// <summary>
		/// Single requires SystemView to have exactly one key property; with none or several, it
		/// throws while the static fields are initialized.
		/// </summary>
		private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(SystemView), DataHelper.KeyPropertiesCache(typeof(Core.System.SystemView)).Single().Name);
		private static string dbTableName = DataHelper.GetTableName(typeof(SystemView));
		/// <summary>
		/// Holds the login user ID, or DBNull.Value when there is none, so it can be bound directly
		/// as the REC_USER and CHG_USER parameters in CopySystemView.
		/// </summary>
		private object rec_chg_user;
		/// <summary>
		/// Copied from the provider default at construction. GetViewNames,
		/// GetViewColumnDefinitions, CopySystemView and the user-settings delete commands use it,
		/// while the select and count methods read the provider default again on each call.
		/// </summary>
		private int CommandTimeout;

		#region Constructors

		/// <summary>
		/// Stays null when the parameterless constructor is used. OnCreated handles that with the
		/// null-conditional access.
		/// </summary>
		private	ICoreStartupInfo _CoreStartupInfo;

		public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}

		#region OnCreated
		/// <summary>
		/// Must run after _CoreStartupInfo is assigned, because it reads the login user from it.
		/// </summary>
		private void OnCreated()
		{
			// Falling back to DBNull.Value means a missing user is sent to SQL as NULL instead of
			// leaving the parameter without a value.
			rec_chg_user = _CoreStartupInfo?.LoginUserID; rec_chg_user = rec_chg_user ?? DBNull.Value;
			CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
		}
		#endregion OnCreated

		public SqlSystemViewsRepository()
			: base()
		{
			OnCreated();
		}

		public	SqlSystemViewsRepository(ICoreStartupInfo coreStartupInfo)
			:	base()
		{
			// Assigned before OnCreated so that rec_chg_user picks up this login user.
			_CoreStartupInfo =	coreStartupInfo;
			OnCreated();
		}

		#endregion Constructors

		public Core.System.SystemView LoadByPrimaryKey(Guid primaryKeyValue)
		{
			// The key column is qualified with the table name, so the condition also resolves in
			// the control-field query, which selects the table without an alias. SingleOrDefault
			// returns null when no row matches.
			return SelectSystemViews(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] {primaryKeyValue}, null).SingleOrDefault();
		}	

		/// <summary>
		/// No parameter mapper is passed, so no parameters are bound and the condition text has to
		/// carry its own values.
		/// </summary>
		public SystemViews SelectSystemViews(string where, string orderby, Action<SystemView> doForAll)
		{
			return SelectSystemViews(where, orderby, null, null, doForAll);
		}

		public SystemView LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields)
		{
			// Same lookup as the one-argument overload, but isQueryControlFields switches to the
			// query that also returns creator and modifier user names.
			return SelectSystemViews(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
		}

		public SystemViews SelectSystemViews(string where, string orderby, Action<SystemView> doForAll, bool isQueryControlFields)
		{
			return SelectSystemViews(where, orderby, null, null, doForAll, isQueryControlFields);
		}

		public SystemViews SelectSystemViews(FilterQueryBuilder fqb, Action<SystemView> doForAll, bool isQueryControlFields)
		{
			// An unlimited builder is mapped to -1, which the core overload treats as "no TOP".
			// For example, MaxRowNumber 50 gives "Select Top 50 ...".
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			return SelectSystemViews(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
		}

		public SystemViews SelectSystemViews(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemView> doForAll, bool isQueryControlFields)
		{
			return SelectSystemViews(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
		}

		public SystemViews SelectSystemViews(FilterQueryBuilder fqb, Action<SystemView> doForAll)
		{
			long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
			// Same as the overload above, with control fields turned off.
			return SelectSystemViews(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);            
		}

		public SystemViews SelectSystemViews(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemView> doForAll)
		{
			return SelectSystemViews(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
		}

		public SystemViews SelectSystemViews(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<SystemView> doForAll, bool isQueryControlFields)
		{
            // The two mappers match the two query shapes. GetFullMap1 belongs with the
            // control-field query, which adds the ModifierName and CreatorName columns.
            IRowMapper<SystemView> rowMapper = isQueryControlFields ? SystemViewHelper.GetFullMap1() : SystemViewHelper.GetFullMap();
            SystemViews result = new SystemViews();
			LeegooBuilderProvider provider = DataRepository.Provider;
			// The transaction manager supplies the database for the command. BeginTransaction is
			// not called here.
			using (TransactionManager tm = provider.CreateTransaction())
			{
                var conditionString = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                var orderByString = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);
                // Example: MaxRowNumber 10, where "A=1", orderby "B" and table T give "Select Top
                // 10 * from dbo.T Where A=1 Order By B". With -1 the TOP part is empty.
                var selectClause = string.Format("Select {0} * from dbo.{1}{2}{3}", MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName,
                                                 conditionString, orderByString);

                // Replaces the plain select when control fields are wanted. The left outer joins
                // keep rows whose CHG_USER or REC_USER has no matching user, and their name
                // columns come back as NULL.
                if (isQueryControlFields) selectClause = string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                        MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, conditionString, orderByString);


				using (DbCommand selectCommand = tm.Database.GetSqlStringCommand(selectClause))
				{
					selectCommand.CommandTimeout = provider.DefaultCommandTimeout;

					// Null entries become DBNull.Value so they are sent as SQL NULL. A parameter
					// whose Value is null would count as not supplied.
					if (parameterMapper != null)
						parameterMapper.AssignParameters(selectCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

					using (NullableDataReader rdr = new NullableDataReader(tm.Database.ExecuteReader(selectCommand)))
					{
						while (rdr.Read())
						{
							SystemView systemView = rowMapper.MapRow(rdr);

							// The callback runs before AcceptChanges, so any change it makes to
							// the item becomes part of the accepted state instead of showing as a
							// pending modification.
							if (doForAll != null) doForAll(systemView);

							systemView.AcceptChanges();
							result.Add(systemView);
						}
					}
				}
			}
			return result;
        }

		public CoreErrorInfo Save(SystemView systemView)
		{
			List<SystemView> l = new List<SystemView>();
			l.Add(systemView);
			return Save(l);
		}

		public CoreErrorInfo Save(IList<SystemView> systemViews)
		{
			// Stays null on success. On any exception the transaction is rolled back and the error
			// is returned instead of being thrown.
			CoreErrorInfo res = null;

			using (TransactionManager trans = DataRepository.Provider.CreateTransaction())
			{
				trans.BeginTransaction();

				try
				{
					Save(trans, systemViews);
					trans.Commit();
				}

				catch (Exception ex)
				{
					trans.Rollback();
					res = new CoreErrorInfo(ex);
				}
			}
			return res;
		}

		/// <summary>
		/// Overloads for callers that already hold a transaction. They neither commit nor roll
		/// back, so failures reach the caller.
		/// </summary>
		internal void Save(TransactionManager trm, SystemView systemView)
		{
			List<SystemView> l = new List<SystemView>();
			l.Add(systemView);
			Save(trm, l);
		}

		internal void Save(TransactionManager trm, IList<SystemView> systemViews)
		{
			// Of the three callbacks handed to DataHelper.Save, only the second does work here: it
			// calls AfterSave with the transaction and each saved item.
			DataHelper.Save(trm, systemViews, (tm, p) => { }, (tm, p) => AfterSave(tm, p), p => { }, _CoreStartupInfo);
		}

		/// <summary>
		/// Runs the user-settings deletes in the same transaction as the save. An exception
		/// propagates, and the public Save then rolls everything back.
		/// </summary>
		private void AfterSave(TransactionManager tm, SystemView systemView)
		{
			var deleteUserSettingsCommands = DeleteUserSettingsCommands(tm, systemView);

			// A null list means the item's state needs no deletes.
			if (deleteUserSettingsCommands != null)
			{
				foreach (var command in deleteUserSettingsCommands)
				{
					// Each command is disposed even if its execution throws.
					try { Utility.ExecuteNonQuery(tm, command); }
					finally { command.Dispose(); }
				}
			}
		}

        /// <summary>
        /// Returns the distinct TABNAME values of position rows that belong to the user's
        /// customization header and the given module. An unknown user gives an empty list, and a
        /// NULL TABNAME comes back as a null entry.
        /// </summary>
        public IList<string> GetViewNames(Guid UserID, string ModuleName, bool webMode)
        {
            List<string> list = new List<string>();
            SqlDatabase sqlDatabase = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Only one of these two fixed column names is ever inserted into the SQL text. webMode
            // true reads the user's web header column.
            var kp_col = webMode ? "SYS_CUSTOMIZEKP_WEB_ID" : "SYS_CUSTOMIZEKP_ID";
            using (DbCommand dbCommand = sqlDatabase.GetSqlStringCommand(@"Select distinct TABNAME from dbo.SYS_CUSTOMIZEPO
                                        Where SYS_CUSTOMIZEKP_ID in (Select " + kp_col + @" From dbo.SYS_BENUTZER
                                        Where SYS_BENUTZER_ID=@SYS_BENUTZER_ID) And MODNAME=@MODNAME"))
            {
                dbCommand.CommandTimeout = CommandTimeout;
                sqlDatabase.AddInParameter(dbCommand, "@SYS_BENUTZER_ID", DbType.Guid, UserID);
                sqlDatabase.AddInParameter(dbCommand, "@MODNAME", DbType.String, ModuleName);
                using (IDataReader reader = sqlDatabase.ExecuteReader(dbCommand))
                {
                    using (NullableDataReader ndr = new NullableDataReader(reader))
                    {
                        while (ndr.Read())
                        {
                            list.Add(ndr.GetNullableString(0));
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Maps each position row ID to its TABNAME for the user's header and module. This query
        /// always reads the non-web header column SYS_CUSTOMIZEKP_ID. Dictionary.Add throws if an
        /// ID appears twice.
        /// </summary>
        public IDictionary<Guid, string> GetViewDefinitions(Guid UserID, string ModuleName)
        {
            Dictionary<Guid, string> list = new Dictionary<Guid, string>();
            SqlDatabase sqlDatabase = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

            using (DbCommand dbCommand = sqlDatabase.GetSqlStringCommand(@"Select distinct TABNAME, SYS_CUSTOMIZEPO_ID from dbo.SYS_CUSTOMIZEPO
                                        Where SYS_CUSTOMIZEKP_ID in (Select SYS_CUSTOMIZEKP_ID From dbo.SYS_BENUTZER
                                        Where SYS_BENUTZER_ID=@SYS_BENUTZER_ID) And MODNAME=@MODNAME"))
            {
                sqlDatabase.AddInParameter(dbCommand, "@SYS_BENUTZER_ID", DbType.Guid, UserID);
                sqlDatabase.AddInParameter(dbCommand, "@MODNAME", DbType.String, ModuleName);

                using (IDataReader reader = sqlDatabase.ExecuteReader(dbCommand))
                {
                    using (NullableDataReader ndr = new NullableDataReader(reader))
                    {
                        while (ndr.Read())
                        {
                            list.Add(ndr.GetGuid(1), ndr.GetNullableString(0));
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Builds the column layout of one view for a user. Positions are joined to their header
        /// and to the user row through the header column chosen by webMode. A left join to the
        /// localisation tables supplies the header text and tooltip in the requested language, and
        /// the result is ordered by POSI.
        /// </summary>
        public IList<ViewColumnDefinition> GetViewColumnDefinitions(string moduleName, string viewName, string language, Guid userID, bool webMode = false)
        {
            var viewDefs = new List<ViewColumnDefinition>();

            SqlDatabase sqlDatabase = (SqlDatabase)DataRepository.Provider.CurrentDatabase;

            var kp_col = webMode ? "SYS_CUSTOMIZEKP_WEB_ID" : "SYS_CUSTOMIZEKP_ID";

            var sb = new StringBuilder();
            sb.Append("select distinct p.FIELDNAME,p.STATUS,p.POSI,");
            // VIEWONLY becomes a bit: 1 gives true, and any other value, including NULL, gives
            // false. Missing FIELDCATEGORY defaults to 1, FIXED to 0, and the header text to an
            // empty string.
            sb.Append(@"
            CASE p.VIEWONLY WHEN 1 THEN cast('TRUE' as bit)  ELSE cast('FALSE' as bit) END AS VIEWONLY,
            p.ANWEISUNG AS [RULE],p.NACHKOMMASTELLEN,p.VIEWCODE,p.DATATYP, isNULL(l.term, '') AS DEVAL,
            isNULL(p.FIELDCATEGORY, 1) as 'FieldCategory', isNULL(p.Fixed,0) AS FIXED, p.Comment AS COMMENT,
            p.SYS_CUSTOMIZEPO_ID as SYS_CUSTOMIZEPO_ID, l.ToolTip --dev-a 10.03.2022
            , p.SYSCODE_FUNC_TYPE  --dev-b 17.12.2021
            , p.FONT_ATTRIBUTES
            ");
            // Localisation terms are matched on the whole FIELDNAME. A field with no translation
            // in @SPRACHE still appears, with DEVAL ''.
            sb.Append(@" from dbo.SYS_CUSTOMIZEPO p inner join sys_customizekp k on p.SYS_CUSTOMIZEKP_ID=k.SYS_CUSTOMIZEKP_ID 
            inner join SYS_BENUTZER b ON b." + kp_col + @"=k.SYS_CUSTOMIZEKP_ID and b.SYS_BENUTZER_ID=@USERID
            left outer join SYS_CUSTOMLOCALISATIONKP lk on lk.TERM_ID=p.FIELDNAME --CASE WHEN (CHARINDEX('.', p.FIELDNAME) = 0) THEN p.FIELDNAME ELSE RIGHT(p.FIELDNAME, CHARINDEX('.', REVERSE(p.FIELDNAME)) - 1) END -- !!! use last part of FieldName (as temp. solution) !!!
            left outer join SYS_CUSTOMLOCALISATION l on l.SYS_CUSTOMLOCALISATIONKP_ID=lk.SYS_CUSTOMLOCALISATIONKP_ID and l.SPRACHE=@SPRACHE
            where p.TABNAME=@TABNAME and p.MODNAME=@MODNAME ORDER BY p.POSI");
            using (DbCommand dbCommand = sqlDatabase.GetSqlStringCommand(sb.ToString()))
            {
                // The parameters are added by name, so their order here does not have to follow
                // their order in the SQL.
                sqlDatabase.AddInParameter(dbCommand, "@TABNAME", DbType.String, viewName);
                sqlDatabase.AddInParameter(dbCommand, "@SPRACHE", DbType.String, language);
                sqlDatabase.AddInParameter(dbCommand, "@MODNAME", DbType.String, moduleName);
                sqlDatabase.AddInParameter(dbCommand, "@USERID", DbType.Guid, userID);
                dbCommand.CommandTimeout = CommandTimeout;
                using (IDataReader reader = sqlDatabase.ExecuteReader(dbCommand))
                {
                    using ( NullableDataReader ndr = new NullableDataReader(reader))
                    {
                        while (ndr.Read())
                        {
                            // The ISNULL in the query guarantees a FieldCategory value, which is
                            // why .Value can be read without a check. A NULL DATATYP stays a null
                            // FieldDataType.
                            viewDefs.Add(new ViewColumnDefinition
                            {
                                FieldName = ndr.GetNullableString("FIELDNAME"),
                                FieldDataType = (FieldDataType?)ndr.GetNullableInt32("DATATYP") ?? default(FieldDataType?),
                                Digits = ndr.GetNullableInt32("NACHKOMMASTELLEN"),
                                FieldCategory = (FieldCategory)ndr.GetNullableInt32("FieldCategory").Value,
                                HeaderText = ndr.GetNullableString("DEVAL"),
                                IsViewOnly = ndr.GetBoolean("VIEWONLY"),
                                Status = ndr.GetNullableString("STATUS"),
                                Fixed = ndr.GetNullableInt32("FIXED"),
                                Comment = ndr.GetNullableString("COMMENT"),
                                Rule = ndr.GetNullableString("RULE"),
                                Id = ndr.GetGuid("SYS_CUSTOMIZEPO_ID"),
                                ToolTip = ndr.GetNullableString("TOOLTIP"),
                                SysCodeFunction = Core.System.SystemViewHelper.ToSysCodeFunction(ndr.GetNullableInt32("SYSCODE_FUNC_TYPE")),
                                FontAttributes = ndr.GetNullableString("FONT_ATTRIBUTES")
                            });
                        }
                    }
                }
            }
            return viewDefs;
        }

        /// <summary>
        /// Builds, but does not run, the SYS_USERSETTINGS deletes for one saved view. Added items
        /// return null. Modified items return null unless an original value is recorded for
        /// SequentialNumber or Fixed. Items in any other state fall through and get the commands of
        /// their module.
        /// </summary>
        private IList<DbCommand> DeleteUserSettingsCommands(TransactionManager tm, SystemView systemView)
        {
            if (systemView.State() == ObjectState.Added) return null;
            if (systemView.State() == ObjectState.Modified)
            {
                object dummy;
                // The out value is ignored; only whether an original value exists matters.
                if (!systemView.GetOriginalValue("SequentialNumber", out dummy) && !systemView.GetOriginalValue("Fixed", out dummy)) return null;
            }

            var res = new List<DbCommand>();

            // Each call adds one parameterized DELETE on the transaction's connection to res.
            // AfterSave executes and disposes the commands later.
            Action<string, string> newDbCommand = (parameter, context) =>
            {
                string sql = @"DELETE FROM SYS_USERSETTINGS WHERE PARAMETER=@PARAMETER and KONTEXT=@KONTEXT";

                DbCommand dbCommand = tm.Connection.CreateCommand();
                dbCommand.CommandTimeout = CommandTimeout;
                dbCommand.CommandText = sql;
                tm.Database.AddInParameter(dbCommand, "@PARAMETER", DbType.String, parameter);
                tm.Database.AddInParameter(dbCommand, "@KONTEXT", DbType.String, context);
                res.Add(dbCommand);
            };

            // Module names are compared as the text of the ModuleName enum. A module with no
            // branch below returns an empty list rather than null, so AfterSave has nothing to
            // run.
            const string ctxArticleList = "CalculationViewModel";
            var viewname = systemView.ReferenceName;
            if (systemView.ModuleName == CommonUtils.EnumToString(ModuleName.CalculationEditor))
            {
                //calculationview / artikelliste                
                newDbCommand("CalculationViewModel.CalculationGridColumns[" + viewname + "].HiddenColumns", ctxArticleList);
                // Only the calculation editor keys its settings by view name. For example, view
                // "Standard" gives
                // "CalculationViewModel.CalculationGridColumns[Standard].ColumnWidths", next to
                // the HiddenColumns and ColumnOrder keys.
                newDbCommand("CalculationViewModel.CalculationGridColumns[" + viewname + "].ColumnWidths", ctxArticleList);
                newDbCommand("CalculationViewModel.CalculationGridColumns[" + viewname + "].ColumnOrder", ctxArticleList);
            }
            else if (systemView.ModuleName == CommonUtils.EnumToString(ModuleName.ConfigurationEditor))
            {
                // In the configuration editor only the Configurations and ConfigurationArticles
                // views produce a delete; other view names add nothing.
                const string ctxEditConfigLink = "ConfigurationEditorViewModel";
                //configurationnodeview
                if (viewname == CommonUtils.EnumToString(SystemViewName.Configurations))
                    newDbCommand("ConfigurationEditorView.BarManager.LayoutControl.LayoutGroup.LayoutGroup.TreeListControl.ConfigurationTreeList", ctxEditConfigLink);
                //sourcearticleview
                else if (viewname == CommonUtils.EnumToString(SystemViewName.ConfigurationArticles))
                    newDbCommand("ConfigurationEditorView.BarManager.LayoutControl.LayoutGroup.LayoutGroup.DXTabControl.DXTabItem.LayoutControl.LayoutGroup.TreeListControl.SourceConfigurationTreeList", ctxEditConfigLink);
            }
            else if (systemView.ModuleName == CommonUtils.EnumToString(ModuleName.Elements))
            {
                // From here on, the parameter is a fixed control path that does not contain the
                // view name. It matches the same settings rows whichever view of the module is
                // saved.
                const string ctxElements = "ElementsViewModel";
                //elementsview
                newDbCommand("ElementsView.LayoutControl.LayoutGroup.LayoutGroup.ElementsGridView.GridControl.gridElements", ctxElements);
            }
            else if (systemView.ModuleName == CommonUtils.EnumToString(ModuleName.ProjectList))
            {
                const string ctxProjectsAndProposals = "ProjectsAndProposalsViewModel";

                //projectview
                newDbCommand("ProjectsAndProposalsView.LayoutControl.LayoutGroup.LayoutGroup.TreeListControl.TreeListControlProjects", ctxProjectsAndProposals);
            }
            else if (systemView.ModuleName == CommonUtils.EnumToString(ModuleName.ProposalList))
            {
                //proposalview
                newDbCommand("ProjectsAndProposalsView.LayoutControl.LayoutGroup.LayoutGroup.GridControl.GridControlProposals", "ProjectsAndProposalsViewModel");
            }
            else if (systemView.ModuleName == CommonUtils.EnumToString(ModuleName.ConstructionKit))
            {
                const string ctxConstructionKit = "ConstructionKitViewModel";
                // The construction kit branch deletes one tree-list layout setting in its own
                // context.
                newDbCommand("ConstructionKitView.BarManager.LayoutControl.LayoutGroup.LayoutGroup.LayoutGroup.LayoutItem.TrackTreeListControl.treeListKit", ctxConstructionKit);
            }
            else if (systemView.ModuleName == CommonUtils.EnumToString(ModuleName.ElementData))
            {
                // The ElementData module clears a grid inside the configuration editor view, so
                // its context is the configuration editor's, not a context of its own.
                newDbCommand("ConfigurationEditorView.BarManager.LayoutControl.LayoutGroup.LayoutGroup.DXTabControl.DXTabItem.GridControl.ElementsGridControl", "ConfigurationEditorViewModel");
            }
            else if (systemView.ModuleName == CommonUtils.EnumToString(ModuleName.Configurator))
            {
                // The configurator branch clears the layout of its configuration tree list.
                newDbCommand("ConfiguratorView.DockLayoutManager.LayoutGroup.LayoutPanel.LayoutPanelContentPresenter.LayoutControl.LayoutGroup.TreeListControl.TreeListControlConfiguration", "ConfiguratorViewModel");
            }
            else if (systemView.ModuleName == CommonUtils.EnumToString(ModuleName.PricingEditor))
            {
                //pricingdialog - view
                newDbCommand("DialogView.Grid.ContentControl.PricingDialogView.LayoutControl.LayoutGroup.TreeListControl.PricingItemsTreeListControl", "PricingDialogViewModel");
            }
            else if (systemView.ModuleName == CommonUtils.EnumToString(ModuleName.PriceListEditor))
            {
                //pricelistdialog - view
                newDbCommand("DialogView.Grid.ContentControl.PricelistDialogView.DockPanel.TreeListControl.PriceListItemsTree", "PricelistDialogViewModel");
            }

            // The list may still be empty if the module matched but its view name did not.
            return res;
        }

        /// <summary>
        /// Reports whether any SystemView row has one of the given field names, by counting the
        /// matches.
        /// </summary>
        public bool ViewPositionExists(IList<string> fieldNames)
        {
            const string fieldNameName = "FieldName";
            int nrParams = fieldNames.Count;

            // An empty list returns false without querying, which also avoids building an empty
            // WHERE condition.
            if (nrParams == 0)
            {
                return false;
            }

            StringBuilder sb = new StringBuilder();
            List<string> viewnamenParameters = new List<string>();

            var whereCondArgs = new object[nrParams];

            for (int i = 0; i < fieldNames.Count; i++)
            {
                // With two names the condition becomes "FieldName = @p0 or FieldName = @p1", and
                // the parameter names p0 and p1 are collected to match.
                sb.AppendFormat("{0} = @p{1}", fieldNameName, i.ToString());
                if (i < (nrParams - 1))
                {
                    sb.Append(" or ");
                }
                viewnamenParameters.Add(string.Format("p{0}", i.ToString()));
                // Null names are searched as empty strings.
                whereCondArgs[i] = fieldNames[i] ?? "";
            }

            var ss = sb.ToString();
            // The mapper binds the values in the same order as the collected names p0..pN-1.
            var mapper = new CustomParameterMapper(viewnamenParameters.ToArray());

            return CountSystemViews(ss, mapper, whereCondArgs) > 0;
        }

        public int GetLastNumberOfTitleLine()
        {
            SqlDatabase db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Returns the next free TITLE number: 8 when the highest TITLE is 7, and 1 when the
            // table is empty or every TITLE is NULL. The unboxing cast requires the scalar to be
            // an int.
            return (int)db.ExecuteScalar(CommandType.Text, "SELECT isNULL(MAX(TITLE), 0) + 1 FROM SYS_CUSTOMIZEPO");
        }

        /// <summary>
        /// Replace table name prefix values in the SYS_CUSTOMIZEPO table.
        /// </summary>
        /// <remarks>There is no possibility to rename the table name prefix on the "client" side.
        /// The reason for this is that there are many places where this is use and changeing is
        /// a too complex method. The ReplaceFieldName() updates all field names in the SYS_CUSTOMIZEPO
        /// table whenever the table name prefix is changing. Be careful when using this method because 
        /// old field names can change to none valid field names. Only call this method on rename of 
        /// source tables (for example TDA_MDDP and customer function related tables).</remarks>
        public CoreErrorInfo ReplaceFieldName(string Prefix, string newValue, string oldValue)
        {
            // Stays null on success. On failure the error is captured and then the transaction is
            // rolled back.
            CoreErrorInfo res = null;

            using (TransactionManager trans = DataRepository.Provider.CreateTransaction())
            {
                trans.BeginTransaction();
                try
                {
                    SqlSystemViewsRepository.ReplaceFieldName(trans, Prefix, newValue, oldValue, _CoreStartupInfo);
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    res = new CoreErrorInfo(ex);
                    trans.Rollback();
                }
            }
            return res;
        }

        /// <summary>
        /// Static, so it can join a caller's transaction. Only rows whose FIELDNAME ends with
        /// Prefix + "." + oldValue are updated. REPLACE then changes every occurrence of oldValue
        /// in that name: with Prefix "T", oldValue "A" and newValue "B", "X.T.A" becomes "X.T.B".
        /// </summary>
        public static void ReplaceFieldName(TransactionManager trans, string Prefix, string newValue, string oldValue, ICoreStartupInfo _CoreStartupInfo)
        {
            using (DbCommand dbCommand = trans.Connection.CreateCommand())
            {
                dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                dbCommand.CommandText = @"UPDATE SYS_CUSTOMIZEPO set FIELDNAME=REPLACE(FIELDNAME,@oldValue,@newValue), CHG_USER = @CHG_USER where FIELDNAME like ('%'+@Prefix+'.'+@oldValue);";
                // Unlike the instance path, this reads LoginUserID straight from the passed
                // startup info. A null user ID is written to CHG_USER as NULL.
                object chg_user = _CoreStartupInfo.LoginUserID; chg_user = chg_user ?? DBNull.Value;
                trans.Database.AddInParameter(dbCommand, "@CHG_USER", DbType.Guid, chg_user);
                trans.Database.AddInParameter(dbCommand, "@Prefix", DbType.String, Prefix);
                trans.Database.AddInParameter(dbCommand, "@oldValue", DbType.String, oldValue);
                trans.Database.AddInParameter(dbCommand, "@newValue", DbType.String, newValue);
                Utility.ExecuteNonQuery(trans, dbCommand);
            }
        }

        /// <summary>
        /// Copies all positions of one view to a new header and view name. The copy is refused if
        /// the target header, module and name already have rows. On success, the copied rows are
        /// loaded back into ObjectData.
        /// </summary>
        public CopySystemViewResponse CopySystemView(Guid oldHeaderID, Guid newHeaderID, string moduleName, string oldViewName, string newViewName)
        {
            var res = new CopySystemViewResponse();

            // Counts rows with the new header, module and view name. ThreeParameterMapper binds
            // the three values to @p1, @p2 and @p3 in array order.
            var item = CountSystemViews(string.Format("{0}=@p1 and {1}=@p2 and {2}=@p3",
                                                                      SqlSystemViewsRepository.dbFieldNameSystemViewHeaderID,
                                                                      SqlSystemViewsRepository.dbFieldNameSystemViewModuleName,
                                                                      SqlSystemViewsRepository.dbFieldNameSystemViewReferenceName), new ThreeParameterMapper(), new object[] { newHeaderID, moduleName, newViewName });

            if (item > 0)
            {
                // The exception carries no message. Callers tell this case apart by the
                // CopySystemViewErrorInfoTag flag.
                res.ErrorInfo = new CoreErrorInfo(new Exception());
                res.ErrorInfo.Tag =
                    new CopySystemViewErrorInfoTag
                    {
                        SystemViewWithThisNameAlreadyExist = true
                    };
                return res;
            }

            // The insert runs in its own transaction. On failure the transaction is rolled back
            // and ObjectData stays unset.
            using (TransactionManager trans = DataRepository.Provider.CreateTransaction())
            {
                trans.BeginTransaction();
                try
                {
                    CopySystemView(trans, oldHeaderID, newHeaderID, moduleName, oldViewName, newViewName);

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    res.ErrorInfo = new CoreErrorInfo(ex);

                    trans.Rollback();

                    return res;
                }
            }

            // Reloads through the same three-column filter, now matching the rows the copy just
            // inserted.
            res.ObjectData = SelectSystemViews(string.Format("{0}=@p1 and {1}=@p2 and {2}=@p3",
                                                                      SqlSystemViewsRepository.dbFieldNameSystemViewHeaderID,
                                                                      SqlSystemViewsRepository.dbFieldNameSystemViewModuleName,
                                                                      SqlSystemViewsRepository.dbFieldNameSystemViewReferenceName), null, new ThreeParameterMapper(), new object[] { newHeaderID, moduleName, newViewName }, null);

            return res;
        }

        /// <summary>
        /// Runs one INSERT ... SELECT. If the source view has no rows, nothing is inserted and no
        /// error is raised.
        /// </summary>
        private void CopySystemView(TransactionManager trans, Guid oldHeaderID, Guid newHeaderID, string moduleName, string oldViewName, string newViewName)
        {
            using (DbCommand dbCommand = trans.Connection.CreateCommand())
            {
                dbCommand.CommandTimeout = CommandTimeout;
                // @Tabno is the highest TABNO for the new header and module plus one, and every
                // copied row shares it. Existing maximum 3 gives 4; no rows give 1. Rows are read
                // in POSI order and stamped with rec_chg_user as both creator and modifier.
                dbCommand.CommandText = @"BEGIN
	        DECLARE @Tabno int 
	        SELECT @Tabno= isNULL(max(TABNO),0) +1 FROM SYS_CUSTOMIZEPO WHERE SYS_CUSTOMIZEKP_ID=@NewKP_ID AND MODNAME=@ModuleName

	        insert into SYS_CUSTOMIZEPO (SYS_CUSTOMIZEKP_ID,MODNAME,TABNAME,FIELDNAME,STATUS,POSI,VIEWONLY,ANWEISUNG,NACHKOMMASTELLEN,VIEWCODE,DATATYP,REC_USER,CHG_USER,TABNO,FIXED,FIELDCATEGORY,COMMENT,
                      REQUIRED, TITLE, ALIGNMENT, FONTFORMAT, SYSCODE_FUNC_TYPE,FONT_ATTRIBUTES)
	           SELECT @NewKP_ID,@ModuleName,@NewViewName,FIELDNAME,STATUS,POSI,VIEWONLY,ANWEISUNG,NACHKOMMASTELLEN,VIEWCODE,DATATYP,@REC_USER,@CHG_USER,@Tabno,FIXED,FIELDCATEGORY,COMMENT,
                      REQUIRED, TITLE, ALIGNMENT, FONTFORMAT, SYSCODE_FUNC_TYPE, FONT_ATTRIBUTES
		        FROM SYS_CUSTOMIZEPO WHERE SYS_CUSTOMIZEKP_ID=@OldKP_ID AND MODNAME=@ModuleName AND TABNAME=@OldViewName ORDER BY POSI
	        END";
                trans.Database.AddInParameter(dbCommand, "@REC_USER", DbType.Guid, rec_chg_user);
                trans.Database.AddInParameter(dbCommand, "@CHG_USER", DbType.Guid, rec_chg_user);
                trans.Database.AddInParameter(dbCommand, "@OldKP_ID", DbType.Guid, oldHeaderID);
                trans.Database.AddInParameter(dbCommand, "@NewKP_ID", DbType.Guid, newHeaderID);
                trans.Database.AddInParameter(dbCommand, "@ModuleName", DbType.String, moduleName);
                trans.Database.AddInParameter(dbCommand, "@OldViewName", DbType.String, oldViewName);
                trans.Database.AddInParameter(dbCommand, "@NewViewName", DbType.String, newViewName);
                Utility.ExecuteNonQuery(trans, dbCommand);
            }
        }

        /// <summary>
        /// Builds an unsaved SystemView from the view item, with a new ID from the core utilities
        /// repository and fixed defaults for data type, sequential number and status.
        /// </summary>
        public SystemView NewSystemView(Guid headerID, ViewItem viewItem)
        {
            var coreUtilsRepository = DataRepository.Repository<ICoreUtilsRepository>();
            SystemView systemView = new SystemView();
            systemView.SystemViewItemID = coreUtilsRepository.GetNewGuid();
            systemView.SystemViewHeaderID = headerID;
            systemView.ModuleName = viewItem.ModuleName;
            systemView.ReferenceName = viewItem.ReferenceName;
            systemView.ReferenceNumber = viewItem.ReferenceNumber;
            systemView.DataType = Common.DataTransferObjects.Enums.FieldDataType.String;
            systemView.SequentialNumber = 0;
            systemView.Status = "00001";
            // Uses _CoreStartupInfo, which is set only by the constructor that takes an
            // ICoreStartupInfo.
            _CoreStartupInfo.AssignRecControlFields(systemView);
            return systemView;
        }

        /// <summary>
        /// Count the numer of rows in the result selection
        /// </summary>
        /// <param name="whereclause">Condition part of a where clause without the WHERE</param>
        /// <returns></returns>
        /// <remarks>whereclause cant be already uses. Use the parameterMapper version</remarks>
        public int CountSystemViews(FilterQueryBuilder fqb)
        {
            // Only the builder's condition and parameters are used. Its row limit and ordering do
            // not affect the count.
            return CountSystemViews(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }


        /// <summary>
        /// Count the numer of rows in the result selection
        /// </summary>
        /// <param name="whereclause">Condition part of a where clause without the WHERE</param>
        /// <returns></returns>
        /// <remarks>whereclause cant be already uses. Use the parameterMapper version</remarks>
        public int CountSystemViews(string where)
        {
            // No parameters are bound, so the condition must contain its own values.
            return CountSystemViews(where, null, null);
        }

        /// <summary>
        /// Count the numer of rows in the result selection
        /// </summary>
        /// <param name="whereclause">Condition part of a where clause without the WHERE</param>
        /// <returns></returns>
        public int CountSystemViews(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // The -1 is replaced whenever the query runs. Exceptions from the query propagate.
            int result = -1;
            var provider = DataRepository.Provider;
            using (var tm = provider.CreateTransaction())
            {
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // Example: where "A=1" on table T gives "select count(0) from (Select * from dbo.T
                // as _main Where A=1) as _sq_". The table is aliased _main, so conditions must use
                // plain or _main-qualified column names, not the table name.
                var selectClause = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", SqlSystemViewsRepository.dbTableName, whereClause);

                using (DbCommand selectCommand = tm.Database.GetSqlStringCommand(selectClause))
                {
                    selectCommand.CommandTimeout = provider.DefaultCommandTimeout;

                    // Parameters are bound only when values are given, and in that case a mapper
                    // must be passed as well.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(selectCommand, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    // COUNT returns an int, which matches the unboxing cast.
                    result = (int)tm.Database.ExecuteScalar(selectCommand);
                }
            }
            return result;
        }

        public SystemViews LoadByHeaderID(Guid headerID)
        {
            // PrimaryKeyParameterMapper is reused here just to bind the single @p1 value, which is
            // the header ID, so every row of that header is returned.
            return SelectSystemViews(string.Format("{0}=@p1", SqlSystemViewsRepository.dbFieldNameSystemViewHeaderID), null, new PrimaryKeyParameterMapper(), new object[] { headerID }, null);
        }

    }

}
