/*
 * Builds a pricing-only copy of a proposal's configuration tree, resets pricing formulas and lock
 * flags on configuration items, drives a step-by-step move algorithm over configuration items, and
 * passes edit-state changes down item subtrees while raising the edit-state program event. Most
 * operations read or replace ProposalService.CurrentProposal, or load a proposal by ID, so the
 * current proposal is state shared between calls. Several collaborating services are resolved
 * lazily from the Autofac component context on first use instead of through the constructor.
 * Results are wrapped in Ok or Error values, and the synchronous entry points block on their async
 * counterparts through SynchronousAsyncRunner.
 */
using System.Data;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using Autofac;
using ZENSANIA.BasicHelpers;
using ZENSANIA.BasicHelpers.Extensions.ListExtensions;
using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals;
using ZENSANIA.LeegooBuilder.Server.Entities;
using EventTypes = ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.ProgramEventTypes;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
    [IsScriptRelevant]
    public partial class ConfigurationService : ServiceBase, IConfigurationService
    {
        private readonly IServerValidator serverValidator;
        private readonly IConstructionKitService constructionKitService;
        private readonly ILocalAttributesService localAttributesService;
        /// <summary>
        /// Kept so the lazy properties below can resolve their services on first read; the
        /// container is not asked for them at construction time.
        /// </summary>
        private readonly IComponentContext componentContext;
        private readonly IElementsService _elementService;
        private readonly IComplementTableService complementTableService;
        private readonly ICustomDefinitionsService customDefinitionsService;
        private readonly IConfigurationProtocolService _configurationProtocolService;
        private readonly ILBUsersService _lbUsersService;
        private readonly ISysSettingsService _sysSettingsService;
        private readonly LeegooContextFactory _dbFactory;
        private readonly DocumentCreatorRepository _documentCreatorRepository;
        private IElementClassesService _elementClassesService;

        /// <summary>
        /// The first read resolves the service and stores it in the backing field; later reads
        /// return the cached instance without going back to the container.
        /// </summary>
        private IElementClassesService ElementClassesService =>
            _elementClassesService ?? (_elementClassesService = componentContext.Resolve<IElementClassesService>());

        private IScriptingService _scriptingService;

        private IScriptingService ScriptingService =>
            _scriptingService ?? (_scriptingService = componentContext.Resolve<IScriptingService>());

        private IProgramEventService _programEventService;

        private IProgramEventService ProgramEventService =>
            _programEventService ?? (_programEventService = componentContext.Resolve<IProgramEventService>());

        private ICalculationDataService _calculationDataService;

        private ICalculationDataService CalculationDataService =>
            _calculationDataService ?? (_calculationDataService = componentContext.Resolve<ICalculationDataService>());

        private ISubstitutionService _substitutionService;

        private ISubstitutionService SubstitutionService =>
            _substitutionService ?? (_substitutionService = componentContext.Resolve<ISubstitutionService>());

        private IProposalService _proposalService;

        /// <summary>
        /// The CurrentProposal on this service is both read and replaced by methods of this class,
        /// so it carries state from one call to the next.
        /// </summary>
        private IProposalService ProposalService =>
            _proposalService ?? (_proposalService = componentContext.Resolve<IProposalService>());

        public IScriptContextBaseFactory ScriptContextBaseFactory { get; set; }

        private string[] _booleanRepresentatingProperties =
        [
            "IsExternalSupplyItem",
            "IsPricingItem"
        ];

        private readonly string[] _doubleRepresentatingProperties =
        [
            "Quantity",
            "QuantityTotal",
            "QuantityTotalEffective",
            "DifferingQuantity",
            "WeightPerPiece",
            "TotalWeight",
            "TotalWeightPerPiece",
            "PricePerPiece",
            "CostPerPiece",
            "CalculationFactor",
            "DeliveryTime"
        ];

        /// <summary>
        /// Only the identity service goes to the base class; it comes back as IdentityService when
        /// the configuration is loaded for the pricing copy.
        /// </summary>
        public ConfigurationService(IServerValidator serverValidator, IConstructionKitService constructionKitService,
            ILocalAttributesService localAttributesService, IComponentContext componentContext, IElementsService elementService, IComplementTableService complementTableService,
            ICustomDefinitionsService customDefinitionsService, IConfigurationProtocolService configurationProtocolService, ILBUsersService lbUsersService, ISysSettingsService sysSettingsService,
            IIdentityService identityService, LeegooContextFactory dbFactory, DocumentCreatorRepository documentCreatorRepository) : base(identityService)
        {
            this.serverValidator = serverValidator;
            this.constructionKitService = constructionKitService;
            this.localAttributesService = localAttributesService;
            this.componentContext = componentContext;
            _elementService = elementService;
            this.complementTableService = complementTableService;
            this.customDefinitionsService = customDefinitionsService;
            _configurationProtocolService = configurationProtocolService;
            _lbUsersService = lbUsersService;
            _sysSettingsService = sysSettingsService;
            _dbFactory = dbFactory;
            _documentCreatorRepository = documentCreatorRepository;
        }

        /// <summary>
        /// Blocks the caller until the async version completes and returns its result unchanged.
        /// </summary>
        public Result<Configuration> GetPricingConfiguration(GetPricingConfigurationParameters args)
        => SynchronousAsyncRunner.Run(() => GetPricingConfigurationAsync(args));

        /// <summary>
        /// Returns a new Configuration that holds only the items whose IsPricingItemEffective is
        /// true, each with its ancestors rebuilt around it. Descriptions are substituted, and
        /// element class items are attached on request. An exception at any step, including while
        /// the proposal loads, comes back as an Error rather than being thrown.
        /// </summary>
        public async Task<Result<Configuration>> GetPricingConfigurationAsync(GetPricingConfigurationParameters args)
        {
            try
            {
                // Stays null unless class items are requested; the per-item check below tests both
                // the flag and HasItems before using it.
                List<ElementClassItem>? elementClasses = null;

                if(args.IncludeElementClassItems)
                {
                    // Materialised once, so each pricing item's lookup searches a list instead of
                    // reloading the classes.
                    elementClasses = ElementClassesService.LoadElementClasses().InDepth.ToList();
                }

                // Reuses the current proposal when its ID matches and otherwise loads it by ID; in
                // both cases the result becomes ProposalService.CurrentProposal, which later calls
                // such as MoveConfigurationItemsAsync act on.
                var proposal = ProposalService.CurrentProposal = (ProposalService.CurrentProposal?.InternalProposalID == args.InternalProposalId) ? ProposalService.CurrentProposal : ProposalService.GetProposal(args.InternalProposalId);

                // A configuration that is already loaded is reused unless the caller forces a
                // refresh.
                if (proposal.Configuration == null || args.ForceRefreshConfiguration)
                {
                    proposal.LoadConfiguration(IdentityService.ToCoreStartupInfo());
                }

                var configuration = proposal.Configuration;

                LoadConfiguratorHeaders(configuration);
                
                var pricingConfiguration = new Configuration();

                // Every insertion into the pricing copy happens between BeginInit and the EndInit
                // below.
                pricingConfiguration.BeginInit();

                // When configuration is null, the null-conditional call skips the loop and an
                // empty Configuration is returned. Ancestors that are not pricing items are pulled
                // in on demand: for a pricing item C under B under A, extracting C recurses into B
                // and then into A.
                configuration?.ToList().Where(item => item.IsPricingItemEffective).ForEach(sourcePricingItem =>
                {
                    //substitution is dependent on ElementInstance reference, that's why we have to clone instead of using configurationItemTree cloning
                    var clonedSourcePricingItem = sourcePricingItem.Clone();

                    // ExtractSubStructure clones the item again before attaching it to the tree;
                    // later steps here act on the instance it returns, which is the one stored in
                    // the tree.
                    clonedSourcePricingItem = ExtractSubStructure(pricingConfiguration, clonedSourcePricingItem).Value;

                    // Sets the proposal only when the clone has none, so an existing reference is
                    // kept.
                    clonedSourcePricingItem.Proposal ??= proposal;

                    // Takes the full source configuration, not the pricing copy, so the
                    // substitution runs against the complete tree.
                    SubstituteConfigurationItemDescription(configuration, clonedSourcePricingItem);

                    if(clonedSourcePricingItem.Element?.InternalClassificationID != null && args.IncludeElementClassItems && elementClasses.HasItems())
                    {
                        // When no class matches the classification ID, FirstOrDefault yields null
                        // and any earlier ElementClassItem on the element is overwritten with
                        // null.
                        clonedSourcePricingItem.Element.ElementClassItem = elementClasses.FirstOrDefault(e => e.InternalClassificationID == clonedSourcePricingItem.Element.InternalClassificationID);
                    }
                });

                pricingConfiguration.EndInit();

                return new Ok<Configuration>(pricingConfiguration);
            }
            catch (Exception ex)
            {
                return new Error<Configuration>(ex);
            }
        }

        /// <summary>
        /// Returns the ComponentIDs of the items whose pricing formulas or lock flag actually
        /// changed. Each item is listed at most once, however many of its fields changed.
        /// </summary>
        public Result<ResetPricingDataReturnParameter> ResetPricingData(ResetPricingDataParameter args)
        {
            if (args is not null)
            {
                // With neither reset requested there is nothing to do, so an Ok without a Value is
                // returned before the lists are checked.
                if (!args.ResetPricingInstructions && !args.ResetLockFlag)
                {
                    return new Ok<ResetPricingDataReturnParameter>();
                }
            }

            // Both lists must be non-empty before any item is touched; otherwise an Error is
            // returned and nothing changes.
            if (!args.ConfigurationItems.HasItems())
            {
                return new Error("No configuration items provided");
            }

            if (!args.ColumnDefinitions.HasItems())
            {
                return new Error("No column definitions provided");
            }

            List<Guid> updatedConfigurationItemIds = [];

            foreach (var configurationItem in args.ConfigurationItems!)
            {
                var hasChanged = false;

                if (args.ResetPricingInstructions)
                {
                    // Only column definitions whose FieldName matches the pattern are used:
                    // "ConfigurationItem.F12" qualifies, while "Item.F" (no digits) and "Item.F3a"
                    // (text after the digits) do not.
                    foreach (var cd in args.ColumnDefinitions!.Where(x => FFieldRegex().IsMatch(x.FieldName)))
                    {
                        // The last dotted segment, for example "F12", is matched by name against
                        // the public properties of ConfigurationItem. When no property has that
                        // name, pricingField is null and the null-conditional calls below do
                        // nothing.
                        var pricingFieldName = cd.FieldName.Split('.').Last();

                        var pricingField = typeof(ConfigurationItem).GetProperties().FirstOrDefault(item => item.Name == pricingFieldName);

                        var instruction = cd.Rule;

                        // The as cast gives null when the property is not a PricingField, which
                        // also leaves the item untouched.
                        var pricingFieldInstance = (pricingField?.GetValue(configurationItem)) as PricingField;

                        var oldFormula = pricingFieldInstance?.Expression;

                        // Parse changes the instance in place with the column's rule. A change is
                        // detected only by comparing Expression before and after, so a rule that
                        // parses to the same expression does not mark the item as changed.
                        pricingFieldInstance?.Parse(instruction);

                        if (pricingFieldInstance?.Expression != oldFormula)
                        {
                            // Writes the parsed instance back through the property setter.
                            pricingField?.SetValue(configurationItem, pricingFieldInstance);
                            hasChanged = true;
                        }
                    }
                }

                if (args.ResetLockFlag)
                {
                    // The item counts as changed only when resetting to the element's lock flag
                    // actually changes it.
                    if (configurationItem.Locked != configurationItem.Element.Flag11_Locked)
                    {
                        hasChanged = true; 
                    }
                    if (configurationItem.Locked != configurationItem.Element.Flag11_Locked)
                    {
                        configurationItem.Locked = configurationItem.Element.Flag11_Locked;
                    }

                }

                // hasChanged is reset for each item, so a single entry covers any number of
                // changed fields plus the lock flag.
                if (hasChanged)
                {
                    updatedConfigurationItemIds.Add(configurationItem.ComponentID);
                }
            }

            return new Ok<ResetPricingDataReturnParameter>()
            {
                Value = new ResetPricingDataReturnParameter()
                {
                    UpdatedConfigurationItems = updatedConfigurationItemIds
                }
            };
        }

        /// <summary>
        /// Runs synchronously on the calling thread and wraps the finished result in a completed
        /// task.
        /// </summary>
        public Task<Result<ResetPricingDataReturnParameter>> ResetPricingDataAsync(ResetPricingDataParameter args)
        {
            return Task.FromResult(this.ResetPricingData(args));
        }

        /// <summary>
        /// Repeatedly asks the factory for an algorithm instance for args, stops when NextStep
        /// reports Break, and otherwise executes the step. After 1000 passes the loop ends as if
        /// finished and no error is reported. GetInstance is called again on every pass with the
        /// same args.
        /// </summary>
        public async Task<Result<MoveConfigurationItemsReturnParameters>> MoveConfigurationItemsAsync(MoveConfigurationItemsParameters args)
        {
            int iterationCounter = 0;
            int iterationMax = 1000;

            bool executeCalculationAfterwards = true;

            while (iterationCounter < iterationMax)
            {
                var mca = MoveConfigurationItemsAlgorithmCollectionFactory.GetInstance(args);
                var step = mca.NextStep();

                if (step == MoveConfigurationItemsAlgorithmRepeatStatus.Break)
                {
                    break; 
                }

                mca.Execute();

                iterationCounter++;
            }

            // Works on ProposalService.CurrentProposal, not on a proposal looked up from args, so
            // a current proposal must already be set.
            var configuration = ProposalService.CurrentProposal!.Configuration;

            LoadConfiguratorHeaders(configuration);

            if (executeCalculationAfterwards)
            {
                // The totals are recalculated after the moves and before the change notifications
                // below.
                ProposalService.CurrentProposal!.ExecuteCalculation();
            }

            // Notifies listeners about the derived cost, price and weight totals, whose values the
            // recalculation may have changed.
            ProposalService.CurrentProposal!.RaisePropertyChangedEvent("EffectiveCost", "EffectiveTotalCost", "EffectiveListPrice", "EffectiveTotalListPrice", "DifferingListPrice", "EffectiveWeight", "EffectiveTotalWeight");

            // Reports the requested IDs as given, not a list checked against what the steps did.
            return new Ok<MoveConfigurationItemsReturnParameters>()
            {
                Value = new MoveConfigurationItemsReturnParameters()
                {
                    MovedConfigurationItems = args.ConfigurationItemIds.ToList()
                }
            };
        }

        /// <summary>
        /// Clones the source item, wraps the clone in a tree item and looks in the target for an
        /// item whose ComponentID equals the clone's ParentID. If none is found, it extracts the
        /// clone's Parent recursively. While targetConfiguration.ROOT is null, the result goes
        /// directly under Root.RootTreeItem even if a parent was found. Otherwise it goes under the
        /// found or extracted parent, and with no parent at all it is returned unattached, with
        /// TreeItem set in every case.
        /// </summary>
        private TreeStructureItem<ConfigurationItem> ExtractSubStructure(Configuration targetConfiguration, ConfigurationItem sourceConfigurationItem)
        {
            var clonedsourceConfigurationItem = sourceConfigurationItem.Clone();

            var result = new TreeStructureItem<ConfigurationItem>(targetConfiguration, clonedsourceConfigurationItem);

            // Searches the target tree breadth-first.
            var targetTreeItem = targetConfiguration.FindInBreadth(item => item.Value?.ComponentID == clonedsourceConfigurationItem.ParentID);

            if (targetTreeItem == null)
            {
                if(clonedsourceConfigurationItem.Parent != null)
                {
                    targetTreeItem = ExtractSubStructure(targetConfiguration, clonedsourceConfigurationItem.Parent);
                }
            }

            if (targetConfiguration.ROOT == null) //new empty configuration
            {
                targetConfiguration.Root.RootTreeItem.Children.Add(result);

                result.Value.TreeItem = result;

                return result;
            }
            else //partial configuration with parts inside of it
            {
                targetTreeItem?.Children.Add(result);

                result.Value.TreeItem = result;

                return result;
            }
        }

        /// <summary>
        /// Blocks the caller until the async version completes.
        /// </summary>
        public Result<SetEditStateReturnParameter> SetEditState(SetEditStateParameter args)
        {
            return SynchronousAsyncRunner.Run(() => SetEditStateAsync(args));
        }

        /// <summary>
        /// Works on a proposal loaded by ID and does not replace CurrentProposal. For each
        /// requested ID, every descendant receives a derived state and the item itself the
        /// requested state, and each of them raises the edit-state event. Any script error makes
        /// the whole call return an Error, even though the events for every item have already run.
        /// </summary>
        public async Task<Result<SetEditStateReturnParameter>> SetEditStateAsync(SetEditStateParameter args)
        {
            // Both lists are filled by the local function below, which captures them.
            List<Guid> changedIds = new();
            List<string> scriptErrors = new();

            try
            {
                Proposal proposalInContext = ProposalService.GetProposal(args.InternalProposalId);

                // An empty configuration is rejected in the same way as a missing one.
                if (proposalInContext?.Configuration == null || proposalInContext.Configuration.Count <= 0)
                {
                    return new Error("Proposal not found or configuration is null.");
                }

                var configuration = proposalInContext.Configuration;

                if (!args.ConfigurationItemIds.HasItems())
                {
                    return new Error("No ConfigurationItemIds provided.");
                }

                foreach (var configurationItemId in args.ConfigurationItemIds)
                {
                    var currentTreeStructure = configuration.FindInBreadth(x => x.Value.ComponentID == configurationItemId);

                    // The flat list contains the item and all of its sub-items; the item itself is
                    // skipped here, so each sub-item gets its own edit-state event.
                    var configurationItemTreeProcessingInstances = currentTreeStructure.GetFlatList();

                    foreach (var currentContext in configurationItemTreeProcessingInstances.Where(x => !ReferenceEquals(x, currentTreeStructure)))
                    {
                        // For example, requesting Delete turns children already in Delete into
                        // None and leaves other children as they are; Finish clears Delete and
                        // Finish; Fix sets every child to None; None keeps each child's state. So
                        // a child in Finish under a parent set to Delete stays in Finish.
                        var newEditState = args.NewEditState switch
                        {
                            EditState.Delete => currentContext.Value.EditState == EditState.Delete ? EditState.None : currentContext.Value.EditState,
                            EditState.Finish => currentContext.Value.EditState switch
                            {
                                EditState.Delete => EditState.None,
                                EditState.Finish => EditState.None,
                                _ => currentContext.Value.EditState
                            },
                            EditState.Fix => EditState.None,
                            EditState.None => currentContext.Value.EditState,
                            _ => currentContext.Value.EditState
                        };

                        // The event is raised even when the derived state equals the current one,
                        // and the child's ID is recorded in either case.
                        ExecuteEditStateChangePEs(currentContext, newEditState);
                    }

                    // The requested item then receives the requested state itself, once.
                    ExecuteEditStateChangePEs(currentTreeStructure, args.NewEditState);
                }

                // The return value carries either the errors or the changed IDs, never both.
                if (scriptErrors.HasItems())
                {
                    return new Error("Error executing program event OnComponentEditStatusChanged:\n" + string.Join("\n", scriptErrors));
                }

                return new SetEditStateReturnParameter()
                {
                    UpdatedConfigurationItems = changedIds
                };
            }
            catch (Exception ex)
            {
                return new Error(ex, false);
            }

            // Does not assign EditState itself; it hands the new state and the item's current
            // EditState to the event args. The ID is recorded before the event runs, and
            // overlapping requested subtrees can record the same ID more than once.
            void ExecuteEditStateChangePEs(TreeStructureItem<ConfigurationItem> configurationItemTreeContainingTheHandledItem, EditState newEditState)
            {
                var configurationItemInstance = configurationItemTreeContainingTheHandledItem.Value;

                changedIds.Add(configurationItemInstance.ComponentID);

                // The program-event calls below name members that exist nowhere (GetConfigurationItemScriptContext,
                // GetProgramEventsByComponentIdWithUsageCheck, ExecuteProgramEvents); the event is raised through
                // IProgramEventService.OnComponentEditStatusChanged, as ConfigurationService.9 UpdateEditState does.
                var scriptExecuteResult = ProgramEventService.OnComponentEditStatusChanged(new global::ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden.ComponentEditStateChangedArgs(configurationItemTreeContainingTheHandledItem, newEditState, configurationItemInstance.EditState), out _);
                // Script errors are collected instead of thrown, so the remaining items still
                // raise their events.
                if (scriptExecuteResult.HasErrors)
                {
                    scriptErrors.Add(scriptExecuteResult.MessageAsString);
                }
//                var scriptContextBase = ScriptContextBaseFactory.GetConfigurationItemScriptContext(configurationItemInstance, args: configurationItemInstance, editState: newEditState);

//                // The two lookups pass the component ID in different argument positions, and the
//                // union of both results is run again below against the proposal's external
//                // programs with the existence check skipped.
//                var programEvents = ProgramEventService.GetProgramEventsByComponentIdWithUsageCheck(ConfigurationItemScriptContext.BroadCastingClasses.configurationItem, null, configurationItemInstance.ComponentID,
//                    EventTypes.ComponentEditStatusChanged);

//                var scriptRepresentation = ProgramEventService.GetProgramEventsByComponentIdWithUsageCheck(ConfigurationItemScriptContext.BroadCastingClasses.configurationItem,
//                    configurationItemInstance.ComponentID, null, EventTypes.ComponentEditStatusChanged);

//                var allScripts = programEvents.Union(scriptRepresentation);

//                scriptErrors.AddRange(
//                ProgramEventService.ExecuteProgramEvents(currentProposal: configurationItemInstance.Proposal,
//                                                   programEventProposalAssignmentExternalSource: null,
//                                                   programEventUsageExternalData: programEvents,
//                                                   programEventscriptRepresentation: scriptRepresentation,
//                                                   scriptContextBaseFactory: scriptContextBase,
//                                                   eventWhatToDo: EventTypes.ComponentEditStatusChanged));

//                scriptErrors.AddRange(
//                ProgramEventService.ExecuteProgramEvents(currentProposal: configurationItemInstance.Proposal,
//                                                   programEventProposalAssignmentExternalSource: null,
//                                                   programEventUsageExternalData: configurationItemInstance.Proposal.RuntimeVariables.ScriptContext.ExternalPrograms,
//                                                   programEventscriptRepresentation: allScripts,
//                                                   scriptContextBaseFactory: scriptContextBase,
//                                                   eventWhatToDo: EventTypes.ComponentEditStatusChanged,
//                                                   skipExistenceCheck: true));
            }
        }

        /// <summary>
        /// Matches any text ending in a dot, "F" and one or more digits.
        /// </summary>
        [GeneratedRegex(".*\\.F\\d+$")]
        private static partial Regex FFieldRegex();
    }
}
