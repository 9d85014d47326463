/*
 * Runs configurators over a whole tree of configuration items in one depth-first pass.
 * RunConfigureSubConfigurations fills in missing settings, prepares a status object and reports
 * the start to the client. It then calls RunStructureItemLogicForSubConfigurations, which decides
 * item by item whether to open, load and run a configurator, then recurses into the children. A
 * single SubConfigurationStatus instance is shared by every level of the recursion: once any item
 * sets an aborted or stopped state, each item visited afterwards returns at its status check. A
 * stopped run can later be resumed from OffsetConfigurationItemID, and CallStoppedByUserEvent can
 * stop the current run through a delegate stored when that run starts.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using PrismCompatibility;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using IdentityService = ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IIdentityService;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance.Contracts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using TreeStructureItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItem<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem>;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.MailSender.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ProposalServiceLogic;
using CommonTypes = ZENSANIA.LeegooBuilder.Common.CommonTypes;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    /// <summary>
    /// Variant of the configurator logic service used for batch configuring of sub configurations.
    /// It subscribes to the same changed event as the plugin variant.
    /// </summary>
    public sealed class ConfiguratorLogicServiceForSubConfigurations : ConfiguratorLogicServiceBase, IConfiguratorLogicServiceForSubConfigurations
    {
        #region - Private fields / Properties -

        /// <summary>
        /// Replaced at the start of every run with a closure over that run's status object. It is
        /// null until the first run. After a run returns it still points at that run's status, so a
        /// late stop request only changes the status that was already returned.
        /// </summary>
        private Action _stoppedByUserAction;

        #endregion

        #region - Construction and Destruction Members -

        public ConfiguratorLogicServiceForSubConfigurations(IClientCommunicationService client, IProposalService proposalService, IConfigurationService configurationService, IAttributeLogicExecuter attributeLogicExecuter, IStructureItemLogicExecuter structureItemLogicExecuter, IServerValidator serverValidator, IEventAggregator eventAggregator, ILocalAttributesService localAttributesService, IComponentContext componentContext, ISysSettingsService sysSettingsService, ICustomDefinitionsService customDefinitionsService, IConfigurationProtocolService configurationProtocolService, ILBUsersService lbUsersService, ICalculationDataService calculationDataService, IIdentityService identityService, ICachingService cachingService, LeegooContextFactory dbFactory, IImageService imageService)
           : base(client, proposalService, configurationService, attributeLogicExecuter, structureItemLogicExecuter, serverValidator, eventAggregator, localAttributesService, componentContext, sysSettingsService, customDefinitionsService, configurationProtocolService, lbUsersService, calculationDataService, identityService, cachingService, dbFactory, imageService)
        {
            // Same subscription as the plugin variant: it happens only when an aggregator was
            // injected.
            EventAggregator?.GetEvent<BusinessLayerConfiguratorLogicChangedEvent>().Subscribe(ConfiguratorLogicChanged);
        }

        #endregion

        #region - Public Members -

        #region - IConfiguratorLogicServiceForSubConfigurations Members -

        /// <summary>
        /// Returns the status object that the recursion filled. The settings object passed in is
        /// changed in place: a missing StartConfigurationItemID and Language are written back into
        /// it, so the caller sees the filled values afterwards.
        /// </summary>
        public SubConfigurationStatus RunConfigureSubConfigurations(TreeStructureItem configurationTreeItemForConfigurator, SubConfigurationSettings subConfigurationSettings)
        {
            // Initialize local variables
            SubConfigurationStatus subConfigurationStatus = new SubConfigurationStatus { ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.Normal };

            // A stop request takes effect only when the recursion next reaches an item and reads
            // the status. The item being configured at that moment is finished first.
            _stoppedByUserAction = () => subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.StoppedByUser;

            ResetAttributeLogicSuspension();            // In order to don't interrupt the Attribute logic when running the structure tree and saving attributes
            
            // Start the measuring of elapsed time of this run
            var watch = Stopwatch.StartNew();
            
            // Configure the underlying Subconfigurations and all its subconfigurations
            if (subConfigurationSettings.OffsetConfigurationItemID.HasValue)
            {
                // Resume mode. ContinueRun makes the recursion pass over every item without
                // opening a configurator until it reaches the item whose ComponentID equals the
                // offset.
                subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.ContinueRun;
                ShowConfiguratorStatusOnClient(watch, "ContinueConfigureSubconfigurations", configurationTreeItemForConfigurator, null);
            }
            else
            {
                subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.Normal;
                ShowConfiguratorStatusOnClient(watch, "StartConfigureSubconfigurations", configurationTreeItemForConfigurator, null);
            }
            // If no StartConfigurationItemID is given use the currently selected structure item
            if (!subConfigurationSettings.StartConfigurationItemID.HasValue)
            {
                // Defaults to the ComponentID of the item the run starts from.
                subConfigurationSettings.StartConfigurationItemID = configurationTreeItemForConfigurator.Value.ComponentID;
            }
            // If no language is given use the current login language
            if (string.IsNullOrEmpty(subConfigurationSettings.Language))
            {
                // This language is passed on to LoadConfiguratorVersion for every configurator
                // opened in this run.
                subConfigurationSettings.Language = IdentityService.LoginLanguage;
            }
            // Clear the statusreport
            if (!subConfigurationSettings.OffsetConfigurationItemID.HasValue)
            {
                // A resumed run keeps the existing status report, so entries from the interrupted
                // run and the continuation end up in one report.
                ClearStatusReport();
            }
            // Configure the underlying Subconfigurations and all its subconfigurations
            if (!subConfigurationSettings.OffsetConfigurationItemID.HasValue)
            {
                subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.Normal;
                subConfigurationStatus.ErrorMessage = null;
            }

            // isStartComponent is true only for this top call. That exempts the top item from the
            // automatic-configuring check, which skips non-start items.
            RunStructureItemLogicForSubConfigurations(configurationTreeItemForConfigurator, true, subConfigurationStatus, subConfigurationSettings);
            
            // Get the statusreport if settings
            if (subConfigurationSettings.MustCreateStatusReport)
            {
                // Attached only when requested; otherwise the returned status carries no report.
                subConfigurationStatus.StatusReportItemInfos = StatusReportItemInfos;
            }

            if (configurationTreeItemForConfigurator != null)
            {
                // The flat list is taken from the tree's root, not from the given item. Skip(1)
                // drops the first entry, so calculation data is fetched for every other item of
                // the whole tree, not only for the subtree just configured.
                var itemsWithoutRoot = configurationTreeItemForConfigurator?.Root?.RootTreeItem?.GetFlatList()?.Skip(1);
                itemsWithoutRoot?.ForEach(item =>
                {
                    CalculationDataService.Fetch(CurrentProposal, item.Value);
                });
            }

            // Display the elasped time in the ConfiguratorStatus.
            watch.Stop();

            // ContinueRun has no case here. If a resumed run never reaches its offset item, the
            // status stays ContinueRun and no finish message is sent.
            switch (subConfigurationStatus.ConfiguratorStatusForSubConfiguration)
            {
                case ConfiguratorStatusForSubConfiguration.Normal:
                    ShowConfiguratorStatusOnClient(watch, "FinishedConfigureSubconfigurations", configurationTreeItemForConfigurator, null, false);
                    break;
                case ConfiguratorStatusForSubConfiguration.AbortedForOpenConfigurator:
                    ShowConfiguratorStatusOnClient(watch, "SubConfigurationCanceledForOpenConfigurator", configurationTreeItemForConfigurator, null, false);
                    break;
                case ConfiguratorStatusForSubConfiguration.StoppedByUser:
                    ShowConfiguratorStatusOnClient(watch, "SubConfigurationStoppedByUser", configurationTreeItemForConfigurator, null, false);
                    break;
                case ConfiguratorStatusForSubConfiguration.AbortedDueToError:
                    ShowConfiguratorStatusOnClient(watch, "SubConfigurationCanceledByError", configurationTreeItemForConfigurator, null, false);
                    break;
                case ConfiguratorStatusForSubConfiguration.NoConfigurationCreated:
                    // This is the only outcome that passes AdditionalInformation to the client
                    // message.
                    ShowConfiguratorStatusOnClient(watch, "SubConfigurationCanceledByNoConfiguration", configurationTreeItemForConfigurator, subConfigurationStatus.AdditionalInformation, false);
                    break;
            }
            return subConfigurationStatus;
        }


        #endregion

        #endregion

        #region - Private Members -

        #region - B# 040136.1 - 37: B: 23.03.2016 -

        /// <summary>
        /// Handles one item, then recurses through its children. The checks below clear
        /// mustOpenConfigurator one by one; any of them can turn opening off for this item alone
        /// while its children are still visited. Early returns end only this item's branch, unless
        /// the shared status was set to an aborted state first; in that case every later item in
        /// the whole run also returns.
        /// </summary>
        private void RunStructureItemLogicForSubConfigurations(TreeStructureItem configurationTreeItemForConfigurator, bool isStartComponent, SubConfigurationStatus subConfigurationStatus, SubConfigurationSettings subConfigurationSettings)
        {
            #region - Check if the ConfigurationItem should be configured, if not STOP -
            bool mustOpenConfigurator = configurationTreeItemForConfigurator.Value.HasConfigurator;
            var mustConfigureBecauseOfOffset = false;
            var mustSkipChildren = false;
            string message;
            // When the validator refuses editing, the item is skipped. A status message is shown
            // only if the validator supplied one.
            if (mustOpenConfigurator && !ServerValidator.ValidateCanEditConfigurationItemStandardProperty(CurrentProposal, configurationTreeItemForConfigurator.Value, CurrentLBUser.IsTraveling, null, out message))
            {
                mustOpenConfigurator = false; // Cannot open the configurator
                if (!string.IsNullOrEmpty(message))
                {
                    ShowConfiguratorStatusOnClient(null, message, configurationTreeItemForConfigurator, "Skipped");
                }
            }
            if (mustOpenConfigurator)
            {
                if (configurationTreeItemForConfigurator.Value.IsConfiguratorEditingBlocked)
                {
                    mustOpenConfigurator = false; // Cannot open the configurator
                    ShowConfiguratorStatusOnClient(null, "ConfiguratorEditingIsBlocked", configurationTreeItemForConfigurator, "Skipped");
                }
            }
            if (mustOpenConfigurator)
            {
                // An item qualifies when its own ComponentID or that of any ancestor is in the
                // list. Example: the list holds {B} and the tree is A > B > C. A is skipped, while
                // B and C may open. The walk ends at the first parent that is null or has no
                // value.
                if (subConfigurationSettings.PreSelectedSubConfigurationIds != null && subConfigurationSettings.PreSelectedSubConfigurationIds.Count > 0)
                {
                    mustOpenConfigurator = false; // Cannot open the configurator

                    var configurationTreeItem = configurationTreeItemForConfigurator;
                    while (!mustOpenConfigurator && configurationTreeItem != null && configurationTreeItem.Value != null)
                    {
                        mustOpenConfigurator = subConfigurationSettings.PreSelectedSubConfigurationIds.Contains(configurationTreeItem.Value.ComponentID);
                        configurationTreeItem = configurationTreeItem.Parent;
                    }

                    if (!mustOpenConfigurator)
                    {
                        ShowConfiguratorStatusOnClient(null, "ConfiguratorNotPreselectedForSubConfiguration", configurationTreeItemForConfigurator, "Skipped");
                    }
                }
            }

            // This check runs after the skip messages above, so an item reached after an abort can
            // still post a Skipped message before returning.
            switch (subConfigurationStatus.ConfiguratorStatusForSubConfiguration)
            {
                case ConfiguratorStatusForSubConfiguration.AbortedDueToError:
                case ConfiguratorStatusForSubConfiguration.AbortedForOpenConfigurator:
                case ConfiguratorStatusForSubConfiguration.StoppedByUser:
                case ConfiguratorStatusForSubConfiguration.NoConfigurationCreated:
                    return; // Don't configure any subconfigurations anymore
                case ConfiguratorStatusForSubConfiguration.ContinueRun:
                    // Only the offset item may open. Once it opens, the status goes back to
                    // Normal, so all items after it are handled normally. If an earlier check
                    // already refused the offset item, the status stays ContinueRun and nothing
                    // opens for the rest of the run.
                    mustConfigureBecauseOfOffset = configurationTreeItemForConfigurator.Value.ComponentID == subConfigurationSettings.OffsetConfigurationItemID;
                    mustOpenConfigurator &= mustConfigureBecauseOfOffset;
                    if (mustOpenConfigurator)
                    {
                        subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.Normal;
                    }
                    break;
            }
            // Skip configurators that don't support automatic configuring
            if (mustOpenConfigurator && subConfigurationSettings.IsAutomaticConfiguring && !isStartComponent)
            {
                // Skips a non-start item whose configurator is not marked for automatic
                // configuring, together with its whole subtree. If the item has no version ID, or
                // the lookup finds no configurator, the item is not skipped here.
                if (configurationTreeItemForConfigurator.Value.ConfiguratorVersionID.HasValue)
                {
                    var configuratorVersionItem = IdentityService.Repository<IConfiguratorVersionsRepository>().LoadByPrimaryKeyWithConfigurator(configurationTreeItemForConfigurator.Value.ConfiguratorVersionID.Value);
                    if (configuratorVersionItem?.ConfiguratorItem != null)
                    {
                        if (!configuratorVersionItem.ConfiguratorItem.IsAutomaticConfiguring)
                        {
                            mustOpenConfigurator = false; // Cannot open the configurator
                            mustSkipChildren = true;
                        }
                    }
                }
            }
            // With MustIgnoreValidConfigurations set, only items whose configurator is marked
            // invalid are reopened. Valid ones are passed over, but their children are still
            // visited.
            if (mustOpenConfigurator && subConfigurationSettings.MustIgnoreValidConfigurations && !configurationTreeItemForConfigurator.Value.IsConfiguratorInvalid)
            {
                mustOpenConfigurator = false; // Cannot open the configurator
                ShowConfiguratorStatusOnClient(null, "ValidConfiguratorIgnored", configurationTreeItemForConfigurator);
            }
            #endregion
            if (mustOpenConfigurator)
            {
                // The current item has a configurator
                var watch = StartTimeForStatusMessage("StartOpenConfiguratorForComponent", configurationTreeItemForConfigurator);
                TraceLogHelper.Log($"Run Configure: Start [{configurationTreeItemForConfigurator}]");
                #region - Prepare the configurator (Loading, LoadVersion, Item Logic and Save) -
                // Load global attributes before loading configurator items
                IdentityService.Repository<IGlobalAttributesRepository>().LoadGlobalAttributesToConfigurationitem(configurationTreeItemForConfigurator.Value, null);

                if (subConfigurationSettings.MustAssignNewConfiguratorVersions)
                {
                    // Runs before ConfiguratorVersionID is read for loading below.
                    AssignNewConfiguratorVersion(configurationTreeItemForConfigurator.Value);
                }

                // Load configurator and configurator version item
                CommonTypes.ConfiguratorClasses.ConfiguratorVersionItemInfo configuratorVersionItemInfo = LoadConfiguratorVersionItemInfo(configurationTreeItemForConfigurator.Value.ConfiguratorVersionID.Value, out var configuratorItem, out var configuratorVersionItem);
                // A missing or unusable version aborts the whole run, not just this item. The
                // item's ID is recorded in the status.
                if (configuratorVersionItemInfo == null || !configuratorVersionItemInfo.CanUseVersion)
                {
                    const string statusMessage = "ConfiguratorVersionNotAvailable";
                    StopTimeForStatusMessage(watch, statusMessage, configurationTreeItemForConfigurator);
                    subConfigurationStatus.ErrorMessage = statusMessage;
                    subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.AbortedDueToError;
                    subConfigurationStatus.CurrentConfigurationItemID = configurationTreeItemForConfigurator.Value.ComponentID;
                    return;
                }
                try
                {
                    // Fire the OnConfiguratorLoading Event
                    TraceLogHelper.Log($"Run Configure: Fire OnConfiguratorLoading [{configurationTreeItemForConfigurator}]");
                    // A script veto on loading ends only this item. The status is left unchanged,
                    // so siblings still run, but this item's children are not visited.
                    if (!FireOnConfiguratorLoadingEvent(configurationTreeItemForConfigurator.Value, true))
                    {
                        StopTimeForStatusMessage(watch, "LoadingConfiguratorAbortedByScriptOnConfiguratorLoading", configurationTreeItemForConfigurator);
                        return;
                    }
                    // Load the configurator version (this fires also the OnConfiguratorLoaded event)
                    TraceLogHelper.Log($"Run Configure: LoadConfiguratorVersion [{configurationTreeItemForConfigurator}]");
                    LoadConfiguratorVersion(CurrentProposal, configurationTreeItemForConfigurator.Value, subConfigurationSettings.Language, LoadConfiguratorMode.Normal);
                }
                catch (IncompleteAttributeLogicException incompleteAttributeLogicException)
                {
                    // An incomplete attribute rule aborts the whole run. The exception text is
                    // kept in AdditionalInformation. Other exception types are not caught here and
                    // leave the method.
                    subConfigurationStatus.ErrorMessage = "MSG_IncompleteAttributeRule";
                    subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.AbortedDueToError;
                    subConfigurationStatus.CurrentConfigurationItemID = configurationTreeItemForConfigurator.Value.ComponentID;
                    subConfigurationStatus.AdditionalInformation = incompleteAttributeLogicException.Message;
                    return;
                }
                try
                {
                    // Run the attribute logic in order to (re-)disable/enable attributes for the loaded product version
                    TraceLogHelper.Log($"Run Configure: RunAttributeLogic [{configurationTreeItemForConfigurator}]");
                    // Runs after the version is loaded and before the attributes are saved. Too
                    // many bidirectional validation passes abort the whole run in the same way as
                    // an incomplete rule.
                    RunAttributeLogic("", false, false);
                }
                catch (BidirectionalOverflowException bidirectionalOverflowException)
                {
                    // Too many bidirectional validations detected
                    subConfigurationStatus.ErrorMessage = "MSG_TooManyBidirectionalRuns";
                    subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.AbortedDueToError;
                    subConfigurationStatus.CurrentConfigurationItemID = configurationTreeItemForConfigurator.Value.ComponentID;
                    subConfigurationStatus.AdditionalInformation = bidirectionalOverflowException.Message;
                    return;
                }
                // Save all attributes to clear the IsDirty flag
                TraceLogHelper.Log($"Run Configure: SaveAttributes [{configurationTreeItemForConfigurator}]");
                // Saving happens before OnConfiguratorLoaded fires, so the event sees the
                // attributes already saved.
                SaveAttributesForCurrentConfigurator();
                TraceLogHelper.Log($"Run Configure: Fire OnConfiguratorLoaded [{configurationTreeItemForConfigurator}]");
                FireOnConfiguratorLoadedEvent(configurationTreeItemForConfigurator.Value, true);

                // The configurator is loaded, now check some "prerequisites" before the structure item logic is fired (if not then stop processing)
                if (!ServerValidator.ValidatePrerequisitesRunStructureItemLogic(CurrentProposal, LogicConfiguratorItem, (Int32)StructureItemPreSelectionMode.JustStructureItemPreSelection, configurationTreeItemForConfigurator.Value, CurrentLBUser.IsTraveling, out message))
                {
                    // A failed prerequisite ends only this item's branch. The status is left
                    // unchanged, so the run continues with the next sibling.
                    StopTimeForStatusMessage(watch, message, configurationTreeItemForConfigurator);
                    return;
                }
                #endregion
                StopTimeForStatusMessage(watch, "FinishOpenConfiguratorForComponent", configurationTreeItemForConfigurator);
                // The structure item logic runs only when no attribute is invalid.
                if (InvalidAttributeCount == 0)
                {
                    // All attributes are valid, so the structure item logic can be fired now
                    TraceLogHelper.Log($"Run Configure: RunSelectionLogic [{configurationTreeItemForConfigurator}]");
                    // An error message takes precedence over a null result. In both cases the
                    // method does not return here. It goes on to the children, and each child then
                    // returns at the status check because the status is now aborted.
                    DataAccess.Core.Configuration.Configuration newConfiguration = RunStructureItemLogic(configurationTreeItemForConfigurator, out message, false, true);
                    if (!string.IsNullOrEmpty(message))
                    {
                        StopTimeForStatusMessage(watch, "Error: " + message, configurationTreeItemForConfigurator);
                        subConfigurationStatus.ErrorMessage = message;
                        subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.AbortedDueToError;
                        subConfigurationStatus.CurrentConfigurationItemID = configurationTreeItemForConfigurator.Value.ComponentID;
                    }
                    else if (newConfiguration == null)
                    {
                        subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.NoConfigurationCreated;
                        subConfigurationStatus.CurrentConfigurationItemID = configurationTreeItemForConfigurator.Value.ComponentID;
                    }
                    TraceLogHelper.Log($"Run Configure: Finished [{configurationTreeItemForConfigurator}]");
                }
                else
                {
                    // The current item cannot be configured, an (mandatory) attribute is invalid
                    if (subConfigurationSettings.MustOpenConfiguratorIfNeeded && !mustConfigureBecauseOfOffset)
                    {
                        // Stop the running of subconfigurations because more attributes must be inserted
                        subConfigurationStatus.ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.AbortedForOpenConfigurator;
                        subConfigurationStatus.CurrentConfigurationItemID = configurationTreeItemForConfigurator.Value.ComponentID;
                        StopTimeForStatusMessage(watch, "OpenConfiguratorBecauseOfInvalidAttributes", configurationTreeItemForConfigurator);
                        return;
                    }
                    // Reached when MustOpenConfiguratorIfNeeded is off, or when this is the offset
                    // item of a resumed run. Only a message is shown, the status is left
                    // unchanged, and this item's children are not visited. For the offset item
                    // this means a resumed run does not stop again at that item for invalid
                    // attributes.
                    StopTimeForStatusMessage(watch, "CantConfigureBecauseOfInvalidAttributes", configurationTreeItemForConfigurator);
                    return;
                }
            }
            // Every call checks this setting. When it is set, only the start item is handled and
            // no child is ever visited.
            if (subConfigurationSettings.MustIgnoreAllSubConfigurations)
            {
                // Ignore all subconfigurations of this config item without configuring ot
                ShowConfiguratorStatusOnClient(null, "AllSubConfigurationsIgnored", configurationTreeItemForConfigurator);
                return;
            }
            // Repeat this rekursively for all children items
            if (!mustSkipChildren)
            {
                // Children are visited in list order, each with isStartComponent false, and all
                // share the same status and settings objects.
                for (var i = 0; i < configurationTreeItemForConfigurator.Children.Count; i++)
                {
                    RunStructureItemLogicForSubConfigurations(configurationTreeItemForConfigurator.Children[i], false, subConfigurationStatus, subConfigurationSettings);
                }
            }
        }
        #endregion

        #region - Public Member -
       /// <summary>
       /// Sets the status of the latest run to StoppedByUser. It does nothing if no run has started
       /// yet.
       /// </summary>
       public void CallStoppedByUserEvent()
        {
            _stoppedByUserAction?.Invoke();
        }

        public void ClearConfiguratorVersion()
        {
            // Clears only the configurator item held in the logic executer settings.
            this.LogicExecuterSettings.LogicConfiguratorItem = null;
        }

        #endregion
        #endregion
    }
}
