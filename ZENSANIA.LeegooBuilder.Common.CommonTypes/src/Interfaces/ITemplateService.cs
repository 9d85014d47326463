using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.TemplateAnalysis;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Template = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Template;
using TemplateSet = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.TemplateSet;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface ITemplateService
    {
        /// <summary>
        /// Returns the resulting document bytes inside the Result.
        /// </summary>
        Result<byte[]> ApplyStyleTemplate(ApplyStyleTemplateArgs args);

        Task<Result<byte[]>> ApplyStyleTemplateAsync(ApplyStyleTemplateArgs args);

        /// <summary>
        /// Returns the Guid of the newly created copy.
        /// </summary>
        Result<Guid> Clone(CloneTemplateArgs args);

        Task<Result<Guid>> CloneAsync(CloneTemplateArgs args);

        Result DeleteSerialPrint(Guid serialPrintId);

        Task<Result> DeleteSerialPrintAsync(Guid serialPrintId);

        Result DeleteTemplate(Guid id);

        Task<Result> DeleteTemplateAsync(Guid id);

        Result DeleteTemplateSet(Guid id);

        Task<Result> DeleteTemplateSetAsync(Guid id);

        /// <summary>
        /// Export and import are paired. ImportTemplate returns the Guid under which the template
        /// was stored.
        /// </summary>
        Result<ExportedTemplate> ExportTemplate(ExportTemplateArgs args);

        Task<Result<ExportedTemplate>> ExportTemplateAsync(ExportTemplateArgs args);

        Result<Guid> ImportTemplate(ImportTemplateArgs args);

        Task<Result<Guid>> ImportTemplateAsync(ImportTemplateArgs args);

        Result<List<SerialPrint>> LoadSerialPrints(LoadSerialPrintsArgs args);

        /// <summary>
        /// Gets the style template binary object. When empty returns the manual template bytes.
        /// </summary>
        Result<byte[]> LoadStyleTemplate(LoadStyleTemplateArgs args);

        /// <summary>
        /// Gets the style template binary object. When empty returns the manual template bytes.
        /// </summary>
        Task<Result<byte[]>> LoadStyleTemplateAsync(LoadStyleTemplateArgs args);

        /// <summary>
        /// Loading takes args and returns a TemplateLoadingResult. Use GetTemplate when only the
        /// raw bytes are needed.
        /// </summary>
        Result<TemplateLoadingResult> Load(TemplateLoadingArgs args);

        Task<Result<TemplateLoadingResult>> LoadAsync(TemplateLoadingArgs args);

        Result<List<Template>> LoadTemplates(LoadTemplatesArgs args);

        Task<Result<List<Template>>> LoadTemplatesAsync(LoadTemplatesArgs args);

        Result<List<TemplateSet>> LoadTemplateSets(LoadTemplateSetsArgs args);

        Task<Result<List<TemplateSet>>> LoadTemplateSetsAsync(LoadTemplateSetsArgs args);

        /// <summary>
        /// Thumbnails are keyed by template Guid.
        /// </summary>
        Result<Dictionary<Guid, Image>> LoadThumbnails(LoadThumbnailsArgs args);

        Task<Result<Dictionary<Guid, Image>>> LoadThumbnailsAsync(LoadThumbnailsArgs args);

        Result<Guid> SaveSerialPrint(SaveSerialPrintArgs args);

        Task<Result<Guid>> SaveSerialPrintAsync(SaveSerialPrintArgs args);

        /// <summary>
        /// Takes the raw bytes with no args wrapper. LoadStyleTemplate reads them back and falls
        /// back to the manual template bytes when none are stored.
        /// </summary>
        Result SaveStyleTemplate(byte[] template);

        Task<Result> SaveStyleTemplateAsync(byte[] template);

        Result<Guid> SaveTemplate(SaveTemplateArgs args);

        Task<Result<Guid>> SaveTemplateAsync(SaveTemplateArgs args);

        Result<Guid> SaveTemplateSet(SaveTemplateSetArgs setArgs);

        Task<Result<Guid>> SaveTemplateSetAsync(SaveTemplateSetArgs setArgs);

        /// <summary>
        /// Analyzes the given template document for Expression Syntax issues.
        /// </summary>
        Result<TemplateAnalysisReport> AnalyzeDocument(AnalyzeDocumentArgs args);

        /// <summary>
        /// Async form of AnalyzeDocument.
        /// </summary>
        Task<Result<TemplateAnalysisReport>> AnalyzeDocumentAsync(AnalyzeDocumentArgs args);

        /// <summary>
        /// Applies selected syntax fixes to the given template document.
        /// Returns the updated document bytes if any changes were applied.
        /// </summary>
        Result<byte[]> ApplyDocumentFixes(ApplyDocumentFixesArgs args);

        /// <summary>
        /// Async form of ApplyDocumentFixes.
        /// </summary>
        Task<Result<byte[]>> ApplyDocumentFixesAsync(ApplyDocumentFixesArgs args);

        /// <summary>
        /// Returns an Error instead of a Result, unlike the surrounding members.
        /// </summary>
        Error CreateThumbnail(Guid id, byte[] bytes);

        Task<Error> CreateThumbnailAsync(Guid id, byte[] bytes);

        /// <summary>
        /// GetTemplate and GetCompressedTemplate return bare byte arrays without a Result wrapper,
        /// so callers get no error details from them.
        /// </summary>
        byte[] GetTemplate(Guid templateId);

        byte[] GetCompressedTemplate(Guid templateId);

        /// <summary>
        /// Gets all inventory template type infos from the database
        /// </summary>
        List<TemplateInfo> GetTemplateInfos();

        /// <summary>
        /// Imports the given template into the inventory and returns the TemplateInfo.
        /// </summary>
        TemplateInfo ImportTemplateToInventory(String filename, byte[] fileData, Guid? category, out String errorMessage);

        /// <summary>
        /// Deletes the template from the inventory. If the id is not found or there was an error, false is returned
        /// and the errormessage will tell what happened.
        /// </summary>
        /// <remarks>currently not used anymore from the server as the server does not use the template inventory anymore</remarks>
        Boolean DeleteTemplateFromInventory(Guid templateId, out string errorMessage);

        /// <summary>
        /// Sets the description of the inventory template with the given id to the new value.
        /// Returns false on error and the message is found in the out param errormessage
        /// </summary>
        Boolean SetTemplateDescription(Guid templateId, String newDescription, out String errorMessage);

        /// <summary>
        /// Returns all inventory template ids which have the given hashcode
        /// </summary>
        List<Guid> GetTemplateIdsWithHashCode(string hashCode);

        /// <summary>
        /// Sets the category of the template, null will remove the category
        /// </summary>
        void SetTemplateCategory(Guid templateId, Guid? categoryId);

        /// <summary>
        /// Returns all inventory templates in the given category
        /// </summary>
        List<TemplateInfo> GetTemplatesByCategory(Guid categoryId);

        /// <summary>
        /// Sets the category for more templates, null will remove the category
        /// </summary>
        void SetTemplateCategory(List<Guid> templateIds, Guid? categoryId);

        /// <summary>
        /// Loads templateset for the specified header id or all when the header parameter is null.
        /// When language is not empty, the label text will be localized
        /// </summary>
        List<DocumentGeneratorClasses.TemplateSet> LoadTemplateSets(string language, Guid? templateSetHeaderId);

        /// <summary>
        /// Reports success only as a Boolean. The language parameter matches the one that
        /// LoadTemplateSets uses for localized labels.
        /// </summary>
        Boolean SaveTemplateSet(DocumentGeneratorClasses.TemplateSet set, string language);

        /// <summary>
        /// Loads all templates for a template set
        /// </summary>
        List<DocumentGeneratorClasses.Template> LoadAllTemplates(String language);

        /// <summary>
        /// Load all templates for a template set
        /// </summary>
        List<TemplateInfo> LoadTemplateInfos(Guid setId);

        /// <summary>
        /// Returns CoreErrorInfo, separate from DeleteTemplateSet, which returns a Result.
        /// </summary>
        CoreErrorInfo DeleteTxTemplateSet(Guid setId);

        /// <summary>
        /// The overload below narrows the remarks to a single template entry within the set.
        /// </summary>
        List<SetDescriptionHelperClass> LoadAllRemarksForSet(Guid setId);
        List<SetDescriptionHelperClass> LoadAllRemarksForSetEntry(Guid setId, Guid templateId);

        /// <summary>
        /// The set id is passed separately from the remark list.
        /// </summary>
        OperationResult SaveRemarkTranslations(List<SetDescriptionHelperClass> remarks, Guid SetId);

        /// <summary>
        /// Sets the category of the template
        /// </summary>
        Result SetTemplateCategory(SetTemplateCategoryParameter parameter);

        /// <summary>
        /// Sets the category of the template
        /// </summary>
        Task<Result> SetTemplateCategoryAsync(SetTemplateCategoryParameter parameter);
    }
}
