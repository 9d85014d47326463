/*
 * Bundles what a compiled script can reach: a few script-specific objects that the caller assigns
 * after construction, plus a long set of read-only service properties that forward to one
 * ScriptContextBase. The expected order is to construct with the owner and base, assign User,
 * Database and the other settable members, let the script run, then call Dispose once. Each
 * forwarding getter reads the base property at call time, so they all depend on that single shared
 * object. Dispose breaks that link by disposing the base and dropping the reference to it.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    using System;

    using CustomCryptor;

    using ZENSANIA.LeegooBuilder.Business.Contracts.Interfaces;
    using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
    using ZENSANIA.LeegooBuilder.Business.Contracts.Structs;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
    using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
    using ZENSANIA.MailSender;

    /// <summary>
    /// The object handed to scripts. Script-specific members are set by the caller after
    /// construction. Every service property forwards to ScriptContextBase, which this object owns
    /// and disposes.
    /// </summary>
    public class ScriptContext : IScriptContext, IDisposable
    {
        /// <summary>
        /// Set only by the constructor and cleared by Dispose. Callers read it through the
        /// getter-only Owner property.
        /// </summary>
        private CustomScriptDto owner;

        /// <summary>
        /// Only the owner and base are required. The other members start as null and must be
        /// assigned before a script uses them.
        /// </summary>
        public ScriptContext(CustomScriptDto owner, ScriptContextBase scriptContextBase)
        {
            // A null owner is not rejected, so Owner can return null even before Dispose.
            this.owner = owner;

            // There is no null check on the base either. A null base makes every forwarding
            // getter, and Dispose, throw NullReferenceException.
            this.ScriptContextBase = scriptContextBase;
            // ScriptingService is not assigned here, so it also starts null by default and must be
            // set separately.
            this.EventDelegates = null;
            this.User = null;
            this.Database = null;
            this.UserVariables = null;
            this.SysCodes = null;
            this.CustomCryptor = null;
            this.MailSender = null;
        }

        /// <summary>
        /// EventDelegates is publicly settable and is not cleared by Dispose, so its value survives
        /// disposal.
        /// </summary>
        public EventDelegates EventDelegates { get; set; }

        /// <summary>
        /// Owner has no setter, so the owner can only come from the constructor. After Dispose it
        /// returns null.
        /// </summary>
        public CustomScriptDto Owner
        {
            get
            {
                return this.owner;
            }
        }

        #region Additional Properties specific to scripts

        /// <summary>
        /// The private setter means only the constructor and Dispose change the base. Outside code
        /// cannot swap it, so every forwarding getter below reads the object passed in at
        /// construction.
        /// </summary>
        public ScriptContextBase ScriptContextBase { get;  private set; }

        /// <summary>
        /// These settable members keep their values after Dispose, because Dispose clears only the
        /// owner and the base.
        /// </summary>
        public LBUser User { get;  set; }

        public IDirectDBAccess Database { get;  set; }

        public IUserVariables UserVariables { get;  set; }

        public ISysCodesHelper SysCodes { get;  set; }

        /// <summary>
        /// Unlike most members, CustomCryptor and MailSender are concrete types rather than
        /// interfaces.
        /// </summary>
        public CustomCryptor CustomCryptor { get;  set; }

        public MailSender MailSender { get;  set; }

        /// <summary>
        /// This setter is public like the others, but the constructor does not list this member, so
        /// it stays null until a caller assigns it.
        /// </summary>
        public IScriptingService ScriptingService { get; set; }

        #endregion

        #region proxy Members inherited via consolidation

        /// <summary>
        /// After Dispose, ScriptContextBase is null, so any forwarding service getter throws
        /// NullReferenceException. A second Dispose call throws as well.
        /// </summary>
        public void Dispose()
        {
            // The steps run in this order: clear the owner, dispose the base, drop the reference.
            // If the base's Dispose throws, the reference is never cleared. The owner is already
            // null at that point.
            this.owner = null;
            // The base is disposed here, so the same ScriptContextBase must not be shared with
            // another context that outlives this one.
            this.ScriptContextBase.Dispose();
            // Dropping the reference makes later service access fail at once with
            // NullReferenceException, rather than quietly reaching a base that has already been
            // disposed.
            this.ScriptContextBase = null;
        }

        /// <summary>
        /// The forwarding getters below read the base on every access rather than caching the
        /// service, so they always reflect its current instance.
        /// </summary>
        public IConfigurationService ConfigurationService { get => ScriptContextBase.ConfigurationService; }

        public ICompaniesAndPersonsService CompaniesAndPersonsService { get => ScriptContextBase.CompaniesAndPersonsService; }

        public IConfiguratorMaintenanceService ConfiguratorMaintenanceService { get => ScriptContextBase.ConfiguratorMaintenanceService; }

        /// <summary>
        /// The plain, sub-configuration and plugin variants of the configurator logic service are
        /// each read from their own base property. Nothing here ties them to the same instance.
        /// </summary>
        public IConfiguratorLogicService ConfiguratorLogicService { get => ScriptContextBase.ConfiguratorLogicService; }

        public IConfiguratorLogicServiceForSubConfigurations ConfiguratorLogicServiceForSubConfigurations { get => ScriptContextBase.ConfiguratorLogicServiceForSubConfigurations; }

        public IConstructionKitService ConstructionKitService { get => ScriptContextBase.ConstructionKitService; }

        public ICurrencyService CurrencyService { get => ScriptContextBase.CurrencyService; }

        public IDictionaryService DictionaryService { get => ScriptContextBase.DictionaryService; }

        public IDocumentGeneratorService DocumentGeneratorService { get => ScriptContextBase.DocumentGeneratorService; }

        public IDocumentDataService DocumentDataService { get => ScriptContextBase.DocumentDataService; }

        public IElementClassesService ElementClassesService { get => ScriptContextBase.ElementClassesService; }

        public IElementsService ElementsService { get => ScriptContextBase.ElementsService; }

        public IImageService ImageService { get => ScriptContextBase.ImageService; }

        public ILBUsersService LBUsersService { get => ScriptContextBase.LBUsersService; }

        public IProductGroupsService ProductGroupsService { get => ScriptContextBase.ProductGroupsService; }

        public IProjectService ProjectService { get => ScriptContextBase.ProjectService; }

        public IProposalService ProposalService { get => ScriptContextBase.ProposalService; }

        public ISysCodesService SysCodesService { get => ScriptContextBase.SysCodesService; }

        public ISysSettingsService SysSettingsService { get => ScriptContextBase.SysSettingsService; }

        /// <summary>
        /// ServerValidator forwards the same way as the service properties, even though its name
        /// differs from theirs.
        /// </summary>
        public IServerValidator ServerValidator { get => ScriptContextBase.ServerValidator; }

        public ITemplateService TemplateService { get => ScriptContextBase.TemplateService; }

        public ITemplateInventoryService TemplateInventoryService { get => ScriptContextBase.TemplateInventoryService; }

        public ILocalAttributesService LocalAttributesService { get => ScriptContextBase.LocalAttributesService; }

        public IGlobalAttributesService GlobalAttributesService { get => ScriptContextBase.GlobalAttributesService; }

        public IFavoritesService FavoritesService { get => ScriptContextBase.FavoritesService; }

        public ICustomDefinitionsService CustomDefinitionsService { get => ScriptContextBase.CustomDefinitionsService; }

        public IComplementTableService ComplementTableService { get => ScriptContextBase.ComplementTableService; }

        public IAttributeDefinitionsService AttributeDefinitionsService { get => ScriptContextBase.AttributeDefinitionsService; }

        public IClientCommunicationService ClientCommunicationService { get => ScriptContextBase.ClientCommunicationService; }

        public INotificationService NotificationService { get => ScriptContextBase.NotificationService; }

        public IUserSettingsService UserSettingsService { get => ScriptContextBase.UserSettingsService; }

        public IDynamicEntitiesService DynamicEntitiesService { get => ScriptContextBase.DynamicEntitiesService; }

        public IMaterialListService MaterialListService { get => ScriptContextBase.MaterialListService; }

        public ICrmGatewayService CrmGatewayService { get => ScriptContextBase.CrmGatewayService; }

        public IConfigurationProtocolService ConfigurationProtocolService { get => ScriptContextBase.ConfigurationProtocolService; }

        public IApplicationBehaviourService ApplicationBehaviourService { get => ScriptContextBase.ApplicationBehaviourService; }

        public IProgramEventService ProgramEventService { get => ScriptContextBase.ProgramEventService; }

        public ISubstitutionService SubstitutionService { get => ScriptContextBase.SubstitutionService; }

        public ICalculationDataService CalculationDataService { get => ScriptContextBase.CalculationDataService; }

        public ISystemViewsService SystemViewsService { get => ScriptContextBase.SystemViewsService; }

        public IIdentityService IdentityService { get => ScriptContextBase.IdentityService; }

        public IMaintenanceService MaintenanceService { get => ScriptContextBase.MaintenanceService; }

        /// <summary>
        /// Fully qualified names here and below avoid clashes with identically named types from the
        /// imported namespaces.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching.ICachingService CachingService { get => ScriptContextBase.CachingService; }

        public IConfigurationNavigatorService ConfigurationNavigatorService { get => ScriptContextBase.ConfigurationNavigatorService; }

        public ITextService TextService { get => ScriptContextBase.TextService; }

        /// <summary>
        /// Declared out of alphabetical and grouping order, but it forwards exactly like the other
        /// configurator logic variants.
        /// </summary>
        public IConfiguratorLogicServiceForPlugins ConfiguratorLogicServiceForPlugins { get => ScriptContextBase.ConfiguratorLogicServiceForPlugins; }
        
        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IDocumentService DocumentService { get => ScriptContextBase.DocumentService; }

        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IInstructionSolver InstructionSolver { get => ScriptContextBase.InstructionSolver; }

        /// <summary>
        /// Every forwarded member is getter-only, so a script cannot replace a service through this
        /// context. Any replacement has to happen on the ScriptContextBase itself.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces.IScriptDocumentationService ScriptDocumentationService { get => ScriptContextBase.ScriptDocumentationService; }
        #endregion
    }
}
