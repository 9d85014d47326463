using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    /// <summary>
    /// Has no parameters, so the loader it points to must find out on its own which definitions to
    /// load.
    /// </summary>
    public delegate void
        LoadConfigurationItemCustomDefinitionsInfosDelegate();

    /// <summary>
    /// Loads the custom definition values of the given configuration item; the item says whose
    /// values are loaded.
    /// </summary>
    public delegate void LoadConfigurationItemCustomDefinitionValuesDelegate(ConfigurationItem configurationItem);

    /// <summary>
    /// interface for permitting of the CustomValues for attribute substitution logic <see cref="M:SubstitutionForProposalBusinessLogic.ProcessCustomDefinitionMarker"/> for the Proposal and his Project
    /// see implementation: <see cref="P:ProposalCustomDefinitionfallback.ProjectCustomDefinitions"/> and <see cref="P:ProposalCustomDefinitionfallback.ProposalCustomDefinitions"/>
    /// </summary>
    public interface ICustomDefinitionsContainer
    {
        /// <summary>
        /// a Dictionary of empty Items of type <see cref="M:BaseCustomDefinitionInfo"/> with the key of the corresponding uniqueSystemName
        /// can be access by ProjectCustomDefinitions 
        /// see Implementation
        /// which fetches all the needed CustomDefinitionelement from the acutal Project
        /// Fallback coded, but excludes the article and elementCustomdefinition.
        /// </summary>
        Dictionary<string, BaseCustomDefinitionInfo> ProjectCustomDefinitions { get; }

        /// <summary>
        /// a Dictionary of empty Items of type <see cref="M:BaseCustomDefinitionInfo"/> with the key of the corresponding uniqueSystemName
        /// can be access by ProposalCustomDefinitions 
        /// see Implementation
        /// which fetches all the needed CustomDefinitionelement from the acutal Proposal
        /// </summary>
        Dictionary<string, BaseCustomDefinitionInfo> ProposalCustomDefinitions { get; }

        /// <summary>
        /// a Dictionary of empty Items of type <see cref="M:BaseCustomDefinitionInfo"/> with the key of the corresponding uniqueSystemName
        /// can be access by ElementCustomDefinitions 
        /// Set only for articles with element/configuration item relation or projects with parent configuration item
        /// elements inside controlled documents can lazy-load their definitions through BusinessLogicBase.ElementCustomDefinitions
        /// see implementation
        /// </summary>
        public Dictionary<string, BaseCustomDefinitionInfo> ElementCustomDefinitions { get; }

        /// <summary>
        /// a Dictionary of empty Items of type <see cref="M:BaseCustomDefinitionInfo"/> with the key of the corresponding uniqueSystemName
        /// can be access by ProjectCustomDefinitions 
        /// Set only for projects with parent configuration item
        /// see implementation
        /// </summary>
        public Dictionary<string, BaseCustomDefinitionInfo> ConfigurationItemCustomDefinitions { get; }

        /// <summary>
        /// a Dictionary of empty Items of type <see cref="M:BaseCustomDefinitionInfo"/> with the key of the corresponding uniqueSystemName
        /// can be access by ProposalCustomDefinitions
        /// see implementation
        /// </summary>
        Dictionary<string, BaseCustomDefinitionInfo> CompanyCustomDefinitions { get; }

         /// <summary>
         /// Takes definition infos keyed by unique system name, the same key used by the
         /// dictionaries above, and adds them to those dictionaries. A key must name the same
         /// definition in each dictionary, or a lookup by marker finds the wrong entry.
         /// </summary>
         void AddingCustomDefinitionsToDictionary(Dictionary<string, CustomDefinitionInfos> customDefinitionsInfoDictionary);
    }
}
