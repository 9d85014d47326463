/*
 * Reads stored documents and text settings for document generation. It covers raw binary payloads
 * for each document kind, element and component text headers, lookup tables of freight schema
 * types and countries, per-language longtext keys with fallback rules, and proposal, project and
 * serial print document records. Most methods create their own short-lived context from _dbFactory
 * and read without change tracking. Failures are reported in three ways: some methods log and
 * return null, some wrap the exception in an Error result, and some let it reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Support;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using ProjectDocument = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProjectDocument;
using ProposalDocument = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ProposalDocument;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentCreatorRepository
    {
        /// <summary>
        /// Picks the table and id column that match kind and returns the Bytes of the first
        /// matching row, or null when nothing matches. Any exception, including the one thrown for
        /// an unhandled kind, is logged and also turns into null. Callers therefore cannot tell a
        /// missing row from a failure.
        /// </summary>
        internal async Task<byte[]> LoadBinaries(DocumentKind kind, Guid id)
        {
            try
            {
                // The context is disposed asynchronously when the method returns, which happens
                // after the selected query has been awaited.
                await using var context = _dbFactory.Create();
                switch (kind)
                {
                    case DocumentKind.Template:
                        return await context.TemplateData.AsNoTracking()
                            .Where(x => x.TemplateID == id)
                            .Select(x => x.Bytes)
                            .FirstOrDefaultAsync();
                    case DocumentKind.SerialPrint:
                        return await context.SerialPrintData.AsNoTracking()
                            .Where(x => x.SerialPrintID == id)
                            .Select(x => x.Bytes)
                            .FirstOrDefaultAsync();
                    case DocumentKind.ElementText:
                        return await context.ElementTextData.AsNoTracking()
                            .Where(x => x.ElementTextID == id)
                            .Select(x => x.Bytes)
                            .FirstOrDefaultAsync();
                    case DocumentKind.ComponentText:
                        return await context.ComponentTextData.AsNoTracking()
                            .Where(x => x.ComponentTextID == id)
                            .Select(x => x.Bytes)
                            .FirstOrDefaultAsync();
                    case DocumentKind.ProposalDocument:
                        return await context.ProposalDocumentData.AsNoTracking()
                            .Where(x => x.ProposalDocumentID == id)
                            .Select(x => x.Bytes)
                            .FirstOrDefaultAsync();
                    case DocumentKind.ProjectDocument:
                        return await context.ProjectDocumentData.AsNoTracking()
                            .Where(x => x.ProjectDocumentID == id)
                            .Select(x => x.Bytes)
                            .FirstOrDefaultAsync();
                    // Longtitle kinds read the Bytes column of the project or proposal data table
                    // itself, keyed by the internal id. There is no separate text table for them.
                    case DocumentKind.ProjectLongtitle:
                        return await context.ProjectData.AsNoTracking()
                            .Where(x => x.InternalProjectID == id)
                            .Select(x => x.Bytes)
                            .FirstOrDefaultAsync();
                    case DocumentKind.ProposalLongtitle:
                        return await context.ProposalData.AsNoTracking()
                            .Where(x => x.InternalProposalID == id)
                            .Select(x => x.Bytes)
                            .FirstOrDefaultAsync();
                    case DocumentKind.AttributeDefinition:
                        return await context.AttributeDefinitionHelpText.AsNoTracking()
                            .Where(x => x.FO_MERKMALDEF_ID == id)
                            .Select(x => x.Bytes)
                            .FirstOrDefaultAsync();
                    case DocumentKind.AttributeValue:
                        return await context.AttributeValueHelpText.AsNoTracking()
                            .Where(x => x.FO_MERKMALVAL_ID == id)
                            .Select(x => x.Bytes)
                            .FirstOrDefaultAsync();
                    // This exception is caught by the handler below, so an unsupported kind ends
                    // up as a logged error and a null result.
                    default:
                        throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns every component text row for the component, or an empty list when there are
        /// none. Unlike LoadBinaries, database exceptions are not caught here.
        /// </summary>
        internal async Task<List<ComponentText>> LoadComponentTexts(Guid componentID)
        {
            await using var context = _dbFactory.Create();
            return await context.ComponentText.AsNoTracking()
                .Where(x => x.ComponentID == componentID)
                .ToListAsync();
        }

        /// <summary>
        /// Runs synchronously in two steps. It first finds the ElementText header matching the
        /// element, text type and language, then reads the bytes from ElementTextData using that
        /// header's id. The result is null when no header exists, when the header has no data row,
        /// or when an exception occurs.
        /// </summary>
        internal byte[] LoadElementTextData(Guid elementId, int sysCodeTextType, string language)
        {
            try
            {
                Guid? elementTextId;
                using (var context = _dbFactory.Create())
                {
                    // There is no ordering, so if several headers share the same element, type and
                    // language, the database decides which one is used.
                    elementTextId = context.ElementText
                        .FirstOrDefault(x => x.ElementID == elementId && x.TextType == sysCodeTextType && x.Language == language)
                        ?.ElementTextID;
                    if (elementTextId is null)
                    {
                        return null;
                    }
                    return context.ElementTextData.AsNoTracking()
                        .Where(x => x.ElementTextID == elementTextId)
                        .Select(x => x.Bytes)
                        .FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns header rows only. The binary content is fetched separately through LoadBinaries
        /// or LoadElementTextData.
        /// </summary>
        internal async Task<List<ElementText>> LoadElementTextHeaders(Guid elementID)
        {
            await using var context = _dbFactory.Create();
            return await context.ElementText.AsNoTracking()
                .Where(x => x.ElementID == elementID)
                .ToListAsync();
        }

        /// <summary>
        /// Builds one lookup keyed by ID.ToString(). Freight schema sys codes come first, with
        /// descriptions taken from units, and countries localized to displayLanguage follow.
        /// </summary>
        internal async Task<Dictionary<string, AttributeInfo>> LoadGlobalAttributeInfos(string displayLanguage)
        {
            var result = new Dictionary<string, AttributeInfo>();

            var freightSchemaTypes = await new SysCodeStore().GetSysCodeItemList(SysCodes.FreightSchemaType);

            var unitRelatedInfos = await new UnitStore().FindAll();

            foreach (SysCodeItem freightSchemaType in freightSchemaTypes)
            {
                AttributeInfo info = new AttributeInfo();
                info.AttributeID = freightSchemaType.ID;
                info.AttributeName = freightSchemaType.KeyItem;

                // A unit matches when its Code equals the sys code's KeyItem. Without a match the
                // descriptor is an empty string rather than null.
                var unit = unitRelatedInfos
                    .FirstOrDefault(x => x.Code == freightSchemaType.KeyItem);
                if (unit != null)
                {
                    info.AttributeNameDescriptor = unit.Description1;
                }
                else
                {
                    info.AttributeNameDescriptor = string.Empty;
                }

                // The indexer overwrites instead of throwing on duplicate keys. Because countries
                // are added afterwards, a country whose ID string equals a freight entry's key
                // replaces that entry.
                result[freightSchemaType.ID.ToString()] = info;
            }

            var countryInfos = await new CountryStore().FindByLanguage(displayLanguage);
            foreach (Country country in countryInfos)
            {
                AttributeInfo info = new AttributeInfo();
                info.AttributeID = country.ID;
                info.AttributeName = country.ISO2;
                info.AttributeNameDescriptor = country.FriendlyName;

                result[country.ID.ToString()] = info;
            }

            return result;
        }

        /// <summary>
        /// Resolves which longtext rows apply, in this order: rows for the proposal, then rows for
        /// the proposal's customer, then rows with neither set, then a generated factory default.
        /// It then fills Longtexts with one entry for every combination of language and text type.
        /// </summary>
        internal async Task<Result<LongtextKeyInfo>> LoadLongtextKeys(Guid proposalId, List<SysCodeItem> languages, List<SysCodeItem> textElementTypes)
        {
            LongtextKeyInfo longtextKeyInfo = null;

            await using var context = _dbFactory.Create();
            // First try for proposal specific entries
            var s4pMasterUnits = await context.S4PMasterUnits.AsNoTracking()
                .Where(x => x.ProposalDataID == proposalId)
                .ToListAsync();
            if (s4pMasterUnits.Count > 0)
            {
                longtextKeyInfo = new LongtextKeyInfo("ProposalID", s4pMasterUnits);
            }
            else
            {
                // No proposal specific entries
                // next try for customer specific entries
                var proposalRow = await context.Proposal.AsNoTracking()
                    .Where(x => x.InternalProposalID == proposalId)
                    .FirstOrDefaultAsync();
                // The customer used for the second lookup is the proposal's Company1ID.
                var customerId = proposalRow.Company1ID;
                s4pMasterUnits = await context.S4PMasterUnits.AsNoTracking()
                    .Where(x => x.CustomerID == customerId)
                    .ToListAsync();
                if (s4pMasterUnits.Count > 0)
                {
                    longtextKeyInfo = new LongtextKeyInfo("CustomerID", s4pMasterUnits);
                }
                else
                {
                    // Neither proposal nor customer specific entries found - get default ones
                    s4pMasterUnits = await context.S4PMasterUnits.AsNoTracking()
                        .Where(x => x.CustomerID == null && x.ProposalDataID == null)
                        .ToListAsync();
                    if (s4pMasterUnits.Count > 0)
                    {
                        // An empty label marks the shared default rows, in contrast to the
                        // "ProposalID" and "CustomerID" labels used above.
                        longtextKeyInfo = new LongtextKeyInfo("", s4pMasterUnits);
                    }
                    else
                    {
                        // Use factory default
                        longtextKeyInfo = new LongtextKeyInfo("");
                        // In this branch s4pMasterUnits is still the empty list, so the loop below
                        // finds no row and stores CleanLongtextKey(null) under every key.
                        longtextKeyInfo.GenerateFactoryDefaultRow();
                    }
                }
            }

            // Build dictionary Key_LanguageISO2_TextType
            foreach (SysCodeItem language in languages)
            {
                // The language's ID string is the value compared against each row's Language.
                string langISO2 = language.ID.ToString();

                foreach (SysCodeItem textElementType in textElementTypes)
                {
                    string textType = textElementType.ID.ToString();

                    // The row depends only on the language, so every text type of one language
                    // reads from the same row. When several rows share a language, the first in
                    // list order wins.
                    var longTextRow = s4pMasterUnits.FirstOrDefault(x => x.Language.Equals(langISO2));
                    string longtextValue;
                    if (longTextRow == null)
                    {
                        longtextValue = null;
                    }
                    else
                    {
                        // The column is located by name through reflection. For example, a text
                        // type whose ID string is "3" reads property LONGTEXT_3. A missing
                        // property or a null value gives null through the ?. chain.
                        string longTextField = "LONGTEXT_" + textType;
                        longtextValue = longTextRow.GetType().GetProperty(longTextField)?.GetValue(longTextRow)?.ToString();
                    }
                    longtextValue = CleanLongtextKey(longtextValue);
                    // Keys are formed as languageId_textTypeId, so language ID L and text type ID
                    // T give "L_T". A repeated pair overwrites the earlier entry.
                    longtextKeyInfo.Longtexts[langISO2 + "_" + textType] = longtextValue;
                }
            }

            return new Ok<LongtextKeyInfo>(longtextKeyInfo);
        }

        /// <summary>
        /// Returns the first PreliminaryOffer-category document of the proposal. The result is null
        /// when none exists or when the query fails, and the failure is logged.
        /// </summary>
        internal async Task<ProposalDocument> LoadPreviewDocument(Guid proposalId)
        {
            try
            {
                await using var context = _dbFactory.Create();
                return await context.ProposalDocument.AsNoTracking()
                    .FirstOrDefaultAsync(x => x.ProposalID == proposalId && x.Category == DocumentCategory.PreliminaryOffer);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Synchronous. Returns Ok with a list that may be empty, or an Error carrying the
        /// exception. The logwatch times only the query.
        /// </summary>
        internal Result<List<ProjectDocument>> LoadProjectDocuments(Guid id)
        {
            try
            {
                var lw = _logwatch.Start();
                using var context = _dbFactory.Create();
                var projectDocuments = context.ProjectDocument.AsNoTracking()
                    .Where(x => x.ProjectID == id)
                    .ToList();
                lw.Stop($"Loaded {projectDocuments.Count} project documents");

                return new Ok<List<ProjectDocument>>(projectDocuments);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<List<ProjectDocument>>(ex);
            }
        }

        internal async Task<Result<List<ProposalDocument>>> LoadProposalDocuments(Guid proposalId, List<DocumentCategory> documentCategories)
        {
            try
            {
                var lw = _logwatch.Start();
                await using var context = _dbFactory.Create();

                var queryable = context.ProposalDocument.AsNoTracking()
                    .Where(x => x.ProposalID == proposalId);

                // A null or empty category list means no category filter, so every document of the
                // proposal is returned.
                if (documentCategories != null && documentCategories.Any())
                {
                    // Contains on the captured list is translated into an IN condition on
                    // Category.
                    queryable = queryable.Where(x => documentCategories.Contains(x.Category));
                }

                var proposalDocuments = await queryable.ToListAsync();
                lw.Stop($"Loaded {proposalDocuments.Count} proposal documents");

                return new Ok<List<ProposalDocument>>(proposalDocuments);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<List<ProposalDocument>>(ex);
            }
        }

        /// <summary>
        /// Looks up a serial print by exact title. A missing record gives the "RecordDoesNotExist"
        /// error, and if several rows share the title, one of them is returned.
        /// </summary>
        internal Result<SerialPrint> LoadSerialPrint(string title)
        {
            try
            {
                var row = _dbFactory.Create().SerialPrint.AsNoTracking().FirstOrDefault(x => x.Title == title);
                if (row is null)
                {
                    return new Error<SerialPrint>("RecordDoesNotExist");
                }
                return new Ok<SerialPrint>(row);
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<SerialPrint>(ex);
            }
        }

        internal Result<byte[]> LoadSerialPrintData(string serialPrintTitle)
        {
            try
            {
                var lw = _logwatch.Start();
                using var context = _dbFactory.Create();
                // The Include loads the related data row in the same query, which is what makes
                // serialPrint.Data.Bytes available below.
                SerialPrint serialPrint = context.SerialPrint.AsNoTracking().Include(x => x.Data)
                    .FirstOrDefault(x => x.Title == serialPrintTitle);
                if (serialPrint is null)
                {
                    return new Error<byte[]>("RecordDoesNotExist");
                }

                lw.Stop($"Loaded serial print data [{serialPrint.SerialPrintID}]");
                // The byte array is converted implicitly to Result<byte[]>. If the related data
                // row is absent, dereferencing Data throws, and the handler below turns that into
                // an Error.
                return serialPrint.Data.Bytes;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<byte[]>(ex);
            }
        }
    }
}
