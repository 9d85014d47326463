/*
 * Declares the services a script context is built from, plus the factory method
 * GenerateScriptContextBase that returns the context itself. Implementers expose every service as
 * a property, so whoever builds a ScriptContextBase can take what it needs from one object. Most
 * properties are read-only, but a few can be reassigned after construction, which lets callers
 * swap in a different configuration, document, text or instruction-solving service before
 * generating a context.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Business.Contracts.Structs;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;

public interface IScriptContextBaseFactory
{
    IApplicationBehaviourService ApplicationBehaviourService { get; }

    IAttributeDefinitionsService AttributeDefinitionsService { get; }

    ICachingService CachingService { get; }

    IConfigurationNavigatorService ConfigurationNavigatorService { get; }

    /// <summary>
    /// This is the first of the settable properties; the others are ConfiguratorLogicService, the
    /// sub-configuration variant, ConfiguratorMaintenanceService, TextService, the plugin variant,
    /// DocumentService, InstructionSolver and ScriptDocumentationService.
    /// </summary>
    IConfigurationService ConfigurationService { get; set; }

    IConfiguratorLogicService ConfiguratorLogicService { get; set; }

    IConfiguratorLogicServiceForSubConfigurations ConfiguratorLogicServiceForSubConfigurations { get; set; }

    IConfiguratorMaintenanceService ConfiguratorMaintenanceService { get; set; }

    IConstructionKitService ConstructionKitService { get; }

    ICurrencyService CurrencyService { get; }

    ICustomDefinitionsService CustomDefinitionsService { get; }

    IDictionaryService DictionaryService { get; }

    ICalculationDataService CalculationDataService { get; }

    IDocumentGeneratorService DocumentGeneratorService { get; }

    IDocumentDataService DocumentDataService { get; }

    IDynamicEntitiesService DynamicEntitiesService { get; }

    IElementClassesService ElementClassesService { get; }

    IElementsService ElementsService { get; }

    IFavoritesService FavoritesService { get; }

    IGlobalAttributesService GlobalAttributesService { get; }

    IIdentityService IdentityService { get; }

    IImageService ImageService { get; }

    ILBUsersService LbUsersService { get; }

    ILocalAttributesService LocalAttributesService { get; }

    IMaterialListService MaterialListService { get; }

    IMaintenanceService MaintenanceService { get; }

    INotificationService NotificationService { get; }

    IProductGroupsService ProductGroupsService { get; }

    IProgramEventService ProgramEventService { get; }

    IProjectService ProjectService { get; }

    IProposalService ProposalService { get; }

    IServerValidator ServerValidator { get; }

    ISubstitutionService SubstitutionService { get; }

    ISysCodesService SysCodesService { get; }

    ISysSettingsService SysSettingsService { get; }

    ISystemViewsService SystemViewsService { get; }

    ITemplateService TemplateService { get; }

    ITemplateInventoryService TemplateInventoryService { get; }

    ITextService TextService { get; set; }

    IUserSettingsService UserSettingsService { get; }

    /// <summary>
    /// This is the only service typed as nullable here, so code that reads it must handle null.
    /// </summary>
    IConfiguratorLogicServiceForPlugins? ConfiguratorLogicServiceForPlugins { get; set; }

    IDocumentService DocumentService { get; set; }

    IInstructionSolver InstructionSolver { get; set; }

    IScriptDocumentationService ScriptDocumentationService { get; set; }

    ICompaniesAndPersonsService CompaniesAndPersonsService { get; }

    IClientCommunicationService ClientCommunicationService { get; }

    IComplementTableService ComplementTableService { get; }

    IConfigurationProtocolService ConfigurationProtocolService { get; }

    ICrmGatewayService CrmGatewayService { get; }

    /// <summary>
    /// Returns the ScriptContextBase built from the services above; changes made through the
    /// setters must happen before this call to be seen by the returned context.
    /// </summary>
    ScriptContextBase GenerateScriptContextBase();
}
