/*
 * Reads region profile names from the database in two ways. GetSysProfilesAsync opens its own
 * context from the factory and applies the caller's query settings, and GetSysProfiles blocks on
 * it. GetSysProfile and the two Load methods go through the region profiles repository reached via
 * the identity service instead.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.BasicHelpers.DynamicQueryHelper;
using ZENSANIA.EntityHelpers.Extensions;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SysProfile
{
    /// <summary>
    /// Implementierung des <see cref="ISysProfileService"/>
    /// </summary>
    [IsScriptRelevant]
    public class SysProfileService : ServiceBase, ISysProfileService
    {
        private readonly LeegooContextFactory _dbFactory;

        public Result<ApplyQueryResult<List<string>>> GetSysProfiles(GetSysProfilesParameter parameter)
        {
            // Runs the async variant to completion through SynchronousAsyncRunner, so the caller's
            // thread waits until the query has finished.
            return 
                ZENSANIA.BasicHelpers.Helpers.SynchronousAsyncRunner.Run(() => GetSysProfilesAsync(parameter));
        }

        public async Task<Result<ApplyQueryResult<List<string>>>> GetSysProfilesAsync(GetSysProfilesParameter parameter)
        {
            try
            {
                // The context is disposed when the method leaves this block, on success as well as
                // when an exception is caught below.
                await using var context = _dbFactory.Create();
                var query = context.RegionProfile.Select(x => x.Name).AsQueryable();
                QueryInfo? qinfo = null;
                // ApplyQuerySettings may assign qinfo through the ref parameter, and that value is
                // handed back in QueryInfo next to the names.
                query = DynamicQueryHelper.ApplyQuerySettings(query, parameter.QuerySettings, ref qinfo);
                // Materialize runs the query only here, after the query settings were applied and
                // with the requested property selection.
                var result = await query.Materialize(parameter.PropertySelection);
                var query_result = new ApplyQueryResult<List<string>>()
                {
                    QueryInfo = qinfo,
                    Value = result
                };
                return new Ok<ApplyQueryResult<List<string>>>(query_result);
            }
            catch (Exception ex)
            {
                // Errors are logged and then wrapped in a Result carrying the exception, so
                // callers get a failed result instead of a thrown exception.
                _logger.Error(ex);
                return new Result<ApplyQueryResult<List<string>>>(ex);
            }
        }

        private readonly ILogger _logger = NLog.LogManager.GetCurrentClassLogger();

        public SysProfileService(IIdentityService identityService,LeegooContextFactory dbFactory)
            : base(identityService)
        {
           _dbFactory = dbFactory;
        }

        /// <summary>
        /// Liefert ein Liste von den Namen der Profile von der Datenbank
        /// </summary>
        public List<String> GetSysProfile()
        {
            var profileList = new List<string> ();

            // Keeps the order the repository returns; when there are no profiles the list stays
            // empty.
            foreach (var regionProfile in LoadRegionProfiles())
            {
                profileList.Add(regionProfile.Name);
            }
            return profileList;
        }

        /// <summary>
        /// Läd alle Einträge der Tabelle RegionProfiles
        /// </summary>
        public RegionProfiles LoadRegionProfiles()
        {
            return IdentityService.Repository<IRegionProfilesRepository>().LoadRegionProfiles();
        }

        /// <summary>
        /// Läd das RegionProfile mit der entsprechenden PrimärID
        /// </summary>
        public RegionProfile LoadRegionProfileByPrimaryKey(Guid profileID)
        {
            // Whatever the repository returns for an unknown ID is passed on unchanged.
            return IdentityService.Repository<IRegionProfilesRepository>().LoadByPrimaryKey(profileID);
        }
    }
}
