/*
 * Manages concurrent-engineering checkouts of components in a proposal's configuration tree, and
 * builds the list of entry points shown for that tree. The entry-point list merges three sources,
 * each matched by component ID. The first is components that have stored config entries. The
 * second is components whose element is flagged as a static entry point. The third is either every
 * component of the proposal or only the ancestors needed to place each entry point, with dotted
 * positions computed last. Checkout, view-only checkout, check-in and description edits go through
 * SetEntryPoint, which runs the server validator before saving a config entry. Entry status 1
 * means checked out, 2 means checked out view only, and 0 means checked in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using ConfigEntry = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigEntry;
using Element = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element;
using EntityDto = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using STAMM_DICTIONARY = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.STAMM_DICTIONARY;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;

[IsScriptRelevant]
public class ConcurrentEngineeringService : ServiceBase, IConcurrentEngineeringService
{
    #region Class members

    /// <summary>
    /// Checks prerequisites before every checkout, view-only checkout, check-in and description
    /// change; a failed check ends the call before anything is saved.
    /// </summary>
    private readonly IServerValidator _serverValidator;

    /// <summary>
    /// Creates a short-lived database context for each load; each context is disposed by a using
    /// block once its query has been enumerated.
    /// </summary>
    private readonly LeegooContextFactory _dbFactory;

    #endregion



    #region Constructors

    public ConcurrentEngineeringService(IServerValidator serverValidator, IIdentityService identityService, LeegooContextFactory dbFactory)
        : base(identityService)
    {
        _serverValidator = serverValidator;

        _dbFactory = dbFactory;
    }

    #endregion



    #region IConcurrentEngineeringService Members

    /// <summary>
    /// Builds the entry-point list in a fixed order. Dynamic entries come first so that static
    /// entries and tree components can attach to them without replacing their checkout information.
    /// Positions are built by whichever branch runs at the end. The result is sorted by parent
    /// component ID and then by Posi, so siblings sit together in their stored order.
    /// </summary>
    public IEnumerable<ConcurrentEngineeringEntryPointInfo> LoadEntryPointInfos(ZENSANIA.LeegooBuilder.Common.CommonTypes.ConcurrentEngineering.LoadEntryPointInfoSettings loadEntryPointInfoSettings)
    {
        var internalProposalID = loadEntryPointInfoSettings.InternalProposalID;

        // First load the dynamic entry point infos stored in the database.
        var dynamicEntryPointInfos = LoadDynamicEntryPoints(internalProposalID);

        // Second register the transform rules with IsEntryPoint=1 to the dynamic entry point infos.
        // If the entry point on the database is in editing mode, don't set the IsStaticEntryPoint here,
        // this property is not stored on the configurement item level but on the component level.
        dynamicEntryPointInfos.RemoveAll(item => item.CheckoutStatus == CheckoutStatus.NotCheckedOut);

        // A component that is both checked out and flagged on its element keeps its dynamic
        // object, which carries the checkout infos, and is only marked static. Without this merge
        // the same ComponentID would appear twice, and BuildPositions would then fail in
        // ToDictionary.
        foreach (var staticEntryPointInfo in LoadStaticEntryPoints(internalProposalID))
        {
            var matchedItem = dynamicEntryPointInfos.FirstOrDefault(item => item.ComponentID == staticEntryPointInfo.ComponentID);
            if (matchedItem == null)
            {
                dynamicEntryPointInfos.Add(staticEntryPointInfo);
            }
            else
            {
                matchedItem.IsStaticEntryPoint = true;
            }
        }

        // Third all other components in the tree structure, take care of the order of commands.
        if (loadEntryPointInfoSettings.MustLoadAllComponents)
        {
            // Components already in the list are kept as they are, because AddEntryPointInfo never
            // replaces an existing entry. Their checkout infos and static flag therefore survive.
            LoadAllComponents(internalProposalID, dynamicEntryPointInfos);
        }
        else
        {
            // When the whole tree is not requested, only the ancestors of the found entry points
            // are added, so that every entry point can still be given a full dotted position.
            LoadParentsForEntryPoints(dynamicEntryPointInfos);
        }

        return dynamicEntryPointInfos.OrderBy(item => item.ParentComponentID).ThenBy(item => item.Posi);
    }

    /// <summary>
    /// Dispatches on the requested operation. An operation not handled here returns null, not a
    /// CoreResponse carrying an error, so callers must handle a null result.
    /// </summary>
    public CoreResponse<ConcurrentEngineeringCheckoutInfo> SetEntryPoint(ConcurrentEngineeringEntryPointSettings entryPointSettings)
    {
        switch (entryPointSettings.EntryPointOperation)
        {
            case EntryPointOperation.CheckoutComponent:
                return CheckoutComponent(entryPointSettings.InternalProposalID,
                                         entryPointSettings.ComponentID,
                                         entryPointSettings.Description);
            case EntryPointOperation.CheckinComponent:
                return CheckinComponent(entryPointSettings.InternalProposalID,
                                        entryPointSettings.ComponentID);
            case EntryPointOperation.SetCheckoutDescription:
                return SetCheckoutDescription(entryPointSettings.InternalProposalID,
                                              entryPointSettings.ComponentID,
                                              entryPointSettings.Description);
            case EntryPointOperation.CheckoutComponentViewOnly:
                return CheckoutComponentViewOnly(entryPointSettings.InternalProposalID,
                                                 entryPointSettings.ComponentID);
            default:
                // No response object is created for unknown operations.
                return null;
        }
    }

    /// <summary>
    /// Lists checkout infos for every config entry of the proposal. Each entry costs one extra
    /// repository lookup in CreateCheckoutInfo to decide whether its component is a root.
    /// </summary>
    public List<ConcurrentEngineeringCheckoutInfo> LoadCheckoutInfos(ZENSANIA.LeegooBuilder.Common.CommonTypes.ConcurrentEngineering.LoadEntryPointInfoSettings loadEntryPointInfoSettings)
    {
        var concurrentEngineeringCheckoutInfos = new List<ConcurrentEngineeringCheckoutInfo>();

        // Despite the name, these are config entries (checkout records) loaded by proposal, not
        // configuration items.
        var configurationItems = IdentityService.Repository<IConfigEntriesRepository>().LoadByProposal(loadEntryPointInfoSettings.InternalProposalID);
        // IncludeViewOnly only matters when OnlyCheckedout is set. With OnlyCheckedout false,
        // every entry is returned, including checked-in ones, whatever IncludeViewOnly says.
        if (loadEntryPointInfoSettings.OnlyCheckedout)
        {
            // Get only the config item that are checked.
            if (loadEntryPointInfoSettings.IncludeViewOnly)
            {
                configurationItems = configurationItems.Where(item => item.IsCheckedOut || item.IsCheckedOutViewOnly);
            }
            else
            {
                configurationItems = configurationItems.Where(item => item.IsCheckedOut);
            }
        }

        foreach (var configurationItem in configurationItems)
        {
            concurrentEngineeringCheckoutInfos.Add(CreateCheckoutInfo(configurationItem));
        }

        return concurrentEngineeringCheckoutInfos;
    }

    #endregion

    /// <summary>
    /// Projection row for one configuration item. It holds the item, its config entries, the two
    /// descriptions in the login language, and the element fields that CreateEntryPointInfo copies
    /// onto a new Element.
    /// </summary>
    private class EntrypointEntityResult
    {
        public readonly string SpecializedDescription;
        public readonly string ElementDescription;

        public readonly EntityDto.ConfigurationItem KonfigBase;
        public readonly IEnumerable<EntityDto.ConfigEntry> KonfigEntry;
        /// <summary>
        /// The keys must be property names of Element, because CreateEntryPointInfo sets them by
        /// name through SetPropertyValue.
        /// </summary>
        public readonly Dictionary<string, object> StammBaseFields;


        public EntrypointEntityResult(EntityDto.ConfigurationItem konfigBase, IEnumerable<EntityDto.ConfigEntry> konfigEntry
            , IEnumerable<STAMM_DICTIONARY> stammDictionaryLoginLanguage
            , IEnumerable<ComponentDictionaryEntry> konfigDictionaryLoginLanguage
            , Dictionary<string, object> stammBaseFields)
        {
            KonfigBase = konfigBase;
            StammBaseFields = stammBaseFields;
            KonfigEntry = konfigEntry;
            // Takes the first dictionary row for the item's element. A null source or no matching
            // row leaves the description null, which CreateEntryPointInfo later replaces with a
            // fallback.
            ElementDescription = stammDictionaryLoginLanguage == null ? null : stammDictionaryLoginLanguage.FirstOrDefault(item => item.STAMM_BASE_ID == konfigBase.InternalElementID)?.OBJTEXT;
            // The component-specific text, which CreateEntryPointInfo prefers over the element
            // text when it is not empty.
            SpecializedDescription = konfigDictionaryLoginLanguage == null ? null : konfigDictionaryLoginLanguage.FirstOrDefault(item => item.ComponentID == konfigBase.ComponentID)?.Description;
        }
    };
    /// <summary>
    /// Shared projection for all entry-point queries. Both dictionaries are narrowed to the login
    /// language passed in, so rows in other languages never reach the constructor.
    /// </summary>
    private IQueryable<EntrypointEntityResult> AddEntrypointEntityResultSelect(IQueryable<EntityDto.ConfigurationItem> sourceQuery, string language)
    {
        return sourceQuery.Select(kb =>
        new EntrypointEntityResult(
            kb,
            kb.ConfigEntries,
            kb.Element.Dictionary.Where(item => item.SPRACHE == language),
            kb.DictionaryEntries.Where(item => item.Language == language),
            new Dictionary<string, object> {
            { "BusinessField", kb.Element.BusinessField },
            { "PriceFamily", kb.Element.PriceFamily },
            { "ElementType", kb.Element.ElementType },
            { "ConfiguratorVersionID", kb.Element.ConfiguratorVersionID },
            { "IsPricedItem", kb.Element.IsPricedItem },
            }
        )
        );
    }

    /// <summary>
    /// Loads configuration items of the proposal that have at least one config entry, and turns
    /// each entry into a checkout info on the item's entry point. The entries are stored on the
    /// entry point and not filtered by status here; LoadEntryPointInfos does the filtering
    /// afterwards through CheckoutStatus.
    /// </summary>
    private List<ConcurrentEngineeringEntryPointInfo> LoadDynamicEntryPoints(Guid internalProposalID)
    {
        var entryPointInfos = new List<ConcurrentEngineeringEntryPointInfo>();

        var language = IdentityService.LoginLanguage;
        using (var leegooContext = _dbFactory.Create())
        {
            var query = leegooContext.ConfigurationItem.AsNoTracking().Where(item => item.InternalProposalID == internalProposalID
                && item.ConfigEntries.Any()
                );

            // The query runs while the context is still open. Enumerating it after the using block
            // ends would fail.
            foreach (var entrypointEntityResult in AddEntrypointEntityResultSelect(query, language))
            {
                // Finds or creates the entry point for the component, so several rows for one
                // ComponentID share a single object.
                var entryPointInfo = AddEntryPointInfo(entryPointInfos, entrypointEntityResult);
                foreach (var configEntry in entrypointEntityResult.KonfigEntry)
                {
                    // Status 1 maps to a normal checkout and 2 to view-only. Any other status,
                    // such as 0 after a check-in, leaves both flags false.
                    var checkoutInfo = new ConcurrentEngineeringCheckoutInfo
                    {
                        UserID = configEntry.CheckoutUserID,
                        CheckoutDate = configEntry.CheckoutDate,
                        Description = configEntry.Description,
                        IsCheckedout = configEntry.Status == 1,
                        IsCheckedoutViewOnly = configEntry.Status == 2,
                        EntryID = configEntry.EntryID,
                        IsLoginUserCheckout = (configEntry.CheckoutUserID == IdentityService.LoginUserID)
                            ? true
                            : false
                    };
                    entryPointInfo.AddOrUpdateCheckoutInfo(checkoutInfo);
                }
            }

            return entryPointInfos;
        }
    }

    /// <summary>
    /// Loads configuration items of the proposal whose element has IsEntryPoint equal to 1. These
    /// are entry points defined by the element, regardless of any stored checkout, and each is
    /// flagged IsStaticEntryPoint.
    /// </summary>
    private List<ConcurrentEngineeringEntryPointInfo> LoadStaticEntryPoints(Guid internalProposalID)
    {
        var entryPointInfos = new List<ConcurrentEngineeringEntryPointInfo>();

        var language = IdentityService.LoginLanguage;
        using (var leegooContext = _dbFactory.Create())
        {
            var query = leegooContext.ConfigurationItem.AsNoTracking().Where(item => item.InternalProposalID == internalProposalID
                && item.Element.IsEntryPoint == 1
                );

            foreach (var entrypointEntityResult in AddEntrypointEntityResultSelect(query, language))
            {
                var entryPointInfo = AddEntryPointInfo(entryPointInfos, entrypointEntityResult);
                entryPointInfo.IsStaticEntryPoint = true;
            }

            return entryPointInfos;
        }
    }

    /// <summary>
    /// Find-or-create by ComponentID with a linear search. An existing entry is returned unchanged,
    /// which keeps ComponentID unique in the list, as BuildPositions requires.
    /// </summary>
    private ConcurrentEngineeringEntryPointInfo AddEntryPointInfo(List<ConcurrentEngineeringEntryPointInfo> entryPointInfos,
        EntrypointEntityResult entrypointEntityResult)
    {
        var existingEntryPointInfo = entryPointInfos.FirstOrDefault(item => item.ComponentID == entrypointEntityResult.KonfigBase.ComponentID);
        if (existingEntryPointInfo == null)
        {
            existingEntryPointInfo = CreateEntryPointInfo(entrypointEntityResult);
            entryPointInfos.Add(existingEntryPointInfo);
        }
        return existingEntryPointInfo;
    }

    /// <summary>
    /// Rebuilds a core ConfigurationItem and Element from the projected row, so the entry point
    /// does not hold entity objects from the closed context.
    /// </summary>
    private ConcurrentEngineeringEntryPointInfo CreateEntryPointInfo(EntrypointEntityResult entrypointEntityResult)
    {
        var configItem = new ConfigurationItem();
        // Copies each property by name. Only properties declared directly on IConfigurationItem
        // are returned, because reflection on an interface type does not include members of the
        // interfaces it extends.
        foreach (var propInfo in typeof(IConfigurationItem).GetProperties())
        {
            var value = entrypointEntityResult.KonfigBase.GetPropertyValue(propInfo.Name);
            // Null values are skipped, so the target keeps whatever default its constructor set.
            if (value != null)
            {
                configItem.SetPropertyValue(propInfo.Name, value);
            }
        }

        configItem.Element = new Element();
        foreach (var field in entrypointEntityResult.StammBaseFields)
        {
            configItem.Element.SetPropertyValue(field.Key, field.Value);
        }

        // Description fallback. A non-empty specialized text wins; otherwise the element text is
        // used, and otherwise the literal "<empty>". For example, a null specialized text with
        // element text "Pump" yields "Pump".
        var elementDescription = string.IsNullOrEmpty(entrypointEntityResult.ElementDescription)
            ? "<empty>"
            : entrypointEntityResult.ElementDescription;

        return new ConcurrentEngineeringEntryPointInfo
        {
            ConfigurationItem = configItem,
            ComponentDescription = string.IsNullOrEmpty(entrypointEntityResult.SpecializedDescription)
                ? elementDescription
                : entrypointEntityResult.SpecializedDescription
        };
    }

    /// <summary>
    /// Loads one configuration item by component ID, using its own context, and builds an entry
    /// point from it. Returns null when no such item exists, which ends the ancestor walk in
    /// LoadParentsForEntryPoints.
    /// </summary>
    private ConcurrentEngineeringEntryPointInfo LoadParentForEntryPoint(Guid parentComponentID, string language)
    {
        using (var leegooContext = _dbFactory.Create())
        {
            var query = leegooContext.ConfigurationItem.AsNoTracking().Where(item => item.ComponentID == parentComponentID);

            var entrypointEntityResult = AddEntrypointEntityResultSelect(query, language).FirstOrDefault();
            if (entrypointEntityResult != null)
            {
                return CreateEntryPointInfo(entrypointEntityResult);
            }

            return null;
        }
    }

    /// <summary>
    /// For each entry point, walks the ParentComponentID chain up to the root. The input list is
    /// checked first, then the ancestors already collected, and only then the database, so each
    /// missing ancestor is queried once.
    /// </summary>
    private void LoadParentsForEntryPoints(List<ConcurrentEngineeringEntryPointInfo> entryPointInfos)
    {
        var parentEntryPointInfos = new List<ConcurrentEngineeringEntryPointInfo>();
        var language = IdentityService.LoginLanguage;
        foreach (var entryPointInfo in entryPointInfos)
        {
            var parentComponentId = entryPointInfo.ParentComponentID;
            // The walk continues even when a parent is already in the input list, because that
            // parent's own ancestors may still be missing.
            while (parentComponentId != null)
            {
                var parentEntryPointInfo = entryPointInfos.FirstOrDefault(item => item.ComponentID == parentComponentId);
                if (parentEntryPointInfo == null)
                {
                    parentEntryPointInfo = parentEntryPointInfos.FirstOrDefault(item => item.ComponentID == parentComponentId);
                }
                if (parentEntryPointInfo == null)
                {
                    parentEntryPointInfo = LoadParentForEntryPoint(parentComponentId.Value, language);
                    if (parentEntryPointInfo != null)
                    {
                        // New ancestors go into a separate list, because adding to entryPointInfos
                        // while the foreach is enumerating it would throw.
                        parentEntryPointInfos.Add(parentEntryPointInfo);
                    }
                }

                // A parent that could not be found gives null here and stops the walk for this
                // entry point.
                parentComponentId = parentEntryPointInfo?.ParentComponentID;
            }
        }

        entryPointInfos.AddRange(parentEntryPointInfos);

        BuildPositions(entryPointInfos);
    }

    /// <summary>
    /// Builds dotted 1-based positions from each item's Posi and the Posi of its ancestors. The
    /// root contributes no segment, and a root item gets no position. For example, with A (Posi 0)
    /// under root R and B (Posi 2) under A, B gets "3", then "1.3" from A, and R adds nothing.
    /// </summary>
    private void BuildPositions(List<ConcurrentEngineeringEntryPointInfo> entryPointInfos)
    {
        // ToDictionary throws on duplicate keys, so ComponentID must be unique in the list. The
        // find-before-add lookups in every caller keep it so.
        var dict = entryPointInfos.ToDictionary(key => key.ComponentID, item => item);

        foreach (var entryPointInfo in entryPointInfos)
        {
            var compId = entryPointInfo.ParentComponentID;

            if (compId != null)
            {
                entryPointInfo.Position = $"{entryPointInfo.Posi + 1}";
            }

            // Stops at the root, or at the first ancestor that is not in the list. In the second
            // case the position holds only the segments found so far.
            while (compId != null && dict.TryGetValue(compId, out var parent))
            {
                if (parent.ParentComponentID != null)
                {
                    entryPointInfo.Position = $"{parent.Posi + 1}.{entryPointInfo.Position}";
                }

                compId = parent.ParentComponentID;
            }
        }
    }

    /// <summary>
    /// Adds every configuration item of the proposal to the list in Posi order. Items that are
    /// already present are left untouched, so their checkout infos are kept, and positions are then
    /// built for the full tree.
    /// </summary>
    private void LoadAllComponents(Guid internalProposalID, List<ConcurrentEngineeringEntryPointInfo> entryPointInfos)
    {
        var language = IdentityService.LoginLanguage;
        using (var leegooContext = _dbFactory.Create())
        {
            var query = leegooContext.ConfigurationItem.AsNoTracking().Where(item => item.InternalProposalID == internalProposalID).OrderBy(result => result.Posi);

            foreach (var entrypointEntityResult in AddEntrypointEntityResultSelect(query, language))
            {
                AddEntryPointInfo(entryPointInfos, entrypointEntityResult);
            }
        }

        BuildPositions(entryPointInfos);
    }

    /// <summary>
    /// Converts a config entry into a checkout info. IsRootConfigurationItem is true only when the
    /// entry has a ComponentID, that component loads, and the component has no ParentID. Any other
    /// case leaves it false.
    /// </summary>
    private ConcurrentEngineeringCheckoutInfo CreateCheckoutInfo(ConfigEntry configEntry)
    {
        var isRootConfigurationItem = false;

        // For the hierarchy relation it's necessary to check the component level.
        if (configEntry.ComponentID != null)
        {
            var configurationItem = IdentityService.Repository<IConfigurationRepository>().LoadByPrimaryKey(configEntry.ComponentID.Value);
            if (configurationItem != null)
            {
                if (configurationItem.ParentID == null)
                {
                    isRootConfigurationItem = true;
                }
            }
        }

        return new ConcurrentEngineeringCheckoutInfo
        {
            CheckoutDate = configEntry.CheckoutDate,
            IsCheckedout = configEntry.Status == 1,
            IsCheckedoutViewOnly = configEntry.Status == 2,
            Description = configEntry.Description,
            UserID = configEntry.CheckoutUserID,
            EntryID = configEntry.EntryID,
            ComponentID = configEntry.ComponentID,
            IsRootConfigurationItem = isRootConfigurationItem,
            IsLoginUserCheckout = (configEntry.CheckoutUserID == IdentityService.LoginUserID)
                                       ? true
                                       : false
        };
    }

    /// <summary>
    /// Validates and then saves a new entry with status 1 for the login user, stamped with local
    /// DateTime.Now. On validation failure only ErrorInfo is set and ObjectData stays empty.
    /// </summary>
    private CoreResponse<ConcurrentEngineeringCheckoutInfo> CheckoutComponent(Guid internalProposalID, Guid componentID, String description)
    {
        var makeEntryPointResult = new CoreResponse<ConcurrentEngineeringCheckoutInfo>();

        if (!_serverValidator.ValidatePrerequisitesCheckoutComponent(internalProposalID, componentID, out var shortMessage))
        {
            makeEntryPointResult.ErrorInfo = new CoreErrorInfo(new BusinessLayerException(shortMessage));
            return makeEntryPointResult;
        }

        var loginUserID = IdentityService.LoginUserID;
        var coreConfigEntry = new ConfigEntry()
        {
            EntryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
            ComponentID = componentID,
            CheckoutDate = DateTime.Now,
            CheckoutUserID = loginUserID,
            Status = 1,
            Description = description,
        };

        // The result of Save becomes ErrorInfo, while ObjectData is built from the in-memory entry
        // whatever Save returned, so callers must check ErrorInfo.
        makeEntryPointResult.ErrorInfo = IdentityService.Repository<IConfigEntriesRepository>().Save(coreConfigEntry);
        makeEntryPointResult.ObjectData = CreateCheckoutInfo(coreConfigEntry);

        return makeEntryPointResult;
    }

    /// <summary>
    /// Same flow as CheckoutComponent, using its own prerequisites check, status 2 and the fixed
    /// description "View only".
    /// </summary>
    private CoreResponse<ConcurrentEngineeringCheckoutInfo> CheckoutComponentViewOnly(Guid internalProposalID, Guid componentID)
    {
        var makeEntryPointResult = new CoreResponse<ConcurrentEngineeringCheckoutInfo>();

        if (!_serverValidator.ValidatePrerequisitesCheckoutComponentViewOnly(internalProposalID, componentID, out var shortMessage))
        {
            makeEntryPointResult.ErrorInfo = new CoreErrorInfo(new BusinessLayerException(shortMessage));
            return makeEntryPointResult;
        }

        var loginUserID = IdentityService.LoginUserID;
        var coreConfigEntry = new ConfigEntry()
        {
            EntryID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
            ComponentID = componentID,
            CheckoutDate = DateTime.Now,
            CheckoutUserID = loginUserID,
            Status = 2,
            Description = "View only",
        };

        makeEntryPointResult.ErrorInfo = IdentityService.Repository<IConfigEntriesRepository>().Save(coreConfigEntry);
        makeEntryPointResult.ObjectData = CreateCheckoutInfo(coreConfigEntry);

        return makeEntryPointResult;
    }

    /// <summary>
    /// The validator returns the current entry for the component and login user. A view-only entry
    /// is marked deleted, and any other entry is kept with status 0 as a checked-in record.
    /// </summary>
    private CoreResponse<ConcurrentEngineeringCheckoutInfo> CheckinComponent(Guid internalProposalID, Guid componentID)
    {
        var makeEntryPointResult = new CoreResponse<ConcurrentEngineeringCheckoutInfo>();

        var validateResult = _serverValidator.ValidatePrerequisitesCheckinComponent(internalProposalID, componentID, IdentityService.LoginUserID);
        if (!validateResult.Successful)
        {
            makeEntryPointResult.ErrorInfo = new CoreErrorInfo(new BusinessLayerException(validateResult.ShortMessage));
            return makeEntryPointResult;
        }

        var configEntry = validateResult.Value;
        // A successful validation with no entry leaves the response with neither error nor data.
        if (configEntry != null)
        {
            if (configEntry.IsCheckedOutViewOnly)
            {
                // No central change yet, just delete it.
                configEntry.MarkAsDeleted();
            }
            // Set in both cases, so the returned checkout info shows neither flag set, even for a
            // deleted view-only entry.
            configEntry.Status = 0;

            makeEntryPointResult.ErrorInfo = IdentityService.Repository<IConfigEntriesRepository>().Save(configEntry);
            makeEntryPointResult.ObjectData = CreateCheckoutInfo(configEntry);
        }

        return makeEntryPointResult;
    }

    /// <summary>
    /// Reuses the check-in prerequisites, so a description can be changed under the same conditions
    /// as a check-in. It acts on the entry that check returns, changing only its description; the
    /// status stays as it was.
    /// </summary>
    private CoreResponse<ConcurrentEngineeringCheckoutInfo> SetCheckoutDescription(Guid internalProposalID, Guid componentID, String description)
    {
        var setCheckoutDescriptionResult = new CoreResponse<ConcurrentEngineeringCheckoutInfo>();

        var validateResult = _serverValidator.ValidatePrerequisitesCheckinComponent(internalProposalID, componentID, IdentityService.LoginUserID);
        if (!validateResult.Successful)
        {
            setCheckoutDescriptionResult.ErrorInfo = new CoreErrorInfo(new BusinessLayerException(validateResult.ShortMessage));
            return setCheckoutDescriptionResult;
        }

        var configEntry = validateResult.Value;
        if (configEntry != null)
        {
            configEntry.Description = description;

            setCheckoutDescriptionResult.ErrorInfo = IdentityService.Repository<IConfigEntriesRepository>().Save(configEntry);
            setCheckoutDescriptionResult.ObjectData = CreateCheckoutInfo(configEntry);
        }

        return setCheckoutDescriptionResult;
    }

}
