/*
 * Gives script classes protected properties that forward to services and globals held on a
 * ScriptContext object, plus a way to print to the script editor output. Each property reads
 * ScriptContext again on every access, so assigning a new ScriptContext after construction changes
 * what all of them return from then on. The three-argument constructor stores the client, the
 * scripting service and the context. The parameterless constructor relies on the public Client and
 * ScriptContext setters being assigned before a script uses them. Printed text goes through
 * Client, while service lookups go through the context.
 */
using CustomCryptor;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.MailSender;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.FuzzyScript;

/// <summary>
/// Base class for fuzzy scripts. It exposes the configurator services through ScriptContext and
/// writes output to the script editor console.
/// </summary>
public class FuzzyScriptBase
{
    /// <summary>
    /// These read the script globals that the caller puts into ScriptContext, like the services below.
    /// </summary>
    protected LBUser             User     => this.ScriptContext.User;
    /// <summary>
    /// Database and SysCodes take the context values and apply an explicit cast to the concrete
    /// helper types on each access. If the context holds an object of another type, the failure
    /// appears at the first use of the property, not when the context is stored.
    /// </summary>
    protected DirectDBAccess     Database => (DirectDBAccess)this.ScriptContext.Database;
    protected SysCodesHelper     SysCodes => (SysCodesHelper)this.ScriptContext.SysCodes;
    /// <summary>
    /// The property names match the names of their types and namespaces. That is why the types are
    /// written in qualified form, namespace then class, to name the class and not the property.
    /// </summary>
    protected CustomCryptor.CustomCryptor CustomCryptor => this.ScriptContext.CustomCryptor;
    protected MailSender.MailSender       MailSender    => this.ScriptContext.MailSender;

    /// <summary>
    /// Every service property reads ScriptContext on each access, so it throws
    /// NullReferenceException if ScriptContext has not been set, for example after the
    /// parameterless constructor.
    /// </summary>
    protected IConfigurationService ConfigurationService => this.ScriptContext.ConfigurationService;

    /// <summary>
    /// Like the other forwarders, this returns whatever the context holds at the moment of access.
    /// A null service on the context comes back as null here and only fails when a method is called
    /// on it.
    /// </summary>
    protected ICompaniesAndPersonsService CompaniesAndPersonsService => this.ScriptContext.CompaniesAndPersonsService;

    protected IConfiguratorMaintenanceService ConfiguratorMaintenanceService => this.ScriptContext
       .ConfiguratorMaintenanceService;

    /// <summary>
    /// ConfiguratorLogicService, ConfiguratorLogicServiceForSubConfigurations and
    /// ConfiguratorLogicServiceForPlugins are three separate context members. Each reads its own
    /// value, so a script must pick the one it means.
    /// </summary>
    protected IConfiguratorLogicService ConfiguratorLogicService => this.ScriptContext.ConfiguratorLogicService;

    protected IConfiguratorLogicServiceForSubConfigurations ConfiguratorLogicServiceForSubConfigurations =>
        this.ScriptContext.ConfiguratorLogicServiceForSubConfigurations;

    protected IConstructionKitService ConstructionKitService => this.ScriptContext.ConstructionKitService;

    protected ICurrencyService CurrencyService => this.ScriptContext.CurrencyService;

    protected IDictionaryService DictionaryService => this.ScriptContext.DictionaryService;

    protected IDocumentGeneratorService DocumentGeneratorService => this.ScriptContext.DocumentGeneratorService;

    protected IDocumentDataService DocumentDataService => this.ScriptContext.DocumentDataService;

    protected IElementClassesService ElementClassesService => this.ScriptContext.ElementClassesService;

    protected IElementsService ElementsService => this.ScriptContext.ElementsService;

    protected IImageService ImageService => this.ScriptContext.ImageService;

    protected ILBUsersService LBUsersService => this.ScriptContext.LBUsersService;

    protected IProductGroupsService ProductGroupsService => this.ScriptContext.ProductGroupsService;

    protected IProjectService ProjectService => this.ScriptContext.ProjectService;

    protected IProposalService ProposalService => this.ScriptContext.ProposalService;

    protected ISysCodesService SysCodesService => this.ScriptContext.SysCodesService;

    protected ISysSettingsService SysSettingsService => this.ScriptContext.SysSettingsService;

    protected IServerValidator ServerValidator => this.ScriptContext.ServerValidator;

    protected IFavoritesService FavoritesService => this.ScriptContext.FavoritesService;

    protected ICustomDefinitionsService CustomDefinitionsService => this.ScriptContext.CustomDefinitionsService;

    protected IComplementTableService ComplementTableService => this.ScriptContext.ComplementTableService;

    protected IAttributeDefinitionsService AttributeDefinitionsService => this.ScriptContext.AttributeDefinitionsService;

    protected ITemplateService TemplateService => this.ScriptContext.TemplateService;

    /// <summary>
    /// This is the only service taken from the constructor argument and not from ScriptContext.
    /// </summary>
    protected IScriptingService ScriptingService => this._scriptingService;

    protected ILocalAttributesService LocalAttributesService => this.ScriptContext.LocalAttributesService;

    protected IGlobalAttributesService GlobalAttributesService => this.ScriptContext.GlobalAttributesService;

    /// <summary>
    /// This reads the context's client service. It is a separate value from the Client property
    /// that WriteLine uses, and neither is kept in step with the other.
    /// </summary>
    protected IClientCommunicationService ClientCommunicationService => this.ScriptContext.ClientCommunicationService;

    protected INotificationService NotificationService => this.ScriptContext.NotificationService;

    protected IMaterialListService MaterialListService => this.ScriptContext.MaterialListService;

    protected ICrmGatewayService CrmGatewayService => this.ScriptContext.CrmGatewayService;

    protected IConfigurationProtocolService ConfigurationProtocolService => this.ScriptContext
       .ConfigurationProtocolService;

    protected IApplicationBehaviourService ApplicationBehaviourService => this.ScriptContext.ApplicationBehaviourService;

    protected IProgramEventService ProgramEventService => this.ScriptContext.ProgramEventService;

    protected ISubstitutionService SubstitutionService => this.ScriptContext.SubstitutionService;

    protected ICalculationDataService CalculationDataService => this.ScriptContext.CalculationDataService;

    protected ISystemViewsService SystemViewsService => this.ScriptContext.SystemViewsService;

    protected IIdentityService IdentityService => this.ScriptContext.IdentityService;

    protected IMaintenanceService MaintenanceService => this.ScriptContext.MaintenanceService;

    protected ICachingService CachingService => this.ScriptContext.CachingService;

    protected IConfigurationNavigatorService ConfigurationNavigatorService => this.ScriptContext
       .ConfigurationNavigatorService;

    protected ITextService TextService => this.ScriptContext.TextService;

    protected IConfiguratorLogicServiceForPlugins ConfiguratorLogicServiceForPlugins =>
        this.ScriptContext.ConfiguratorLogicServiceForPlugins;

    protected IScriptDocumentationService ScriptDocumentationService => this.ScriptContext.ScriptDocumentationService;

    /// <summary>
    /// Client is public and settable, so the host can redirect WriteLine output without touching
    /// ScriptContext.
    /// </summary>
    public IClientCommunicationService Client { get; set; }
    /// <summary>
    /// Replacing this object swaps the source of every context-backed property at once. No copy of
    /// the earlier context is kept.
    /// </summary>
    public ScriptContext               ScriptContext { get; set; }
    /// <summary>
    /// Because the field is readonly, it can only be assigned inside a constructor. It is also
    /// public, so callers can read it directly as well as through ScriptingService.
    /// </summary>
    public readonly IScriptingService _scriptingService;

    public FuzzyScriptBase(IClientCommunicationService client,
                           IScriptingService           scriptingService,
                           ScriptContext               scriptContext)
    {
        // None of the three arguments is checked, so a null is stored as given. The error then
        // appears at the first property access or WriteLine call, not at construction.
        this.Client         = client;
        this._scriptingService = scriptingService;
        // The assignment order does not matter, since the three members do not depend on one
        // another.
        this.ScriptContext     = scriptContext;
    }

    /// <summary>
    /// Leaves Client, ScriptContext and _scriptingService null; they must be set before any service
    /// or WriteLine is used.
    /// </summary>
    public FuzzyScriptBase()
    {
    }

    /// <summary>
    /// Goes through Client, not ScriptContext.ClientCommunicationService, so the two can differ.
    /// </summary>
    public void WriteLine(string text) =>
        this.Client.WriteLineToFuzzyScriptEditorOutput(text);
}
