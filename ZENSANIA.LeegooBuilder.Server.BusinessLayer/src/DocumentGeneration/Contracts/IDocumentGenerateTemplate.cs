/*
 * Contract for generating one document from a template set item and a text module for a proposal,
 * with custom definitions supplied for substitution.
 */
#region using-directives

using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Contracts
{
    public interface IDocumentGenerateTemplate
    {
        /// <summary>
        /// startFirstTime is passed in by the caller; textControlTimeSpan is ref, so an
        /// implementation can update the caller's TimeSpan across repeated calls.
        /// </summary>
        GeneratedDocumentResultClass GenerateDocument(DocumentSetTreeListHelperClass templateSetItem, string textModulItemDescription, System.Guid textModulItemTextModuleID, Proposal proposal, string firstLanguage, string secondLanguage, bool startFirstTime, string cultureProfile, int documentBinaryStreamType, DocumentConfigurationDictionariesList documentConfigurationDictionariesList, ICustomDefinitionsContainerClass customDefinitionsContainerClass, ref System.TimeSpan textControlTimeSpan);
    }
}
