/*
 * Writes document bytes and document metadata to the database for several entity kinds. Each
 * method opens its own context from _dbFactory, finds the target row or creates one, copies in the
 * incoming values, wraps any bytes in a kind-specific data object and saves once. SaveBinaries
 * logs and rethrows failures, and clears the template cache after a template save.
 * SaveProposalDocument and SaveSerialPrint log failures and return an Error result instead. The
 * text methods strip Data from the entity they return.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Aspose.Words;
using Aspose.Words.BuildingBlocks;
using Aspose.Words.Drawing;
using Aspose.Words.Loading;
using Aspose.Words.Rendering;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using static ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.Map;
using SaveFormat = ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SaveFormat;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentCreatorRepository
    {
        /// <summary>
        /// Saves bytes as data portion of the corresponding entity object.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="bytes">The bytes.</param>
        internal async Task SaveBinaries(DocumentKind kind, Guid id, byte[] bytes)
        {
            // Every failure, including a missing row for the id or an unknown kind, is logged
            // here and passed on to the caller.
            try
            {
                // A fresh context is opened for this call and disposed asynchronously at the end
                // of the block; the lookup and the save must share it, because only changes
                // tracked by this context are written.
                await using (Entity context = _dbFactory.Create())
                {
                    // Each case loads the row by the key matching its kind, replaces its data part
                    // with a new wrapper around the bytes, and marks the row Modified.
                    switch (kind)
                    {
                        case DocumentKind.ComponentText:
                            {
                                // FirstAsync throws when no row matches the id; the outer catch
                                // logs it and passes the error on to the caller.
                                ComponentText component = await context.ComponentText
                                    .FirstAsync(x => x.ComponentTextID == id);
                                component.Data = new ComponentTextData(bytes);
                                // Setting the state to Modified marks every property of the row as
                                // changed, so an update is issued for the row itself, not only for
                                // the new data part.
                                context.Entry(component).State = EntityState.Modified;
                            }
                            break;
                        case DocumentKind.Template:
                            {
                                Template component = await context.Template
                                    .FirstAsync(x => x.TemplateID == id);
                                component.Data = new TemplateData(bytes);
                                context.Entry(component).State = EntityState.Modified;
                            }
                            break;
                        case DocumentKind.SerialPrint:
                            {
                                SerialPrint component = await context.SerialPrint
                                    .FirstAsync(x => x.SerialPrintID == id);
                                component.Data = new SerialPrintData(bytes);
                                context.Entry(component).State = EntityState.Modified;
                            }
                            break;
                        case DocumentKind.ElementText:
                            {
                                ElementText component = await context.ElementText
                                    .FirstAsync(x => x.ElementTextID == id);
                                component.Data = new ElementTextData(bytes);
                                context.Entry(component).State = EntityState.Modified;
                            }
                            break;
                        case DocumentKind.ProposalDocument:
                            {
                                ProposalDocument component = await context.ProposalDocument
                                    .FirstAsync(x => x.ProposalDocumentID == id);
                                component.Data = new ProposalDocumentData(bytes);
                                context.Entry(component).State = EntityState.Modified;
                            }
                            break;
                        case DocumentKind.ProjectDocument:
                            {
                                ProjectDocument component = await context.ProjectDocument
                                    .FirstAsync(x => x.ProjectDocumentID == id);
                                component.Data = new ProjectDocumentData(bytes);
                                context.Entry(component).State = EntityState.Modified;
                            }
                            break;
                        case DocumentKind.ProjectLongtitle:
                            {
                                Common.DataTransferObjects.Entity.Project component = await context.Project
                                    .FirstAsync(x => x.InternalProjectID == id);
                                component.LongTitle = new ProjectData(bytes);
                                context.Entry(component).State = EntityState.Modified;
                            }
                            break;
                        case DocumentKind.ProposalLongtitle:
                            {
                                Proposal component = await context.Proposal
                                    .FirstAsync(x => x.InternalProposalID == id);
                                component.LongTitle = new ProposalData(bytes);
                                context.Entry(component).State = EntityState.Modified;
                            }
                            break;
                        case DocumentKind.AttributeDefinition:
                            {
                                // Unlike the cases above, the HelpText navigation is loaded
                                // together with the row, so the old help text is known to the
                                // context when the new one replaces it.
                                FO_MERKMALDEF component = await context.FO_MERKMALDEF.Include(x => x.HelpText).FirstAsync(x => x.FO_MERKMALDEF_ID == id);
                                component.HelpText = new AttributeDefinitionHelpText(bytes);
                                context.Entry(component).State = EntityState.Modified;
                            }
                            break;
                        case DocumentKind.AttributeValue:
                            {
                                FO_MERKMALVAL component = await context.FO_MERKMALVAL.Include(x => x.HelpText).FirstAsync(x => x.FO_MERKMALVAL_ID == id);
                                component.HelpText = new AttributeValueHelpText(bytes);
                                context.Entry(component).State = EntityState.Modified;
                            }
                            break;
                        default:
                            // A kind without a case throws here and lands in the catch below, so
                            // it is logged and then rethrown.
                            throw new ArgumentOutOfRangeException(nameof(kind), kind, null);
                    }

                    // SaveChangesAsync returns the number of written state entries. Any other
                    // count than one, for example 0 or 2, only logs a warning; the changes stay
                    // saved and nothing is thrown.
                    int changed = await context.SaveChangesAsync();
                    if (changed != 1)
                    {
                        _logger.Warn($"Saving document binary data had unexpected result: {changed} rows changed");
                    }

                    if (kind == DocumentKind.Template)
                    {
                        // Runs only after a successful Template save, so later reads of cached
                        // template data load the new bytes instead of the stale ones.
                        _cachingService.GlobalData.ClearRegion("TemplateData");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                // A bare throw passes the original exception on with its stack trace intact.
                throw;
            }
        }

        /// <summary>
        /// Saves any properties of the given doc AND the corerssponding bytes
        /// </summary>
        internal async Task<IText> SaveComponentText(ComponentText doc, byte[] data)
        {
            await using (Entity context = _dbFactory.Create())
            {
                // The existing text is found by its component, text type and language, not by the
                // ComponentTextID of doc; if several rows match, the first one is updated.
                ComponentText entity = await context.ComponentText.FirstOrDefaultAsync(
                    x =>
                        x.ComponentID == doc.ComponentID
                        && x.TextType == doc.TextType
                        && x.Language == doc.Language);
                if (entity == null)
                {
                    // A new entity is added before mapping, so the mapped values are inserted on
                    // save rather than updated.
                    entity = new ComponentText();
                    context.ComponentText.Add(entity);
                }

                // Copies the values of doc onto the tracked entity, whether it was loaded or newly
                // added.
                LbMapper.Map(doc, entity);

                if (data != null)
                {
                    // Test if there is a data entity!
                    bool hasData = await context.ComponentTextData.AnyAsync(x => x.ComponentTextID == entity.ComponentTextID);

                    var compData = new ComponentTextData { Bytes = data };
                    entity.Data = compData;

                    // The new data object is added to the context explicitly only when no data row
                    // exists yet for this text; otherwise it is only assigned to the navigation.
                    if (!hasData)
                    {
                        context.ComponentTextData.Add(compData);
                    }

                    // An entity with the default Guid is treated as new and keeps its Added state;
                    // any other ID is forced to Modified so the row is updated.
                    if (entity.ComponentTextID != default(Guid))
                    {
                        context.Entry(entity).State = EntityState.Modified;
                    }
                }

                await context.SaveChangesAsync();

                // Remove data to return a much faster result!
                entity.Data = null;
                return entity;
            }
        }

        /// <summary>
        /// Saves any properties of the given text AND the corerssponding bytes
        /// </summary>
        internal async Task<IText> SaveElementText(ElementText text, byte[] data)
        {
            await using (Entity context = _dbFactory.Create())
            {
                ElementText entity = await context.ElementText.FirstOrDefaultAsync(
                    x =>
                        x.ElementID == text.ElementID
                         && x.TextType == text.TextType
                         && x.Language == text.Language);
                if (entity == null)
                {
                    // A new text starts with an empty data part, so it has one even when data is
                    // null.
                    entity = new ElementText { Data = new ElementTextData() };
                    context.ElementText.Add(entity);
                }

                LbMapper.Map(text, entity);

                if (data != null)
                {
                    // Unlike SaveComponentText, the data part is replaced without checking whether
                    // a data row already exists.
                    entity.Data = new ElementTextData(data);
                    if (entity.ElementTextID != default(Guid))
                    {
                        context.Entry(entity).State = EntityState.Modified;
                    }
                }

                await context.SaveChangesAsync();

                // Remove data to return a much faster result!
                entity.Data = null;
                return entity;
            }
        }

        internal async Task<ProjectDocument> SaveProjectDocument(ProjectDocument document, byte[] data)
        {
            await using (Entity context = _dbFactory.Create())
            {
                // The row is looked up by the document's own ID with a synchronous query; if no
                // row has that ID, a new one is added.
                ProjectDocument entity = context.ProjectDocument.FirstOrDefault(
                    x =>
                        x.ProjectDocumentID == document.ProjectDocumentID);
                if (entity == null)
                {
                    entity = new ProjectDocument();
                    context.Add(entity);
                }

                LbMapper.Map(document, entity);

                if (data != null)
                {
                    // When data is null, a loaded document keeps its stored bytes and only the
                    // mapped values change.
                    entity.Data = new ProjectDocumentData(data);
                }

                await context.SaveChangesAsync()
                    .ConfigureAwait(false);
                // Unlike the text methods, the returned entity keeps its Data, including any bytes
                // just set.
                return entity;
            }
        }

        /// <summary>
        /// Saves any properties of the given doc AND the corerssponding bytes
        /// </summary>
        internal async Task<Result<ProposalDocument>> SaveProposalDocument(ProposalDocument document, byte[] data)
        {
            // A failure is logged and returned as an Error result rather than thrown, so callers
            // must inspect the result.
            try
            {
                await using (Entity context = _dbFactory.Create())
                {

                    // The lookup is by ProposalDocumentID; an unknown ID creates a new row, which
                    // the mapping then fills.
                    ProposalDocument entity = context.ProposalDocument.FirstOrDefault(
                        x =>
                            x.ProposalDocumentID == document.ProposalDocumentID);
                    if (entity == null)
                    {
                        entity = new ProposalDocument();
                        context.ProposalDocument.Add(entity);
                    }

                    LbMapper.Map(document, entity);

                    if (data != null)
                    {
                        // A null data argument leaves the stored bytes as they are.
                        entity.Data = new ProposalDocumentData(data);
                    }

                    await context.SaveChangesAsync()
                        .ConfigureAwait(false);
                    return new Ok<ProposalDocument>(entity);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<ProposalDocument>(ex, false);
            }
        }

        /// <summary>
        /// Saves any properties of the given Serialprint AND the correponding bytes
        /// </summary>
        internal async Task<Result<SerialPrint>> SaveSerialPrint(SerialPrint serialPrint)
        {
            // Like SaveProposalDocument, this reports failures through the returned Result instead
            // of throwing.
            try
            {
                await using (Entity context = _dbFactory.Create())
                {

                    SerialPrint entity = await context.SerialPrint.FirstOrDefaultAsync(
                        x =>
                            x.SerialPrintID == serialPrint.SerialPrintID);
                    if (entity == null)
                    {
                        // Only a new serial print gets initial bytes: the style template loaded
                        // with false is converted to Xlsx. An existing serial print keeps its
                        // stored bytes, because this method takes no byte argument.
                        byte[] bytes = (await LoadStyleTemplateAsync(false)).ToByteArray(SaveFormat.Xlsx);
                        entity = new SerialPrint { Data = new SerialPrintData(bytes) };
                        context.SerialPrint.Add(entity);
                    }

                    // The fields are copied one by one instead of mapped, so SerialPrintID and
                    // Data of the incoming object are never written to the entity.
                    entity.Title = serialPrint.Title;
                    entity.Description = serialPrint.Description;

                    entity.OutputCondition = serialPrint.OutputCondition;
                    entity.ComponentFilter = serialPrint.ComponentFilter;
                    entity.Kind = serialPrint.Kind;
                    entity.EntryPoint = serialPrint.EntryPoint;
                    entity.Switches = serialPrint.Switches;
                    entity.DefaultTextType = serialPrint.DefaultTextType;

                    // No state is set explicitly here; the context's change tracking writes only
                    // the properties that were assigned new values, plus the insert for a new row.
                    await context.SaveChangesAsync();
                    return new Ok<SerialPrint>(entity);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return new Error<SerialPrint>(ex, false);
            }
        }
    }
}
