using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;


namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// This interface specifies the contract for configuring Sub configurations.
    /// </summary>
    public interface ISubConfigurationsGeneratorService
    {
        /// <summary>
        /// Configures sub configurations.
        /// </summary>
        /// <param name="subConfigurationSettings">Specified settings for configuration.</param>
        /// <param name="proposal">Proposal to pick up some values for the configuration from.</param>
        /// <param name="currentConfiguratorLogicService">Logic service to run in order to configure.</param>
        /// <param name="projectAndConfigurationService">Project and configuration to get the configuration item from.</param>
        /// <param name="subConfigurationStatus">Tells if more configuration cycles are necessary.</param>
        /// <returns>Returns the root configuration after setup. The second return value states if the configuration is finished.</returns>
        Configuration RunConfigureSubConfigurations(SubConfigurationSettings subConfigurationSettings, Proposal proposal, IConfiguratorLogicService currentConfiguratorLogicService, IProjectAndConfigurationService projectAndConfigurationService, out SubConfigurationStatus subConfigurationStatus);
             

        /// <summary>
        /// Make a cleanug of configurator versions.
        /// </summary>
        void ClearConfiguratorVersion();

        /// <summary>
        /// Gets summary of status report info.
        /// </summary>
        IEnumerable<StatusReportItemInfo> GetStatusReportItemInfos();

        /// <summary>
        /// Assigns configurator version to all components.
        /// </summary>
        /// <param name="proposal">
        /// The proposal which just has been <see cref="IProposalService.Clone(Proposal)"/>.
        /// </param>
        /// <param name="loadAndRunAttributeLogic">
        /// The load and run attribute logic.
        /// </param>
        void AssignConfiguratorVersionsToAllComponents(Proposal proposal, bool loadAndRunAttributeLogic);
    }
}
