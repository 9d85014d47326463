using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TranslationManager;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Interface for TranslationManagerHelperService
    /// </summary>
    public interface ITranslationManagerHelperService
    {
        /// <summary>
        /// This method imports the translation elements to the translation manager.
        /// </summary>
        /// <param name="sysCodes">Needed to save the changes to the translation manager element.</param>
        /// <returns>List of changed elements with the new number and description.</returns>
        List<string> ImportTranslationManagerElements(SysCodes sysCodes);

        /// <summary>
        /// Exports the translation manager content with the help of the excel sheet to the user.
        /// </summary>
        /// <param name="selectedElements">Translation manager elements that are selected to add to the cell list.</param>
        /// <param name="translationManagerExportParameterClass">Selected parameters to the tm export</param>
        /// <returns>
        /// False if the user did not give a valid path.
        /// True if the translation manager export was successful.
        /// </returns>
        bool ExportTranslationManagerElements(List<TranslationManagerElementsClass> selectedElements,
            TranslationManagerExportParameterClass translationManagerExportParameterClass);

        /// <summary>
        /// Loads the translation manager dictionary.
        /// </summary>
        /// <param name="translatioManagerElementParameterClass">This class contains the configuration and the TM to load elements.</param>
        /// <returns>The dictionary with the translation manager from the server.</returns>
        Dictionary<string, TranslationManagerElementsClass> LoadTranslationManagerElementsClass(TranslationManagerElementParameterClass translatioManagerElementParameterClass);

        /// <summary>
        /// Exports the translation manager descriptions.
        /// </summary>
        /// <param name="changedDescriptionList">The changed description list.</param>
        /// <returns>Serialized translation file.</returns>
        byte[] ExportTranslationManagerDescriptions(IEnumerable<TranslationManagerElementsClass> changedDescriptionList);

        /// <summary>
        /// Imports the translation manager descriptions.
        /// </summary>
        /// <param name="fileData">The File.</param>
        /// <param name="sourceLanguage">Source language.</param>
        /// <param name="targetLanguage">Target language.</param>
        /// <param name="errorMessages">Error messages.</param>
        /// <returns>Elements information.</returns>
        Elements ImportTranslationManagerDescriptions(byte[] fileData, out string sourceLanguage, out string targetLanguage, out string errorMessages);
    }
}
