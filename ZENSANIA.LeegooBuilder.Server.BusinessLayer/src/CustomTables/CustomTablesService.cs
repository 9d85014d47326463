/*
 * Serves custom-table operations by forwarding each call to one of two repositories: schema, query
 * and data work goes to an ICustomTablesRepository fetched from IdentityService on each call,
 * while the custom table list and access rights go to the injected CustomTableRepository. Two
 * methods combine both: deleting tables also removes their list entries, and
 * GetTablesWithCustomInfos pairs each table with its list entry. Ad hoc SQL is gated by a
 * permission check together with SqlQueryCheckHelper, and can stream info messages to the client
 * while it runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.CustomTables;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Localization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomTables
{
    public class CustomTablesService : ServiceBase, ICustomTablesService
    {
        private readonly CustomTableRepository _customTableRepository;
        /// <summary>
        /// Channel for pushing query info messages; when it is null, ExecuteCustomSqlQuery uses the
        /// plain repository call instead.
        /// </summary>
        protected IClientCommunicationService Client { get; }

        public CustomTablesService(IClientCommunicationService client, IIdentityService identityService, CustomTableRepository customTableRepository)
            : base(identityService)
        {
            Client = client;
            _customTableRepository = customTableRepository;
        }

        public CoreErrorInfo DeleteCustomTables(IList<string> tableNames)
        {
            // Tables are dropped first, and list entries are removed only when the repository
            // returns no error, so a failed drop leaves the custom table list unchanged.
            var err = IdentityService.Repository<ICustomTablesRepository>().DeleteTables(tableNames);
            if (err == null)
            {
                // Can handle deleting the table itself and updating the Custom Table List
                foreach (var tableName in tableNames)
                {
                    DeleteCustomTableFromList(tableName);
                }
            }
            return err;
        }

        public CoreErrorInfo ExecuteCustomSqlQuery(SqlQuery query, out DataTable dataTable, bool clientCommunication, IIdentityService identityService)
        {
            dataTable = null;
            // The query is refused only when both tests fail, so a caller without the
            // ExecuteNonRestrictedQuery right may still run statements the helper judges
            // select-only. For example, without the right "SELECT * FROM T" runs, but "DELETE FROM
            // T" returns the restricted-query error with dataTable left null. The right is checked
            // on the passed identityService's principal, while the repository below comes from
            // this service's own IdentityService.
            if (!LeegooBuilderPrincipalPermission.CheckAccess<SecurityResource>(identityService.ClaimsPrincipal, () => SecurityAction.CustomTables.ExecuteNonRestrictedQuery) && !SqlQueryCheckHelper.IsSelectOnlyQuery(query.SQL))
            {
                return new CoreErrorInfo(new SqlQueryExecuteRestrictedException("MSG_ExecuteRestrictedQuery"));
            }

            var target = IdentityService.Repository<ICustomTablesRepository>();
            // With a client channel, the callback overload is used and its info messages are
            // forwarded to the client; the call runs on a task and this thread blocks on Wait
            // until it ends, then unpacks the response into dataTable and the error.
            if (clientCommunication && Client != null)
            {
                // Run the method to execute the query in a separate thread
                CustomSqlQueryResponse result = null;
                Task.Factory.StartNew(() =>
                {
                    Action<CustomTablesSqlQueryInfoMessage> informationCallback = null;
                    if (clientCommunication && Client != null)
                    {
                        informationCallback = x => Client.UpdateCustomTablesSqlQueryInfoMessage(x);
                    }
                    result = target.ExecuteCustomSqlQuery(query, informationCallback);
                }).Wait();

                dataTable = result.ObjectData;
                return result.ErrorInfo;
            }

            // Without client communication, the out-parameter overload fills dataTable directly.
            return target.ExecuteCustomSqlQuery(query, out dataTable);
        }

        public CoreErrorInfo ExecuteCustomTableQuery(TableQuery query, out DataTable dataTable)
        {
            return IdentityService.Repository<ICustomTablesRepository>().ExecuteCustomTableQuery(query, out dataTable);
        }

        public Columns GetCustomTableColumns(string tableName)
        {
            return IdentityService.Repository<ICustomTablesRepository>().GetCustomTableColumns(tableName);
        }

        public Indexes GetCustomTableIndexes(string tableName)
        {
            return IdentityService.Repository<ICustomTablesRepository>().GetCustomTableIndexes(tableName);
        }

        public Tables GetCustomTables(string filter)
        {
            return IdentityService.Repository<ICustomTablesRepository>().GetCustomTables(filter);
        }

        public string GetTableQuerySql(TableQuery query)
        {
            return IdentityService.Repository<ICustomTablesRepository>().GetTableQuerySql(query);
        }

        public CoreErrorInfo SaveCustomTableDesign(Table table)
        {
            return IdentityService.Repository<ICustomTablesRepository>().SaveDesign(table);
        }

        public CoreErrorInfo SaveCustomTableResultData(ResultData data, bool purgeTableBeforeSave)
        {
            return IdentityService.Repository<ICustomTablesRepository>().SaveResultData(data, purgeTableBeforeSave);
        }

        public Result<CustomTableRightInfos> GetCustomTableRights(Guid customTableID)
        {
            return _customTableRepository.GetCustomTableRights(customTableID);
        }

        public Result<CustomTableRightInfos> GetCustomTableRightsForUser(Guid userId)
        {
            return _customTableRepository.GetCustomTableRightsForUser(userId);
        }

        public Result SaveCustomTableRights(CustomTableRightInfos customTableRightInfos,
            Guid? customTableIdForEntriesToRemove)
        {
            return _customTableRepository.SaveCustomTableRights(customTableRightInfos, customTableIdForEntriesToRemove);
        }

        public Result<CustomTableInfos> LoadCustomTableList()
        {
            return _customTableRepository.LoadCustomTableList();
        }

        public Result<CustomTableInfo> CreateCustomTableInList(string tableName, bool setIsDynamicEntityRelevant)
        {
            return _customTableRepository.CreateCustomTableInList(tableName, setIsDynamicEntityRelevant);
        }

        /// <summary>
        /// Private, and called only from DeleteCustomTables, so list entries are removed by table
        /// name after a successful drop.
        /// </summary>
        private Result DeleteCustomTableFromList(string customTableName)
        {
            return _customTableRepository.DeleteCustomTableFromList(customTableName);
        }

        public Result SaveCustomTableInfo(CustomTableInfo customTableInfo)
        {
            return _customTableRepository.SaveCustomTableInfo(customTableInfo);
        }

        public Result<TablesWithCustomInfos> GetTablesWithCustomInfos(string filter)
        {
            // Tables are read before the list is loaded; if the list load fails, that failure is
            // wrapped as this method's result and the tables are discarded.
            var tables = GetCustomTables(filter);

            var customTableInfosResult = LoadCustomTableList();
            if (!customTableInfosResult.Successful)
            {
                return new Result<TablesWithCustomInfos>(customTableInfosResult);
            }

            var result = new TablesWithCustomInfos();
            var customTableInfos = customTableInfosResult.Value;
            foreach (var table in tables)
            {
                // Matching uses case-sensitive string equality on TableName; a table without an
                // entry gets a null CustomTableInfo, and with duplicate names the first entry
                // wins. For example, tables A and B with a list entry only for A give A paired
                // with its entry and B with null.
                var customTableInfo = customTableInfos.FirstOrDefault(x => x.TableName == table.TableName);
                var tableWithCustomInfo = new TableWithCustomInfo(table)
                {
                    CustomTableInfo = customTableInfo
                };
                result.Add(tableWithCustomInfo);
            }

            return new Ok<TablesWithCustomInfos>(result);
        }
    }
}
