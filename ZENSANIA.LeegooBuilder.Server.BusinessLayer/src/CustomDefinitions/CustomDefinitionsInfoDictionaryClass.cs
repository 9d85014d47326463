/*
 * Gathers the custom definition infos of five table types from the given service and passes them,
 * keyed by entity name, into a container that each instance creates for itself and exposes as a
 * read-only field. All service lookups happen once, inside the constructor.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomDefinitions;

/// <summary>
/// Class CustomDefinitionsInfoDictionaryClass.
/// </summary>
[IsScriptRelevant]
public class CustomDefinitionsInfoDictionaryClass
{
    /// <summary>
    /// The custom definitions container
    /// </summary>
    public readonly ICustomDefinitionsContainer CustomDefinitionsContainer = new CustomDefinitionsContainer();

    /// <summary>
    /// Initializes a new instance and fills the custom definitions dictionary.
    /// </summary>
    public CustomDefinitionsInfoDictionaryClass(ICustomDefinitionsService service) {
        // Each key names the entity a set belongs to; "ConfigurationItem" holds the Component
        // table's definitions, so that key and its table type differ.
        var temp = new Dictionary<string, CustomDefinitionInfos>
        {
            {"Project", service.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project)},

            {"Proposal", service.GetCustomDefinitionsInfos(CustomDefinitionTableType.Proposal)},

            {"ConfigurationItem", service.GetCustomDefinitionsInfos(CustomDefinitionTableType.Component)},

            {"Element", service.GetCustomDefinitionsInfos(CustomDefinitionTableType.Element)},

            {"Company", service.GetCustomDefinitionsInfos(CustomDefinitionTableType.Company)}
        };
        // The field initializer has already created the container before this body runs, so this
        // call never sees a null field.
        CustomDefinitionsContainer.AddingCustomDefinitionsToDictionary(temp);
    }
   
}
