/*
 * Turns filter criteria for proposal custom definitions into query settings rather than into query
 * conditions. Each criterion's key and value becomes a Like entry appended to the Where list. The
 * prepared query passes through untouched, and the settings come back through the out parameter,
 * so the filtering takes effect only where those settings are applied.
 */
using ZENSANIA.DataTransfer.DTO.DynamicCollection;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ProposalCustomDefinitions = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalCustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;

public partial class ProposalService : ServiceBase, IProposalService
{
    /// <summary>
    /// The custom definition counterpart of the proposal filter step: every criterion becomes a
    /// LIKE clause in the query settings, and the query itself is handed back unchanged.
    /// </summary>
    private AddFilterCriteriaResult<ProposalCustomDefinitions> ProcessAddFilterCriteria(
        IQueryable<ProposalCustomDefinitions> preparedQueryable, FilterControlItemValues filterCriteria, QuerySettings querySettings, LeegooBuilder.Server.Entities.Entity context, out QuerySettings querySettingsOut)
    {
        // A null settings object is replaced by a new one and a null Where list by an empty one,
        // so appending always works; settings passed in are changed in place.
        if (querySettings == null) querySettings = new QuerySettings();
        querySettings.Where ??= [];

        // Null criteria add nothing, and new entries follow any existing Where entries, which are
        // kept.
        foreach (var keyValuePair in filterCriteria ?? new FilterControlItemValues())
        {
            querySettings.Where.Add(new QueryWhere
            {
                Field = keyValuePair.Key,
                Operator = QueryWhere.PredicateOperator.Like,
                Value = new SerializableObject(keyValuePair.Value)
            });
        }

        // The same object the caller passed, unless it was null.
        querySettingsOut = querySettings;
        return new AddFilterCriteriaResult<ProposalCustomDefinitions>
        {
            PreparedQueryable = preparedQueryable
        };
    }
}
