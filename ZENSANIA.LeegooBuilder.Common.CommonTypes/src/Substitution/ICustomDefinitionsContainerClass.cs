using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
 

    namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
    {
        /// <summary>
        /// Holds custom definitions in four scopes as string-to-string maps;
        /// AddingCustomDefinitionsToDictionary distributes the given infos into them.
        /// </summary>
        public interface ICustomDefinitionsContainerClass
        {
            /// <summary>
            /// Dictionary of the Project Custom Definitions for the Block and Composition
            /// </summary>
            Dictionary<string, string> ProjectCustomDefinitions { get; set; }
            /// <summary>
            /// Dictionary of the Proposal Custom Definitions for the Block and Composition
            /// </summary>
            Dictionary<string, string> ProposalCustomDefinitions { get; set; }
            /// <summary>
            /// Dictionary of the Element Custom Definitions for the Block and Composition
            /// </summary>
            Dictionary<string, string> ElementCustomDefinitions { get; set; }
            /// <summary>
            /// Dictionary of the ConfigurationItem Custom Definitions for the Block and Composition
            /// </summary>
            Dictionary<string, string> ConfigurationItemCustomDefinitions { get; set; }
            /// <summary>
            /// Dispatching of the CustomDefinitionClass
            /// </summary>
            /// <param name="customDefinitionsInfoDictionary"></param>
            void AddingCustomDefinitionsToDictionary(Dictionary<string, CustomDefinitionInfos> customDefinitionsInfoDictionary);
        }
    }
