using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contains service methods for global attributes
    /// </summary>
    public interface IGlobalAttributesService
    {
        /// <summary>
        /// Result is keyed by configuration item id; only the named global attributes are returned,
        /// in the given language.
        /// </summary>
        Dictionary<Guid, IList<GlobalAttribute>> GetGlobalAttributeForAllConfigurationItems(Guid internalProposalId,
                                                                                 List<string> globalAttributeNames,
                                                                                 string language);
        /// <summary>
        /// Loads the global attributes of a single configuration item.
        /// </summary>
        GlobalAttributes LoadGlobalAttributes(ConfigurationItem configurationItem);
        /// <summary>
        /// Loads all global attributes of all configured Components (even if remove). 
        /// </summary>
        /// <returns>All attributes of the configured Elements</returns>
        GlobalAttributes LoadAllGlobalAttributes(IProposalService proposalService);
        /// <summary>
        /// Load Global Attribute of all Elements in the list 
        /// </summary>
        /// <param name="elements">Loads all Global Attribute of all Configured Component</param>
        ConfiguratorAttributes LoadAllGlobalAttributesOfSpecificElements(Elements elements);
        /// <summary>
        /// Saves the whole list through one call and reports the outcome in one CoreErrorInfo.
        /// </summary>
        CoreErrorInfo SaveGlobalAttributes(IList<GlobalAttribute> globalAttributes);
    }
}
