/*
 * Creates a configurator logic service for test mode on top of the shared base class. It adds no
 * members of its own, so all behaviour is inherited from ConfiguratorLogicServiceBase and reached
 * through IConfiguratorLogicServiceTestMode. Unlike the plugin and sub-configuration variants, it
 * takes no client communication service and subscribes to no event at construction.
 */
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

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    /// <summary>
    /// Not sealed, unlike the two sibling variants, so it can be subclassed.
    /// </summary>
    public class ConfiguratorLogicServiceTestMode : ConfiguratorLogicServiceBase, IConfiguratorLogicServiceTestMode
    {
        #region - Construction and Destruction Members -

        /// <summary>
        /// The constructor has no client parameter. It passes null in the base constructor's first
        /// slot, and every other dependency is forwarded unchanged in the base's order. No
        /// changed-event subscription is made here, so this instance receives no
        /// configurator-logic-changed notifications through its constructor.
        /// </summary>
        public ConfiguratorLogicServiceTestMode(IProposalService proposalService, IConfigurationService configurationService, IAttributeLogicExecuter attributeLogicExecuter, IStructureItemLogicExecuter structureItemLogicExecuter, IServerValidator serverValidator, IEventAggregator eventAggregator, ILocalAttributesService localAttributeService, IComponentContext componentContext, ISysSettingsService sysSettingsService, ICustomDefinitionsService customDefinitionsService, IConfigurationProtocolService configurationProtocolService, ILBUsersService lbUsersService, ICalculationDataService calculationDataService, IIdentityService identityService, ICachingService cachingService, LeegooContextFactory dbFactory, IImageService imageService)
          : base(null, proposalService, configurationService, attributeLogicExecuter, structureItemLogicExecuter, serverValidator, eventAggregator, localAttributeService, componentContext, sysSettingsService, customDefinitionsService, configurationProtocolService, lbUsersService, calculationDataService, identityService, cachingService, dbFactory, imageService)
        {
        }

        #endregion
    }
}
