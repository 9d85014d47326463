/*
 * Decides whether one proposal matches a full-text search filter, adding to a caller-supplied set
 * the element IDs whose element-level text matched. It builds a deferred query of the proposal's
 * configuration items, optionally limited to free items. When the configured document generator
 * mode enables text-document search, it first asks the full-text index manager about component and
 * element texts. If an index is unavailable or a search call fails, it loads those texts and
 * matches them in memory instead. It then scans each item's component document, or the element's
 * base text when no component document exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.Features.AttributeFilters;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;

public partial class ProposalService : ServiceBase, IProposalService
{
    /// <summary>
    /// Returns true at the first hit anywhere. The set is both input and output: an item whose
    /// element is already in it counts as a match, and element-level hits are added to it.
    /// </summary>
    private bool ProposalMatchesSearchTerm(Guid proposalID, FilterProposal filter, HashSet<Guid> matchingInternalElementIds)
    {
        using (_logwatch.Create($"Full-text search for proposal [{proposalID}]"))
        {
            // Every query below runs inside this context, so each must be enumerated before the
            // block ends.
            using (var context = _dbFactory.Create())
            {
                // Deferred query: componentKeys builds on it and is reused as a subquery, so each
                // enumeration hits the database again.
                var components = context.ConfigurationItem.AsNoTracking().Where(x => x.InternalProposalID == proposalID);
                // Keeps only items whose linked element has IsFreeItem equal to 1, through a
                // correlated subquery.
                if (filter.TextSearchOnlyFree)
                    components = components.Where(x =>
                        context.Element.FirstOrDefault(y => y.InternalElementID == x.InternalElementID).IsFreeItem == 1);

                // Fetch minimal data
                var componentKeys = components
                    .Select(x => new
                    {
                        ComponentID = x.ComponentID,
                        InternalElementID = x.InternalElementID
                    });

                var currentTextDocumentModeText = _sysSettingsService.GetParameterValue(SysSettingsParameter.DocumentGeneratorMode);
                // Enum.Parse throws if the stored setting is not a DocumentGeneratorMode name.
                // TextControl mode enables text search only if the feature-preview validation
                // passes. Any mode not listed disables it.
                var isTextDocumentMode = Enum.Parse<DocumentGeneratorMode>(currentTextDocumentModeText) switch
                {
                    DocumentGeneratorMode.Aspose => false,
                    DocumentGeneratorMode.TextControl => ((IClientValidator)serverValidator).ValidateCanUseFeaturePreviews(out _),
                    DocumentGeneratorMode.Uni => true,
                    _ => false
                };

                // Try FTS first
                if (isTextDocumentMode)
                {
                    var (componentIndexError, componentIndexAvailable) = _fullTextSearchManager.IsIndexAvailable(BuiltInFullTextTable.ComponentText);
                    var (elementIndexError, elementIndexAvailable) = _fullTextSearchManager.IsIndexAvailable(BuiltInFullTextTable.ElementText);
                    // Index search is used only when both indexes report available with no error.
                    var ftsAvailable = componentIndexError == null && componentIndexAvailable
                                       && elementIndexError == null && elementIndexAvailable;

                    if (ftsAvailable)
                    {
                        // FTS-based search on ComponentText + ElementText
                        var componentIds = componentKeys.Select(x => x.ComponentID).ToList();
                        // The component ID list restricts the index search to this proposal's
                        // components.
                        var (compError, ftsComponentIds) = _fullTextSearchManager.SearchComponentTexts(
                            filter.TextSearchTerm, filter.TextSearchLanguage, filter.TextSearchType, componentIds);

                        // A component-text hit returns without recording any element ID.
                        if (compError is null && ftsComponentIds is { Count: > 0 })
                            return true;

                        // Also search ElementTexts for matching elements
                        var elementIds = componentKeys
                            .Where(x => x.InternalElementID != null)
                            .Select(x => x.InternalElementID!.Value)
                            .Distinct()
                            .ToList();
                        // Null element IDs are dropped and duplicates collapsed, so an element
                        // shared by several items is searched once.
                        var (elemError, ftsElementIds) = _fullTextSearchManager.SearchElementTexts(
                            filter.TextSearchTerm, filter.TextSearchLanguage, filter.TextSearchType, elementIds);

                        // An element-text failure is not final here. If the component search
                        // succeeded and this one failed, control falls back to the in-memory
                        // search below.
                        if (elemError is null && ftsElementIds is { Count: > 0 })
                        {
                            // Add FTS element hits to matchingInternalElementIds
                            foreach (var id in ftsElementIds)
                                matchingInternalElementIds.Add(id);
                            return true;
                        }

                        // Successful FTS search with zero hits - no need to scan Asposes
                        if (compError is null && elemError is null)
                            return false;

                        // An FTS call failed, fall through to Aspose fallback
                        _logger.Warn("FTS search failed for proposal, falling back to Aspose in-memory search");
                    }

                    // FTS unavailable or failed - search the proposal's ComponentTexts in memory
                    var allTexts = context.ComponentText.AsNoTracking()
                        .Where(x => componentKeys.Any(y => y.ComponentID == x.ComponentID)
                                    && x.Language == filter.TextSearchLanguage && x.TextType == filter.TextSearchType);

                    // Materialises only texts in the filter's language and text type. Document
                    // data is loaded afterwards for the listed entities, and a missing Data yields
                    // null bytes.
                    var allMatchingTexts = allTexts.ToList();
                    context.LoadRelatedDocumentData(allMatchingTexts);

                    // A component-text hit, like the index path, adds nothing to the element set.
                    foreach (var ct in allMatchingTexts)
                    {
                        if (DocumentHelpers.MatchesInAspose(ct.Data?.Bytes, filter.TextSearchTerm, filter.CaseSensitive))
                            return true;
                    }

                    // Also search the ElementTexts of the proposal's elements
                    var allElementTexts = context.ElementText.AsNoTracking()
                        .Where(x => componentKeys.Any(y => y.InternalElementID == x.ElementID)
                                    && x.Language == filter.TextSearchLanguage && x.TextType == filter.TextSearchType);

                    var allMatchingElementTexts = allElementTexts.ToList();
                    context.LoadRelatedDocumentData(allMatchingElementTexts);

                    foreach (var et in allMatchingElementTexts)
                    {
                        if (DocumentHelpers.MatchesInAspose(et.Data?.Bytes, filter.TextSearchTerm, filter.CaseSensitive))
                        {
                            // Element-text hits are recorded so callers can tell which element
                            // matched.
                            matchingInternalElementIds.Add(et.ElementID);
                            return true;
                        }
                    }
                }

                // Scan the component documents, falling back to the element's base text
                foreach (var item in componentKeys)
                {
                    // Items without an element are skipped entirely, including their component
                    // documents.
                    if (item.InternalElementID == null)
                        continue;

                    // Short-circuits on elements already known to match, for example from earlier
                    // calls sharing the same set.
                    if (matchingInternalElementIds.Contains(item.InternalElementID.Value))
                        return true;

                    // Pre-filter documents by component and language
                    var componentDocs = context.ComponentDocument
                        .Where(x => x.ComponentID == item.ComponentID && x.Language == filter.TextSearchLanguage && x.DocumentType == (int)filter.TextSearchType)
                        .Select(x => new { Bytes = x.FileData, IsCompressed = x.Compressed, IsBase = false })
                        .FirstOrDefault();

                    // Fallback to the base text when the component has no document
                    if (componentDocs == null)
                    {
                        // Queried only when no component document exists. FirstOrDefault takes a
                        // single row even if several match.
                        componentDocs = context.STAMM_TEXT
                            .Where(x => x.STAMM_BASE_ID == item.InternalElementID && x.SPRACHE == filter.TextSearchLanguage && x.TBSART == (int)filter.TextSearchType)
                            .Select(x => new { Bytes = x.FILEDATA, IsCompressed = x.COMPRESSED, IsBase = true })
                            .FirstOrDefault();
                    }

                    // MatchesInTextControl gets the compressed flag so it can read stored data
                    // either way.
                    if (componentDocs != null && DocumentHelpers.MatchesInTextControl(componentDocs.Bytes, componentDocs.IsCompressed, filter.TextSearchTerm, filter.CaseSensitive))
                    {
                        // Only base-text hits are element-level. A component-document hit concerns
                        // that component alone, so no element is recorded.
                        if (componentDocs.IsBase)
                            matchingInternalElementIds.Add(item.InternalElementID.Value);
                        return true;
                    }
                }
            }
        }

        // Also reached after an in-memory search with no hits, since text-document mode falls
        // through to the document scan. A successful index search with zero hits has already
        // returned false.
        return false;
    }
}
