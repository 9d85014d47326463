/*
 * Defines what a custom script receives as its environment. IScriptContext exposes the services a
 * script calls, the script DTO it belongs to, and a few settable slots that hosting code fills in:
 * database access, event delegates, mail sender, scripting service, SysCodes helper, user and user
 * variables. Most service properties are get-only and non-nullable, so an implementation has to
 * supply them up front. The settable slots are mostly nullable and may be empty while a script
 * runs. IDirectDBAccess hands out a raw connection. ISysCodesHelper converts between numeric
 * codes, long texts and short texts within a data group.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Definitions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ScriptingToolsAndUtilities;
using System.Data.Common;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Interfaces
{
    /// <summary>
    /// Reached through IScriptContext.Database, which is nullable, so a script has to check that
    /// property before calling CreateConnection.
    /// </summary>
    public interface IDirectDBAccess
    {
        /// <summary>
        /// The attribute is not marked as an error, so existing calls still build but show a
        /// warning that points to DynamicEntity.
        /// </summary>
        [Obsolete("Use DynamicEntity instead!")]
        DbConnection CreateConnection();
    }

    /// <summary>
    /// Encapsulates all dependencies needed by a custom script to execute.
    /// </summary>
    public interface IScriptContext
    {
        #region Properties - Services

        /// <summary>
        /// Get-only services cannot be replaced by script code. Only the settable members further
        /// down can be reassigned through this interface.
        /// </summary>
        IApplicationBehaviourService ApplicationBehaviourService { get; }
        IAttributeDefinitionsService AttributeDefinitionsService { get; }
        ICachingService CachingService { get; }
        ICalculationDataService CalculationDataService { get; }
        IClientCommunicationService ClientCommunicationService { get; }
        ICompaniesAndPersonsService CompaniesAndPersonsService { get; }
        IComplementTableService ComplementTableService { get; }
        IConfigurationNavigatorService ConfigurationNavigatorService { get; }
        IConfigurationProtocolService ConfigurationProtocolService { get; }
        IConfigurationService ConfigurationService { get; }
        IConfiguratorLogicService ConfiguratorLogicService { get; }
        IConfiguratorLogicServiceForPlugins ConfiguratorLogicServiceForPlugins { get; }
        IConfiguratorLogicServiceForSubConfigurations ConfiguratorLogicServiceForSubConfigurations { get; }
        IConfiguratorMaintenanceService ConfiguratorMaintenanceService { get; }
        IConstructionKitService ConstructionKitService { get; }
        ICrmGatewayService CrmGatewayService { get; }
        ICurrencyService CurrencyService { get; }
        /// <summary>
        /// Unlike the other settable members, CustomCryptor is declared non-nullable.
        /// </summary>
        CustomCryptor.CustomCryptor CustomCryptor { get; set; }
        ICustomDefinitionsService CustomDefinitionsService { get; }
        IDirectDBAccess? Database { get; set; }
        IDictionaryService DictionaryService { get; }
        IDocumentDataService DocumentDataService { get; }
        IDocumentGeneratorService DocumentGeneratorService { get; }
        IDynamicEntitiesService DynamicEntitiesService { get; }
        IElementClassesService ElementClassesService { get; }
        IElementsService ElementsService { get; }
        /// <summary>
        /// Nullable, so script code that writes output or opens client dialogs through these
        /// delegates needs a null check first.
        /// </summary>
        EventDelegates? EventDelegates { get; set; }
        IFavoritesService FavoritesService { get; }
        IGlobalAttributesService GlobalAttributesService { get; }
        IIdentityService IdentityService { get; }
        IImageService ImageService { get; }
        ILBUsersService LBUsersService { get; }
        ILocalAttributesService LocalAttributesService { get; }
        MailSender.MailSender? MailSender { get; set; }
        IMaintenanceService MaintenanceService { get; }
        IMaterialListService MaterialListService { get; }
        INotificationService NotificationService { get; }
        /// <summary>
        /// Get-only and nullable, so a context can exist without an owning script DTO.
        /// </summary>
        CustomScriptDto? Owner { get; }
        IProductGroupsService ProductGroupsService { get; }
        IProgramEventService ProgramEventService { get; }
        IProjectService ProjectService { get; }
        IProposalService ProposalService { get; }
        IScriptingService? ScriptingService { get; set; }
        IServerValidator ServerValidator { get; }
        ISubstitutionService SubstitutionService { get; }
        /// <summary>
        /// Two separate members: SysCodes is the nullable, settable helper declared below, while
        /// SysCodesService is a get-only service.
        /// </summary>
        ISysCodesHelper? SysCodes { get; set; }
        ISysCodesService SysCodesService { get; }
        ISysSettingsService SysSettingsService { get; }
        ISystemViewsService SystemViewsService { get; }
        ITemplateService TemplateService { get; }
        ITemplateInventoryService TemplateInventoryService { get; }

        LBUser? User { get; set; }
        IUserSettingsService UserSettingsService { get; }
        IUserVariables? UserVariables { get; set; }

        #endregion
    }

    /// <summary>
    /// Helper interface for accessing SysCodes lookups within scripts.
    /// </summary>
    public interface ISysCodesHelper
    {
        /// <summary>
        /// Each lookup is scoped by dataGroup. The language parameter defaults to null, which
        /// leaves the choice of language to the implementation.
        /// </summary>
        string CodeToText(int code, string dataGroup, string language = null);
        string CodeToShortText(int code, string dataGroup, string language = null);
        /// <summary>
        /// Returns a plain int rather than a nullable one, so how an unknown text is reported
        /// depends on the implementation.
        /// </summary>
        int TextToCode(string text, string dataGroup, string language = null);
        int ShortTextToCode(string shortText, string dataGroup, string language = null);
        string TextToShortText(string text, string dataGroup, string language = null);
        string ShortTextToText(string shortText, string dataGroup, string language = null);
    }
}
