/*
 * Reads active Proposal rows for three list views: a filtered list, the search browser and
 * drop-down lists. Each method passes a lambda to ForClosingSqlIOs, which supplies the database
 * context. The lambda builds a query on context.Proposal, runs it with ToList and stores the rows
 * in a captured local that the method returns afterwards. The first two methods hand property
 * filtering to query extension methods, while the drop-down list narrows by the flags it is given
 * and logs timings.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Programs;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Persistence;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService : ServiceBase, IProposalService
    {
#pragma warning disable CS1591
        public List<Proposal> GetProposalList(GetProposalListArgs parameter)
        {
            List<Proposal> result = null;

            ForClosingSqlIOs(parameter.AccessMode, context =>
            {
                // The property filter and the key list are applied first, and the IsActive
                // condition is added to that query, so inactive proposals never appear whatever
                // the filter matches.
                var queryable = context.Proposal
                    .GetProposalListWithPropFilter(parameter.PropFilter, parameter.PKs)
                    .Where(x => x.IsActive);

                result = queryable.OrderBy(x => x.Name).ToList();
            });

            return result;
        }

        public List<Proposal> GetProposalListForSearchBrowser(GetListArgs parameter)
        {
            List<Proposal> result = null;
            var logger = LogManager.GetCurrentClassLogger();

            ForClosingSqlIOs(parameter.AccessMode, context =>
            {
                var queryable = context.Proposal
                    .GetProposalListWithPropFilterForSearch(parameter.PropFilter)
                    .Where(x => x.IsActive && (!x.IsTemplate || x.IsMain || x.IsSupplementary));

                var eq = new ExceptionQueryable<Proposal>(queryable);
                result = eq.ToList();
            });

            return result;
        }

        public List<Proposal> GetProposalDropDownList(flagsProposal parameter)
        { 
            var tot = System.Diagnostics.Stopwatch.StartNew();
            flagsProposal parameterLocal = parameter;
            List<Proposal> result = null;
            var logger = LogManager.GetCurrentClassLogger();
            

            ForClosingSqlIOs(logger, context =>
            {
                var sw = System.Diagnostics.Stopwatch.StartNew();
                // AsNoTracking keeps the context from tracking the returned entities, which suits
                // read-only list data.
                var queryable = context.Proposal.Where(x => x.IsActive).AsNoTracking();

                // Each flag that is not false adds its own condition and the conditions combine
                // with AND, so setting IsTemplate and IsMain returns only proposals that have
                // both.
                if (parameterLocal.IsTemplate != false)
                    queryable = queryable.Where(x => x.IsTemplate);
                if (parameterLocal.IsMain != false)
                    queryable = queryable.Where(x => x.IsMain);
                if (parameterLocal.IsSupplementary != false)
                    queryable = queryable.Where(x => x.IsSupplementary);
                if (parameterLocal.IsBlank != false)
                    queryable = queryable.Where(x => x.IsBlank);

                result = queryable.OrderBy(x => x.Name).ToList();

                // sw times only the query inside the callback, while tot also covers the time
                // spent around ForClosingSqlIOs.
                logger.Debug($"Proposals retrieved from database in {sw.ElapsedMilliseconds}");
            });

            tot.Stop(); logger.Debug($"GetProposalDropDownList in {tot.ElapsedMilliseconds}");
            return result;
        }
#pragma warning restore CS1591

    }
}
