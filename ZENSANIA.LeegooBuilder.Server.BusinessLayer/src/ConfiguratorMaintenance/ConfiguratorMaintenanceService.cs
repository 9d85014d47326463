/*
 * Holds the configurator maintenance state for the current session and loads, filters and saves
 * configurators, attribute definitions, attributes and their values. The loaded configurator, its
 * active version and related working data are kept in the caching service's session data rather
 * than in fields, so they persist from one call to the next within a session. LoadConfigurator
 * fills that state from the repositories, links attributes to their groups, adds the GUI
 * definitions of the active version and publishes a logic-updated event. LoadAllConfigurators can
 * narrow the list by custom rights and an element filter before attaching related data, and the
 * validity helpers read ValidFrom and ValidTo from current or tracked original values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit.Contracts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using PrismCompatibility;
using ProductGroupsHelper = ZENSANIA.LeegooBuilder.Common.CommonTypes.ProductGroupsHelper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    public partial class ConfiguratorMaintenanceService : ServiceBase, IConfiguratorMaintenanceService
    {
        #region private member

        /// <summary>
        /// Not readonly because the ScriptingService property fills it on first use.
        /// </summary>
        private IScriptingService _scriptingService;
        private readonly IServerValidator _serverValidator;
        private readonly ISysSettingsService _sysSettingsService;
        private readonly ILBUsersService _lbUsersService;
        private readonly IProgramEventService _programEventService;
        private readonly ICachingService _cachingService;
        private readonly IComponentContext _componentContext;
        /// <summary>
        /// Filled by BasicLanguage on first read and reused after that.
        /// </summary>
        private string _basicLanguage;
        private readonly LeegooContextFactory _dbFactory;

        #endregion

        #region private Properties

        /// <summary>
        /// Resolved from the component context on first access instead of in the constructor; the
        /// ??= stores the result, so it is resolved once per instance.
        /// </summary>
        private IScriptingService ScriptingService => _scriptingService ??= _componentContext.Resolve<IScriptingService>();
        private IEventAggregator EventAggregator { get; }
        private IClientCommunicationService Client { get; }

        /// <summary>
        /// Kept in session data under the property name; the getter returns whatever was last
        /// stored for this session, which may be null.
        /// </summary>
        private ConfiguratorItem AttributeDefinition
        {
            get { return _cachingService.SessionData.Get<ConfiguratorItem>(nameof(AttributeDefinition)); }
            set { _cachingService.SessionData.Store(nameof(AttributeDefinition), value); }
        }

        private List<ClientConfiguratorLogicRefreshMode> ClientConfiguratorLogicRefreshModes
        {
            get
            {
                // When nothing is stored yet, an empty list is created and stored, so this getter
                // never returns null.
                var modes = _cachingService.SessionData.Get<List<ClientConfiguratorLogicRefreshMode>>(nameof(ClientConfiguratorLogicRefreshModes));
                if (modes == null)
                {
                    modes = new List<ClientConfiguratorLogicRefreshMode>();
                    _cachingService.SessionData.Store(nameof(ClientConfiguratorLogicRefreshModes), modes);
                }
                return modes;
            }
        }

        /// <summary>
        /// Reads the default language from the system settings once; if the setting comes back
        /// null, the ??= reads it again on the next access.
        /// </summary>
        private string BasicLanguage => _basicLanguage ??= _sysSettingsService.GetParameterValue(SysSettingsParameter.DefaultLanguage);

        /// <summary>
        /// Not cached, so every access queries the users service again; with no logged-in user ID,
        /// Guid.Empty is passed.
        /// </summary>
        private LBUser CurrentLBUser => _lbUsersService.GetLBUserForUserID(IdentityService.LoginUserID ?? Guid.Empty);

        #endregion

        #region properties

        /// <summary>
        /// Configurator, der im Maintenance bearbeitet / geladen wird
        /// </summary>
        public ConfiguratorItem ConfiguratorItem
        {
            // The setter is private, so only this class replaces the session's configurator,
            // mainly through LoadConfigurator.
            get { return _cachingService.SessionData.Get<ConfiguratorItem>(nameof(ConfiguratorItem)); }
            private set
            {
                _cachingService.SessionData.Store(nameof(ConfiguratorItem), value);
            }
        }

        /// <summary>
        /// Aktive Konfiguratorversion, die im Maintenance bearbeitet / geladen wird
        /// </summary>
        public ConfiguratorVersionItem ActiveConfiguratorVersionItem
        {
            get { return _cachingService.SessionData.Get<ConfiguratorVersionItem>(nameof(ActiveConfiguratorVersionItem)); }
            set { _cachingService.SessionData.Store(nameof(ActiveConfiguratorVersionItem), value); }
        }

        /// <summary>
        /// RefreshDataOfLogicService pushes the session's configurator data into this test-mode
        /// logic service.
        /// </summary>
        public IConfiguratorLogicService ConfiguratorLogicServiceTestMode { get; }

        #endregion

        #region constructor

        /// <summary>
        /// Konstruktor
        /// </summary>
        public ConfiguratorMaintenanceService(IComponentContext componentContext, IServerValidator serverValidator, IConfiguratorLogicServiceTestMode configuratorLogicServiceTestMode,
            IEventAggregator eventAggregator, ISysSettingsService sysSettingsService, IClientCommunicationService client, ILBUsersService lbUsersService, IIdentityService identityService,
            IProgramEventService programEventService, ICachingService cachingService, LeegooContextFactory dbFactory)
            : base(identityService)
        {
            _componentContext = componentContext;
            _serverValidator = serverValidator;
            ConfiguratorLogicServiceTestMode = configuratorLogicServiceTestMode;
            EventAggregator = eventAggregator;
            _sysSettingsService = sysSettingsService;
            _lbUsersService = lbUsersService;
            _programEventService = programEventService;
            _cachingService = cachingService;
            _dbFactory = dbFactory;
            Client = client;
            // The null-conditional call means no subscription is made when no event aggregator is
            // supplied; with one, the ConstructionKitChanged handler runs on the publishing
            // thread.
            EventAggregator?.GetEvent<BusinessLayerConstructionKitChangedEvent>().Subscribe(ConstructionKitChanged,
                ThreadOption.PublisherThread);
        }

        #endregion

        #region public class methods

        /// <summary>
        /// Methode zum Laden eines Konfigurators
        /// </summary>
        /// <returns></returns>
        public ConfiguratorItem LoadConfigurator(Guid configuratorID, Guid configuratorVersionID)
        {
            using (new DebugStopWatch(nameof(LoadConfigurator)))
            {
                var repo = IdentityService.Repository<IConfiguratorRepository>();

                // True only when a configurator is already in the session and its ID equals the
                // requested one.
                var isDifferentConfigurator = ConfiguratorItem != null && ConfiguratorItem.ConfiguratorID == configuratorID;

                // Together with the check after loading, at most one event is published per call.
                // Session holds A, request B: the flag is false, so the event fires here, before B
                // is loaded. Session holds A, request A: it fires after the reload. Empty session:
                // no event at all.
                if (ConfiguratorItem != null && !isDifferentConfigurator)
                {
                    PublishConfiguratorLogicUpdatedEvent();
                }

                ConfiguratorItem = repo.Load(configuratorID, BasicLanguage);

                // Stays null when the requested version ID is not among the loaded versions; the
                // GUI definitions are then skipped below.
                ActiveConfiguratorVersionItem = ConfiguratorItem.ConfiguratorVersions.FirstOrDefault(versionItem => versionItem.ConfiguratorVersionID == configuratorVersionID);

                // Links each attribute to the group whose AttributeGroupID matches, searched with
                // FindInDepth across the group tree.
                foreach (var attribute in ConfiguratorItem.ConfiguratorAttributes)
                {
                    attribute.ConfiguratorAttributeGroup
                        = ConfiguratorItem.ConfiguratorAttributeGroups.FindInDepth(item => item.AttributeGroupID == attribute.AttributeGroupID);
                }

                if (ActiveConfiguratorVersionItem != null)
                {
                    // GUI definitions are loaded only for the active version, not for every
                    // version of the configurator.
                    ActiveConfiguratorVersionItem.GuiDefinitions = LoadGUIDefinitions(ActiveConfiguratorVersionItem.ConfiguratorVersionID);
                }

                if (isDifferentConfigurator)
                {
                    PublishConfiguratorLogicUpdatedEvent();
                }

                return ConfiguratorItem;
            }
        }

        /// <summary>
        /// Loads the configurator gui definitions.
        /// </summary>
        /// <param name="configuratorVersionID">The configurator version ID.</param>
        /// <returns></returns>
        private GUIDefinitions LoadGUIDefinitions(Guid configuratorVersionID)
        {
            var repo = IdentityService.Repository<IGUIDefinitionsRepository>();
            return repo.LoadGUIDefinitions(configuratorVersionID);
        }

        /// <summary>
        /// Triggers a refresh of the logic service data with the current configurator data
        /// </summary>
        public void RefreshDataOfLogicService()
        {
            // Wraps the current session configurator and takes the version from the active
            // version, or null when no version is active.
            ConfiguratorLogicServiceTestMode.RefreshData(new LogicConfiguratorItem(ConfiguratorItem) { Version = ActiveConfiguratorVersionItem?.Version });
        }

        /// <summary>
        /// Load all configurators from database
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ConfiguratorItem> LoadAllConfigurators(FilterQuery filterElement = null, bool mustCheckCustomRights = false)
        {
            using (new DebugStopWatch(nameof(LoadAllConfigurators)))
            {
                // LoadByType(false) gives the configurators; LoadByType(true), used further down
                // and in LoadAllAttributeDefinitions, gives the attribute definitions. The result
                // is copied into a new list so it can be replaced by filtering.
                var configurators = new List<ConfiguratorItem>(IdentityService.Repository<IConfiguratorRepository>().LoadByType(false));

                if (mustCheckCustomRights)
                {
                    var customRightsArgs = new CheckCustomRightsConfiguratorMaintenanceArgs(configurators);
                    var filterEventResult = _programEventService.CheckCustomRights(customRightsArgs, out var additionalResult);

                    // The list is replaced only when the rights check reports no errors and
                    // returns the expected result type; otherwise the unfiltered list is kept.
                    if (!filterEventResult.HasErrors && (additionalResult as CheckCustomRightsConfiguratorMaintenanceReturnArgs) is { } filterDataSetForLBUsersReturnArgs)
                    {
                        configurators = filterDataSetForLBUsersReturnArgs.FilteredObjects.ToList();
                    }
                }

                // Without a filter the method returns here, so no root elements, attribute
                // definitions or construction kit headers are attached in that case.
                if (filterElement == null)
                {
                    return configurators;
                }

                // Maps each configurator ID to the internal element ID of its root element.
                var rootInternalKeysByConfigurators = IdentityService.Repository<IConfiguratorMaintenanceRepository>().LoadRootInternalElementIDsForConfigurators();

                // The row limit is switched off so that every matching element is available for
                // the root-element match below.
                filterElement.NotCheckMaxRowNumber = true;
                var elements = IdentityService.Repository<IElementsRepository>().GetElementsWithFilter(filterElement);
                // If the element query returns null or an error, the filter step is skipped and
                // all configurators continue unfiltered.
                if (elements != null && elements.ErrorInfo == null)
                {
                    foreach (var configurator in configurators)
                    {
                        if (rootInternalKeysByConfigurators.TryGetValue(configurator.ConfiguratorID, out var rootInternalElementID))
                        {
                            // Configurators with no entry in the map get no root element assigned
                            // here.
                            configurator.RootElement = elements.ObjectData.FirstOrDefault(item => item.InternalElementID == rootInternalElementID);
                        }
                    }

                    // Keeps only configurators whose root element was found among the filtered
                    // elements, e.g. three configurators of which two roots match leave two.
                    configurators = configurators.Where(item => item.RootElement != null).ToList();
                }

                var attributeDefinitions = new List<ConfiguratorItem>(IdentityService.Repository<IConfiguratorRepository>().LoadByType(true));
                foreach (var configurator in configurators)
                {
                    // Find yields null when no attribute definition has the configurator's
                    // AttributeDefinitionID.
                    configurator.AttributeDefinition = attributeDefinitions.Find(item => item.ConfiguratorID == configurator.AttributeDefinitionID);
                }

                var headers = IdentityService.Repository<IConstructionKitHeadersRepository>().Load();

                foreach (var configurator in configurators)
                {
                    // Takes the first construction kit header with the same MasterStructureID, or
                    // null if none matches.
                    configurator.ConstructionKitHeader = headers.FirstOrDefault(item => item.MasterStructureID == configurator.MasterStructureID);
                }

                return configurators;
            }
        }

        /// <summary>
        /// Load all attribute definitions
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ConfiguratorItem> LoadAllAttributeDefinitions(bool checkUserRights)
        {
            using (new DebugStopWatch(nameof(LoadAllAttributeDefinitions)))
            {
                IEnumerable<ConfiguratorItem> result = IdentityService.Repository<IConfiguratorRepository>().LoadByType(true).AsEnumerable();
                if (!checkUserRights)
                {
                    return result;
                }
                // The AllProductGroups right returns the full list. Without it,
                // OwnBusifieldProductGroups narrows the list to the user's business field, and
                // None empties it even after that narrowing. With neither of those rights the list
                // is returned unfiltered.
                var userRights = _serverValidator.GetProductGroupsUserRights();
                if (!userRights.Contains(ProductGroupsHelper.LoadProductGroupsUserRightEnums.AllProductGroups))
                {
                    // The narrowing applies only when the current user has a person with a
                    // business field; otherwise the list stays unfiltered.
                    if (userRights.Contains(ProductGroupsHelper.LoadProductGroupsUserRightEnums.OwnBusifieldProductGroups) && CurrentLBUser?.Person?.BusinessField != null)
                    {
                        // The Where runs when the caller enumerates the result, and CurrentLBUser
                        // is queried again for each item at that time.
                        result = result?.Where(item => item.BusinessField == CurrentLBUser.Person.BusinessField);
                    }
                    if (userRights.Contains(ProductGroupsHelper.LoadProductGroupsUserRightEnums.None))
                    {
                        result = new List<ConfiguratorItem>();
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Lädt ein Attribut und die dazugehörigen Settings, Werte und ValueType Validation 
        /// anhand des Namens
        /// </summary>
        /// <param name="configuratorID">ID des Konfigurators</param>
        /// <param name="attributeName">Name des Attributes</param>
        /// <param name="language">Sprache</param>
        /// <returns>ConfiguratorAttribute</returns>
        public ConfiguratorAttribute LoadAttributeByNameWithValuesAndDictionaries(Guid configuratorID, string attributeName, string language)
        {
            return IdentityService.Repository<IConfiguratorAttributesRepository>().LoadByNameWithValuesAndDictionaries(configuratorID, attributeName, language);
        }

        /// <summary>
        /// Attribute load
        /// </summary>
        /// <param name="configuratorID"></param>
        /// <returns></returns>
        public ConfiguratorAttributes LoadAttributes(Guid configuratorID)
        {
            // Loads by configurator ID alone; the overload below also passes a language and a
            // version to the repository.
            return IdentityService.Repository<IConfiguratorAttributesRepository>().Load(configuratorID);
        }

        /// <summary>
        /// Attribute load
        /// </summary>
        /// <param name="configuratorID"></param>
        /// <param name="language"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public ConfiguratorAttributes LoadAttributes(Guid configuratorID, string language, string version)
        {
            return IdentityService.Repository<IConfiguratorAttributesRepository>().Load(configuratorID, language, version);
        }

        /// <summary>
        /// Attribute save
        /// </summary>
        /// <param name="attribute"></param>
        public CoreErrorInfo SaveAttribute(ConfiguratorAttribute attribute)
        {
            // Returns the repository's CoreErrorInfo unchanged, as do the other save methods here.
            return IdentityService.Repository<IConfiguratorAttributesRepository>().Save(attribute);
        }

        /// <summary>
        /// Attribute value save
        /// </summary>
        /// <param name="attributeValue"></param>
        public CoreErrorInfo SaveAttributeValue(ConfiguratorAttributeValue attributeValue)
        {
            return IdentityService.Repository<IConfiguratorAttributeValuesRepository>().Save(attributeValue);
        }

        /// <summary>
        /// Attribute value dictionary entry save
        /// </summary>
        /// <param name="attributeValueDictionaryEntry"></param>
        public CoreErrorInfo SaveAttributeValueDictionaryEntry(ConfiguratorAttributeValueDictionaryEntry attributeValueDictionaryEntry)
        {
            return IdentityService.Repository<IConfiguratorAttributeValueDictionaryRepository>().Save(attributeValueDictionaryEntry);
        }

        /// <summary>
        /// Returns the current validity values of the stored entity if it differs from the incoming one,
        /// otherwise the tracked original validity values of the incoming entity.
        /// </summary>
        private static (string storedValidFrom, string storedValidTo) ResolveStoredValidityBounds(IObjectWithChangeTracker stored, IObjectWithChangeTracker incoming)
        {
            // The != on these interface references compares instances, so the current values are
            // read only when a different stored instance exists. When stored is null or the same
            // object as incoming, the tracked original values of incoming are used instead.
            if (stored != null && stored != incoming)
            {
                return (CurrentValidityBound(stored, nameof(ConfiguratorAttribute.ValidFrom)),
                        CurrentValidityBound(stored, nameof(ConfiguratorAttribute.ValidTo)));
            }

            return (TrackedValidityBound(incoming, nameof(ConfiguratorAttribute.ValidFrom)),
                    TrackedValidityBound(incoming, nameof(ConfiguratorAttribute.ValidTo)));
        }

        /// <summary>
        /// Returns a normalized scalar validity value from a current entity state.
        /// </summary>
        private static string CurrentValidityBound(IObjectWithChangeTracker entity, string propertyName)
        {
            // Reads the property by name through reflection. A missing property, a non-string or
            // blank value, or a null entity gives null; otherwise the value is trimmed, so " A1 "
            // becomes "A1".
            return entity?.GetType().GetProperty(propertyName)?.GetValue(entity) is string value && !string.IsNullOrWhiteSpace(value) ? value.Trim() : null;
        }

        /// <summary>
        /// Returns a normalized scalar validity value from tracked original values.
        /// </summary>
        private static string TrackedValidityBound(IObjectWithChangeTracker entity, string propertyName)
        {
            // Gives null when the entity, its change tracker or the original values are missing,
            // when the key is absent, or when the stored value is not a non-blank string;
            // otherwise the value is trimmed.
            return entity?.ChangeTracker?.OriginalValues != null
                   && entity.ChangeTracker.OriginalValues.TryGetValue(propertyName, out var value)
                   && value is string text
                   && !string.IsNullOrWhiteSpace(text)
                       ? text.Trim()
                       : null;
        }

        #endregion
    }
}
