using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.SubstitutionClasses;

using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Data manager for document data.
/// </summary>
public interface IDocumentDataService
{
    #region Substitutions

    /// <summary>
    /// Gets a list of fields, which could be used in the substitution of a document.
    /// </summary>
    /// <param name="requestedObjects">Specifies the supported types of the fields</param>
    /// <returns>a list of supported fields.</returns>
    Result<List<SubstitutionField>> LoadSupportedSubstitutionFields(Models.SubstitutionService.RequestedObject requestedObjects = Models.SubstitutionService.RequestedObject.Project | Models.SubstitutionService.RequestedObject.Proposal);

    #endregion

    #region Binaries

    /// <summary>
    /// Loads the binary data for the specified document.
    /// </summary>
    /// <param name="args">Defines the document to load the binary data for.</param>
    /// <returns>The document's binary data.</returns>
    Result<byte[]> LoadBinaries(LoadBinariesArgs args);

    /// <summary>
    /// Asynchronously loads the binary data for the specified document.
    /// </summary>
    /// <param name="args">Defines the document to load the binary data for.</param>
    /// <returns>The document's binary data.</returns>
    Task<Result<byte[]>> LoadBinariesAsync(LoadBinariesArgs args);

    /// <summary>
    /// Saves the binary data for the specified document.
    /// </summary>
    /// <param name="args">Defines the document to save the binary data for, along with the
    /// binary data to save.</param>
    /// <returns>The save result of the operation.</returns>
    Result SaveBinaries(SaveBinariesArgs args);

    /// <summary>
    /// Asynchronously saves the binary data for the specified document.
    /// </summary>
    /// <param name="args">Defines the document to save the binary data for, along with the
    /// binary data to save.</param>
    /// <returns>The save result of the operation.</returns>
    Task<Result> SaveBinariesAsync(SaveBinariesArgs args);

    /// <summary>
    /// Loads available text VKFields for the given document.
    /// </summary>
    /// <param name="args">Arguments for the load.</param>
    /// <returns>A list of available VKFields.</returns>
    Result<List<VKFieldInfo>> LoadAvailableVKTextFields(LoadDataSourceArgs args);

    /// <summary>
    /// Asynchronously loads available text VKFields for the given document.
    /// </summary>
    /// <param name="args">Arguments for the load.</param>
    /// <returns>A list of available VKFields.</returns>
    Task<Result<List<VKFieldInfo>>> LoadAvailableVKTextFieldsAsync(LoadDataSourceArgs args);

    /// <summary>
    /// Loads available VKFields for the given document.
    /// </summary>
    /// <param name="args">Arguments for the load.</param>
    /// <returns>A list of availe VKFields.</returns>
    Result<List<VKFieldInfo>> LoadAvailableVKFields(LoadDataSourceArgs args);

    /// <summary>
    /// Asynchronously loads available VKFields for the given document.
    /// </summary>
    /// <param name="args">Arguments for the load.</param>
    /// <returns>A list of availe VKFields.</returns>
    Task<Result<List<VKFieldInfo>>> LoadAvailableVKFieldsAsync(LoadDataSourceArgs args);

    #endregion

    #region Language

    /// <summary>
    /// Loads language defaults for the given document.
    /// </summary>
    /// <param name="args">Arguments for the load.</param>
    /// <returns>The default language settings for a document.</returns>
    Result<LanguageOptions> LoadLanguageDefaults(LoadLanguageDefaultsArgs args);

    /// <summary>
    /// Asynchronously loads language defaults for the given document.
    /// </summary>
    /// <param name="args">Arguments for the load.</param>
    /// <returns>The default language settings for a document.</returns>
    Task<Result<LanguageOptions>> LoadLanguageDefaultsAsync(LoadLanguageDefaultsArgs args);

    #endregion
}
