/*
 * Gathers a proposal and its related data for document generation, and computes per-revision
 * component change lists. LoadForGeneration fetches the proposal through the proposal service and
 * fills in a missing project and configuration. It then enriches the configuration items with
 * local attributes, configurator metadata, dictionary texts and long-text key info, logging each
 * step's time under one log node. LoadRevisionChanges walks the revision chain newest-first with
 * GetProposalChain and calls LoadComponentChanges once per revision, passing one shared dictionary
 * so that IDs seen in newer revisions carry over to older ones. The queries written here use
 * short-lived contexts from the factory and never track changes.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using NLog;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper.ProposalRevision;
using Element = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Element;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper
{
    /// <summary>
    /// Lädt ein Proposal für die Dokument-Generation
    /// </summary>
    public class ProposalLoader
    {
        readonly IProposalService proposalService;
        readonly IProjectService projectService;
        readonly IConfigurationService configurationService;
        readonly IIdentityService identityService;
        readonly ISysCodesService sysCodesService;
        readonly DocumentCreatorRepository documentCreatorRepository;
        /// <summary>
        /// Source of database contexts; each method that queries directly creates its own context
        /// and disposes it with using.
        /// </summary>
        readonly LeegooContextFactory dbFactory;
        /// <summary>
        /// Used only in the catch block of LoadRevisionChanges, next to the LogNode passed in by
        /// the caller.
        /// </summary>
        readonly NLog.ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only stores the injected dependencies; nothing is loaded until one of the methods is
        /// called.
        /// </summary>
        public ProposalLoader(
            IProposalService proposalService,
            IProjectService projectService,
            IConfigurationService configurationService,
            IIdentityService identityService,
            ISysCodesService sysCodesService,
            DocumentCreatorRepository documentCreatorRepository,
            LeegooContextFactory dbFactory)
        {
            this.proposalService = proposalService;
            this.projectService = projectService;
            this.configurationService = configurationService;
            this.identityService = identityService;
            this.sysCodesService = sysCodesService;
            this.documentCreatorRepository = documentCreatorRepository;
            this.dbFactory = dbFactory;
        }

        /// <summary>
        /// Lädt das Proposal und alle nötigen Daten von der Datenbank für die Dokumenten-Generation
        /// </summary>
        /// <param name="log"></param>
        /// <param name="proposalID"></param>
        /// <param name="languageOptions">Dictionary für die Erste und zweite Sprache beim Dokument</param>
        /// <returns></returns>
        internal Proposal LoadForGeneration(LogNode log, Guid proposalID, LanguageOptions languageOptions)
        {
            // loadTimer measures the whole load for the final Update entry, while sw is restarted
            // before each step so every Info entry carries only that step's time.
            var loadTimer = System.Diagnostics.Stopwatch.StartNew();
            // The node returned by Info replaces log, so every later entry in this method,
            // including the one from the background task, is written beneath this entry.
            log = log.Info("Loading proposal for generation");
            // Laden von intern benötigten Daten
            var sw = System.Diagnostics.Stopwatch.StartNew();

            var proposal = proposalService.GetProposal(proposalID);
            log.Info("Load proposal", sw);
            sw.Restart();
            proposalService.LoadCompaniesPersonsAndOwners(proposal);
            log.Info("Load proposal companies/persons", sw);
            // The project is loaded only when the proposal names one and none is attached yet; its
            // companies and persons are then loaded the same way as the proposal's.
            if (proposal.ProjectID.HasValue && proposal.Project is null)
            {
                sw.Restart();
                proposal.Project = projectService.GetProject(proposal.ProjectID.Value);
                log.Info("Load project", sw);
                sw.Restart();
                projectService.LoadCompaniesPersonsAndOwners(proposal.Project);
                log.Info("Load project companies/persons", sw);
            }

            // Configuration must be present before the following steps, because
            // LoadAndAssignLocalAttributes iterates proposal.Configuration.InDepth without a null
            // check.
            if (proposal.Configuration is null)
            {
                sw.Restart();
                proposalService.LoadConfiguration(proposal);
                log.Info("Load configuration", sw);
            }

            sw.Restart();
            LoadAndAssignLocalAttributes(proposal);
            log.Info("Load local attributes", sw);

            sw.Restart();
            LoadAndAssignConfiguratorData(proposal);
            log.Info("Load configurator data", sw);
            // Lademn und hinzuzufügenden Beschreibungstextbausteine
            sw.Restart();
            // Dictionary texts are added for both the first and the second document language from
            // languageOptions.
            configurationService.AddAllDictionaryEntriesToProposal(
                proposal,
                languageOptions.First,
                languageOptions.Second);
            log.Info("Load description dictionaries", sw);

            // Diese Operation kann einen langlaufenden speicherinterensiven Join auslösen.
            // Darum wird dieser asynchron buffered ausgeführt.
            Task.Run(async () =>
            {
                // The load is skipped when there is no configuration to hold the result or when
                // long-text key info is already present on it.
                if (proposal.Configuration is null ||
                    proposal.Configuration.LongtextKeyInfo is not null)
                {
                    return;
                }

                sw.Restart();
                var dbloader = documentCreatorRepository;
                // Both code lists are requested in the login language of the current identity and
                // spread into collections for the repository call.
                SysCodes foreignLanguageKeys = sysCodesService.GetSysCodes("SPRACHESYS", identityService.LoginLanguage);
                SysCodes componentLanguageKeys = sysCodesService.GetSysCodes("TEXTBAUSTEINART", identityService.LoginLanguage);
                var (error, longtextKeyInfo) = await dbloader.Handle(
                    proposalID,
                    [.. foreignLanguageKeys],
                    [.. componentLanguageKeys]);
                // The Wait() on this task blocks the calling thread until it finishes, so the
                // proposal is returned only after LongtextKeyInfo is set; an exception thrown
                // inside surfaces from Wait wrapped in an AggregateException.
                proposal.Configuration.LongtextKeyInfo = longtextKeyInfo;
                log.Info("Load longtext keys", sw);
            }).Wait();

            // Reports the total time from loadTimer on the node created at the start of the
            // method.
            log.Update("Proposal loaded", loadTimer);
            return proposal;
        }

        /// <summary>
        /// Chain item to track proposal revisions
        /// </summary>
        record ProposalChainItem(
            string ProposalID,
            Guid InternalProposalID,
            Guid? SourceProposalID,
            int? ProposalIDTrackNumber);

        /// <summary>
        /// Loads revision changes for a proposal.
        /// Each revision tracks only its own changes (relative deltas),
        /// while preserving component IDs across revisions by following
        /// the component ReferenceID chain.
        /// </summary>
        internal Result<ProposalRevisionHistory> LoadRevisionChanges(LogNode log, Guid proposalID)
        {
            // Any exception from loading or comparing is logged to both NLog and the LogNode and
            // returned as a failed Result through the conversion from Exception. A duplicate
            // ComponentID within one revision, which makes ToDictionary throw, ends up here.
            try
            {
                var loadTimer = System.Diagnostics.Stopwatch.StartNew();
                var proposal = proposalService.GetProposal(proposalID);
                // A track number of null or 0 marks a proposal that is not a revision and has
                // nothing to compare against, so an empty history is returned instead of an error.
                if (proposal.ProposalIDTrackNumber is null ||
                    proposal.ProposalIDTrackNumber == 0)
                {
                    log.Info("Proposal is not a revision, no changes to load");
                    return new ProposalRevisionHistory();
                }

                if (proposal.HasDisableRevisionTracking)
                {
                    log.Info("Proposal has revision tracking disabled, no changes to load");
                    return new ProposalRevisionHistory();
                }

                // One context serves the chain walk and every per-revision comparison, and it is
                // disposed when the method returns.
                using var context = dbFactory.Create();
                log.Info("Loading proposal history");
                var proposalChain = GetProposalChain(proposal.ProposalID, context);
                // Fewer than two entries means no predecessor was found, so there is nothing to
                // compare.
                if (proposalChain.Count < 2)
                {
                    log.Info("No revisions found, no changes to load");
                    return new ProposalRevisionHistory();
                }

                log.Info($"Loaded {proposalChain.Count} revisions");

                // Load changes for each revision in chain order
                // to track component ID changes across revisions
                log.Info("Loading component changes between revisions");
                var revisionChanges = new ProposalRevisionHistory();
                // Track mapping: current internalComponentID -> version revision's original componentID
                var componentReferenceMap = new Dictionary<Guid, Guid>();
                // The chain runs newest first, so when an older revision is processed the map
                // already holds entries written by the newer ones. Its components are therefore
                // reported under the IDs they carry in the newest revision.
                foreach (var chainItem in proposalChain)
                {
                    var subSw = System.Diagnostics.Stopwatch.StartNew();
                    var subLog = log.Info($"Loading changes for revision {chainItem.ProposalIDTrackNumber}");
                    var changes = LoadComponentChanges(chainItem, componentReferenceMap, context);
                    // Every chain item gets an entry keyed by its internal ID; the origin, with
                    // track number 0, receives the null returned by LoadComponentChanges.
                    revisionChanges.Add(chainItem.InternalProposalID, changes);
                    subLog.UpdateTime(subSw);
                }

                log.UpdateTime(loadTimer);

                return revisionChanges;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                log.Error(ex);
                return ex;
            }
        }

        /// <summary>
        /// Walks the revision chain from the current proposal back to the origin
        /// using the ProposalIDOrigin field.
        /// Returns the chain starting with the current proposal.
        /// </summary>
        List<ProposalChainItem> GetProposalChain(string startProposalId, Entity context)
        {
            // Example: current P2 (track 2) has origin P1 (track 1), whose origin is P0 (track 0).
            // The result is P2 with source P1, P1 with source P0, then P0, and the walk stops
            // after P0 because its track number is 0.
            var chain = new List<ProposalChainItem>();

            var current = context.Proposal
                .AsNoTracking()
                .FirstOrDefault(p => p.ProposalID == startProposalId);

            // An unknown ID or a proposal that is not a revision yields an empty chain, which
            // LoadRevisionChanges treats as having no revisions.
            if (current is null || current.ProposalIDTrackNumber is null || current.ProposalIDTrackNumber == 0)
            {
                return chain;
            }

            // ProposalIDOrigin holds a ProposalID, so the predecessor is looked up by that ID and
            // only its InternalProposalID is kept as the source.
            var sourceInternalID = context.Proposal
                .AsNoTracking()
                .FirstOrDefault(x => x.ProposalID == current.ProposalIDOrigin)?.InternalProposalID;

            // Current proposal first, then its predecessors back to the origin
            chain.Add(new ProposalChainItem(
                current.ProposalID,
                current.InternalProposalID,
                sourceInternalID,
                current.ProposalIDTrackNumber));

            while (current is not null &&
                   current.ProposalIDTrackNumber is not null &&
                   current.ProposalIDTrackNumber != 0)
            {
                // The next predecessor is loaded by the source ID found in the previous step; if
                // it cannot be found, current becomes null, the loop ends, and the chain stops
                // short of the origin.
                current = context.Proposal
                    .AsNoTracking()
                    .FirstOrDefault(p => p.InternalProposalID == sourceInternalID);

                if (current is not null)
                {
                    // Each added item carries its own predecessor's internal ID, which
                    // LoadComponentChanges uses to load the previous revision's rows.
                    sourceInternalID = context.Proposal
                        .AsNoTracking().FirstOrDefault(x => x.ProposalID == current.ProposalIDOrigin)?.InternalProposalID;
                    chain.Add(new ProposalChainItem(
                        current.ProposalID,
                        current.InternalProposalID,
                        sourceInternalID,
                        current.ProposalIDTrackNumber));
                }
            }

            return chain;
        }

        /// <summary>
        /// Computes component changes for a single revision.
        /// Only returns this revision's own changes (relative to previous revision).
        /// Component IDs are preserved across revisions by following the ReferenceID chain
        /// via componentReferenceMap (populated by earlier iterations).
        /// </summary>
        ProposalRevision LoadComponentChanges(
            ProposalChainItem chainItem,
            Dictionary<Guid, Guid> componentReferenceMap,
            Entity context)
        {
            // AuthorName combines the two-digit track number with ProposalID; for example, track 3
            // of proposal A-100 gives 03#A-100.
            var changes = new ProposalRevision
            {
                AuthorName = $"{chainItem.ProposalIDTrackNumber:D2}#{chainItem.ProposalID}"
            };

            // Load the previous revision's components
            var currentItems = context.ConfigurationItem.AsNoTracking()
                .Where(x => x.InternalProposalID == chainItem.SourceProposalID)
                .Select(x => new { x.ComponentID, x.Quantity })
                .ToList();
            // Load this revision's components including ReferenceID
            var revisionComponents = context.ConfigurationItem.AsNoTracking()
                .Include(x => x.Element)
                .Where(x => x.InternalProposalID == chainItem.InternalProposalID &&
                    (x.Element == null ||
                     x.Element.IsSumItem == null ||
                     x.Element.IsSumItem == 0))
                .Select(x => new
                {
                    x.ComponentID,
                    x.Quantity,
                    x.ReferenceID
                })
                .ToList();

            // For the origin there is nothing older to compare with, so only its
            // ReferenceID-to-ComponentID pairs are recorded in the shared map and null is returned
            // in place of a change set.
            if (chainItem.ProposalIDTrackNumber is null ||
                chainItem.ProposalIDTrackNumber == 0)
            {
                foreach (var component in revisionComponents)
                {
                    if (component.ReferenceID is not null)
                    {
                        componentReferenceMap[component.ReferenceID.Value] = component.ComponentID;
                    }
                }

                return null;
            }

            // Build reverse map: version revision's original componentID -> actual ReferenceID
            var versionReferenceMap = revisionComponents
                .Where(x => x.ReferenceID is not null)
                .ToDictionary(x => x.ComponentID, x => x.ReferenceID.Value);

            // Compare this revision's components against previous revision
            // Resolve revision ReferenceID chains and track changes per revision
            foreach (var item in revisionComponents)
            {
                // Resolve the stable ID for this revision component
                var resolvedID = componentReferenceMap.TryGetValue(item.ComponentID, out var rid)
                    ? rid
                    : item.ComponentID;

                // Only components with a ReferenceID are in versionReferenceMap. For them, the
                // referenced row of the previous revision decides the outcome: a missing row gives
                // Added, a different Quantity gives Modified, and an equal Quantity adds no entry.
                // Components without a ReferenceID are Added, and rows that exist only in the
                // previous revision produce no entry.
                if (versionReferenceMap.TryGetValue(item.ComponentID, out var referenceID))
                {
                    // This component refers to a component of the previous revision
                    var prev = currentItems.FirstOrDefault(x => x.ComponentID == referenceID);
                    // Changes are keyed by resolvedID rather than the row's ComponentID;
                    // resolvedID is the ID recorded for this component by a newer revision, or its
                    // own ID when no newer revision referenced it.
                    if (prev is null)
                    {
                        changes.Add(resolvedID, ComponentChange.Added);
                    }
                    else if (!prev.Quantity.Equals(item.Quantity))
                    {
                        changes.Add(resolvedID, ComponentChange.Modified);
                    }
                }
                else
                {
                    // This is a new component added in this revision
                    changes.Add(resolvedID, ComponentChange.Added);
                }

                // The row's own key is removed after use, and its ReferenceID is mapped to
                // resolvedID so the component it came from in the next older revision is reported
                // under the same ID. Example: the newest revision has C2 referencing C1, so
                // processing it maps C1 to C2, and the older revision's row C1 then resolves to
                // C2.
                if (chainItem.ProposalIDTrackNumber is not null &&
                    chainItem.ProposalIDTrackNumber != 0)
                {
                    componentReferenceMap.Remove(item.ComponentID);
                    if (item.ReferenceID is not null)
                    {
                        componentReferenceMap[item.ReferenceID.Value] = resolvedID;
                    }
                }
            }

            return changes;
        }

        /// <summary>
        /// Copies the version number, code and description of the linked configurator onto every
        /// configuration item that has a ConfiguratorVersionID, using one joined query for all
        /// distinct version IDs.
        /// </summary>
        private void LoadAndAssignConfiguratorData(Proposal proposal)
        {
            // Yields null when there is no configuration or no item with a ConfiguratorVersionID,
            // so the method returns without opening a context.
            var configuratorItems = proposal.Configuration?
                .InDepth
                .Where(item => item.ConfiguratorVersionID.HasValue)
                .ToList()?.Count > 0 ? proposal.Configuration?.InDepth
                .Where(item => item.ConfiguratorVersionID.HasValue)
                .ToList() : null;
            if (configuratorItems is null || configuratorItems.Count == 0)
            {
                return;
            }

            var versionIDs = configuratorItems
                .Select(item => item.ConfiguratorVersionID!.Value)
                .Distinct()
                .ToList();

            using var context = dbFactory.Create();
            // The version IDs are sent as one list filter, and each version row is joined with its
            // configurator row on FO_CONFIGURATORKP_ID. The result is keyed by FO_CONFIGURATOR_ID,
            // and ToDictionary throws if the join returns two rows for one version.
            var configuratorData = context.FO_CONFIGURATOR
                .AsNoTracking()
                .Where(version => versionIDs.Contains(version.FO_CONFIGURATOR_ID))
                .Join(
                    context.FO_CONFIGURATORKP.AsNoTracking(),
                    version => version.FO_CONFIGURATORKP_ID,
                    configurator => configurator.FO_CONFIGURATORKP_ID,
                    (version, configurator) => new
                    {
                        version.FO_CONFIGURATOR_ID,
                        version.VERSION,
                        configurator.KFCODE,
                        configurator.KFBENENN
                    })
                .ToDictionary(x => x.FO_CONFIGURATOR_ID);

            foreach (var item in configuratorItems)
            {
                // Items whose version ID has no matching row keep their current configurator
                // fields.
                if (configuratorData.TryGetValue(item.ConfiguratorVersionID.Value, out var data))
                {
                    item.ConfiguratorVersion = data.VERSION;
                    item.ConfiguratorName = data.KFCODE;
                    item.ConfiguratorDescription = data.KFBENENN;
                }
            }
        }

        /// <summary>
        /// Lädt die lokalen Attribute und weist ihnen die Attribut-Definitionen
        /// und die Konfigurationspositionen zu.
        /// </summary>
        /// <param name="proposal"></param>
        private void LoadAndAssignLocalAttributes(Proposal proposal)
        {
            // Local attributes for the whole proposal come back keyed by ComponentID, and all
            // attribute definitions are loaded once before the loop.
            LocalAttributesDictionary localAttributes = proposalService.LoadAllLocalAttributes(proposal.InternalProposalID);
            DataAccess.Core.AttributeDefinitions.AttributeDefinitions attributeDefinitions = DataRepository.Repository<IAttributeDefinitionsRepository>(identityService.ToCoreStartupInfo()).LoadAllAttributeDefinitions(true);
            // Requires proposal.Configuration to be loaded; items with no entry in localAttributes
            // keep their LocalAttributes unchanged.
            foreach (ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem item in proposal.Configuration.InDepth)
            {
                if (localAttributes.TryGetValue(
                        item.ComponentID,
                        out ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes.LocalAttributes attributes))
                {
                    foreach (ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes.LocalAttribute attribute in attributes)
                    {
                        // Each attribute gets the first definition with the same LocalAttributeID,
                        // or null when none matches, plus a back reference to its item, with both
                        // assignments made between BeginUpdate and EndUpdate.
                        attribute.BeginUpdate();
                        attribute.AttributeDefinitionItem = attributeDefinitions.FirstOrDefault(y => attribute.LocalAttributeID == y.LocalAttributeID);
                        attribute.ConfigurationItem = item;
                        attribute.EndUpdate();
                    }

                    item.LocalAttributes = attributes;
                }
            }
        }
    }
}
