/*
 * Saves document templates and template sets through short-lived database contexts, and accepts
 * tracked revisions in a proposal's component texts. The scalar fields of each incoming object are
 * copied onto its stored entity. Child collections are then matched against the stored ones:
 * descriptions by language or by ID, and entries by ID. Each child is sorted into removed, added
 * or updated, because the mapping alone does not delete children. After a successful save, the
 * matching cached data is cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using Microsoft.EntityFrameworkCore;
using DTO = ZENSANIA.DataTransfer.DTO;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

public partial class DocumentCreatorRepository
{
    /// <summary>
    /// Any exception is logged and returned as an Error result rather than thrown. On success the
    /// tracked entity is returned, with its descriptions reconciled.
    /// </summary>
    internal async Task<DTO.Common.Result<Template>> SaveTemplate(Template template)
    {
        try
        {
            Template entity;
            await using (var context = _dbFactory.Create())
            {
                entity = context.Template
                    .Include(x => x.Descriptions)
                    .Include(x => x.Data)
                    .FirstOrDefault(x => x.TemplateID == template.TemplateID);
                // A template not yet in the database starts out as a Docx built from the style
                // template, and is added to the context before mapping.
                if (entity is null)
                {
                    // Else-zweig: Habe neues Template erstellt. Setze Style aus AutomationTemplateFile und sichere das Template in die DB
                    var styledDoc = await LoadStyleTemplateAsync(false);
                    var styledBytes = styledDoc.ToByteArray(SaveFormat.Docx);
                    entity = new Template { Data = new TemplateData(styledBytes) };
                    context.Template.Add(entity);
                }
                // This first save stores the scalar fields and, for a new template, the entity
                // itself.
                Map.LbMapper.Map(template, entity);
                
                await context.SaveChangesAsync();
                
                
                // Wir potentiell gelöschten Descriptions suchen und um removen, da mapping nichts entfernt
                template.Descriptions.RemoveWhere(x => String.IsNullOrWhiteSpace(x.Text));

                // Descriptions are matched by language, and blank-text inputs were already
                // dropped. For example, stored {de, en} and input {en, fr} give removed {de},
                // added {fr} and updated {en}.
                var removed = entity.Descriptions
                    .Where(x => template.Descriptions.All(y => y.Language != x.Language))
                    .ToList();

                var added = template.Descriptions
                    .Where(x => entity.Descriptions
                        .All(y => y.Language != x.Language))
                    .ToList();

                // All three sets are materialized with ToList before any of them changes
                // entity.Descriptions, so the loops below do not change their own sources.
                var updated = entity.Descriptions
                    .Where(x => template.Descriptions
                        .Any(y => y.Language == x.Language))
                    .ToList();

                context.TemplateDescription.RemoveRange(removed);
                foreach (var addedDescription in added)
                {
                    await context.TemplateDescription.AddAsync(addedDescription);
                    // The foreign key is taken from the incoming template's ID.
                    addedDescription.TemplateID = template.TemplateID;
                    entity.Descriptions.Add(addedDescription);
                }

                foreach (var updatedDescription in updated)
                    updatedDescription.Text = template.Descriptions.First(x => x.Language == updatedDescription.Language).Text;

                // The second save writes the description changes.
                await context.SaveChangesAsync();

                // Cached template data would otherwise keep serving the old version.
                _cachingService.GlobalData.ClearRegion("TemplateData");
                
                return new DTO.Common.Ok<Template>(entity);
            }
        }
        catch (Exception ex)
        {
            _logger.Error(ex);
            return new DTO.Common.Error<Template>(ex, default);
        }
    }
    
    /// <summary>
    /// Returns the ID of the stored set. Unlike SaveTemplate, exceptions are not caught here.
    /// </summary>
    internal async Task<Guid> SaveTemplateSet(TemplateSet templateSet)
    {
        await using var context = _dbFactory.Create();
        
        var entity = context.TemplateSet
            .Include(x => x.Descriptions)
            .Include(x => x.Entries)
            .FirstOrDefault(x => x.TemplateSetID == templateSet.TemplateSetID);
        // A new set is saved with only its Title first, so the database assigns its ID, creator
        // and creation date.
        if (entity is null)
        {
            entity = new TemplateSet { Title = templateSet.Title };
            await context.TemplateSet.AddAsync(entity).ConfigureAwait(false);
            await context.SaveChangesAsync();
            // These values are copied back into the input so that the mapping below writes them
            // onto the entity unchanged.
            templateSet.TemplateSetID = entity.TemplateSetID;
            templateSet.CreatorID = entity.CreatorID;
            templateSet.CreateDate = entity.CreateDate;
        }
        
        // Mapping runs before the child updates. Descriptions and entries are then reconciled, and
        // everything is written in a single final save.
        Map.LbMapper.Map(templateSet, entity);
        await UpdateSetDescriptions(context, entity, templateSet);
        await UpdateSetEntries(context, entity, templateSet);
        await context.SaveChangesAsync().ConfigureAwait(false);
        
        _cachingService.GlobalData.Clear("TemplateSets");
        return entity.TemplateSetID;
    }
    
    internal async Task<List<Error>> AcceptSpecializedTexts(Guid proposalID)
    {
        await using var context = _dbFactory.Create();
        
        // Loads every component text whose component belongs to the given proposal.
        var ms = await context.ComponentText.Where(x => x.Component.InternalProposalID == proposalID).ToListAsync();
        var errors = new List<Error>();

        foreach (var text in ms)
        {
            try
            {
                var data = await context.ComponentTextData.FirstOrDefaultAsync(x => x.ComponentTextID == text.ComponentTextID);
                // A text with no data row, or with no bytes, is skipped.
                if (data?.Bytes == null)
                    continue;

                // The document is read from text.Data.Bytes, all revisions are accepted, and the
                // result is written into the separately loaded data row as Docx.
                var doc = new Aspose.Words.Document(new MemoryStream(text.Data.Bytes));
                doc.AcceptAllRevisions();
                data.Bytes = doc.ToByteArray(SaveFormat.Docx);
            }
            catch (Exception ex)
            {
                // A failure affects only that one text. The loop goes on and the error is returned
                // to the caller.
                errors.Add(new Error(ex, false, null));
            }
        }

        // One save at the end keeps the results of every text that succeeded, even if others
        // failed.
        await context.SaveChangesAsync();

        return errors;
    }
    
    // Helper-Funktionen
    
    private static async Task UpdateSetDescriptions(Entity context, TemplateSet entity, TemplateSet input)
    {
        // Matches descriptions by TemplateDescriptionID. A stored description is removed when no
        // input has its ID with non-null text, so a null Text in the input deletes it. For
        // example, stored {A, B} and input {A "x", B null, C "y"} give removed {B}, added {C} and
        // updated {A}.
        var removed = entity.Descriptions
            .Where(x => input.Descriptions.All(y => y.TemplateDescriptionID != x.TemplateDescriptionID || y.Text is null))
            .ToList();

        var added = input.Descriptions
            .Where(x => entity.Descriptions
            .All(y => y.TemplateDescriptionID != x.TemplateDescriptionID))
            .ToList();

        // Removed items are excluded here, so a description being deleted is never also updated.
        var updated = entity.Descriptions
            .Except(added)
            .Except(removed)
            .Where(x => input.Descriptions
            .Any(y => y.TemplateDescriptionID == x.TemplateDescriptionID))
            .ToList();

        // Each removed item is taken out of both the navigation collection and the context.
        foreach (var removedDescription in removed)
        {
            entity.Descriptions.Remove(removedDescription);
            context.Remove(removedDescription);
        }

        // An input with a new ID but null Text is ignored rather than added.
        foreach (var addedDescription in added)
            if (addedDescription.Text is not null)
            {
                entity.Descriptions.Add(addedDescription);
                await context.AddAsync(addedDescription).ConfigureAwait(false);
            }

        foreach (var updatedDescription in updated)
        {
            var t = input.Descriptions.First(y => y.TemplateDescriptionID == updatedDescription.TemplateDescriptionID);
            updatedDescription.Text = t.Text;
        }
    }
    
    /// <summary>
    /// Entries are reconciled by TemplateSetEntryID. Existing entries only get Position and
    /// ParentID updated.
    /// </summary>
    private static async Task UpdateSetEntries(Entity context, TemplateSet entity, TemplateSet input)
    {
        var removed = entity.Entries
            .Where(x => input.Entries.All(y => y.TemplateSetEntryID != x.TemplateSetEntryID))
            .ToList();

        var added = input.Entries
            .Where(x => entity.Entries.All(y => y.TemplateSetEntryID != x.TemplateSetEntryID))
            .ToList();

        var updated = entity.Entries
            .Except(added)
            .Except(removed)
            .Where(x => input.Entries.Any(y => y.TemplateSetEntryID == x.TemplateSetEntryID))
            .ToList();

        foreach (var removedEntry in removed)
        {
            entity.Entries.Remove(removedEntry);
            context.TemplateSetEntry.Remove(removedEntry);
        }

        foreach (var addedEntry in added)
        {
            // Every added entry gets a fresh ID, whatever ID the input carried.
            addedEntry.TemplateSetEntryID = Guid.NewGuid();
            // Clearing the navigation properties keeps Entity Framework from adding or tracking
            // the related set and template objects along with the entry.
            addedEntry.TemplateSet = null;
            addedEntry.Template = null;
            entity.Entries.Add(addedEntry);
            await context.TemplateSetEntry.AddAsync(addedEntry).ConfigureAwait(false);
        }

        foreach (var updatedEntry in updated)
        {
            var t = input.Entries.First(y => y.TemplateSetEntryID == updatedEntry.TemplateSetEntryID);
            updatedEntry.Position = t.Position;
            updatedEntry.ParentID = t.ParentID;
        }
    }
}
