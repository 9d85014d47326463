/*
 * Defines the contract for component and element texts: loading, saving and deleting them,
 * attribute help texts, text element type widths, export and import of element texts, and
 * accepting tracked changes. Every member returns a Result, or an error-only Result, and has a
 * Task-returning twin with the same arguments.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface ITextService
    {
        /// <summary>
        /// Deletion takes only the text's Guid, not an args object, and yields an error-only
        /// Result.
        /// </summary>
        Result DeleteComponentText(Guid textID);

        Task<Result> DeleteComponentTextAsync(Guid textID);

        Result DeleteElementText(Guid textID);

        Task<Result> DeleteElementTextAsync(Guid textID);

        Result<LoadAttributeHelpTextResult> LoadAttributeHelpText(LoadAttributeHelpTextArgs args);

        Task<Result<LoadAttributeHelpTextResult>> LoadAttributeHelpTextAsync(LoadAttributeHelpTextArgs args);

        Result<List<ComponentText>> LoadComponentTexts(LoadComponentTextArgs args);

        Task<Result<List<ComponentText>>> LoadComponentTextsAsync(LoadComponentTextArgs args);

        Result<List<ElementText>> LoadElementTexts(LoadElementTextArgs args);

        Task<Result<List<ElementText>>> LoadElementTextsAsync(LoadElementTextArgs args);

        /// <summary>
        /// Returns the saved text through the IText interface, not the concrete ElementText type
        /// that LoadElementTexts yields.
        /// </summary>
        Result<IText> SaveElementText(SaveElementTextArgs args);

        Task<Result<IText>> SaveElementTextAsync(SaveElementTextArgs args);

        Result<List<TextElementTypeWidth>> LoadTextElementTypeWidths();

        Task<Result<List<TextElementTypeWidth>>> LoadTextElementTypeWidthsAsync();

        /// <summary>
        /// Export yields the element texts as raw bytes, and ImportElementTexts takes such content
        /// back and reports an ElementTextImportResult.
        /// </summary>
        Result<byte[]> ExportElementTexts(ElementTextExportArgs args);

        Task<Result<byte[]>> ExportElementTextsAsync(ElementTextExportArgs args);

        /// <summary>
        /// Imports hardcoded texts from a CSV file.
        /// </summary>
        Result<ElementTextImportResult> ImportElementTexts(ElementTextImportArgs args);

        Task<Result<ElementTextImportResult>> ImportElementTextsAsync(ElementTextImportArgs args);

        /// <summary>
        /// Takes its own args type and yields an error-only Result, like the delete members.
        /// </summary>
        Result AcceptTrackedChanges(AcceptTrackedChangesArgs args);
        Task<Result> AcceptTrackedChangesAsync(AcceptTrackedChangesArgs args);
    }
}
