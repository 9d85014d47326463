/*
 * Adds a set of server operations to the project and configuration service, and most of them pass
 * their arguments straight to a helper service and return its result. The largest, GetKpiInfo,
 * runs one T-SQL batch that builds a temporary table of counts for each BUSIFIELD code and returns
 * that table in two shapes. The attribute-definition and calculation-data admin helpers are
 * created on first use and cached in fields. The configuration calculation data, category, claims
 * and address helpers are read from members set elsewhere. A user-stop event can be subscribed to
 * and raised through a public wrapper, and status texts are collected in a history.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZENSANIA.DataTransfer;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CalculationData;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

using PersonItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
using CompanyItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public partial class ProjectAndConfigurationService : ServiceBase, IProjectAndConfigurationService
    {
        /// <summary>
        /// Returns two tables built by one batch. The first has every KPI row, with a column for
        /// each BUSIFIELD code of the login language plus NoBFassigned. The second keeps only the
        /// columns where some count was above zero. Both end with SumOfKPIs and are ordered by
        /// LfdKPIs and then kpi2. Because LfdKPIs is nvarchar, the order is textual, so '2.10'
        /// sorts before '2.3'.
        /// </summary>
        public IList<DataTable> GetKpiInfo()
        {
            var database = DataRepository.Provider.CurrentDatabase;
            // The batch first builds the column list for #busi. Each SYS_CODES row of DATAGRP
            // 'BUSIFIELD' becomes '[BF<lfd>: <devs>] int default 0', with commas and spaces in
            // devs replaced by underscores, and STUFF removes the first 15 characters, exactly the
            // leading ' int default 0,'. A cursor then reads the same names together with a row 0
            // named NoBFassigned, which matches the fixed column, so rows whose BUSIFIELD is NULL
            // count under it through isNULL(BUSIFIELD,0). Replacing the commas keeps the later
            // comma-to-plus sum expression valid. @busi_devs is reused as the cursor's column
            // name.
            const string command = @"
declare @busi_DEVS nvarchar(2000), @tsql nvarchar(2000),@nonempty_cols nvarchar(2000),@sum_cols nvarchar(2000)
declare @busi_lfd int,@anz bigint, @kpi nvarchar(100), @tbs_lfd int,@kpi2 nvarchar(20)  --,@logsprache nvarchar(15), @sprache nvarchar(15)

--set @logsprache=@logsprache
--create BusiField_columns aus SYS_CODES in Temptab
select @busi_DEVS =stuff((SELECT ' int default 0,'+'[BF'+cast(lfd as varchar(2))+': '+replace(replace(devs,',','_'),' ','_')+']' from SYS_CODES where SPRACHE=@logsprache and DATAGRP = 'BUSIFIELD'  order by lfd  for xml PATH('') ),1,15,'') +' int default 0' ;
--select @busi_DEVS 
IF OBJECT_ID('tempdb..#busi') IS NOT NULL
    DROP TABLE #busi
	create table #busi (LfdKPIs nvarchar(10), kpi nvarchar(100), kpi2 nvarchar(20), [NoBFassigned] int default 0)

if @busi_devs is not null 
	set @tsql='alter table #busi add '+@busi_devs+';';	
execute (@tsql);

	set @tsql='alter table #busi add [SumOfKPIs] int;';	
execute (@tsql);

set  @nonempty_cols=''
declare busi cursor for  
 select LFD, 'BF'+cast(lfd as varchar(2))+': '+replace(replace(devs,',','_'),' ','_') from SYS_CODES where SPRACHE=@logsprache and DATAGRP = 'BUSIFIELD'
 union select 0,'NoBFassigned' order by lfd
open busi
fetch next from busi into @busi_lfd,@busi_devs
while @@FETCH_STATUS=0
begin

--1-
	select --1,'Anzahl Elemente',
	 @anz=count(*) from STAMM_BASE where STAMM_PRODGRP_ID in (select STAMM_PRODGRP_ID from STAMM_PRODGRP where isNULL(BUSIFIELD,0) =@busi_lfd) ;
	if not exists (select * from #busi where LfdKPIs='1')
		insert into #busi (LfdKPIs,kpi) values('1','CountElements');

	set @tsql='update #busi set ['+@busi_devs+'] ='+CAST(@anz as VARCHAR(40)) +' where LfdKPIs=''1'''; 
	exec sp_executesql @tsql;
	--  add to list nonempty columns
	if @anz >0 and @nonempty_cols not like ('%'+@busi_devs+'%')
		set  @nonempty_cols= @nonempty_cols+'['+@busi_devs+'],';

--2- Anzahl Elemente mit Textbausteinen

	declare tb cursor for 
	select 'CountElementsWithTE',' '+a.DEVS+' (' +a.Sprache+')', count(a.stamm_base_id), MIN(a.LFD)  from (
	select b.stamm_base_id,st.Sprache, tba.DEVS, tba.LFD from STAMM_BASE b
	inner join stamm_text st on st.STAMM_BASE_ID=b.STAMM_BASE_ID
	inner join (SELECT distinct lfd ,devs FROM SYS_CODES WHERE DATAGRP = 'TEXTBAUSTEINART' and sprache = @logsprache) tba on tba.LFD=st.TBSART
	inner join STAMM_PRODGRP pr on pr.STAMM_PRODGRP_ID=b.STAMM_PRODGRP_ID and isnull(pr.BUSIFIELD,0)=@busi_lfd
	) a group by a.DEVS,a.Sprache --having count(a.stamm_base_id)>0
	open tb
	fetch next from tb into @kpi,@kpi2,@anz, @tbs_lfd
	while @@FETCH_STATUS=0
	 begin
		if not exists (select * from #busi where kpi=@kpi and kpi2=@kpi2)
			insert into #busi (LfdKPIs,kpi,kpi2) values('2.'+cast( @tbs_lfd as nvarchar(2)), @kpi,@kpi2);
		
		set @tsql='update #busi set ['+@busi_devs+'] = '+CAST(@anz as VARCHAR(40)) +' where kpi='''+@kpi+''' and kpi2='''+@kpi2+''';';
		exec sp_executesql @tsql;

		if @anz >0 and @nonempty_cols not like ('%'+@busi_devs+'%')
		set  @nonempty_cols= @nonempty_cols+'['+@busi_devs+'],';

		fetch next from tb into @kpi,@kpi2,@anz, @tbs_lfd
	  end
	close tb
	deallocate tb

--3- Number of configurators

	select @anz=count(FO_CONFIGURATORKP_ID) from FO_CONFIGURATORKP where TOPFKZ = 1 and isNULL(BUSIFIELD,0) =@busi_lfd;
	if not exists (select * from #busi where LfdKPIs='3')
		insert into #busi (LfdKPIs,kpi) values(3,'CountConfigurators');

	set @tsql='update #busi set ['+@busi_devs+'] ='+CAST(@anz as VARCHAR(40)) +' where LfdKPIs=''3''';
	exec sp_executesql @tsql;

	if @anz >0 and @nonempty_cols not like ('%'+@busi_devs+'%')
		set  @nonempty_cols= @nonempty_cols+'['+@busi_devs+'],';

--4- Number of global attributes
	select @anz=count(*) from FO_MERKMALDEF where FO_CONFIGURATORKP_ID in 
	(select FO_CONFIGURATORKP_ID from FO_CONFIGURATORKP where TOPFKZ = 1 and isNULL(BUSIFIELD,0) =@busi_lfd);
	if not exists (select * from #busi where LfdKPIs='4')
		 insert into #busi (LfdKPIs,kpi) values(4,'CountGlobalAttributs');

	set @tsql='update #busi set ['+@busi_devs+'] ='+CAST(@anz as VARCHAR(40)) +' where LfdKPIs=''4''';
	exec sp_executesql @tsql;

	if @anz >0 and @nonempty_cols not like ('%'+@busi_devs+'%')
		set  @nonempty_cols= @nonempty_cols+'['+@busi_devs+'],';

/* 19.05.2021. CountMandatoryGlobalAttributs cancelled
--5- Number of global attributes that can or must be entered
	select @anz=count(*) from FO_MERKMALDEF where isnull(MUSTFILL,0)=1 and FO_CONFIGURATORKP_ID in 
	(select FO_CONFIGURATORKP_ID from FO_CONFIGURATORKP where TOPFKZ = 1 and isNULL(BUSIFIELD,0) =@busi_lfd);
	if not exists (select * from #busi where LfdKPIs='5')
		 insert into #busi (LfdKPIs,kpi) values(5,'CountMandatoryGlobalAttributs');

	set @tsql='update #busi set ['+@busi_devs+'] ='+CAST(@anz as VARCHAR(40)) +' where LfdKPIs=''5''';
	exec sp_executesql @tsql;

	if @anz >0 and @nonempty_cols not like ('%'+@busi_devs+'%')
		set  @nonempty_cols= @nonempty_cols+'['+@busi_devs+'],';
*/
--5- Anzahl Auswahlregeln
	select @anz=count(logkp.FO_MERKMALLOGKP_ID) from FO_MERKMALLOGKP logkp 
	inner join FO_CONFIGURATORKP kp on  kp.FO_CONFIGURATORKP_ID=logkp.FO_CONFIGURATORKP_ID
	inner join stamm_baukasten bk on bk.STAMM_BAUKASTENKP_ID=kp.STAMM_BAUKASTENKP_ID and PAREN is null
	inner join STAMM_BASE b on b.STAMM_BASE_ID= bk.STAMM_BASE_ID
	inner join STAMM_PRODGRP pr on pr.STAMM_PRODGRP_ID=b.STAMM_PRODGRP_ID and isnull(pr.BUSIFIELD,0)=@busi_lfd
	where logkp.TKZ='A';
  	if not exists (select * from #busi where LfdKPIs='5')
		 insert into #busi (LfdKPIs,kpi) values(5,'CountSelectionRules');

	set @tsql='update #busi set ['+@busi_devs+'] ='+CAST(@anz as VARCHAR(40)) +' where LfdKPIs=''5''';
	exec sp_executesql @tsql;

	if @anz >0 and @nonempty_cols not like ('%'+@busi_devs+'%')
		set  @nonempty_cols= @nonempty_cols+'['+@busi_devs+'],';

--6- Anzahl Auswahlregeln mit BT
	select @anz=count(a.id) from (
	select distinct logkp.FO_MERKMALLOGKP_ID id from FO_MERKMALLOGKP logkp
	inner join FO_MERKMALLOGBT bt on logkp.FO_MERKMALLOGKP_ID=bt.FO_MERKMALLOGKP_ID --and 
	inner join FO_CONFIGURATORKP kp on  kp.FO_CONFIGURATORKP_ID=logkp.FO_CONFIGURATORKP_ID
	inner join stamm_baukasten bk on bk.STAMM_BAUKASTENKP_ID=kp.STAMM_BAUKASTENKP_ID and PAREN is null
	inner join STAMM_BASE b on b.STAMM_BASE_ID= bk.STAMM_BASE_ID
	inner join STAMM_PRODGRP pr on pr.STAMM_PRODGRP_ID=b.STAMM_PRODGRP_ID and isnull(pr.BUSIFIELD,0)=@busi_lfd  
	WHERE logkp.TKZ='A') a ; 
  	if not exists (select * from #busi where LfdKPIs='6')
		 insert into #busi (LfdKPIs,kpi) values(6,'CountSelectionRulesWithConditions');

	set @tsql='update #busi set ['+@busi_devs+'] ='+CAST(@anz as VARCHAR(40)) +' where LfdKPIs=''6''';
	exec sp_executesql @tsql;

	if @anz >0 and @nonempty_cols not like ('%'+@busi_devs+'%')
		set  @nonempty_cols= @nonempty_cols+'['+@busi_devs+'],';

--7- Anzahl Erfassungsregeln
	select @anz=count(logkp.FO_MERKMALLOGKP_ID) from FO_MERKMALLOGKP logkp 
	inner join FO_CONFIGURATORKP kp on  kp.FO_CONFIGURATORKP_ID=logkp.FO_CONFIGURATORKP_ID
	inner join stamm_baukasten bk on bk.STAMM_BAUKASTENKP_ID=kp.STAMM_BAUKASTENKP_ID and PAREN is null
	inner join STAMM_BASE b on b.STAMM_BASE_ID= bk.STAMM_BASE_ID
	inner join STAMM_PRODGRP pr on pr.STAMM_PRODGRP_ID=b.STAMM_PRODGRP_ID and isnull(pr.BUSIFIELD,0)=@busi_lfd
	where logkp.TKZ='E';
  	if not exists (select * from #busi where LfdKPIs='7')
		 insert into #busi (LfdKPIs,kpi) values(7,'CountAttributeRules');

	set @tsql='update #busi set ['+@busi_devs+'] ='+CAST(@anz as VARCHAR(40)) +' where LfdKPIs=''7''';
	exec sp_executesql @tsql;

	if @anz >0 and @nonempty_cols not like ('%'+@busi_devs+'%')
		set  @nonempty_cols= @nonempty_cols+'['+@busi_devs+'],';
		
 fetch next from busi into @busi_lfd,@busi_devs
 end
 close busi
 deallocate busi

 if len(@nonempty_cols)>0
 begin
 set @nonempty_cols =left(@nonempty_cols, len(@nonempty_cols)-1);
 set @sum_cols= replace (@nonempty_cols, ',','+');
 set @tsql='update #busi set [SumOfKPIs]='+@sum_cols+';'
 exec sp_executesql @tsql;
 end

--(1) select all columns
select * from #busi order by 1,3;

--(2) select @nonempty_cols
if len(@nonempty_cols)>0
	set @tsql='select LfdKPIs, kpi, kpi2,'+@nonempty_cols+',[SumOfKPIs] from #busi order by 1,3';
else
	set @tsql='select LfdKPIs, kpi, kpi2,[SumOfKPIs] from #busi order by 1,3';
exec sp_executesql @tsql;

drop table #busi
";

            // For each cursor column the batch fills these rows: 1 (CountElements); 2.<text type
            // lfd> (elements with texts of one type and language, with kpi2 like ' devs
            // (Sprache)'); 3 (configurators with TOPFKZ = 1); 4 (their FO_MERKMALDEF rows); 5 and
            // 7 (FO_MERKMALLOGKP rows with TKZ 'A' and 'E'); and 6 (distinct 'A' rows that have a
            // FO_MERKMALLOGBT entry). A row is inserted only when it does not exist yet, and later
            // passes only update their own column, so cells never reached keep the default 0.
            DataSet dataSet;

            // The batch reads @logsprache as a parameter, so both the BUSIFIELD column labels and
            // the text types used for the 2.x rows come from the caller's login language.
            var logsprache = IdentityService.LoginLanguage;
            using (var dbCommand = database.GetSqlStringCommand(command))
            {
                // Uses the provider's default timeout, because the batch runs several counting
                // queries for every BUSIFIELD code.
                dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                database.AddInParameter(dbCommand, "@logsprache", DbType.String, logsprache);

                // ExecuteDataSet collects each result set as a table. The ALTER and UPDATE
                // statements return none, so the two final SELECTs become Tables[0] and Tables[1].
                dataSet = database.ExecuteDataSet(dbCommand);
            }

            // A column joins @nonempty_cols once, the first time any of its counts is above zero.
            // For the list '[BF1: A],[NoBFassigned],' the trailing comma is cut and the commas
            // become '+', which gives SumOfKPIs = [BF1: A]+[NoBFassigned]. If no count was above
            // zero, SumOfKPIs keeps NULL because it has no default, and the second table has only
            // LfdKPIs, kpi, kpi2 and SumOfKPIs.
            return new[] { dataSet.Tables[0], dataSet.Tables[1] };
        }

        public string GetDatabaseName()
        {
            // The connection string is upper-cased before it is parsed, so the result is always in
            // capitals: 'Data Source=srv;Initial Catalog=Prod' gives 'PROD@SRV'.
            var sqlConnectionStringBuilder = new Microsoft.Data.SqlClient.SqlConnectionStringBuilder(
                DataRepository.Provider.CurrentDatabase.ConnectionStringWithoutCredentials.ToUpper());
            return sqlConnectionStringBuilder?.InitialCatalog + "@" + sqlConnectionStringBuilder?.DataSource;
        }

        #region Events

        /// <summary>
        /// Backing delegate for the stop notification. The public event below only forwards add and
        /// remove to it.
        /// </summary>
        private event EventHandler CurrentActionStoppedByUser;

        public event EventHandler CurrentActionStoppedByUserEvent
        {
            add { CurrentActionStoppedByUser += value; }
            remove { CurrentActionStoppedByUser -= value; }
        }

        /// <summary>
        /// Raises the stop event with this service as sender and EventArgs.Empty. With no
        /// subscribers the call does nothing.
        /// </summary>
        public void SetCurrentActionStoppedByUser()
        {
            if (CurrentActionStoppedByUser != null)
            {
                CurrentActionStoppedByUser.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Reads the calculation view names for the given user through the IConfigurationRepository
        /// resolved by IdentityService.
        /// </summary>
        public IEnumerable<string> GetViewNames(Guid userID)
        {
            using (new DebugStopWatch("GetViewNames"))
            {
                return IdentityService.Repository<IConfigurationRepository>().GetCalculationViewNames(userID);
            }
        }

        public SysCodes LoadAllSysCodes(string language)
        {
            using (new DebugStopWatch("LoadAllSysCodes"))
            {
                return SysCodesService.GetSysCodesCache(language);
            }
        }
        
        /// <summary>
        /// Reads the CustomConfigurationItemOrigins setting as a comma-separated list. Entries are
        /// not trimmed, so 'A, B' yields 'A' and ' B'. A null or empty setting returns null rather
        /// than an empty list, so callers must check for null.
        /// </summary>
        public List<string> GetCustomConfigurationItemOrigins()
        {
            var customOriginsList = SysSettingsService.GetParameterValue(SysSettingsParameter.CustomConfigurationItemOrigins);
            if (!string.IsNullOrEmpty(customOriginsList))
            {
                return customOriginsList.Split(',').ToList();
            }
            return null;
        }

        public string GetApplicationTitle()
        {
            return SysSettingsService.GetParameterValue(SysSettingsParameter.ApplicationTitle);
        }

        /// <summary>
        /// Null or empty texts are ignored, so the history holds only real messages. Each accepted
        /// text becomes one StatusBarHistoryEntry.
        /// </summary>
        public void SetStatusText(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                StatusBarHistory.Add(new StatusBarHistoryEntry(text));
            }
        }

        /// <summary>
        /// Returns the whole history as the single string its ToString produces.
        /// </summary>
        public string GetStatusBarHistory()
        {
            return StatusBarHistory.ToString();
        }

        public IEnumerable<ViewColumnDefinition> GetCalculationColumnDefinitions(string viewName, string language, Guid userID, Guid internalProposalID)
        {
            using (new DebugStopWatch("GetCalculationColumnDefinitions"))
            {
                // Loads the definitions for the view, language and user first. The same result
                // object is then passed to ProposalService with the proposal id for header
                // substitution, and afterwards returned.
                var result = IdentityService.Repository<IConfigurationRepository>().GetCalculationColumnDefinitions(viewName, language, userID);
                ProposalService.SubstituteCalculationColumnDefinitionsHeaders(result, internalProposalID);

                return result;
            }
        }

        public List<CacheInfo> GetCacheInfo()
        {
            return CachingService.GetCacheInfo();
        }
        
        #region AttributeDefinitions

        /// <summary>
        /// Created on first access with the shared validator, identity and caching services, then
        /// kept in attributeDefinitionsService, so every later call in this region uses the same
        /// instance.
        /// </summary>
        public AttributeDefinitionsService AttributeDefinitionsService =>
            attributeDefinitionsService ?? (attributeDefinitionsService = new AttributeDefinitionsService(ServerValidator, IdentityService, CachingService));

        public CoreErrorInfo SaveAttributeDefinitions(IList<AttributeDefinitionItem> attrItems)
        {
            return AttributeDefinitionsService.Save(attrItems);
        }

        public AttributeDefinitionItem NewAttributeDefinitionItem()
        {
            return AttributeDefinitionsService.NewAttributeDefinitionItem();
        }

        public AttributeRangeValuesDictionary GetLocalAttributeRangeValues(IList<Guid> localAttributeIDs)
        {
            return AttributeDefinitionsService.GetLocalAttributeRangeValues(localAttributeIDs);
        }

        public CoreErrorInfo SaveAttributeRangeValues(IList<AttributeRangeValue> attributeRangeValues)
        {
            return AttributeDefinitionsService.SaveAttributeRangeValues(attributeRangeValues);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions.AttributeDefinitions GetAttributeDefinitionByClassificationID(Guid classificationID)
        {
            return AttributeDefinitionsService.GetAttributeDefinitionByClassificationID(classificationID);
        }

        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions.AttributeDefinitions GetAttributeDefinitionsByAttributeNames(IEnumerable<string> attributeDefinitionItemNames)
        {
            return AttributeDefinitionsService.GetAttributeDefinitionsByAttributeNames(attributeDefinitionItemNames);
        }

        public AttributeRangeValue NewAttributeRangeValue()
        {
            return AttributeDefinitionsService.NewAttributeRangeValues();
        }

        public CoreErrorInfo CopyAttributeDefinitionItem(Guid copyFromLocalAttributeID, Guid internalClassificationID, string attributeName)
        {
            return AttributeDefinitionsService.Copy(copyFromLocalAttributeID, internalClassificationID, attributeName);
        }
        #endregion

        #region CalculationData

        /// <summary>
        /// Created on first access and cached like AttributeDefinitionsService, but it needs only
        /// IdentityService.
        /// </summary>
        public ICalculationDataAdminService CalculationDataAdminService => calculationDataAdminService ??
            (calculationDataAdminService = new CalculationDataAdminService(IdentityService));
        public CalculationDataColumns GetCalculationDataColumns(CalculationDataTableType tableType)
        {
            return CalculationDataAdminService.GetCalculationDataColumns(tableType);
        }

        public CoreErrorInfo AlterCalculationDataTables(CalculationDataColumns columns)
        {
            var result =  CalculationDataAdminService.AlterCalculationDataTables(columns);
            // A null CoreErrorInfo means the alteration succeeded. Only then is the
            // structure-updated notification sent, so a failed alteration sends none.
            if (result == null)
            {
                // Specifically to notify Presenter
                ElementsService.NotifyCalculationDataTableStructureUpdated();
            }

            return result;
        }

        public Dictionary<string, string> GetStammCalculationFilterCriteria()
        {
            return CalculationDataService.GetStammCalculationFilterCriteria();
        }

        /// <summary>
        /// Read-only, so it can only be set during construction of this class.
        /// </summary>
        // declared in another part: public IConfigurationCalculationDataService ConfigurationCalculationDataService { get; }

        public Result<ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationData> GetAvailableCalculationViews(LoadViewColumnsParameter parameter)
        {
            return ConfigurationCalculationDataService.LoadViews(parameter);
        }

        public ConditionalCalculationDataChanges SetCalculationDataValue(Guid componentId, ConfigurationCalculationDataColumnBase configurationCalculationDataColumn, string value, string oldValue,
            PropertyValueSource valueSource, ConfigurationCalculationDataColumnView calculationDataColumnView, out object resultValue, out CoreErrorInfo errorInfo)
        {
            return ConfigurationCalculationDataService.SetCalculationDataValue(componentId, configurationCalculationDataColumn, value, oldValue, valueSource, calculationDataColumnView,
                out resultValue, out errorInfo);
        }

        public void ReplaceCalculationValues(IEnumerable<Guid> componentIds, ConfigurationCalculationDataColumnBase configurationCalculationDataColumn,
            ConfigurationCalculationDataColumnView calculationDataColumnView, object searchValue, object replaceValue)
        {
            ConfigurationCalculationDataService.ReplaceCalculationValues(componentIds, configurationCalculationDataColumn, calculationDataColumnView, searchValue, replaceValue);
        }

        public Dictionary<Guid, string> GetCalculationViewHeaders(string calculationDataColumnViewName, Guid internalProposalId)
        {
            return ConfigurationCalculationDataService.GetCalculationViewHeaders(calculationDataColumnViewName, internalProposalId);
        }

        public void FireOnCalculationViewInitialized(CalculationGridDataSource calculationGridDataSource)
        {
            ConfigurationCalculationDataService.FireOnCalculationViewInitialized(calculationGridDataSource);
        }

        public CalculationDataRegularFieldRangeValues GetCalculationDataRegularFieldRangeValues(string fieldName)
        {
            return ConfigurationCalculationDataService.GetCalculationDataRegularFieldRangeValues(fieldName);
        }

        public CoreErrorInfo SetSpecializedCalculationDataFieldValue(Guid componentID, string fieldName, object value)
        {
            return ConfigurationCalculationDataService.SetSpecializedCalculationDataFieldValue(componentID, fieldName, value);
        }

        public CoreErrorInfo UnspecializeAllCalculationData(Guid componentID)
        {
            return ConfigurationCalculationDataService.UnspecializeAllCalculationData(componentID);
        }

        public ConditionalPropertyDataChanges ProcessStammCalculationDataItemFilterCriterion(Guid componentId, string propertyBreadCrumb)
        {
            return ConfigurationCalculationDataService.ProcessStammCalculationDataItemFilterCriterion(componentId, propertyBreadCrumb);
        }
        #endregion

        #region Category

        /// <summary>
        /// Settable from outside. Only NewCategory handles a missing service; the other category
        /// methods call it directly.
        /// </summary>
        // declared in another part: public ICategoryService CategoryService { get; set; }

        public Guid NewCategory(Dictionary<System.Globalization.CultureInfo, string> dict, Guid? parent, Common.DataTransferObjects.Enums.CategoryType type)
        {
            // With no CategoryService set, the null-conditional call yields null and the method
            // returns Guid.Empty, so callers must read Guid.Empty as "no category created".
            return CategoryService?.NewCategory(dict, parent, type) ?? Guid.Empty;
        }

        public void RemoveCategory(Guid categoryId, bool removeChildren)
        {
            CategoryService.RemoveCategory(categoryId, removeChildren);
        }

        public Category GetCategoryById(Guid? id)
        {
            return CategoryService.GetCategoryById(id);
        }

        public List<Guid> GetSubCategories(Guid categoryId)
        {
            return CategoryService.GetSubCategories(categoryId);
        }

        public OperationResult SaveCategory(Category category)
        {
            return CategoryService.SaveCategory(category);
        }
        #endregion

        #region Claims
        /// <summary>
        /// Read-only, so it can only be set during construction of this class.
        /// </summary>
        // declared in another part: ClaimsService ClaimsService { get; }
        public IEnumerable<ClaimInfo> GetClaimsHierarchie()
        {
            return ClaimsService.GetClaimsHierarchie();
        }

        public GroupRights GetUserGroupRights(ILBUsergroup userGroup)
        {
            return ClaimsService.GetUserGroupClaims(userGroup);
        }

        public bool AddClaim(Guid lbUserGroupId, string resource, string action)
        {
            return ClaimsService.Add(lbUserGroupId, resource, action);
        }

        public bool RemoveClaim(Guid lbUserGroupId, string resource, string action)
        {
            return ClaimsService.Remove(lbUserGroupId, resource, action);
        }

        public bool ChangePassword(LBUser lbUser, string oldPassword, string newPassword)
        {
            return ClaimsService.ChangePassword(lbUser, oldPassword, newPassword);
        }

        public bool ChangeAnotherUsersPassword(LBUser user, string newPassword)
        {
            return ClaimsService.ChangeAnotherUsersPassword(user, newPassword);
        }

        public void FixAllCheckSums()
        {
            ClaimsService.FixAllCheckSums();
        }
        public void AddCustomClaim(ClaimInfo customClaim)
        {
            ClaimsService.AddCustomClaim(customClaim);
        }

        public void RemoveCustomClaim(ClaimInfo customClaim)
        {
            ClaimsService.RemoveCustomClaim(customClaim);
        }
        #endregion
        #region AddressData

        /// <summary>
        /// Returns the companiesAndPersonsService field as is. Unlike the attribute and
        /// calculation-data helpers it is not created here on first use, so it must be assigned
        /// before any address method below is called.
        /// </summary>
        public ICompaniesAndPersonsService CompaniesAndPersonsService => companiesAndPersonsService;
        public Companies GetCompanies()
        {
            return CompaniesAndPersonsService.GetCompanies();
        }
        public CompaniesResponse GetCompaniesWithFilter(FilterQuery filterCompany, NavigationSource? navigationSource)
        {
            return CompaniesAndPersonsService.GetCompaniesWithFilter(filterCompany, navigationSource);
        }
        public Persons GetPersonsByCompanyID(Guid companyID)
        {
            return CompaniesAndPersonsService.GetPersonsByCompanyID(companyID);
        }

        public CoreErrorInfo SaveCompany(CompanyItem companyItem)
        {
            return CompaniesAndPersonsService.SaveCompany(companyItem);
        }

        public CoreErrorInfo DeleteCompany(Guid ID, DeleteByPrimaryKeySettings settings)
        {
            return CompaniesAndPersonsService.DeleteCompany(ID, settings);
        }

        public CompanyItem GetCompanyByPrimaryKey(Guid ID)
        {
            return CompaniesAndPersonsService.GetCompanyByPrimaryKey(ID);
        }

        public PersonItem GetPersonByPrimaryKey(Guid ID)
        {
            return CompaniesAndPersonsService.GetPersonByPrimaryKey(ID);
        }
        #endregion
    }
}
