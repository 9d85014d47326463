/*
 * Copies one proposal's configuration data into another proposal by reading the source rows
 * without change tracking, giving every row a fresh primary key and pointing it at the new
 * proposal, and then bulk inserting the copies. Configuration items are handled first, because the
 * old-to-new ID map built for them is needed to relink every component-bound row copied after
 * them. The items are also re-sorted parent-first before insertion. If re-sorting finds more than
 * one root, nothing is written, ErrorTermID is set and an error result is returned. On success the
 * same ID map is passed to the dynamic-table copy and returned to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Z.BulkOperations;
using Z.EntityFramework.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using CommonError = ZENSANIA.DataTransfer.DTO.Common.Error<System.Collections.Generic.Dictionary<System.Guid, System.Guid>>;
using CoreProposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Helpers;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;

/// <summary>
/// Holds the source proposal and the target proposal for a single copy run; ErrorTermID carries the
/// reason when CopyConfigurationData returns an error.
/// </summary>
[IsScriptRelevant]
public class CopyProposalData
{
    /// <summary>
    /// Target proposal; its InternalProposalID becomes the proposal link of every copied row.
    /// </summary>
    private readonly CoreProposal _newProposal;
    /// <summary>
    /// Source proposal; its InternalProposalID filters every read of the rows to copy.
    /// </summary>
    private readonly CoreProposal _sourceProposal;
    /// <summary>
    /// Stays null unless ResortKonfigBaseEntries finds several parentless configuration items. The
    /// error result carries no payload, so callers read the failure reason from this property.
    /// </summary>
    public string ErrorTermID { get; private set; }

    public CopyProposalData(CoreProposal sourceProposal, CoreProposal newProposal)
    {
        _sourceProposal = sourceProposal;
        _newProposal = newProposal;
        ErrorTermID = null;
    }

    /// <summary>
    /// Holds the copied rows of each table between the read-and-rewrite phase and the bulk-insert
    /// phase of CopyConfigurationData.
    /// </summary>
    private class CopyProposalEntityLists
    {
        public List<ComponentTextData> ComponentTextData { get; set; }
        public List<ComponentText> ComponentTexts { get; set; }
        public List<ConfigurationItem> ConfigurationItems { get; set; }
        public List<ComponentCustomDefinitionValueItem> ComponentCustomDefinitionValueItems { get; set; }
        public List<ComponentVarField> ComponentVarFields { get; set; }
        public List<ProposalCustomValues> ProposalCustomValues { get; set; }
        public List<GlobalAttribute> GlobalAttributes { get; set; }
        public List<LocalAttribute> LocalAttributes { get; set; }
        public List<ComponentDictionaryEntry> ComponentDictionaryEntries { get; set; }
        public List<ComponentDocument> ComponentDocuments { get; set; }
        public List<ProposalText> ProposalTexts { get; set; }
        public List<ProposalDocumentData> ProposalDocumentData { get; set; }
        public List<ProposalDocument> ProposalDocuments { get; set; }
    }

    /// <summary>
    /// Gives each entity a new primary key from a block of GUIDs fetched up front, one per element.
    /// It points the proposal link at newProposalId and, for types that link to a configuration
    /// item, swaps the old component ID for the new one found in componentChanges. Callers must
    /// pass componentChanges for such types, and every old ID must be present in it or the indexer
    /// throws. Returns a map from old primary key to new.
    /// </summary>
    public Dictionary<Guid, Guid> ChangeEntityId<T>(List<T> entityList, Guid newProposalId, Dictionary<Guid, Guid> componentChanges = null)
    {
        IList<Guid> guids = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(entityList.Count);
        Dictionary<Guid, Guid> changedDict = new Dictionary<Guid, Guid>();
        foreach (T current in entityList)
        {
            Guid guid = guids.First();
            PropertyInfo primaryKeyFieldPropertyInfo = EntityInfoHelper.GetPrimaryKeyFieldPropertyInfo(typeof(T));
            if (primaryKeyFieldPropertyInfo != null)
            {
                // The key is cast to Guid, and Add throws if two rows share an old key.
                changedDict.Add((Guid)primaryKeyFieldPropertyInfo.GetValue(current), guid);
                if (typeof(T).Name == "ConfigurationItem")
                {
                    // The old key is saved in ReferenceID before the next statement overwrites it;
                    // swapping the two steps would store the new key instead.
                    typeof(T).GetProperty("ReferenceID")?.SetValue(current, primaryKeyFieldPropertyInfo.GetValue(current));
                }
                primaryKeyFieldPropertyInfo.SetValue(current, guid);
            }
            guids.Remove(guid);
            PropertyInfo[] properties = typeof(T).GetProperties();
            PropertyInfo linkFieldPropertyInfo = EntityInfoHelper.GetLinkFieldPropertyInfo(typeof(T), typeof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal));
            // If the helper finds no proposal link, the null name matches no property and the
            // assignment is skipped.
            if (properties.Any(x => x.Name == linkFieldPropertyInfo?.Name))
            {
                linkFieldPropertyInfo.SetValue(current, newProposalId);
            }
            // Configuration items are not remapped through componentChanges here; their own
            // ParentID links are rewritten after the loop from changedDict.
            if (typeof(T).Name != "ConfigurationItem")
            {
                PropertyInfo configurationLinkFieldPropertyInfo = EntityInfoHelper.GetLinkFieldPropertyInfo(typeof(T), typeof(ConfigurationItem));
                if (configurationLinkFieldPropertyInfo != null && properties.Any(x => x.Name == configurationLinkFieldPropertyInfo.Name))
                {
                    Guid oldComponentID = (Guid)configurationLinkFieldPropertyInfo.GetValue(current);
                    // Example: a row with ComponentID A, where componentChanges maps A to A', now
                    // points to A'.
                    configurationLinkFieldPropertyInfo.SetValue(current, componentChanges[oldComponentID]);
                }
            }
            if (typeof(T).Name == "ComponentText")
            {
                if (current is ComponentText row)
                {
                    ComponentTextData data = typeof(T).GetProperty("Data")?.GetValue(current) as ComponentTextData;
                    if (data != null)
                    {
                        data.ComponentTextID = row.ComponentTextID;
                    }
                }
            }
        }
        // Parents are remapped in a second pass because a child can come before its parent in the
        // list; changedDict only holds every configuration item once the first loop has finished.
        // A ParentID that was not copied makes the indexer throw.
        if (typeof(T).Name == "ConfigurationItem")
        {
            foreach (T currentItem in entityList)
            {
                Guid? parentID = (Guid?)typeof(T).GetProperty("ParentID")?.GetValue(currentItem);
                if (parentID.HasValue)
                {
                    typeof(T).GetProperty("ParentID")?.SetValue(currentItem, changedDict[parentID.Value]);
                }
            }
        }
        return changedDict;
    }

    /// <summary>
    /// Copies each related table in a fixed order and inserts everything only after all keys are
    /// rewritten. Timestamps and creator are reset to now and userId on every copied row. Returns
    /// the configuration item ID map, or an error with no payload when re-sorting fails.
    /// </summary>
    public Result<Dictionary<Guid, Guid>> CopyConfigurationData(IIdentityService identityService, Guid userId, IDynamicEntitiesService dynamicEntitiesService)
    {
        CopyProposalEntityLists copyProposalEntityLists = new CopyProposalEntityLists();
        using Entity entity = new Entity();
        TraceLogHelper.Log("CreateProposal: Copy KONFIG_BELEG_CUSTOMVALUE");
        // AsNoTracking keeps the loaded rows out of the change tracker, so their keys can be
        // rewritten and the rows inserted as new ones.
        copyProposalEntityLists.ProposalCustomValues = (from x in entity.ProposalCustomValues.Where(x => x.InternalProposalID == _sourceProposal.InternalProposalID).OrderBy(x => x.CreateDate).AsNoTracking()
                                                        select x).ToList();
        // The returned map is not used here, and no component map is passed.
        ChangeEntityId(copyProposalEntityLists.ProposalCustomValues, _newProposal.InternalProposalID);
        copyProposalEntityLists.ProposalCustomValues.ForEach(delegate (ProposalCustomValues item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        TraceLogHelper.Log("CreateProposal: Copy KONFIG_BASE");
        IQueryable<ConfigurationItem> source = (from x in entity.ConfigurationItem.Where(x => x.InternalProposalID == _sourceProposal.InternalProposalID).OrderBy(x => x.CreateDate).AsNoTracking()
                                                select x);
        copyProposalEntityLists.ConfigurationItems = source.ToList();
        // changedDict maps each old configuration item key to its new one. Every component-bound
        // table below is relinked through it.
        Dictionary<Guid, Guid> changedDict = ChangeEntityId(copyProposalEntityLists.ConfigurationItems, _newProposal.InternalProposalID);
        copyProposalEntityLists.ConfigurationItems.ForEach(delegate (ConfigurationItem item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        // Runs after the IDs are rewritten, so the sort uses the new ParentID and ComponentID
        // values. On failure it returns before any bulk insert, leaving the target proposal
        // without copied rows.
        if (ResortKonfigBaseEntries(copyProposalEntityLists.ConfigurationItems, out var resortedList))
            copyProposalEntityLists.ConfigurationItems = resortedList;
        else
            return new CommonError();

        // A deferred query, not a list. Each later Contains filter runs it against the database,
        // so it yields the source proposal's original component IDs, unaffected by the in-memory
        // key changes.
        IQueryable<Guid?> configBaseIds = source.Select<ConfigurationItem, Guid?>(x => x.ComponentID);
        TraceLogHelper.Log("CreateProposal: Copy KONFIG_BASE_CUSTOMVALUE");


        // Rows bound to the source's components are copied; ChangeEntityId relinks their
        // ComponentID through changedDict.
        copyProposalEntityLists.ComponentCustomDefinitionValueItems = (from x in entity.ComponentCustomDefinitionValueItem.Where(x => configBaseIds.Contains(x.ComponentID)).OrderBy(x => x.CreateDate).AsNoTracking()
                                                                       select x).ToList();
        ChangeEntityId(copyProposalEntityLists.ComponentCustomDefinitionValueItems, _newProposal.InternalProposalID, changedDict);
        copyProposalEntityLists.ComponentCustomDefinitionValueItems.ForEach(delegate (ComponentCustomDefinitionValueItem item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        TraceLogHelper.Log("CreateProposal: Copy KONFIG_BASEVARFIELD");
        copyProposalEntityLists.ComponentVarFields = (from x in entity.ComponentVarField.Where(x => configBaseIds.Contains(x.ComponentID)).OrderBy(x => x.CreateDate).AsNoTracking()
                                                      select x).ToList();
        ChangeEntityId(copyProposalEntityLists.ComponentVarFields, _newProposal.InternalProposalID, changedDict);
        copyProposalEntityLists.ComponentVarFields.ForEach(delegate (ComponentVarField item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        TraceLogHelper.Log("CreateProposal: Copy KONFIG_TEXT");
        copyProposalEntityLists.ComponentDocuments = (from x in entity.ComponentDocument.Where(x => configBaseIds.Contains(x.ComponentID)).OrderBy(x => x.CreateDate).AsNoTracking()
                                                      select x).ToList();
        ChangeEntityId(copyProposalEntityLists.ComponentDocuments, _newProposal.InternalProposalID, changedDict);
        copyProposalEntityLists.ComponentDocuments.ForEach(delegate (ComponentDocument item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        TraceLogHelper.Log("CreateProposal: Copy KONFIG_TEXTBELEG");
        // Only texts flagged as copy-relevant or with template type "F" are copied, without
        // ordering. SetKonfigTextBelegIds handles their IDs and parent links.
        copyProposalEntityLists.ProposalTexts = (from x in entity.ProposalText.Where(x => x.InternalProposalID == _sourceProposal.InternalProposalID && (x.IsCopyRelevant == true || x.TemplateType == "F")).AsNoTracking()
                                                 select x).ToList();
        SetKonfigTextBelegIds(copyProposalEntityLists.ProposalTexts, _newProposal.InternalProposalID);
        copyProposalEntityLists.ProposalTexts.ForEach(delegate (ProposalText item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        TraceLogHelper.Log("CreateProposal: Copy KONFIG_DOC_BASE");
        // Text rows load their attached data, and the data objects are collected before
        // ChangeEntityId runs, so the same objects later receive the new ComponentTextID.
        copyProposalEntityLists.ComponentTexts = (from x in entity.ComponentText.Where(x => configBaseIds.Contains(x.ComponentID)).OrderBy(x => x.CreateDate).AsNoTracking()
                                                  select x).ToList();
        EntityExtensions.LoadRelatedDocumentData(entity, copyProposalEntityLists.ComponentTexts);
        copyProposalEntityLists.ComponentTextData = (from x in copyProposalEntityLists.ComponentTexts
                                                     where x.Data != null
                                                     select x.Data).ToList();
        copyProposalEntityLists.ComponentTexts.ForEach(delegate (ComponentText item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        ChangeEntityId(copyProposalEntityLists.ComponentTexts, _newProposal.InternalProposalID, changedDict);
        TraceLogHelper.Log("CreateProposal: Copy KONFIG_DOC_BELEG");
        // Copies documents marked IsReferenced or with category value 20. Their attached data is
        // loaded and collected the same way as for component texts.
        copyProposalEntityLists.ProposalDocuments = (from x in entity.ProposalDocument.Where(x => x.ProposalID == _sourceProposal.InternalProposalID && ((x.Switches.HasFlag(DocumentSwitch.IsReferenced) || (int)x.Category == 20))).AsNoTracking()
                                                     select x).ToList();
        EntityExtensions.LoadRelatedDocumentData(entity, copyProposalEntityLists.ProposalDocuments);
        copyProposalEntityLists.ProposalDocumentData = (from x in copyProposalEntityLists.ProposalDocuments
                                                        where x.Data != null
                                                        select x.Data).ToList();
        // Rewrites document keys and the keys of the attached data, and remaps ParentID inside the
        // copied set.
        SetProposalDocumentIds(copyProposalEntityLists.ProposalDocuments, _newProposal.InternalProposalID);
        copyProposalEntityLists.ProposalDocuments.ForEach(delegate (ProposalDocument item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        TraceLogHelper.Log("CreateProposal: Copy KONFIG_DATAGLOBAL");
        copyProposalEntityLists.GlobalAttributes = (from x in entity.GlobalAttribute.Where(x => x.InternalProposalID == _sourceProposal.InternalProposalID).OrderBy(x => x.CreateDate).AsNoTracking()
                                                    select x).ToList();
        ChangeEntityId(copyProposalEntityLists.GlobalAttributes, _newProposal.InternalProposalID, changedDict);
        copyProposalEntityLists.GlobalAttributes.ForEach(delegate (GlobalAttribute item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        // Runs after relinking and clears attribute value references that no longer exist, before
        // the rows are inserted.
        FixInvalidAttributeValueRelation(entity, copyProposalEntityLists.GlobalAttributes);

        TraceLogHelper.Log("CreateProposal: Copy KONFIG_DATALOCAL");
        copyProposalEntityLists.LocalAttributes = (from x in entity.LocalAttribute.Where(x => x.InternalProposalID == _sourceProposal.InternalProposalID).OrderBy(x => x.CreateDate).AsNoTracking()
                                                   select x).ToList();
        ChangeEntityId(copyProposalEntityLists.LocalAttributes, _newProposal.InternalProposalID, changedDict);
        copyProposalEntityLists.LocalAttributes.ForEach(delegate (LocalAttribute item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        TraceLogHelper.Log("CreateProposal: Copy KONFIG_DICTIONARY");
        // Unlike the other tables, dictionary entries are read ordered by ModifyDate.
        copyProposalEntityLists.ComponentDictionaryEntries = (from x in entity.ComponentDictionaryEntry.Where(x => configBaseIds.Contains(x.ComponentID)).OrderBy(x => x.ModifyDate).AsNoTracking()
                                                              select x).ToList();
        ChangeEntityId(copyProposalEntityLists.ComponentDictionaryEntries, _newProposal.InternalProposalID, changedDict);
        copyProposalEntityLists.ComponentDictionaryEntries.ForEach(delegate (ComponentDictionaryEntry item)
        {
            item.CreateDate = DateTime.UtcNow;
            item.CreatorID = userId;
        });
        TraceLogHelper.Log("CreateProposal: BulkInserts for CopyConfigurationData");
        // The bulk operations write straight to the database, without SaveChanges.
        // InsertKeepIdentity keeps the keys assigned above, so the links between the copied rows
        // stay valid. Configuration items are inserted before the rows bound to them.
        entity.BulkInsert(copyProposalEntityLists.ProposalCustomValues, delegate (BulkOperation<ProposalCustomValues> options)
        {
            options.InsertKeepIdentity = true;
        });
        entity.BulkInsert(copyProposalEntityLists.ConfigurationItems, delegate (BulkOperation<ConfigurationItem> options)
        {
            options.InsertKeepIdentity = true;
        });
        entity.BulkInsert(copyProposalEntityLists.ComponentDictionaryEntries, delegate (BulkOperation<ComponentDictionaryEntry> options)
        {
            options.InsertKeepIdentity = true;
        });
        entity.BulkInsert(copyProposalEntityLists.ComponentDocuments, delegate (BulkOperation<ComponentDocument> options)
        {
            options.InsertKeepIdentity = true;
        });
        entity.BulkInsert(copyProposalEntityLists.ProposalTexts, delegate (BulkOperation<ProposalText> options)
        {
            options.InsertKeepIdentity = true;
        });
        entity.BulkInsert(copyProposalEntityLists.LocalAttributes, delegate (BulkOperation<LocalAttribute> options)
        {
            options.InsertKeepIdentity = true;
        });
        entity.BulkInsert(copyProposalEntityLists.GlobalAttributes, delegate (BulkOperation<GlobalAttribute> options)
        {
            options.InsertKeepIdentity = true;
        });
        entity.BulkInsert(copyProposalEntityLists.ComponentVarFields, delegate (BulkOperation<ComponentVarField> options)
        {
            options.InsertKeepIdentity = true;
        });
        entity.BulkInsert(copyProposalEntityLists.ComponentCustomDefinitionValueItems, delegate (BulkOperation<ComponentCustomDefinitionValueItem> options)
        {
            options.InsertKeepIdentity = true;
        });
        entity.BulkInsert(copyProposalEntityLists.ComponentTexts, delegate (BulkOperation<ComponentText> options)
        {
            options.InsertKeepIdentity = true;
        });
        // Text data is written with BulkUpdate, after the owning text rows and keyed by the IDs
        // set in ChangeEntityId.
        entity.BulkUpdate(copyProposalEntityLists.ComponentTextData, delegate (BulkOperation<ComponentTextData> options)
        {
            options.InsertKeepIdentity = true;
        });
        entity.BulkInsert(copyProposalEntityLists.ProposalDocuments, delegate (BulkOperation<ProposalDocument> options)
        {
            options.InsertKeepIdentity = true;
        });
        // Document data is likewise written with BulkUpdate after the documents are inserted,
        // using the IDs set by SetProposalDocumentIds.
        entity.BulkUpdate(copyProposalEntityLists.ProposalDocumentData, delegate (BulkOperation<ProposalDocumentData> options)
        {
            options.InsertKeepIdentity = true;
        });
        TraceLogHelper.Log("CreateProposal: CopyKonfigCalculationData");
        // Calculation data is a single byte row per proposal; when the source has one, its bytes
        // are copied under the new proposal ID. SaveChanges is needed here because Add only queues
        // the insert.
        ProposalData sourceProposalData = entity.ProposalData.AsNoTracking().FirstOrDefault(x => x.InternalProposalID == _sourceProposal.InternalProposalID);
        if (sourceProposalData != null)
        {
            ProposalData item = new ProposalData
            {
                InternalProposalID = _newProposal.InternalProposalID,
                Bytes = sourceProposalData.Bytes
            };
            entity.ProposalData.Add(item);
            entity.SaveChanges();
        }

        // Dynamic tables are copied last, with the same configuration item map, so their rows can
        // be relinked to the new components.
        dynamicEntitiesService.CopyDynamicTables(identityService, _sourceProposal, _newProposal, changedDict);
        return new Ok<Dictionary<Guid, Guid>>(changedDict);
    }

    /// <summary>
    /// Same key-rewrite pattern as ChangeEntityId, written out for documents. Each document and its
    /// attached data get one new GUID, and the proposal link is set. A parent link that points
    /// outside the copied set is cleared, not kept. Example: documents D1 and D2 with D2.ParentID =
    /// D1 end with D2.ParentID = D1's new ID. A parent that was not copied leaves ParentID null.
    /// </summary>
    public static Dictionary<Guid, Guid> SetProposalDocumentIds(List<ProposalDocument> entityList, Guid proposalID)
    {
        IList<Guid> guids = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(entityList.Count);
        Dictionary<Guid, Guid> changedDict = new Dictionary<Guid, Guid>();
        foreach (ProposalDocument current in entityList)
        {
            Guid guid = guids.First();
            changedDict.Add(current.ProposalDocumentID, guid);
            current.ProposalDocumentID = guid;
            if (current.Data != null)
            {
                current.Data.ProposalDocumentID = guid;
            }
            current.ProposalID = proposalID;
            guids.Remove(guid);
        }
        entityList.Where((ProposalDocument item) => item.ParentID.HasValue).ForEach(delegate (ProposalDocument item)
        {
            // TryGetValue, not the indexer, so a parent missing from the copy clears the link
            // instead of throwing.
            if (item.ParentID.HasValue && changedDict.TryGetValue(item.ParentID.Value, out var guid))
            {
                item.ParentID = new Guid?(guid);
                return;
            }
            item.ParentID = null;
        });
        return changedDict;
    }

    /// <summary>
    /// Loads every FO_MERKMALVAL_ID into a set, then clears AttributeValueID on any global
    /// attribute whose value is not in that set. Rows without a value are left unchanged.
    /// </summary>
    private void FixInvalidAttributeValueRelation(Entity entity, List<GlobalAttribute> konfigDataGlobalEntityList)
    {
        HashSet<Guid> hashSetAllAttributeValueIDs = (from item in entity.FO_MERKMALVAL
                                                     select item.FO_MERKMALVAL_ID).ToHashSet();
        foreach (GlobalAttribute item in konfigDataGlobalEntityList.Where((GlobalAttribute item) => item.AttributeValueID.HasValue && !hashSetAllAttributeValueIDs.Contains(item.AttributeValueID.Value)))
        {
            item.AttributeValueID = null;
        }
    }

    /// <summary>
    /// Orders configuration items parent-first: the root, then each item's children by ascending
    /// Posi, with each child's subtree placed right after it. Example: root R with children A (Posi
    /// 2) and B (Posi 1), and C under A, gives R, B, A, C. Only items reachable from the root
    /// through ParentID appear in the result. Returns false when more than one item has no parent.
    /// </summary>
    private bool ResortKonfigBaseEntries(List<ConfigurationItem> konfigBaseEntries, out List<ConfigurationItem> resortedList)
    {
        Dictionary<Guid, List<ConfigurationItem>> entriesWithSameParent = new Dictionary<Guid, List<ConfigurationItem>>();

        // Empty input is valid and yields an empty list with success.
        resortedList = [];
        if (!konfigBaseEntries.Any())
            return true;

        ConfigurationItem root = null;
        bool multipleRoots = false;

        // Groups items by ParentID in one pass and looks for the single parentless entry along the
        // way.
        konfigBaseEntries.ForEach((item) =>
        {
            if (item.ParentID.HasValue)
            {
                List<ConfigurationItem> list = null;
                if (!entriesWithSameParent.TryGetValue(item.ParentID.Value, out list))
                {
                    list = new List<ConfigurationItem>();
                    entriesWithSameParent.Add(item.ParentID.Value, list);
                }
                list.Add(item);
            }
            else
            {
                // only one entry may be without a parent
                if (root == null)
                    root = item;
                else
                    multipleRoots = true;
            }
        });

        if (multipleRoots)
        {
            // This term ID becomes the caller's only failure detail, because the error result is
            // empty.
            this.ErrorTermID = "ProposalContainsMultipleRootConfigurationItems";
            return false;
        }

        resortedList.Add(root);

        // add child entries as sorted by position.
        void appendChilds(ConfigurationItem konfigBaseEntry, List<ConfigurationItem> list)
        {
            List<ConfigurationItem> childItemList = null;
            // Children are matched by ComponentID, so ParentID is expected to hold the parent's
            // ComponentID.
            if (entriesWithSameParent.TryGetValue(konfigBaseEntry.ComponentID, out childItemList))
            {
                // Recursion depth equals the depth of the tree; each child's subtree is added
                // before its next sibling.
                childItemList.OrderBy((item) => item.Posi).ForEach((item) =>
                {
                    list.Add(item);
                    appendChilds(item, list);
                });
            }
        }
        appendChilds(root, resortedList);

        return true;
    }

    /// <summary>
    /// Gives each copied proposal text a new GUID and the new proposal ID, then remaps ParentID
    /// within the copied set. It clears the ParentID when the parent was not selected for copying.
    /// The old-to-new map stays local and is not returned.
    /// </summary>
    private void SetKonfigTextBelegIds(List<ProposalText> entityList, Guid newProposalId)
    {
        IList<Guid> guids = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(entityList.Count);
        Dictionary<Guid, Guid> changedDict = new Dictionary<Guid, Guid>();
        foreach (ProposalText current in entityList)
        {
            var newGuid = guids.First();
            changedDict.Add(current.ProposalTextID, newGuid);
            current.ProposalTextID = newGuid;
            current.InternalProposalID = newProposalId;

            guids.Remove(newGuid);
        }

        entityList.Where((ProposalText item) => item.ParentID.HasValue).ForEach(delegate (ProposalText item)
        {
            if (item.ParentID.HasValue && changedDict.TryGetValue(item.ParentID.Value, out var guid))
            {
                item.ParentID = new Guid?(guid);
                return;
            }
            item.ParentID = null;
        });
    }
}
