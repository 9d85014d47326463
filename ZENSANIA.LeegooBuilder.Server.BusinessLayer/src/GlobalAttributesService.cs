/*
 * Reads and saves global attributes through repositories taken from the identity service given to
 * the base class. The proposal lookup copies repository results into a new dictionary, and the
 * per-item loads fill each configuration item's GlobalAttributes before reading them back. The
 * element-based method resolves each element's configurator version to its configurator and merges
 * attribute definitions by name. Saving passes the list to the repository and returns its error
 * info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer;

[IsScriptRelevant]
public class GlobalAttributesService : Automapper.ServiceWithIdentityCheck.ServiceBase, IGlobalAttributesService
{
    public GlobalAttributesService(IIdentityService identityService)
        : base(identityService)
    {
    }

    public Dictionary<Guid, IList<GlobalAttribute>> GetGlobalAttributeForAllConfigurationItems(
        Guid internalProposalId, List<string> globalAttributeNames, string language)
    {
        var globalAttributes = new Dictionary<Guid, IList<GlobalAttribute>>();

        var ga = IdentityService.Repository<IGlobalAttributesRepository>()
            .GetGlobalAttributeValuesByProposal(internalProposalId, globalAttributeNames);
        // Each pair is copied so the caller receives a new dictionary rather than the repository's
        // result object.
        foreach (var item in ga)
        {
            globalAttributes.Add(item.Key, item.Value);
        }

        return globalAttributes;
    }

    public GlobalAttributes LoadGlobalAttributes(ConfigurationItem configurationItem)
    {
        // The repository fills the passed item, so its GlobalAttributes is read only after this
        // call.
        IdentityService.Repository<IConfigurationRepository>().LoadGlobalAttributes(configurationItem);
        return configurationItem.GlobalAttributes;
    }

    public GlobalAttributes LoadAllGlobalAttributes(IProposalService proposalService)
    {
        var globalAttributes = new GlobalAttributes();

        //Configuration item with configurator (internal eS)
        var itemsWithConfigurator = proposalService.CurrentProposal.Configuration?.ToList().Where(item => item.HasConfigurator);
        if (itemsWithConfigurator != null)
        {
            foreach (var item in itemsWithConfigurator)
            {
                IdentityService.Repository<IConfigurationRepository>().LoadGlobalAttributes(item);
                // Each item's attributes are loaded first and then appended to the combined
                // result.
                globalAttributes.AddRange(item.GlobalAttributes);
            }
        }

        return globalAttributes;
    }

    public ConfiguratorAttributes LoadAllGlobalAttributesOfSpecificElements(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Elements elements)
    {
        var globalAttributes = new ConfiguratorAttributes();

        // Elements with no configurator version, or whose version row or configurator ID is
        // missing, add nothing.
        elements.ForEach(item =>
        {
            if (item.ConfiguratorVersionID.HasValue)
            {
                var configuratorVersion = IdentityService.Repository<IConfiguratorVersionsRepository>().LoadByPrimaryKey(item.ConfiguratorVersionID.Value);
                if (configuratorVersion != null)
                {
                    if (configuratorVersion.ConfiguratorID.HasValue)
                    {
                        // Attributes are always loaded with the en-GB culture.
                        IdentityService.Repository<IConfiguratorAttributesRepository>()
                            .Load(configuratorVersion.ConfiguratorID.Value, "en-GB", item.ConfiguratorVersion)
                            .ForEach(x =>
                            {
                                // The first definition of a name wins: if two elements both yield
                                // an attribute named Width, only the one from the element met
                                // first is kept.
                                if (!globalAttributes.Any(y => y.Name.Equals(x.Name)))
                                    globalAttributes.Add(x);
                            });
                    }
                }
            }
        });

        return globalAttributes;
    }

    public CoreErrorInfo SaveGlobalAttributes(IList<GlobalAttribute> globalAttributes)
    {
        return IdentityService.Repository<IGlobalAttributesRepository>().Save(globalAttributes);
    }
}
