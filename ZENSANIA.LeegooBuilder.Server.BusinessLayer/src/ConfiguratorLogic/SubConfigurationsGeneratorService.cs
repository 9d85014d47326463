/*
 * Runs a sub-configuration that starts at one component of a proposal's configuration tree and
 * returns the resulting configuration together with a status. The start item is found
 * breadth-first by component ID and the current configurator's inputs are saved. ServerValidator
 * then checks the prerequisites using the current user's traveling flag, and the run itself is
 * delegated to the sub-configuration logic service, with user stop requests forwarded to it.
 * Afterwards the logic trace goes to the calling configurator and the finished and configured
 * events are raised. A second path assigns new configurator versions to qualifying components,
 * optionally reloading and rerunning their logic, and then saves the proposal.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    [IsScriptRelevant]
    public class SubConfigurationsGeneratorService : ISubConfigurationsGeneratorService
    {
        private readonly IProposalService _proposalService;
        private readonly ILBUsersService _lbUsersService;
        private readonly IIdentityService _identityService;

        private IConfiguratorLogicServiceForSubConfigurations ConfiguratorLogicServiceForSubConfigurations { get; }
        private IServerValidator ServerValidator { get; }

        /// <summary>
        /// The user is looked up anew on every access; when there is no login user ID, the lookup
        /// uses Guid.Empty.
        /// </summary>
        private LBUser CurrentLBUser
        {
            get
            {
                Guid loginUserId = _identityService.LoginUserID ?? Guid.Empty;
                return _lbUsersService.GetLBUserForUserID(loginUserId, false);
            }
        }

        public SubConfigurationsGeneratorService(IConfiguratorLogicServiceForSubConfigurations configuratorLogicServiceForSubConfigurations,
            IServerValidator serverValidator, IProposalService proposalService, ILBUsersService lbUsersService,
            IIdentityService identityService)
        {
            ConfiguratorLogicServiceForSubConfigurations = configuratorLogicServiceForSubConfigurations;
            ServerValidator = serverValidator;
            _proposalService = proposalService;
            _lbUsersService = lbUsersService;
            _identityService = identityService;
        }

        #region private methods

        /// <summary>
        /// The returned configuration is constructed from the root of the tree that the start item
        /// belongs to, not from the start item's subtree.
        /// </summary>
        private Tuple<Configuration, SubConfigurationStatus> Run(TreeStructureItem<ConfigurationItem> startConfigurationTreeItem, SubConfigurationSettings subConfigurationSettings)
        {
            SubConfigurationStatus status = ConfiguratorLogicServiceForSubConfigurations.RunConfigureSubConfigurations(startConfigurationTreeItem, subConfigurationSettings);
            Configuration config = new Configuration(startConfigurationTreeItem.Root.RootTreeItem);
            return new Tuple<Configuration, SubConfigurationStatus>(config, status);
        }

        /// <summary>
        /// Passes a user's stop request on to the running logic service; it is attached to the
        /// project service's stop event only while Run executes.
        /// </summary>
        private void OnStopCurrentSubConfiguration(object sender, EventArgs e)
        {
            ConfiguratorLogicServiceForSubConfigurations.CallStoppedByUserEvent();
        }
        #endregion

        #region ISubConfigurationsGeneratorService implementation

        public Configuration RunConfigureSubConfigurations(SubConfigurationSettings subConfigurationSettings,
                  Proposal proposal, IConfiguratorLogicService currentConfiguratorLogicService,
                  IProjectAndConfigurationService projectAndConfigurationService,
                  out SubConfigurationStatus subConfigurationStatus)
        {
            string errorMessage = "";
            Configuration lastConfigurationResult = null;

            using (new DebugStopWatch("RunConfigureSubConfigurations"))
            {
                // A null proposal or configuration yields no start item and therefore the
                // "StartConfigurationItemNotFound" error below.
                TreeStructureItem<ConfigurationItem> startConfigurationTreeItem = proposal?.Configuration?.FindInBreadth(item => item.Value.ComponentID == subConfigurationSettings.StartConfigurationItemID);
                if (startConfigurationTreeItem != null)
                {
                    //vorher gleich alle Eingaben speichen
                    currentConfiguratorLogicService?.SaveAttributesForCurrentConfigurator();

                    // On failure the validator's message is kept, and execution falls through to
                    // the PrerequisitesNotSatisfied status below, so the method returns null.
                    if (ServerValidator.ValidatePrerequisitesConfigureSubConfigurations(proposal, startConfigurationTreeItem, CurrentLBUser.IsTraveling, out errorMessage))
                    {
                        // The handler is subscribed just around Run, so stop requests are
                        // forwarded only during this run and the service is detached again
                        // afterwards.
                        projectAndConfigurationService.CurrentActionStoppedByUserEvent += OnStopCurrentSubConfiguration;
                        Tuple<Configuration, SubConfigurationStatus> runResult = Run(startConfigurationTreeItem, subConfigurationSettings);
                        lastConfigurationResult = runResult.Item1; subConfigurationStatus = runResult.Item2;
                        // After unsubscribing, the trace is handed over, then the
                        // sub-configuration finished event and the proposal's configured event
                        // fire, in that order, whatever status the run reported. A null current
                        // configurator skips the first two steps.
                        projectAndConfigurationService.CurrentActionStoppedByUserEvent -= OnStopCurrentSubConfiguration;

                        //Logik-Trace dem aktuellen Konfigurator zuweisen
                        currentConfiguratorLogicService?.AssignLogicTrace(this.ConfiguratorLogicServiceForSubConfigurations.GetLogicTrace(false), false);

                        //"SubConfigurationFinished"-Event     
                        currentConfiguratorLogicService?.FireOnSubconfigurationFinishedEvent(startConfigurationTreeItem.Value);

                        // Konfiguriert-Event feuern
                        proposal.FireOnConfiguredEvent(startConfigurationTreeItem);

                        // Konf-Ergebnis zurückgeben
                        return lastConfigurationResult;
                    }
                }
                else
                {
                    errorMessage = "StartConfigurationItemNotFound";
                }                
            }

            // Items sind gelöscht worden (durch fallenlassen der Startkomponente in die globale Lösch-Kiste), oder Prerequisites nicht erfüllt
            subConfigurationStatus = new SubConfigurationStatus { ConfiguratorStatusForSubConfiguration = ConfiguratorStatusForSubConfiguration.PrerequisitesNotSatisfied, ErrorMessage = errorMessage };
            // Reached when the start item is missing or validation fails; the two cases differ
            // only in ErrorMessage.
            return null;
        }

        /// <summary>
        /// This method and GetStatusReportItemInfos forward directly to the sub-configuration logic
        /// service.
        /// </summary>
        public void ClearConfiguratorVersion()
        {
            ConfiguratorLogicServiceForSubConfigurations.ClearConfiguratorVersion();
        }

        public IEnumerable<StatusReportItemInfo> GetStatusReportItemInfos()
        {
            return ConfiguratorLogicServiceForSubConfigurations.GetStatusReportItemInfos();
        }

        /// <summary>
        /// für Dev-Admins, wenn eine ganze Leiste "Konf-Versionsfreundlich" gemacht werden soll
        /// </summary>
        /// <param name="loadAndRunAttributeLogic">soll gleich auch die Logik geladen und ausgeführt werden?</param>
        /// <param name="proposal">das Angebot, in dem alle Komponenten untersucht werden sollen</param>
        public void AssignConfiguratorVersionsToAllComponents(Proposal proposal, bool loadAndRunAttributeLogic)
        {
            using (new DebugStopWatch("AssignConfiguratorVersionsToAllComponents"))
            {
                IList<ConfigurationItem> configurationItems = proposal.Configuration.ToList();                
                string currentLanguage = _identityService.LoginLanguage;

                foreach (ConfigurationItem configurationItem in configurationItems)
                {
                    // A component is handled only if it has a configurator, passes the edit check
                    // and is not editing-blocked. The conditions are evaluated left to right and
                    // stop at the first false one, and the edit check reads CurrentLBUser, which
                    // fetches the user again for each item.
                    if (configurationItem.HasConfigurator && ServerValidator.ValidateCanEditConfigurationItemStandardProperty(proposal, configurationItem, CurrentLBUser.IsTraveling, null, out string _, null) && !configurationItem.IsConfiguratorEditingBlocked)
                    {
                        // Logic is reloaded only for components whose version this call reports as
                        // updated.
                        bool updatedConfiguratorVersion = ConfiguratorLogicServiceForSubConfigurations.AssignNewConfiguratorVersion(configurationItem);

                        if (loadAndRunAttributeLogic && updatedConfiguratorVersion)
                        {
                            // globale Attribute müssen geladen sein
                            _proposalService.LoadGlobalAttributes(configurationItem);

                            // die Logik für diese Komponente laden und rechnen lassen
                            ConfiguratorLogicServiceForSubConfigurations.LoadConfiguratorVersion(configurationItem, currentLanguage, LoadConfiguratorMode.LoadAsNotAssignedComponent);
                            // RunAttributeLogic and SaveAttributesForCurrentConfigurator take no
                            // component, so they act on the configurator that
                            // LoadConfiguratorVersion just loaded; the order of the three calls
                            // matters.
                            ConfiguratorLogicServiceForSubConfigurations.RunAttributeLogic("", false, false);
                            ConfiguratorLogicServiceForSubConfigurations.SaveAttributesForCurrentConfigurator();
                        }
                    }
                }

                // The proposal is saved once after all components are processed, even when no
                // version changed.
                _proposalService.Save(proposal);
            }
        }



        #endregion
    }
}
