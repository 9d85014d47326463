/*
 * Runs a configurator for one user session: it loads a version for a component, keeps attribute
 * values in an attribute-logic executer, runs attribute logic and structure-item logic, merges the
 * generated branch into the proposal, saves global attributes and reports progress to the client.
 * Working state sits in the caching service, in session entries keyed by the runtime type name and
 * in one global cache of loaded versions shared by all sessions. Callers load a version first,
 * which sets the start component, then set values and run attribute logic, then run the structure
 * logic, which saves before and after. Maintenance events from the same user refresh the loaded
 * configurator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autofac;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConstructionKit.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Elements.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using PrismCompatibility;
using ZENSANIA.BasicHelpers.Extensions;
using ConfigurationItemHelper = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration.ConfigurationItemHelper;
using LogicAttributeValueSource = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LogicAttributeValueSource;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
  /// <summary>
  /// Both logic executers are initialised with a callback that returns this instance. Session state
  /// is keyed by the runtime type name, so a subclass instance and a base instance in one session
  /// do not see each other's loaded configurator.
  /// </summary>
  public class ConfiguratorLogicServiceBase : ServiceBase, IConfiguratorLogicService
  {
    /// <summary>
    /// Provides the per-session store (SessionData) used for settings, status and reports, and the
    /// global store (GlobalData) that holds the version cache shared by all sessions.
    /// </summary>
    private readonly ICachingService _cachingService;
    /// <summary>
    /// Container used to resolve the program event service on first use; it is also handed on to
    /// debug logic executers.
    /// </summary>
    private readonly IComponentContext _componentContext;
    private readonly IConfigurationProtocolService _configurationProtocolService;
    private readonly ICustomDefinitionsService _customDefinitionsService;
    /// <summary>
    /// Creates database contexts for the bulk insert of global attributes and for the dictionary
    /// lookups of fallback descriptions; each use disposes its own context.
    /// </summary>
    private readonly LeegooContextFactory _dbFactory;
    private readonly IImageService _imageService;
    private readonly ILBUsersService _lbUsersService;
    private readonly ILocalAttributesService _localAttributesService;
    private readonly ISysSettingsService _sysSettingsService;

    /// <summary>
    /// Serialises configurator loading and attribute logic runs on this instance. A C# lock is
    /// reentrant on the same thread, so a nested call from the thread that holds it does not block.
    /// </summary>
    private readonly object _lock = new object();
    /// <summary>
    /// Filled on the first access of ProgramEventService and kept for the life of this instance.
    /// </summary>
    private IProgramEventService? _programEventService;

    /// <summary>
    /// All dependencies are assigned before the executers are initialised, so the callback handed
    /// to them returns a fully populated instance.
    /// </summary>
    protected ConfiguratorLogicServiceBase(
      IClientCommunicationService client,
      IProposalService proposalService,
      IConfigurationService configurationService,
      IAttributeLogicExecuter attributeLogicExecuter,
      IStructureItemLogicExecuter structureItemLogicExecuter,
      IServerValidator serverValidator,
      IEventAggregator? eventAggregator,
      ILocalAttributesService localAttributesService,
      IComponentContext componentContext,
      ISysSettingsService sysSettingsService,
      ICustomDefinitionsService customDefinitionsService,
      IConfigurationProtocolService configurationProtocolService,
      ILBUsersService lbUsersService,
      ICalculationDataService calculationDataService,
      IIdentityService identityService,
      ICachingService cachingService,
      LeegooContextFactory dbFactory,
      IImageService imageService)
      : base(identityService)
    {
      Client = client;
      ProposalService = proposalService;
      ConfigurationService = configurationService;
      AttributeLogicExecuter = attributeLogicExecuter;
      StructureItemLogicExecuter = structureItemLogicExecuter;
      ServerValidator = serverValidator;
      EventAggregator = eventAggregator;
      _localAttributesService = localAttributesService;
      _componentContext = componentContext;
      _sysSettingsService = sysSettingsService;
      _customDefinitionsService = customDefinitionsService;
      _configurationProtocolService = configurationProtocolService;
      _lbUsersService = lbUsersService;
      CalculationDataService = calculationDataService;
      _cachingService = cachingService;
      _dbFactory = dbFactory;
      _imageService = imageService;

      // A failed Init result is turned into an exception by EnsureAttributeLogicSuccessful, so
      // construction fails instead of leaving an uninitialised executer behind.
      EnsureAttributeLogicSuccessful(AttributeLogicExecuter.Init(() => this));
      EnsureAttributeLogicSuccessful(StructureItemLogicExecuter.Init(() => this));

      // Without an event aggregator neither subscription happens, and construction-kit or element
      // changes made in maintenance do not reach the loaded configurator.
      EventAggregator?.GetEvent<BusinessLayerConstructionKitChangedEvent>()
        .Subscribe(ConstructionKitChanged);

      EventAggregator?.GetEvent<BusinessLayerElementChangedEvent>().Subscribe(ElementsChanged);
    }

    /// <summary>
    /// Created on the first read in a session and stored under the prefixed key; later reads in the
    /// same session get the stored entry.
    /// </summary>
    public AttributeLogicExecuterStatus AttributeLogicExecuterStatus
    {
      get
      {
        var status = _cachingService.SessionData.Get<AttributeLogicExecuterStatus>(
          GetCachingStringWithPrefix(nameof(AttributeLogicExecuterStatus)));
        if (status == null)
        {
          status = new AttributeLogicExecuterStatus();
          _cachingService.SessionData.Store(GetCachingStringWithPrefix(nameof(AttributeLogicExecuterStatus)), status);
        }

        return status;
      }
    }

    /// <summary>
    /// Null when no configurator is loaded in this session.
    /// </summary>
    public string? ConfiguratorName => LogicConfiguratorItem?.Name;

    public int InvalidAttributeCount => AttributeLogicExecuter.InvalidAttributeCount;

    public LogicConfiguratorItem? LogicConfiguratorItem => LogicExecuterSettings.LogicConfiguratorItem;

    /// <summary>
    /// Central session state: holds the loaded configurator, the start component, the current
    /// proposal, the logic attributes and the structure-item dictionary. It is created empty on
    /// first read, so the settings object is never null, though its members can be.
    /// </summary>
    public LogicExecuterSettings LogicExecuterSettings
    {
      get
      {
        var settings = _cachingService.SessionData.Get<LogicExecuterSettings>(
          GetCachingStringWithPrefix(nameof(LogicExecuterSettings)));
        if (settings == null)
        {
          settings = new LogicExecuterSettings();
          _cachingService.SessionData.Store(GetCachingStringWithPrefix(nameof(LogicExecuterSettings)), settings);
        }

        return settings;
      }
    }

    /// <summary>
    /// Null when there is no start component; it is compared with component IDs to detect that
    /// another component was selected in the meantime.
    /// </summary>
    public Guid? StartConfigurationItemID => StartConfigurationItem?.ComponentID;

    private IAttributeLogicExecuter AttributeLogicExecuter { get; }

    private IConfigurationService ConfigurationService { get; }

    /// <summary>
    /// Stored in the global store under an unprefixed key, so all sessions and all service
    /// subclasses share one version cache; created on first read.
    /// </summary>
    private ConfiguratorVersionCache ConfiguratorVersionCache
    {
      get
      {
        var cache = _cachingService.GlobalData.Get<ConfiguratorVersionCache>(nameof(ConfiguratorVersionCache));
        if (cache == null)
        {
          cache = new ConfiguratorVersionCache("ConfiguratorVersions");
          _cachingService.GlobalData.Store(nameof(ConfiguratorVersionCache), cache);
        }

        return cache;
      }
    }

    /// <summary>
    /// The debug cache setting disables the version cache only when its value is exactly "1".
    /// </summary>
    private bool IsCachingOfConfiguratorVersionsEnabled =>
      _sysSettingsService.GetParameterValue(SysSettingsParameter.DisableCachingOfConfiguratorVersions) !=
        "1" && ConfiguratorVersionCache != null;

    private bool IsComponentViewOnly
    {
      get
      {
        var proposal = CurrentProposal;
        // The test-mode service never treats a component as view-only.
        if (proposal == null || this is ConfiguratorLogicServiceTestMode)
        {
          return false;
        }

        // View-only when the start component blocks configurator editing or the validator refuses
        // edits to its standard properties for this proposal and user.
        var isComponentViewOnly = StartConfigurationItem?.IsConfiguratorEditingBlocked == true ||
          !ServerValidator.ValidateCanEditConfigurationItemStandardProperty(
            proposal,
            StartConfigurationItem, CurrentLBUser.IsTraveling, null, out _, null);

        // Users who may not use locked versions get the release status of a locked configurator
        // cleared, so the client does not switch versions on that basis. This getter has that side
        // effect every time it is read.
        if (!isComponentViewOnly && !CanUseLockedConfiguratorVersions(IdentityService))
        {
          var logicConfiguratorItem = LogicConfiguratorItem;
          if (logicConfiguratorItem?.ConfiguratorReleaseStatus == ConfiguratorReleaseStatus.Locked)
           {
            // No locking required at client
            // This is just a protection at client for the situation that a configurator has been locked..
            // .. but user cannot do refreshed of configurator statuses
            // And there should not be any switch of the configurator version
            // .. so removing the value for parameter ConfiguratorReleaseStatus leads to behaviour that
            // .. no update will be made based on released version that is changed to locked
            // Windows directories:
            // client\XtraCsWin\LBConfigurator\LBConfiguratorControl.cs
            // client\XtraCsWin\LBConfigurator\UserControls\LBConfiguratorAttributes.cs
            logicConfiguratorItem.ConfiguratorReleaseStatus = null;
          }
        }

        return isComponentViewOnly;
      }
    }

    /// <summary>
    /// Resolved lazily from the container rather than injected; the first access resolves it and
    /// stores it in the field.
    /// </summary>
    private IProgramEventService ProgramEventService =>
      _programEventService ?? (_programEventService = _componentContext.Resolve<IProgramEventService>());

    private IStructureItemLogicExecuter StructureItemLogicExecuter { get; }

    private ConfigurationItem? StartConfigurationItem => LogicExecuterSettings.StartConfigurationItem;

    protected ICalculationDataService CalculationDataService { get; }

    protected IClientCommunicationService Client { get; }

    /// <summary>
    /// Looked up on every read; without a login user the lookup uses Guid.Empty.
    /// </summary>
    protected LBUser? CurrentLBUser =>
      _lbUsersService.GetLBUserForUserID(IdentityService.LoginUserID ?? Guid.Empty, false);

    protected Proposal? CurrentProposal => ProposalService?.CurrentProposal;

    protected IEventAggregator? EventAggregator { get; }

    /// <summary>
    /// Holds global attributes when there is no start component:
    /// SaveAttributesForCurrentConfigurator writes them here and LoadConfiguratorByName reads them
    /// back.
    /// </summary>
    protected GlobalAttributes? GlobalAttributesSessionCache
    {
      get =>
        _cachingService.SessionData.Get<GlobalAttributes>(GetCachingStringWithPrefix("CurrentGlobalAttributes"));
      set =>
        _cachingService.SessionData.Store(GetCachingStringWithPrefix("CurrentGlobalAttributes"), value);
    }

    protected IProposalService? ProposalService { get; }

    protected IServerValidator ServerValidator { get; }

    /// <summary>
    /// Session-stored status report of the last structure run. It stays null until
    /// ClearStatusReport or a regeneration creates a list.
    /// </summary>
    protected List<StatusReportItemInfo>? StatusReportItemInfos
    {
      get => _cachingService.SessionData.Get<List<StatusReportItemInfo>?>(
        GetCachingStringWithPrefix(nameof(StatusReportItemInfos)));
      set => _cachingService.SessionData.Store(
        GetCachingStringWithPrefix(nameof(StatusReportItemInfos)), value);
    }

    protected ILBUsersService UsersService => _lbUsersService;

    /// <summary>
    /// Passes the trace tree to either the attribute executer or the structure-item executer; the
    /// other executer keeps its current trace.
    /// </summary>
    public void AssignLogicTrace(TreeStructure<LogicTraceInfo>? treeLogicTrace, bool isTraceForAttributeLogic)
    {
      if (isTraceForAttributeLogic)
      {
        AttributeLogicExecuter.TreeLogicTrace = treeLogicTrace;
      }
      else
      {
        StructureItemLogicExecuter.TreeLogicTrace = treeLogicTrace;
      }
    }

    /// <summary>
    ///   Determines whether this instance can edit configurators.
    /// </summary>
    public static bool CanEditConfigurators(IIdentityService identityService)
    {
      return LeegooBuilderPrincipalPermission.CheckAccess(identityService.ClaimsPrincipal,
        () => SecurityAction.Configurator.Manage);
    }

    /// <summary>
    /// Permission check for opening locked configurator versions; used by CanUseConfiguratorVersion
    /// and by the view-only check.
    /// </summary>
    public static bool CanUseLockedConfiguratorVersions(IIdentityService identityService)
    {
      return LeegooBuilderPrincipalPermission.CheckAccess(identityService.ClaimsPrincipal,
        () => SecurityAction.Configuration.UseLockedConfiguratorVersion);
    }

    /// <summary>
    /// Example: a component on version "2" whose configurator's last released version is "3" gives
    /// true. A component on a newer test-mode version "4" also gives true, since only equality with
    /// the released version counts.
    /// </summary>
    public bool CheckIfCurrentProposalHasObsoleteConfiguratorVersions()
    {
      var proposal = CurrentProposal;
      if (proposal?.Configuration == null)
      {
        return false;
      }

      // Each configurator version is looked up only once. The method returns true on the first
      // component whose version differs from the configurator's newest released version.
      var configurationItems = proposal.Configuration.ToList().Where(item => item.HasConfigurator);

      // Holds version IDs already compared; an ID is recorded only after its comparison found no
      // difference.
      var configuratorsChecked = new List<Guid>();

      foreach (var configurationItem in configurationItems)
      {
        if (!configurationItem.ConfiguratorVersionID.HasValue)
        {
          continue;
        }

        var configuratorVersionID = configurationItem.ConfiguratorVersionID.Value;
        if (configuratorsChecked.Contains(configuratorVersionID))
        {
          continue;
        }

        var configuratorVersionItem = IdentityService.Repository<IConfiguratorVersionsRepository>()
          .LoadByPrimaryKey(configuratorVersionID);
        // Version records that are missing or not linked to a configurator are skipped and not
        // recorded.
        if (configuratorVersionItem?.ConfiguratorID == null)
        {
          continue;
        }

        // The last released entry in load order is taken as the newest released version.
        var lastReleaseConfiguratorVersionItem = IdentityService.Repository<IConfiguratorVersionsRepository>()
          .Load(configuratorVersionItem.ConfiguratorID.Value)
          .LastOrDefault(item => item.ConfiguratorReleaseStatus == ConfiguratorReleaseStatus.Released);
        // A configurator with no released version never makes a component count as obsolete.
        if (lastReleaseConfiguratorVersionItem != null &&
          configuratorVersionItem.Version != lastReleaseConfiguratorVersionItem.Version)
        {
          return true;
        }

        configuratorsChecked.Add(configuratorVersionID);
      }

      return false;
    }

    /// <summary>
    /// Replaces the session report with an empty list, which GetStatusReportItemInfos then returns
    /// instead of null.
    /// </summary>
    public void ClearStatusReport()
    {
      StatusReportItemInfos = new List<StatusReportItemInfo>();
    }

    public void FireOnConfiguratorLoadedEvent(ConfigurationItem configurationItem, bool runningInBatchMode)
    {
      ProgramEventService.ConfiguratorLoaded(configurationItem, runningInBatchMode);
    }

    /// <summary>
    /// Loading goes on unless the script runs without errors and its first return value is a
    /// loading-args object with AbortLoading set. A null result, script errors or any other return
    /// value allow loading.
    /// </summary>
    public bool FireOnConfiguratorLoadingEvent(ConfigurationItem configurationItem, bool runningInBatchMode)
    {
      var scriptExecuteResult =
        ProgramEventService.ConfiguratorLoading(configurationItem, runningInBatchMode);
      if (scriptExecuteResult != null && !scriptExecuteResult.HasErrors)
      {
        if (scriptExecuteResult.ReturnValues.FirstOrDefault() is ConfiguratorLoadingReturnArgs
          configuratorLoadingReturnArgs)
        {
          return !configuratorLoadingReturnArgs.AbortLoading;
        }
      }

      return true;
    }

    /// <summary>
    /// Same rule as the loading event: only an error-free script result whose first return value
    /// asks to abort gives false. This instance is handed to the script.
    /// </summary>
    public bool FireOnConfiguringEvent(Proposal proposal, ConfigurationItem configurationItem)
    {
      var scriptExecuteResult = ProgramEventService.Configuring(proposal, configurationItem, this);
      if (scriptExecuteResult != null && !scriptExecuteResult.HasErrors)
      {
        if (scriptExecuteResult.ReturnValues.FirstOrDefault() is ConfiguringReturnArgs
          configuringReturnArgs)
        {
          return !configuringReturnArgs.AbortConfiguring;
        }
      }

      return true;
    }

    public void FireOnSubconfigurationFinishedEvent(ConfigurationItem configurationItem)
    {
      ProgramEventService.SubconfigurationFinished(configurationItem);
    }

    /// <summary>
    /// Both inputs may be null when no configurator or no attributes are loaded; the builder
    /// receives them as they are.
    /// </summary>
    public IEnumerable<GuiDefinitionInfo> GetActiveGuiDefinitionInfos()
    {
      var guiDefinitionInfosBuilder =
        new GuiDefinitionInfosBuilder(LogicConfiguratorItem?.GuiDefinitions, AttributeLogicExecuter?.LogicAttributes);
      return guiDefinitionInfosBuilder.GetGuiDefinitionInfos();
    }

    public bool IsValidFieldSyntax(string field)
    {
      return AttributeLogicExecuter.IsValidFieldSyntax(field);
    }

    /// <summary>
    /// Both out values stay null when the version is not found or has no configurator. Otherwise
    /// they hold the last newer released and the last newer test-mode version in load order, or
    /// null when there is none.
    /// </summary>
    public ConfiguratorVersionItemInfo? LoadConfiguratorVersionItemInfo(Guid configuratorVersionID,
      out ConfiguratorVersionItemInfo? availableReleasedConfiguratorVersionItemInfo,
      out ConfiguratorVersionItemInfo? availableTestModeConfiguratorVersionItemInfo)
    {
      availableReleasedConfiguratorVersionItemInfo = null;
      availableTestModeConfiguratorVersionItemInfo = null;

      var configuratorVersionItem = IdentityService.Repository<IConfiguratorVersionsRepository>()
        .LoadByPrimaryKey(configuratorVersionID);
      if (configuratorVersionItem == null)
      {
        return null;
      }

      var configuratorVersionItemInfo = new ConfiguratorVersionItemInfo
      {
        ID = configuratorVersionItem.ConfiguratorVersionID,
        Version = configuratorVersionItem.Version,
        ConfiguratorReleaseStatus = configuratorVersionItem.ConfiguratorReleaseStatus,
        Remark = configuratorVersionItem.Remark,
        CanUseVersion = CanUseConfiguratorVersion(configuratorVersionItem)
      };

      if (configuratorVersionItem.ConfiguratorID.HasValue)
      {
        // All entries carry the same configurator name and flag, since
        // LoadConfiguratorVersionItemInfos fills them from one configurator record.
        var availableConfiguratorVersionItemInfos = LoadConfiguratorVersionItemInfos(configuratorVersionItem.ConfiguratorID.Value).ToList();

        // Versions are compared as ordinal strings, so "10" sorts before "9". The last match in
        // load order is taken as the newest.
        availableReleasedConfiguratorVersionItemInfo = availableConfiguratorVersionItemInfos.LastOrDefault(
          item => string.CompareOrdinal(item.Version, configuratorVersionItem.Version) > 0 &&
            item.ConfiguratorReleaseStatus == ConfiguratorReleaseStatus.Released);

        availableTestModeConfiguratorVersionItemInfo = availableConfiguratorVersionItemInfos.LastOrDefault(
          item => string.CompareOrdinal(item.Version, configuratorVersionItem.Version) > 0 &&
            item.ConfiguratorReleaseStatus == ConfiguratorReleaseStatus.TestMode);

        // The first entry only supplies configurator-level properties; with no versions loaded
        // both values become null.
        var configuratorVersionItemInfoForConfiguratorProperties = availableConfiguratorVersionItemInfos.FirstOrDefault();

        configuratorVersionItemInfo.ConfiguratorName = configuratorVersionItemInfoForConfiguratorProperties?.ConfiguratorName;
        configuratorVersionItemInfo.IsConfiguratorSuppressProgressbarWhileOpening = configuratorVersionItemInfoForConfiguratorProperties?.IsConfiguratorSuppressProgressbarWhileOpening;
      }

      return configuratorVersionItemInfo;
    }

    /// <summary>
    /// One info per version in repository order. The configurator record is loaded once; when it is
    /// missing, name and flag stay null in every entry. CanUseVersion is evaluated per version for
    /// the current user.
    /// </summary>
    public IEnumerable<ConfiguratorVersionItemInfo> LoadConfiguratorVersionItemInfos(Guid configuratorID)
    {
      var configuratorVersions =
        IdentityService.Repository<IConfiguratorVersionsRepository>().Load(configuratorID);

      //// Load the same information for all versions
      //// .. so that all values can be read from each of them at client
      var configuratorItem = IdentityService.Repository<IConfiguratorRepository>().LoadByPrimaryKey(configuratorID);

      var configuratorVersionItemInfos = new List<ConfiguratorVersionItemInfo>();
      foreach (var configuratorVersionItem in configuratorVersions)
      {
        configuratorVersionItemInfos.Add(new ConfiguratorVersionItemInfo
        {
          ID = configuratorVersionItem.ConfiguratorVersionID,
          Version = configuratorVersionItem.Version,
          ConfiguratorReleaseStatus = configuratorVersionItem.ConfiguratorReleaseStatus,
          Remark = configuratorVersionItem.Remark,
          CanUseVersion = CanUseConfiguratorVersion(configuratorVersionItem),
          ConfiguratorName = configuratorItem?.Name,
          IsConfiguratorSuppressProgressbarWhileOpening = configuratorItem?.IsSuppressProgressbarWhileOpeningConfigurator
        });
      }

      return configuratorVersionItemInfos;
    }

    /// <summary>
    /// Returns an error with the text ConfiguratorVersionNotFound for an unknown ID. The update
    /// script runs only when a newer released version exists; its flags then tell the client
    /// whether to assign the new version and whether to show the version dialog.
    /// </summary>
    public Result<ConfiguratorVersionOpeningInfo> LoadConfiguratorVersionOpeningInfo(Guid configuratorVersionID)
    {
      var configuratorVersionItemInfo = LoadConfiguratorVersionItemInfo( configuratorVersionID,
        out var releasedConfiguratorVersionItemInfo, out var testModeConfiguratorVersionItemInfo);
      if (configuratorVersionItemInfo == null)
      {
        return new Error<ConfiguratorVersionOpeningInfo>("ConfiguratorVersionNotFound");
      }

      var configuratorVersionOpeningInfo = new ConfiguratorVersionOpeningInfo
      {
        ConfiguratorVersionItemInfo = configuratorVersionItemInfo,
        ReleasedConfiguratorVersionItemInfo = releasedConfiguratorVersionItemInfo,
        TestModeConfiguratorVersionItemInfo = testModeConfiguratorVersionItemInfo
      };

      // Without a newer released version no script runs and the three flags keep their defaults.
      if (releasedConfiguratorVersionItemInfo != null)
      {
        var updatingComponentConfiguratorVersionArgs = new UpdatingComponentConfiguratorVersionArgs
        {
          Proposal = CurrentProposal,
          CurrentConfiguratorVersionItemInfo = configuratorVersionItemInfo,
          ReleasedConfiguratorVersionNumber = releasedConfiguratorVersionItemInfo?.Version
        };

        var scriptExecuteResult = ProgramEventService.UpdatingComponentConfiguratorVersion(
          updatingComponentConfiguratorVersionArgs, out var updatingComponentConfiguratorVersionReturnArgs);
        // A script error turns the whole result into an error carrying the script's message.
        if (scriptExecuteResult.HasErrors)
        {
          return new Error<ConfiguratorVersionOpeningInfo>(scriptExecuteResult.ErrorMessage);
        }

        // When the script returns no arguments the flags keep their defaults.
        if (updatingComponentConfiguratorVersionReturnArgs != null)
        {
          configuratorVersionOpeningInfo.DoNotAssignNewVersion =
            updatingComponentConfiguratorVersionReturnArgs.DoNotAssignNewVersion;
          configuratorVersionOpeningInfo.DoNotAssignNewVersionsToAllConfigurators =
            updatingComponentConfiguratorVersionReturnArgs.DoNotAssignNewVersionsToAllConfigurators;
          configuratorVersionOpeningInfo.DoNotShowVersionDialog =
            updatingComponentConfiguratorVersionReturnArgs.DoNotShowVersionDialog;
        }
      }

      return new Ok<ConfiguratorVersionOpeningInfo>(configuratorVersionOpeningInfo);
    }

    /// <summary>
    /// Rebuilds the logic for a changed configurator definition while keeping the user's values.
    /// Attributes are matched by configurator attribute ID; attributes that no longer exist lose
    /// their values.
    /// </summary>
    public void RefreshData(LogicConfiguratorItem? logicConfiguratorItem)
    {
      // References to the current attributes are kept in a new collection, so they remain
      // available after LinkLogicsAndAttributes has created the attributes anew.
      var currentAttributes = new LogicAttributes();
      if (AttributeLogicExecuter.LogicAttributes != null)
      {
        foreach (var logicAttribute in AttributeLogicExecuter.LogicAttributes)
        {
          currentAttributes.Add(logicAttribute);
        }
      }

      // Stores the item as the loaded configurator, creates its attributes for the login language
      // and version and runs the initialisation with defaults, rule links and dependencies.
      LinkLogicsAndAttributes(logicConfiguratorItem);

      // Restore Values and SpecialRequirements from before
      foreach (var logicAttribute in currentAttributes)
      {
        var restoredLogicAttribute = AttributeLogicExecuter.LogicAttributes
          ?.FindByID(logicAttribute.ConfiguratorAttribute.ConfiguratorAttributeID);
        if (restoredLogicAttribute != null)
        {
          // Value, value source, special requirement and relevance come from the old attribute;
          // requirement status and information text keep what the relink produced.
          restoredLogicAttribute.AttributeValue = logicAttribute.AttributeValue;
          restoredLogicAttribute.ValueSource = logicAttribute.ValueSource;
          restoredLogicAttribute.SpecialRequirement = logicAttribute.SpecialRequirement;
          restoredLogicAttribute.IsRelevant = logicAttribute.IsRelevant;
        }
      }
    }

    /// <summary>
    /// Returns false with the validator's message when prerequisites fail; exceptions from the
    /// logic run propagate. With MustReloadGlobalAttributes the stored values are loaded and
    /// applied before the run.
    /// </summary>
    public bool RunConfiguratorAttributeLogic(ConfiguratorLogicSettings configuratorLogicSettings,
      out string errorMessage)
    {
      using var debugStopWatch =
        new DebugStopWatch(
          $"{nameof(RunConfiguratorAttributeLogic)} [{configuratorLogicSettings.AttributeName}]");
      //// Prevention that the logic is run for a startConfigurationItem that does not belong to the current proposal anymore
      //// .. in the meantime
      if (configuratorLogicSettings.MustReloadGlobalAttributes &&
        StartConfigurationItem != null)
      {
        // Reads the start component's global attributes from the database and overlays them on the
        // logic attributes, so the run starts from what was stored.
        ConfigurationItemHelper.LoadGlobalAttributes(StartConfigurationItem, IdentityService.ToCoreStartupInfo());
        AssignValuesFromGlobalAttributesToLogicAttributes(StartConfigurationItem);
      }

      // The prerequisites are checked after the reload, so a run refused by the validator still
      // leaves the reloaded values in place.
      if (ServerValidator.ValidatePrerequisitesRunConfiguratorAttributeLogic(LogicConfiguratorItem,
        configuratorLogicSettings.AttributeName, out errorMessage))
      {
        RunAttributeLogic(configuratorLogicSettings.AttributeName, configuratorLogicSettings.MustResetValues,
          configuratorLogicSettings.IgnoreFixedAttributes);
        return true;
      }

      return false;
    }

    /// <summary>
    ///   Data will be saved
    /// </summary>
    public Configuration? RunConfiguratorStructureItemLogic(Proposal? proposal, out string errorMessage,
      bool skipShowConfiguratorStatusOnClient = false)
    {
      using var debugStopWatch = new DebugStopWatch(nameof(RunStructureItemLogic));
      // A null proposal or configuration takes the test-mode branch below, which saves nothing.
      var configuration = proposal?.Configuration;

      // The previous report is cleared up front, so a failed or aborted run leaves an empty report
      // instead of a stale one.
      ClearStatusReport();

      if (configuration != null)
      {
        // Searches the proposal breadth-first for the start component by ComponentID.
        var configurationTreeItem =
          configuration.FindInBreadth(item => item.Value.ComponentID == StartConfigurationItemID);
        // The start component no longer belongs to this proposal, so nothing is saved or run.
        if (configurationTreeItem == null)
        {
          errorMessage = "No component selected";
          return null;
        }

        // The proposal is saved before the logic runs, so the structure logic and the scripts work
        // on persisted data.
        var coreErrorInfo = SaveProposalConfiguration(configuration);
        if (coreErrorInfo != null)
        {
          errorMessage = coreErrorInfo.Message;
          return null;
        }

        // Global attributes are saved after the configuration; an error from either save stops the
        // method with its message before any logic runs.
        coreErrorInfo = SaveAttributesForCurrentConfigurator();
        if (coreErrorInfo != null)
        {
          errorMessage = coreErrorInfo.Message;
          return null;
        }

        // On failure errorMessage holds the validator's text and the method ends with null.
        if (ServerValidator.ValidatePrerequisitesRunStructureItemLogic(proposal, LogicConfiguratorItem,
          InvalidAttributeCount, configurationTreeItem.Value, CurrentLBUser.IsTraveling, out errorMessage))
        {
          var result = RunStructureItemLogic(configurationTreeItem, out errorMessage,
            skipShowConfiguratorStatusOnClient);

          // The Configured event on the proposal fires after the run even when the run returned
          // null.
          proposal.FireOnConfiguredEvent(configurationTreeItem);

          return result;
        }
      }
      else
      {
        //// Configurator regeneration without selected component can happen in test mode from the maintenance dialog
        if (ServerValidator.ValidatePrerequisitesRunStructureItemLogic(null, LogicConfiguratorItem,
          InvalidAttributeCount, null, CurrentLBUser.IsTraveling, out errorMessage))
        {
          return RunStructureItemLogic(null, out errorMessage, skipShowConfiguratorStatusOnClient);
        }
      }

      return null;
    }

    /// <summary>
    /// Inserts only new global attributes and copies back the IDs from the database. Returns an
    /// error for a null or empty list, or when the insert throws.
    /// </summary>
    private Result BulkInsertGlobalAttributes(GlobalAttributes? globalAttributes)
    {
      // A null or empty collection is rejected before any database context is created.
      if (globalAttributes == null || !globalAttributes.Any())
      {
        return new Error("No attributes for inserting available.");
      }

      // One context per call, disposed when the method returns.
      using var entity = _dbFactory.Create();
      try
      {
        // Each mapped entity gets the login user as creator before the insert.
        var globalAttributesMapped =
          Map.LbMapper.Map<List<Common.DataTransferObjects.Entity.GlobalAttribute>>(globalAttributes);

        foreach (var item in globalAttributesMapped)
        {
          item.CreatorID = IdentityService.LoginUserID;
        }

        entity.BulkInsert(globalAttributesMapped);

        ////// Maps new ID's from database to object
        for (var i = 0; i < globalAttributes.Count; i++)
        {
          // IDs are copied back by index, which relies on the mapped list having the same count
          // and order as the source. Each source item then has its changes accepted, so it is
          // treated as persisted.
          globalAttributes[i].GlobalConfigurationAttributeID = globalAttributesMapped[i].GlobalConfigurationAttributeID;
          globalAttributes[i].AcceptChanges();
        }
      }
      catch (Exception ex)
      {
        return new Error(ex.Message);
      }

      return new Ok();
    }

    /// <summary>
    /// Released versions are open to all; locked versions need the locked-version permission;
    /// test-mode versions need configurator management or the test-mode permission; any other
    /// status, including null, needs configurator management.
    /// </summary>
    private bool CanUseConfiguratorVersion(ConfiguratorVersionItem configuratorVersionItem)
    {
      switch (configuratorVersionItem.ConfiguratorReleaseStatus)
      {
        case ConfiguratorReleaseStatus.Released:
          return true;

        case ConfiguratorReleaseStatus.Locked:
          return CanUseLockedConfiguratorVersions(IdentityService);

        case ConfiguratorReleaseStatus.TestMode:
          return CanEditConfigurators(IdentityService) ||
            LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
              () => SecurityAction.Configuration.OpenConfiguratorInTestMode);

        default:
          return CanEditConfigurators(IdentityService);
      }
    }

    private void DebugOutputConfiguratorValidity(ConfigurationItem configItem)
    {
      var hasConfigurator = configItem.HasConfigurator;
    }

    /// <summary>
    /// Does nothing when the configurator disables element scripts; otherwise runs the element
    /// scripts for the configured branch with the current proposal and the configurator's
    /// construction kit. A loaded configurator is required.
    /// </summary>
    private void ExecuteElementScripts(
      TreeStructureItem<ConfigurationItem> configurationTreeItemForConfigurator)
    {
      if (LogicConfiguratorItem!.HasPreventElementScriptExecution)
      {
        return;
      }

      using var debugStopWatch = new DebugStopWatch(nameof(ExecuteElementScripts));
      ConfigurationService.RunElementScriptsForBranch(configurationTreeItemForConfigurator, CurrentProposal,
        LogicConfiguratorItem.ConstructionKitHeader);
    }

    /// <summary>
    /// Fills FallbackDescription from the default language for attributes and groups that have no
    /// description in the login language. Nothing happens when both languages are the same.
    /// </summary>
    private void FillMissingAttributeDescriptions(LogicConfiguratorItem logicConfiguratorItem, string language,
      string basicLanguage)
    {
      if (language == basicLanguage)
      {
        return;
      }

      // Only attributes with a null or empty description get a fallback.
      var attributesWithMissingDescription = logicConfiguratorItem.ConfiguratorAttributes
        .Where(item => string.IsNullOrEmpty(item.Description)).ToList();
      if (attributesWithMissingDescription.Any())
      {
        using var entity = _dbFactory.Create();
        // Builds a query over the default-language dictionary restricted to attribute definitions
        // of the loaded configurator; the query is not run here.
        var list = entity.FO_MERKMALDEFDICTIONARY.Where(item =>
          item.SPRACHE == basicLanguage &&
          entity.FO_MERKMALDEF.Where(def => def.FO_CONFIGURATORKP_ID == LogicConfiguratorItem!.ConfiguratorID)
            .Select(def => def.FO_MERKMALDEF_ID)
            .Contains((Guid)item.FO_MERKMALDEF_ID));
        foreach (var attribute in attributesWithMissingDescription)
        {
          // Each lookup runs the query against the database while the context is still open; an
          // attribute without a dictionary entry gets no fallback.
          var item = list.FirstOrDefault(item => item.FO_MERKMALDEF_ID == attribute.ConfiguratorAttributeID);
          if (item != null)
          {
            attribute.FallbackDescription = item.OBJTEXT;
          }
        }
      }

      // Attribute groups follow the same steps with their own dictionary, in a separate context.
      var attributeGroupsWithMissingDescription = logicConfiguratorItem.ConfiguratorAttributeGroups
        .Where(item => string.IsNullOrEmpty(item.Description)).ToList();
      if (attributeGroupsWithMissingDescription.Any())
      {
        using var entity = _dbFactory.Create();
        var list = entity.FO_MERKMALGRPDICTIONARY.Where(item =>
          item.SPRACHE == basicLanguage &&
          entity.FO_MERKMALGRP.Where(grp => grp.FO_CONFIGURATORKP_ID == LogicConfiguratorItem.ConfiguratorID)
            .Select(grp => grp.FO_MERKMALGRP_ID)
            .Contains((Guid)item.FO_MERKMALGRP_ID));
        foreach (var attributeGroup in attributeGroupsWithMissingDescription)
        {
          var item = list.FirstOrDefault(item => item.FO_MERKMALGRP_ID == attributeGroup.AttributeGroupID);
          if (item != null)
          {
            attributeGroup.FallbackDescription = item.OBJTEXT;
          }
        }
      }
    }

    /// <summary>
    /// Session keys are prefixed with the runtime type name, so subclasses such as the test-mode
    /// service keep separate session state.
    /// </summary>
    private string GetCachingStringWithPrefix(string cacheKeyName)
    {
      // Example: for this base type the settings key is
      // ConfiguratorLogicServiceBase.LogicExecuterSettings, and a subclass gets its own type name
      // in front instead.
      return GetType().Name + "." + cacheKeyName;
    }

    /// <summary>
    /// Raised by attribute infos handed out by GetAttributeByName; copies the changed properties
    /// back into the matching logic attribute.
    /// </summary>
    private void ScriptAttributePropertyChanged(object? sender, EventArgs e)
    {
      var attributeInfo = (ConfiguratorAttributeInfo)sender!;
      SetAttributeProperties(attributeInfo);
    }

    /// <summary>
    ///   Obsolete. Use function with proposal parameter instead.
    /// </summary>
    [Obsolete("Use function with proposal parameter instead.")]
    public LogicConfiguratorItem? LoadConfiguratorVersion(ConfigurationItem configurationItem,
      string language,
      LoadConfiguratorMode loadConfiguratorMode = LoadConfiguratorMode.Visualization)
    {
      // Loads through the proposal that the component itself belongs to.
      lock (_lock)
      {
        return LoadAndInitConfiguratorVersion(configurationItem.Proposal, configurationItem, language,
          loadConfiguratorMode);
      }
    }

    /// <summary>
    /// Takes the proposal explicitly; loading is serialised by the instance lock.
    /// </summary>
    public LogicConfiguratorItem? LoadConfiguratorVersion(Proposal? proposal, ConfigurationItem configurationItem,
      string language, LoadConfiguratorMode loadConfiguratorMode = LoadConfiguratorMode.Visualization)
    {
      lock (_lock)
      {
        return LoadAndInitConfiguratorVersion(proposal, configurationItem, language, loadConfiguratorMode);
      }
    }

    /// <summary>
    /// Order of sources: the configurator already loaded in this session, then the global version
    /// cache, then the database. Returns null only when the database load fails.
    /// </summary>
    private LogicConfiguratorItem? LoadAndInitConfiguratorVersion(Proposal? proposal,
      ConfigurationItem configurationItem,
      string language, LoadConfiguratorMode loadConfiguratorMode)
    {
      // A reused configurator version still has the values of the previous component. Those values
      // are reset first, then overlaid with this component's global attributes, and the remaining
      // defaults are filled last.
      void InitFromCachedVersion()
      {
        EnsureAttributeLogicSuccessful(AttributeLogicExecuter.ResetAttributeValues(null, false, false));
        AssignValuesFromGlobalAttributesToLogicAttributes(configurationItem);
        EnsureAttributeLogicSuccessful(AttributeLogicExecuter.SetDefaultsForAttributes(null));
      }

      //// Even if logic item is equal
      //// .. we need to set the configurationItem and CurrentProposal anew
      //// .. so that the callback on information text modified can work
      LogicExecuterSettings.StartConfigurationItem = configurationItem;
      // The proposal may be null; it is stored as given.
      LogicExecuterSettings.CurrentProposal = proposal;

      // Both query caches are cleared on every load, including when the loaded configurator is
      // reused below.
      EnsureAttributeLogicSuccessful(AttributeLogicExecuter.ClearQueryCache());
      EnsureAttributeLogicSuccessful(StructureItemLogicExecuter.ClearQueryCache());

      // The configurator already loaded in this session is reused only when both the version and
      // the load mode match.
      if (LogicConfiguratorItem != null &&
        LogicConfiguratorItem.ConfiguratorVersionID == configurationItem.ConfiguratorVersionID &&
        LogicConfiguratorItem.LoadConfiguratorMode == loadConfiguratorMode)
      {
        InitFromCachedVersion();
        return LogicConfiguratorItem;
      }

      // With caching turned off by the system setting, the database is read each time a different
      // version or mode is loaded.
      if (IsCachingOfConfiguratorVersionsEnabled)
      {
        // Any error result, including a plain cache miss, falls through to the database load.
        var result =
          GetConfiguratorVersionFromCache(configurationItem.ConfiguratorVersionID, loadConfiguratorMode) as
            Ok<ConfiguratorVersionCacheItem>;
        if (result != null)
        {
          AssignFromVersionCache(result.Value);
          InitFromCachedVersion();
          return LogicConfiguratorItem;
        }
      }

      // Creates a new logic configurator item and its attributes; a null result returns null with
      // the start component already set above.
      var configuratorItem = LoadConfiguratorFromDatabase(configurationItem.ConfiguratorVersionID, language, loadConfiguratorMode);
      if (configuratorItem == null)
      {
        return null;
      }

      // Stored global attributes are loaded on demand inside this call when the component has none
      // yet.
      AssignValuesFromGlobalAttributesToLogicAttributes(configurationItem);

      // The global attributes have to be assigned before the logics are initialised, so the
      // defaults applied there only fill attributes that got no stored value.
      InitLogics(loadConfiguratorMode, null);

      // The loaded configurator holds the requested version as its first version entry, whose data
      // is copied onto the logic item.
      LogicConfiguratorItem.AssignFromConfiguratorVersion(configuratorItem.ConfiguratorVersions[0]);
      LogicConfiguratorItem.LoadConfiguratorMode = loadConfiguratorMode;

      // Localised GUI captions are filled only when the login language differs from the default
      // language.
      var basicLanguage = _sysSettingsService.GetParameterValue(SysSettingsParameter.DefaultLanguage);
      if (basicLanguage != language)
      {
        ConfiguratorHelper.FillGuiDefinitionLocalizedCaption(LogicConfiguratorItem.GuiDefinitions, language);
      }

      // Empty GUI definition values get their defaults in every language.
      ConfiguratorHelper.FillGuiDefinitionDefaultsWhenEmpty(LogicConfiguratorItem.GuiDefinitions);
      FillMissingAttributeDescriptions(LogicConfiguratorItem, language, basicLanguage);

      // The cache entry is added after localisation and fallback descriptions, so cached copies
      // already hold the texts of this login language.
      if (IsCachingOfConfiguratorVersionsEnabled)
      {
        ConfiguratorVersionCache.Add(LogicConfiguratorItem, AttributeLogicExecuter.LogicAttributes,
          StructureItemLogicExecuter.DictionaryLogicStructureItems);
      }

      return LogicConfiguratorItem;
    }

    /// <summary>
    /// The configurator item and the structure-item dictionary are taken from the cache entry as
    /// they are; only the attributes are copied.
    /// </summary>
    private void AssignFromVersionCache(ConfiguratorVersionCacheItem configuratorVersionCacheItem)
    {
      LogicExecuterSettings.LogicConfiguratorItem = configuratorVersionCacheItem.LogicConfiguratorItem;

      // Each session gets its own copies of the cached master-data attributes, so its values never
      // write into the shared cache entry.
      LogicExecuterSettings.LogicAttributes = new LogicAttributes();
      foreach (var logicAttribute in configuratorVersionCacheItem.MasterDataLogicAttributes.Values)
      {
        LogicExecuterSettings.LogicAttributes.Add(new LogicAttribute(logicAttribute));
      }

      LogicExecuterSettings.DictionaryLogicStructureItems =
        configuratorVersionCacheItem.DictionaryLogicStructureItems;
    }

    /// <summary>
    /// Order matters: defaults first, then rules linked to attributes, then dependencies built from
    /// those links, and structure items linked last.
    /// </summary>
    private void InitLogics(LoadConfiguratorMode loadConfiguratorMode, string? version)
    {
      EnsureAttributeLogicSuccessful(AttributeLogicExecuter.SetDefaultsForAttributes(null));
      LogicLinker.LinkAttributesToRuleheader(LogicConfiguratorItem!, AttributeLogicExecuter.LogicAttributes, version);
      BuildDependencies();
      // In attribute view structure items are neither created nor linked.
      if (loadConfiguratorMode != LoadConfiguratorMode.AttributeView)
      {
        LinkStructureItemLogic();
      }
    }

    /// <summary>
    /// Loads a configurator by its name, outside the instance lock and without the version cache.
    /// Returns null for an empty name, an unknown configurator or a version that cannot be found.
    /// </summary>
    public LogicConfiguratorItem? LoadConfiguratorByName(string configuratorName, string? language,
      string? version)
    {
      if (string.IsNullOrEmpty(configuratorName))
      {
        return null;
      }

      var configuratorItem =
        IdentityService.Repository<IConfiguratorRepository>().LoadByType(false).FirstOrDefault(item =>
          item.Name == configuratorName);
      if (configuratorItem == null)
      {
        return null;
      }

      var configuratorVersions =
        IdentityService.Repository<IConfiguratorVersionsRepository>().Load(configuratorItem.ConfiguratorID);

      // Without a version the last released version in load order is used; with one, the version
      // string must match exactly, whatever its release status.
      var configuratorVersion = string.IsNullOrEmpty(version)
        ? configuratorVersions.LastOrDefault(item =>
          item.ConfiguratorReleaseStatus == ConfiguratorReleaseStatus.Released)
        : configuratorVersions.FirstOrDefault(item => item.Version == version);
      if (configuratorVersion == null)
      {
        return null;
      }

      // This path always loads in visualization mode, so structure items are linked.
      var loadConfiguratorMode = LoadConfiguratorMode.Visualization;
      configuratorItem = LoadConfiguratorFromDatabase(configuratorVersion.ConfiguratorVersionID, language,
        loadConfiguratorMode);

      InitLogics(loadConfiguratorMode, null);

      LogicConfiguratorItem!.AssignFromConfiguratorVersion(configuratorItem?.ConfiguratorVersions?.FirstOrDefault());

      // Without a start component the values come from the session copy written by
      // SaveAttributesForCurrentConfigurator; with one, the attributes keep their defaults here.
      if (StartConfigurationItem == null)
      {
        LogicExecuter.AssignValuesFromGlobalAttributesToLogicAttributes(GlobalAttributesSessionCache,
          AttributeLogicExecuter.LogicAttributes);
      }

      return LogicConfiguratorItem;
    }

    /// <summary>
    /// Returns null for a null version ID or a version the repository cannot load; otherwise
    /// replaces the loaded configurator in the session and creates its attributes for the given
    /// language.
    /// </summary>
    private ConfiguratorItem? LoadConfiguratorFromDatabase(Guid? configuratorVersionID, string? language,
      LoadConfiguratorMode loadConfiguratorMode)
    {
      if (configuratorVersionID == null)
      {
        return null;
      }

      var configuratorItem = IdentityService.Repository<IConfiguratorRepository>()
        .LoadVersion(configuratorVersionID.Value, language, loadConfiguratorMode);

      if (configuratorItem == null)
      {
        return null;
      }

      LogicExecuterSettings.LogicConfiguratorItem = new LogicConfiguratorItem(configuratorItem);

      EnsureAttributeLogicSuccessful(AttributeLogicExecuter.CreateLogicAttributes(language, null));

      return configuratorItem;
    }

    /// <summary>
    /// Returns an error without message both when the key is absent and when the lookup finds
    /// nothing; callers only check for success.
    /// </summary>
    private Result<ConfiguratorVersionCacheItem> GetConfiguratorVersionFromCache(Guid? configuratorVersionID,
      LoadConfiguratorMode loadConfiguratorMode)
    {
      // A null version ID is a miss. The key combines version ID and load mode, so the same
      // version in another mode is a separate entry.
      if (!configuratorVersionID.HasValue ||
        !ConfiguratorVersionCache.Contains(LogicConfiguratorItem.BuildCacheKey(configuratorVersionID.Value,
          loadConfiguratorMode)))
      {
        return new Error<ConfiguratorVersionCacheItem>();
      }

      var configuratorVersionCacheItem =
        ConfiguratorVersionCache.FindInCache(configuratorVersionID, loadConfiguratorMode);
      if (configuratorVersionCacheItem == null)
      {
        return new Error<ConfiguratorVersionCacheItem>();
      }

      return new Ok<ConfiguratorVersionCacheItem>(configuratorVersionCacheItem);
    }

    /// <summary>
    ///   For usage for global attributes of pre configured components that are new ConfigurationitemTearoffClones
    ///   so global attributes of anther configurator are necessary as source values
    /// </summary>
    public void RefreshFromGlobalAttributes(Guid? sourceStartConfigurationItemID)
    {
      if (StartConfigurationItem == null)
      {
        return;
      }

      //// On component view configurator there is just either a global attribute assigned
      //// For this configuration item, or not at all
      //// So it makes no sense to load another global attributes
      if (sourceStartConfigurationItemID == null)
      {
        return;
      }

      //// If a change has happened in the meantime just don't use the data
      if (sourceStartConfigurationItemID != StartConfigurationItemID)
      {
        return;
      }

      // Global attributes already on the component are used as they are; they are read from the
      // database only when the component has none.
      AssignValuesFromGlobalAttributesToLogicAttributes(StartConfigurationItem);
    }

    /// <summary>
    /// Loads stored values on demand, then overlays them on the logic attributes; a null component
    /// passes null global attributes to the overlay.
    /// </summary>
    private void AssignValuesFromGlobalAttributesToLogicAttributes(ConfigurationItem? configurationItem)
    {
      if (configurationItem != null && configurationItem.GlobalAttributes == null)
      {
        IdentityService.Repository<IGlobalAttributesRepository>().LoadGlobalAttributesToConfigurationitem(configurationItem, null);
      }

      LogicExecuter.AssignValuesFromGlobalAttributesToLogicAttributes(configurationItem?.GlobalAttributes,
        AttributeLogicExecuter.LogicAttributes);
    }

    /// <summary>
    /// The argument must not be null: its version and load mode are read right after it is stored.
    /// </summary>
    public void LinkLogicsAndAttributes(LogicConfiguratorItem? configuratorItemToLink)
    {
      LogicExecuterSettings.LogicConfiguratorItem = configuratorItemToLink;

      var language = IdentityService.LoginLanguage;

      // Attributes are created in the login language, not in a language chosen by the caller.
      EnsureAttributeLogicSuccessful(AttributeLogicExecuter.CreateLogicAttributes(language,
        LogicConfiguratorItem!.Version));

      InitLogics(LogicConfiguratorItem.LoadConfiguratorMode, LogicConfiguratorItem.Version);
    }

    /// <summary>
    /// Rebuilds the dependency links between attributes; a failure throws.
    /// </summary>
    public void BuildDependencies()
    {
      using var debugStopWatch = new DebugStopWatch(nameof(BuildDependencies));
      EnsureAttributeLogicSuccessful(AttributeLogicExecuter.BuildDependencies());
    }

    /// <summary>
    /// Creates the logic structure items and links them to the rule headers; InitLogics calls it
    /// without a version.
    /// </summary>
    private void LinkStructureItemLogic(string? version = null)
    {
      StructureItemLogicExecuter.CreateLogicStructureItems();
      LogicLinker.LinkStructureItemsToRuleheader(LogicConfiguratorItem, StructureItemLogicExecuter.DictionaryLogicStructureItems, version);
    }

    /// <summary>
    /// Returns the repository's versions of a configurator as they are.
    /// </summary>
    public IEnumerable<ConfiguratorVersionItem> LoadVersionsForConfiguratorItem(Guid configuratorID)
    {
      return IdentityService.Repository<IConfiguratorVersionsRepository>().Load(configuratorID);
    }

    /// <summary>
    ///   Only for current GlobalAttributes
    /// </summary>
    public CoreErrorInfo SaveAttributesForCurrentConfigurator()
    {
      // Attributes that are missing or not relevant are never saved.
      bool HasAttributeToBeSaved(LogicAttribute? logicAttribute)
      {
        if (logicAttribute is not { IsRelevant: true })
        {
          return false;
        }

        // Empty values are saved only for logic-type attributes, and only when the system setting
        // asks for empty configurator attributes to be assigned.
        return !string.IsNullOrEmpty(logicAttribute.AttributeValue) ||
          (_sysSettingsService.IsSystemSettingEnabled(SysSettingsParameter.AssignEmptyAttributesFromConfigurator) &&
            logicAttribute.LogicAttributeType == LogicAttributeType.Logic);
      }
      
      //// For the view configurator there must not be any saving at all.
      //// because otherwise predefined global attribute values from pre configured components
      //// could be overwritten with default configurator values for the subsequent configuring calculation
      if (StartConfigurationItem != null && IsComponentViewOnly)
      {
        return null;
      }

      using var debugStopWatch = new DebugStopWatch("SaveGlobalAttributesForCurrentConfigurator");

      // Stored global attributes are loaded first, so existing rows are updated instead of
      // duplicated.
      if (StartConfigurationItem != null && StartConfigurationItem.GlobalAttributes == null)
      {
        IdentityService.Repository<IConfigurationRepository>().LoadGlobalAttributes(StartConfigurationItem);
      }
      
      // Without a start component a new empty collection is used; nothing goes to the database
      // then and the collection ends up in the session cache.
      var globalAttributes = StartConfigurationItem != null ? StartConfigurationItem.GlobalAttributes : new GlobalAttributes();

      // Only reached when loading left the start component without global attributes.
      if (globalAttributes == null)
      {
        return null;
      }

      // Collects rows marked as deleted; they stay in the collection until after the save.
      var listForRemoval = new List<GlobalAttribute>();
      //// Modified or deleted
      for (var i = globalAttributes.Count - 1; i >= 0; i--)
      {
        // Each stored row is checked against its current logic attribute: rows for irrelevant,
        // missing or empty attributes are marked deleted, as are multi-select values that are no
        // longer selected.
        var globalAttribute = globalAttributes[i];

        //// Either by ConfiguratorAttributeID or by name
        var logicAttribute = AttributeLogicExecuter.LogicAttributes.FindByName(globalAttribute.AttributeName, false);
        // A name match counts only when its configurator attribute ID matches too; otherwise the
        // row is looked up by ID. Example: a renamed attribute is still found by ID, and a new
        // attribute reusing an old name is not taken for it.
        if (logicAttribute != null &&
          logicAttribute.ConfiguratorAttribute.ConfiguratorAttributeID != globalAttribute.ConfiguratorAttributeID)
        {
          logicAttribute = null;
        }

        if (logicAttribute == null)
        {
          logicAttribute = AttributeLogicExecuter.LogicAttributes.FindByID(globalAttribute.ConfiguratorAttributeID);
        }

        if (!HasAttributeToBeSaved(logicAttribute))
        {
          listForRemoval.Add(globalAttribute);
          globalAttribute.MarkAsDeleted();
        }
        else if (logicAttribute!.IsMultiselect && !logicAttribute.RangeItems.IsValueSelected(globalAttribute.AttributeValue))
        {
          //// Remove at server if it is a false value in multi select attribute
          //// Otherwise the false value would always be assigned as default at client
          listForRemoval.Add(globalAttribute);
          globalAttribute.MarkAsDeleted();
        }
      }

      //// Added
      if (AttributeLogicExecuter?.LogicAttributes != null)
      {
        var logicAttributes = AttributeLogicExecuter.LogicAttributes.ToArray();
        for (var i = 0; i < logicAttributes.Length; i++)
        {
          var attribute = logicAttributes[i];
          // Attributes that fail the same test as in the deletion loop add or update nothing.
          if (!HasAttributeToBeSaved(attribute))
          {
            continue;
          }

          // Is multi select
          if (attribute.IsMultiselect)
          {
            // Only the first selected value of a multi-select attribute carries the special
            // requirement, so it is not repeated on every value row.
            var isFirstMultiSelect = true;
            // Example: a multi-select attribute with A and B selected gives two rows, matched by
            // attribute ID and value; only the row for A gets the special requirement.
            foreach (var logicAttributeRangeItem in attribute.RangeItems)
            {
              if (!logicAttributeRangeItem.IsSelected)
              {
                continue;
              }

              var globalMerkmalDbo = globalAttributes.FirstOrDefault(item =>
                item.ConfiguratorAttributeID == attribute.ConfiguratorAttribute.ConfiguratorAttributeID &&
                item.AttributeValue == logicAttributeRangeItem.AttributeValue);

              BuildGlobalAttribute(globalAttributes, globalMerkmalDbo, attribute,
                logicAttributeRangeItem.AttributeValue, isFirstMultiSelect);

              isFirstMultiSelect = false;
            }
          }
          else
          {
            // A single-value attribute uses at most one row, found by configurator attribute ID;
            // BuildGlobalAttribute creates it when missing.
            var globalAttribute = globalAttributes.FirstOrDefault(item =>
              item.ConfiguratorAttributeID == attribute.ConfiguratorAttribute.ConfiguratorAttributeID);

            BuildGlobalAttribute(globalAttributes, globalAttribute, attribute, attribute.AttributeValue);
          }
        }
      }

      // The database path runs only with a start component and a non-empty collection; rows marked
      // deleted count as items here.
      if (StartConfigurationItem != null && globalAttributes.HasItems())
      {
        // A protocol of the global attributes is written before the save; when that fails, the
        // save is skipped and the protocol error is returned.
        var errorInfoProtocol =
          _configurationProtocolService.CreateProtocolForGlobalAttributes(StartConfigurationItem);
        if (errorInfoProtocol == null)
        {
          // The bulk insert is only used when every entry is new. Any mix with modified or deleted
          // entries goes through the repository save.
          if (globalAttributes.All(x => x.State() == ObjectState.Added))
          {
            // A bulk insert error is turned into a core error carrying the short message.
            var result = BulkInsertGlobalAttributes(globalAttributes);
            if (!result.Successful)
            {
              errorInfoProtocol = new CoreErrorInfo(new Exception(result.ShortMessage));
            }
          }
          else
          {
            // The repository save handles mixed states, including the rows marked deleted above.
            errorInfoProtocol = IdentityService.Repository<IGlobalAttributesRepository>()
              .Save(globalAttributes);
          }
        }

        if (errorInfoProtocol != null)
        {
          return errorInfoProtocol;
        }
      }

      // Deleted entries leave the collection only after the save has persisted their deletion.
      foreach (var globalMerkmalDbo in listForRemoval)
      {
        globalAttributes.Remove(globalMerkmalDbo);
      }

      // The start component itself is saved only when it is marked modified.
      if (StartConfigurationItem?.State() == ObjectState.Modified)
      {
        return IdentityService.Repository<IConfigurationRepository>().Save(StartConfigurationItem);
      }

      // Without a start item the values live only in the session cache; LoadConfiguratorByName
      // reads them back from there.
      if (StartConfigurationItem == null)
      {
        GlobalAttributesSessionCache = globalAttributes;
      }

      return null;
    }

    /// <summary>
    /// Creates the row when none is given and adds it to the collection, then copies the logic
    /// attribute's current state onto it; an existing row is updated in place.
    /// </summary>
    private GlobalAttribute BuildGlobalAttribute(GlobalAttributes globalAttributes,
      GlobalAttribute? globalAttribute, LogicAttribute logicAttribute, string? attributeValue, bool assignSpecialRequirement = true)
    {
      if (globalAttribute == null)
      {
        globalAttribute = new GlobalAttribute
        {
          Name = logicAttribute.Name,
          Description = logicAttribute.Description
        };

        globalAttributes.Add(globalAttribute);
      }

      // A new ID is generated only while the row has none, so existing rows keep their IDs.
      if (globalAttribute.GlobalConfigurationAttributeID == Guid.Empty)
      {
        globalAttribute.GlobalConfigurationAttributeID = Guid.NewGuid();
      }

      globalAttribute.ComponentID = StartConfigurationItem?.ComponentID;
      globalAttribute.InternalProposalID = StartConfigurationItem?.InternalProposalID;
      globalAttribute.Unit = logicAttribute.ConfiguratorAttribute.Unit;
      globalAttribute.ConfiguratorAttributeID = logicAttribute.ConfiguratorAttribute.ConfiguratorAttributeID;
      globalAttribute.VariableDataType = logicAttribute.ConfiguratorAttribute.AttributeType;
      globalAttribute.ValueSource = (int)logicAttribute.ValueSource;
      globalAttribute.RequirementStatus = logicAttribute.RequirementStatus;
      // Multi-select rows after the first get null here.
      globalAttribute.SpecialRequirement = assignSpecialRequirement ? logicAttribute.SpecialRequirement : null;
      globalAttribute.InformationText = logicAttribute.InformationText;
      // Visible attributes store null instead of 0.
      globalAttribute.IsInvisible = !logicAttribute.IsVisible ? 1 : null;
      globalAttribute.AttributeValue = attributeValue;

      // Range attributes also store the selected value's ID and its localised description.
      if (logicAttribute.LogicAttributeType == LogicAttributeType.Range)
      {
        var attributeValueIDPrev = globalAttribute.AttributeValueID;
        globalAttribute.AttributeValueID = logicAttribute.RangeItems.GetIDForAttributeValue(attributeValue);
        globalAttribute.AttributeValueDescription =
          logicAttribute.RangeItems.GetLocalizedValueForAttributeValue(attributeValue);
        // When the selected value changed, the per-language descriptions of the old value are
        // cleared.
        if (attributeValueIDPrev != globalAttribute.AttributeValueID)
        {
          globalAttribute.AttributeValueDescriptionsByLanguage = null;
        }
      }

      return globalAttribute;
    }

    /// <summary>
    /// A null or empty attribute name means all attributes: a reset covers all, defaults are set
    /// again and the full logic runs. With a name only that attribute is reset and run. Failures
    /// throw.
    /// </summary>
    public void RunAttributeLogic(string? attributeName, bool resetValues, bool ignoreFixedAttributes)
    {
      lock (_lock)
      {
        // Waits for any running attribute logic to finish first, so two runs never overlap on the
        // same attributes.
        EnsureAttributeLogicSuccessful(AttributeLogicExecuter.WaitForLogicFinished().GetAwaiter().GetResult());

        // Resets only when requested; ignoreFixedAttributes is passed through to the reset.
        if (resetValues)
        {
          EnsureAttributeLogicSuccessful(AttributeLogicExecuter.ResetAttributeValues(attributeName,
            ignoreFixedAttributes, true));

          // Defaults are set again only after a full reset; resetting a single attribute keeps its
          // value as reset.
          if (string.IsNullOrEmpty(attributeName))
          {
            EnsureAttributeLogicSuccessful(AttributeLogicExecuter.SetDefaultsForAttributes(attributeName));
          }
        }

        if (!string.IsNullOrEmpty(attributeName))
        {
          EnsureAttributeLogicSuccessful(AttributeLogicExecuter.RunForSingleAttribute(attributeName));
        }
        else
        {
          EnsureAttributeLogicSuccessful(AttributeLogicExecuter.Run(true));
        }
      }
    }

    /// <summary>
    /// Returns the executer's collection itself, so callers see later changes to it.
    /// </summary>
    public IEnumerable<LogicAttribute> GetLogicAttributes()
    {
      return AttributeLogicExecuter.LogicAttributes;
    }

    /// <summary>
    /// Sequential numbers start at 1 in executer order. IsComponentViewOnly is read once, since
    /// each read validates and may clear the locked release status.
    /// </summary>
    private IList<ConfiguratorAttributeInfo> BuildCurrentConfiguratorAttributeInfos()
    {
      var attributeInfos = new List<ConfiguratorAttributeInfo>();

      if (AttributeLogicExecuter?.LogicAttributes != null)
      {
        var i = 0;
        var isComponentViewOnly = IsComponentViewOnly;
        foreach (var logicAttribute in AttributeLogicExecuter.LogicAttributes)
        {
          i++;
          var configuratorAttributeInfo = CreateConfiguratorAttributeInfo(logicAttribute, i, isComponentViewOnly);
          attributeInfos.Add(configuratorAttributeInfo);
        }
      }

      return attributeInfos;
    }

    /// <summary>
    /// Builds infos for all attributes, then marks those the attribute-filter script did not keep
    /// as hidden. Without a loaded configurator no filtering happens.
    /// </summary>
    public IList<ConfiguratorAttributeInfo> GetActiveConfiguratorAttributes()
    {
      var attributeInfos = BuildCurrentConfiguratorAttributeInfos();

      if (LogicConfiguratorItem == null)
      {
        return attributeInfos;
      }

      // Set by the script call; invoked at the end whether or not the script failed.
      DisposeScriptContextDelegate? disposeScriptContextDelegate = null;

      // The attribute-filter script runs once per loaded configurator. A script change in
      // maintenance resets the flag so it runs again. If the script fails, filtering is retried on
      // the next call.
      if (!LogicConfiguratorItem.IsConfiguratorAttributeFilteringDone)
      {
        var programEventOperationResult = ProgramEventService.ShowingConfiguratorAttributes(
          new ShowingConfiguratorAttributesArgs
          {
            ConfiguratorAttributes = LogicConfiguratorItem.ConfiguratorAttributes.AsQueryable(),
            ConfiguratorRootElement = StartConfigurationItem != null
              ? StartConfigurationItem.Element
              : LogicConfiguratorItem.ConstructionKitHeader?.ConstructionKit?.ROOT?.Element
          },
          out var showingConfiguratorAttributesReturnArgs, out disposeScriptContextDelegate);
        // With script errors the flag stays false and the filter is tried again on the next call.
        if (!programEventOperationResult.HasErrors)
        {
          LogicConfiguratorItem.FilteredConfiguratorAttributes =
            showingConfiguratorAttributesReturnArgs?.FilteredConfiguratorAttributes;
          LogicConfiguratorItem.IsConfiguratorAttributeFilteringDone = true;
        }
      }

      // A successful script that returns no filtered list hides nothing.
      if (LogicConfiguratorItem.IsConfiguratorAttributeFilteringDone &&
        LogicConfiguratorItem.FilteredConfiguratorAttributes != null)
      {
        // Matching is by name. Example: attributes A, B and C with a filtered list of A and C mark
        // only B as hidden.
        foreach (var attributeInfo in attributeInfos.Where(item => !LogicConfiguratorItem
          .FilteredConfiguratorAttributes.Any(filteredAttribute => filteredAttribute.Name == item.Name)))
        {
          attributeInfo.IsHiddenByScript = true;
        }
      }

      // Releases the script context after the infos are marked; it is null when the script did not
      // run.
      disposeScriptContextDelegate?.Invoke();

      return attributeInfos;
    }

    /// <summary>
    /// Copies client values back into the logic attributes by name; names with no logic attribute
    /// are skipped and relevance is not copied. Nothing happens when no attributes are loaded.
    /// </summary>
    public void InitializeFromConfiguratorAttributes(IEnumerable<ConfiguratorAttributeInfo> attributeInfos)
    {
      if (AttributeLogicExecuter?.LogicAttributes == null ||
        !AttributeLogicExecuter.LogicAttributes.Any())
      {
        return;
      }

      foreach (var configuratorAttributeInfo in attributeInfos)
      {
        var logicAttribute = AttributeLogicExecuter.LogicAttributes.FindByName(configuratorAttributeInfo.Name, false);
        if (logicAttribute != null)
        {
          logicAttribute.AttributeValue = configuratorAttributeInfo.AttributeValue;
          logicAttribute.ValueSource = configuratorAttributeInfo.ValueSource;
          logicAttribute.SpecialRequirement = configuratorAttributeInfo.SpecialRequirement;
          logicAttribute.RequirementStatus = configuratorAttributeInfo.RequirementStatus;
          logicAttribute.InformationText = configuratorAttributeInfo.InformationText;
        }
      }
    }

    /// <summary>
    /// Builds the client view of one logic attribute: its state, the value range with selection
    /// flags, text values per language when available, and the names of dependent, influencing and
    /// bidirectional attributes.
    /// </summary>
    public ConfiguratorAttributeInfo CreateConfiguratorAttributeInfo(LogicAttribute logicAttribute, int sequentialNumber, bool isComponentViewOnly)
    {
      var configuratorAttributeInfo = new ConfiguratorAttributeInfo
      {
        ConfiguratorAttribute = logicAttribute.ConfiguratorAttribute,
        ID = logicAttribute.ConfiguratorAttribute.ConfiguratorAttributeID,
        SequentialNumber = sequentialNumber,
        IsVisible = logicAttribute.IsVisible,
        IsRelevant = logicAttribute.IsRelevant,
        IsMultiselect = logicAttribute.IsMultiselect,
        IsViewOnly = logicAttribute.IsViewOnly,
        ValueSource = logicAttribute.ValueSource,
        IsValid = logicAttribute.IsValid,
        IsValueChanged = logicAttribute.IsValueChanged,
        AttributeValue = logicAttribute.AttributeValue,
        NumericRange = logicAttribute.NumericRange,
        SpecialRequirement = logicAttribute.SpecialRequirement,
        RequirementClass = logicAttribute.ConfiguratorAttribute.RequestClass,
        RequirementStatus = logicAttribute.RequirementStatus,
        IsSpecialRequirementDisabled = logicAttribute.IsSpecialRequirementDisabled,
        InformationText = logicAttribute.InformationText,
        IsComponentViewOnly = isComponentViewOnly,
        RuleNumberResult = logicAttribute.RuleNumberResult
      };

      // False when the attribute has no range items object.
      configuratorAttributeInfo.HasSpecialValuesAllowed = logicAttribute.RangeItems?.HasSpecialValuesAllowed == true;
      configuratorAttributeInfo.ModifierID = logicAttribute.ModifierID;
      configuratorAttributeInfo.ModifyDate = logicAttribute.ModifyDate;
      // The object is complete at this point; the range and the dependency lists below are added
      // to the same instance that gets returned.
      var configuratorAttributeInfoIn = configuratorAttributeInfo;

      var range = new List<ConfiguratorAttributeValueInfo>();
      foreach (var logicAttributeRangeItem in logicAttribute.RangeItems)
      {
        // Each value info gets the image service's loader for its image ID.
        var configuratorAttributeValueInfo = new ConfiguratorAttributeValueInfo(_imageService.GetImage)
        {
          AttributeValue = logicAttributeRangeItem.AttributeValue,
          IsSelectable = logicAttributeRangeItem.IsSelectable,
          IsSelected = logicAttributeRangeItem.IsSelected,
          IsNotMultiSelectable = logicAttributeRangeItem.MasterDataLogicAttributeRangeItem.IsNotMultiselectable,
          ConfiguratorAttributeValueID =
            logicAttributeRangeItem.MasterDataLogicAttributeRangeItem.AttributeValueID,
          SequentialNumber = logicAttributeRangeItem.MasterDataLogicAttributeRangeItem.SequentialNumber,
          ImageID = logicAttributeRangeItem.MasterDataLogicAttributeRangeItem.ImageID,
          IsSpecialValue = logicAttributeRangeItem.MasterDataLogicAttributeRangeItem.IsSpecialValue
        };

        range.Add(configuratorAttributeValueInfo);
      }

      configuratorAttributeInfo.Range = range;

      // Text values per language are set only when the executer has them for this attribute.
      if (AttributeLogicExecuter.TryGetTextAttributeValuesByLanguage(logicAttribute, out var textAttributeValuesByLanguage))
      {
        configuratorAttributeInfo.TextAttributeValuesByLanguage = textAttributeValuesByLanguage;
      }

      // Only the keys of the master-data dependency dictionaries are handed to the client.
      configuratorAttributeInfo.DependendAttributes =
        logicAttribute.MasterDataLogicAttribute.DependentAttributes.Keys;
      configuratorAttributeInfo.InfluencingAttributes =
        logicAttribute.MasterDataLogicAttribute.InfluencingAttributes.Keys;
      configuratorAttributeInfo.BidirectionalAttributes =
        logicAttribute.MasterDataLogicAttribute.BidirectionalAttributes.Keys;

      return configuratorAttributeInfoIn;
    }

    /// <summary>
    /// Example: a manual input gets ManuallyInput; a non-manual call gets User, or Script when it
    /// comes from the script engine.
    /// </summary>
    public void SetAttributeValue(Guid configuratorAttributeID, string attributeValue, bool isManuallyInput = true)
    {
      var valueSource = isManuallyInput
        ? LogicAttributeValueSource.ManuallyInput
        : LogicAttributeValueSource.User;

      if (!isManuallyInput && CommonUtils.IsCalledByScriptEngine())
      {
        valueSource = LogicAttributeValueSource.Script;
      }

      SetAttributeValue(configuratorAttributeID, attributeValue, valueSource);
    }

    /// <summary>
    /// Does nothing for an unknown ID. A snapshot of the old value is taken before any change.
    /// </summary>
    private void SetAttributeValue(Guid configuratorAttributeID, string attributeValue,
      LogicAttributeValueSource attributeValueSource)
    {
      var logicAttribute = AttributeLogicExecuter.LogicAttributes.FindByID(configuratorAttributeID);
      if (logicAttribute == null)
      {
        return;
      }

      EnsureAttributeLogicSuccessful(AttributeLogicExecuter.SnapshotLogicAttributeValue(logicAttribute));

      // A value entered manually can only be replaced by another manual entry; user and script
      // values leave it untouched.
      if (attributeValueSource == LogicAttributeValueSource.ManuallyInput || !logicAttribute.IsValueManually)
      {
        // A script that sets an empty value restores the default instead of storing the empty
        // string.
        if (string.IsNullOrEmpty(attributeValue) &&
          attributeValueSource == LogicAttributeValueSource.Script)
        {
          EnsureAttributeLogicSuccessful(logicAttribute.SetValueFromDefault());
        }
        else
        {
          // Non-empty values, and empty values from users or manual input, are stored together
          // with their source.
          logicAttribute.ValueSource = attributeValueSource;

          // While the logic is suspended the value change is wrapped in an update block, which
          // keeps the change from triggering logic.
          if (AttributeLogicExecuter.IsLogicSuspended)
          {
            logicAttribute.BeginUpdate();
          }

          logicAttribute.AttributeValue = attributeValue;

          if (AttributeLogicExecuter.IsLogicSuspended)
          {
            logicAttribute.EndUpdate();
          }
        }
      }
    }

    /// <summary>
    ///   No recalculation should happen here, only visual properties should be changed
    /// </summary>
    public void SetAttributeValueSource(Guid configuratorAttributeID, int attributeValueSource)
    {
      // Unknown IDs are ignored; the integer is cast to the value-source enum as given.
      var logicAttribute = AttributeLogicExecuter.LogicAttributes.FindByID(configuratorAttributeID);

      if (logicAttribute != null)
      {
        logicAttribute.ValueSource = (LogicAttributeValueSource)attributeValueSource;
      }
    }

    /// <summary>
    /// Copies special requirement, requirement status, value source and information text. Example:
    /// toggling special values on an attribute that has them reruns that attribute's logic; a
    /// changed special requirement raises the modified event afterwards.
    /// </summary>
    public void SetAttributeProperties(ConfiguratorAttributeInfo configuratorAttributeInfo)
    {
      var logicAttribute = AttributeLogicExecuter.LogicAttributes.FindByID(configuratorAttributeInfo.ID);
      if (logicAttribute != null)
      {
        // Compared before the copy, since the copy makes both values equal.
        var instantLogicExecutionRequired =
          logicAttribute.SpecialRequirement != configuratorAttributeInfo.SpecialRequirement;

        logicAttribute.SpecialRequirement = configuratorAttributeInfo.SpecialRequirement;
        logicAttribute.RequirementStatus = configuratorAttributeInfo.RequirementStatus;
        logicAttribute.ValueSource = configuratorAttributeInfo.ValueSource;
        logicAttribute.InformationText = configuratorAttributeInfo.InformationText;

        // The special-values flag is only taken over for attributes that have special values.
        if (logicAttribute.HasSpecialValues)
        {
          var specialValuesAllowedChanged = logicAttribute.RangeItems.HasSpecialValuesAllowed !=
            configuratorAttributeInfo.HasSpecialValuesAllowed;

          logicAttribute.RangeItems.HasSpecialValuesAllowed = configuratorAttributeInfo.HasSpecialValuesAllowed;

          if (specialValuesAllowedChanged)
          {
            RunAttributeLogic(configuratorAttributeInfo.Name, false, false);
          }
        }

        // The event fires after all properties, including the special-values flag, are in place.
        if (instantLogicExecutionRequired)
        {
          ProgramEventService!.AttributeSpecialRequirementModified(configuratorAttributeInfo);
        }
      }
    }

    public TreeStructure<LogicTraceInfo>? GetLogicTrace(bool isTraceForAttributeLogic)
    {
      return isTraceForAttributeLogic ? AttributeLogicExecuter.TreeLogicTrace : StructureItemLogicExecuter.TreeLogicTrace;
    }

    /// <summary>
    /// Meant to be paired with EndUpdateAttributeLogic; both throw on a failed result.
    /// </summary>
    public void BeginUpdateAttributeLogic()
    {
      EnsureAttributeLogicSuccessful(AttributeLogicExecuter.BeginUpdateLogic());
    }

    public void EndUpdateAttributeLogic()
    {
      EnsureAttributeLogicSuccessful(AttributeLogicExecuter.EndUpdateLogic());
    }

    /// <summary>
    ///   So after this method has been called it is possible to do a recalculation on attribute logic changed
    /// </summary>
    protected void ResetAttributeLogicSuspension()
    {
      EnsureAttributeLogicSuccessful(AttributeLogicExecuter.ResetLogicSuspension());
    }

    /// <summary>
    /// Runs the structure logic only and returns its configuration; nothing is merged or saved, and
    /// a failure throws.
    /// </summary>
    public Configuration? RunStructureItemLogic()
    {
      var result = StructureItemLogicExecuter.Run();
      EnsureAttributeLogicSuccessful(result);
      return result.Value;
    }

    /// <summary>
    /// Runs the structure logic. With a start branch it also merges the result into the proposal,
    /// runs element and Configured scripts and saves. Without one it just returns the raw logic
    /// result, which is the maintenance test-mode path. Returns null when the OnConfiguring script
    /// aborts or a save fails.
    /// </summary>
    public Configuration? RunStructureItemLogic(
      TreeStructureItem<ConfigurationItem>? configurationTreeItemForConfigurator, out string errorMessage,
      bool skipShowConfiguratorStatusOnClient = false, bool mustCreateStatusReport = true)
    {
      // Stays null on success; set by a failed save or by an exception from the element scripts.
      errorMessage = null!;

      // Status messages and timing are only produced when the client display is not skipped.
      Stopwatch? stopwatchOverall = null;
      if (!skipShowConfiguratorStatusOnClient)
      {
        stopwatchOverall = StartTimeForStatusMessage("StartConfiguring", configurationTreeItemForConfigurator);
      }

      if (configurationTreeItemForConfigurator != null)
      {
        TraceLogHelper.Log($"Run Configure: Fire OnConfiguring [{configurationTreeItemForConfigurator}]");

        // The configuring script can abort the run before any structure logic runs; the current
        // proposal must be set.
        if (!FireOnConfiguringEvent(CurrentProposal!, configurationTreeItemForConfigurator.Value))
        {
          TraceLogHelper.Log($"OnConfiguring aborted [{configurationTreeItemForConfigurator}]");

          if (!skipShowConfiguratorStatusOnClient)
          {
            ShowConfiguratorStatusOnClient(stopwatchOverall, "ConfigurationAbortedByScriptOnConfiguring",
              configurationTreeItemForConfigurator);
          }

          return null;
        }
      }

      TraceLogHelper.Log($"Run Configure: Execute Selection Logic [{configurationTreeItemForConfigurator}]");

      // Failures in the structure logic throw instead of returning null.
      var result = StructureItemLogicExecuter.Run();
      EnsureAttributeLogicSuccessful(result);
      var configurationResult = result.Value;

      Configuration? configuration;
      if (configurationTreeItemForConfigurator != null)
      {
        // The generator merges the logic result into the start branch; it is also used below for
        // duplicate checks, the status report and the removal of deleted items.
        var configurationBranchGenerator =
          new ConfigurationBranchGenerator(configurationTreeItemForConfigurator, configurationResult, this,
            CurrentProposal?.ReferenceDate, _sysSettingsService,
            _customDefinitionsService, _configurationProtocolService, ConfigurationService, mustCreateStatusReport,
            ProgramEventService, IdentityService);

        //// Results of configuration are added to the Proposal Children (Configuration)
        //// .. Means that all created items ListItemState.New have to be have been merged into the configurationTreeItemForConfigurator!
        //// (specified by booleanConfiguratorItemCalculationResult.MergedWithParentResult == true
        //// or automatically by ProposalChildrenManager (ConfigurationItem.Parent Diagram to Configuration.. e.g. XXX ==> Configuration)
        TraceLogHelper.Log(
          $"Run Configure: Add Items to Proposal and Save [{configurationTreeItemForConfigurator}]");

        // This already saves once. The second save after the Configured event keeps the changes
        // that scripts make.
        var coreErrorInfo = AddLocalConfigurationToProposal(configurationTreeItemForConfigurator,
          configurationBranchGenerator);
        // On a failed first save the method returns null before any script runs.
        if (coreErrorInfo != null)
        {
          errorMessage = coreErrorInfo.Message;
          return null;
        }

        // The new configuration wraps the whole proposal tree from its root, not just the
        // configured branch.
        configuration = new Configuration(configurationTreeItemForConfigurator.Root.RootTreeItem!);

        try
        {
          TraceLogHelper.Log(
            $"Run Configure: ExecuteElementScripts [{configurationTreeItemForConfigurator}]");
          ExecuteElementScripts(configurationTreeItemForConfigurator);
        }
        catch (Exception ex)
        {
          errorMessage = ex.Message;
        }

        // Runs even when the element scripts threw; the script error stays in the error message
        // while the configuration is still returned.
        configurationBranchGenerator.CheckDuplicatesOfReleasedComponents(StatusReportItemInfos);

        // The start component is marked valid even when the element scripts failed.
        configurationTreeItemForConfigurator.Value.ConfiguratorValidity = ConfiguratorValidityStatus.Valid;

        // A snapshot of the branch, taken before header substitution and the Configured script,
        // lets CheckStatusReport find items those steps added or removed.
        List<StatusReportItemInfo>? statusReportItemInfosTemp = null;
        if (configurationBranchGenerator.MustCreateStatusReport)
        {
          statusReportItemInfosTemp = new List<StatusReportItemInfo>();

          var configurationTreeItemsFlatList =
            configurationTreeItemForConfigurator.GetFlatList();

          foreach (var configurationTreeItem in configurationTreeItemsFlatList)
          {
            ConfigurationBranchGenerator.BuildStatusReportItem(statusReportItemInfosTemp, configurationTreeItem,
              ObjectState.Added);
          }
        }

        // Proposal header data is substituted only when the configurator has such data and no
        // ancestor has its own configurator.
        SetProposalHeaderDataFromConfigurator();

        TraceLogHelper.Log($"Run Configure: Fire OnConfigured [{configurationTreeItemForConfigurator}]");

        // The first flat-list entry is the start item itself, so only its descendants are fetched.
        configurationTreeItemForConfigurator.GetFlatList()?.Skip(1).ForEach(item =>
        {
          //// Refresh CalculationDataClasses for performance reasons so that ExpandNewConfigurationItemsResult does not query for database values
          CalculationDataService.Fetch(CurrentProposal!, item.Value, false);
        });

        // Configured scripts see the saved branch with refreshed calculation data.
        ProgramEventService.Configured(CurrentProposal!, configurationTreeItemForConfigurator, this);

        // Only when a snapshot was taken, that is when the generator creates a status report.
        if (statusReportItemInfosTemp != null)
        {
          CheckStatusReport(configurationTreeItemForConfigurator, StatusReportItemInfos, statusReportItemInfosTemp);
        }

        TraceLogHelper.Log(
          $"Run Configure: SaveAndRemoveDeletedItems [{configurationTreeItemForConfigurator}]");
        // This save persists changes made by the Configured script and then removes deleted items
        // from the tree.
        coreErrorInfo = SaveAndRemoveDeletedItems(configurationBranchGenerator);
        if (coreErrorInfo != null)
        {
          errorMessage = coreErrorInfo.Message;
          return null;
        }
      }
      else
      {
        // Without a start branch the raw logic result is returned; no event, save or status report
        // happens.
        configuration = configurationResult;
      }

      if (!skipShowConfiguratorStatusOnClient)
      {
        StopTimeForStatusMessage(stopwatchOverall, "FinishedConfiguring", configurationTreeItemForConfigurator);
      }

      return configuration;
    }

    /// <summary>
    /// Merges the regeneration report with the current branch state. The first list is the report
    /// that is kept and edited in place; the second is the snapshot of the branch taken before the
    /// scripts ran. Both lists must be non-null.
    /// </summary>
    private void CheckStatusReport(TreeStructureItem<ConfigurationItem> configurationTreeItemForConfigurator,
      List<StatusReportItemInfo>? statusReportItemInfos, List<StatusReportItemInfo>? statusReportItemInfosToCompare)
    {
      // Entries to drop are collected first and removed at the end, since the lists are still read
      // while searching.
      var statusReportItemInfosForRemoval = new List<StatusReportItemInfo>();

      //// Remove quantity change if not manually changed
      foreach (var statusReportItemInfo in statusReportItemInfos)
      {
        // Example: a quantity change from 2 whose component has quantity 2 again is dropped; a
        // component that is no longer in the proposal keeps its entry.
        if (statusReportItemInfo.Type == StatusReportItemType.QuantityChanged)
        {
          var configurationItem = CurrentProposal!.Configuration.FindInBreadth(item =>
            item.ComponentID == statusReportItemInfo.ChangedComponentID);
          if (configurationItem != null)
          {
            var quantity = configurationItem.Quantity;
            // A quantity change that ended at its old value again is no change, so the entry is
            // dropped.
            if (quantity.Equals(statusReportItemInfo.OldQuantity))
            {
              statusReportItemInfosForRemoval.Add(statusReportItemInfo);
            }
          }
        }
      }

      //// Ignored on ItemTearoffClone regeneration only
      //// .. and these clones are also not displayed in the div_statusreport
      var configurationTreeItemsFlatList =
        configurationTreeItemForConfigurator.GetFlatList()!;

      //// Add items that become part of new configuration
      foreach (var configurationTreeItem in configurationTreeItemsFlatList)
      {
        ConfigurationBranchGenerator.BuildStatusReportItem(statusReportItemInfos, configurationTreeItem);
      }

      //// Remove entries that have no change
      if (statusReportItemInfosToCompare.Count > 0)
      {
        //// Remove entries that have no change
        var configurationItemIDs = configurationTreeItemsFlatList.Select(item => item.Value.ComponentID).ToHashSet();

        foreach (var item in statusReportItemInfosToCompare)
        {
          // Components from the earlier report that are no longer in the regenerated branch are
          // reported as deleted; the same entry object is reused with its type changed.
          if (!configurationItemIDs.Contains(item.ChangedComponentID))
          {
            item.Type = StatusReportItemType.ItemDeleted;
            statusReportItemInfos.Add(item);
          }
        }

        // IDs from the snapshot, used to find branch items that appeared after it was taken.
        var statusReportItemInfosToCompareChangedComponentIDs =
          statusReportItemInfosToCompare.Select(item => item.ChangedComponentID).ToHashSet();

        // Example: an item created after the snapshot is missing from it and gets an Added entry.
        foreach (var configurationTreeItem in configurationTreeItemsFlatList)
        {
          if (!statusReportItemInfosToCompareChangedComponentIDs.Contains(configurationTreeItem.Value.ComponentID))
          {
            ConfigurationBranchGenerator.BuildStatusReportItem(statusReportItemInfos, configurationTreeItem,
              ObjectState.Added);
          }
        }
      }

      //// Find temporarily added and deleted items...
      //// .. they are removed anyway at client after regeneration of tableDescendants
      //// And remove them out of the status report infos
      foreach (var statusReportItemInfo in statusReportItemInfos)
      {
        // For a component that was added or deleted, every other entry type for it (quantity or
        // property changes) is redundant and gets queued for removal.
        if (statusReportItemInfo.Type == StatusReportItemType.ItemAdded ||
          statusReportItemInfo.Type == StatusReportItemType.ItemDeleted)
        {
          statusReportItemInfosForRemoval.AddRange(statusReportItemInfos.Where(item =>
            item.ChangedComponentID == statusReportItemInfo.ChangedComponentID &&
            item.Type != StatusReportItemType.ItemAdded &&
            item.Type != StatusReportItemType.ItemDeleted));
        }

        //// Find items that are added and deleted later...
        //// .. they are removed anyway at client after regeneration of tableDescendants
        //// And remove them out of the status report infos
        if (statusReportItemInfo.Type == StatusReportItemType.ItemAdded)
        {
          // An add that is followed later in the list by a delete of the same component is dropped
          // together with that delete; a delete that comes before the add keeps both entries.
          var indexOf = statusReportItemInfos.FindIndex(item =>
            item.ChangedComponentID == statusReportItemInfo.ChangedComponentID &&
            item.Type == StatusReportItemType.ItemDeleted);
          // FindIndex gives -1 when there is no delete. Example: an add at index 2 and a delete at
          // index 5 are both dropped; a delete at index 1 keeps both entries.
          if (indexOf > statusReportItemInfos.IndexOf(statusReportItemInfo))
          {
            statusReportItemInfosForRemoval.Add(statusReportItemInfo);
            statusReportItemInfosForRemoval.Add(statusReportItemInfos[indexOf]);
          }
        }
      }

      // Each removed entry takes one more entry of the same component and type with it, so a pair
      // of matching entries collapses together; removing an entry that is no longer in the list
      // has no effect.
      foreach (var statusReportItemInfo in statusReportItemInfosForRemoval)
      {
        statusReportItemInfos.Remove(statusReportItemInfo);
        var statusReportItemInfoForRemovalForCompare = statusReportItemInfos.FirstOrDefault(item =>
          item.ChangedComponentID == statusReportItemInfo.ChangedComponentID &&
          item.Type == statusReportItemInfo.Type);
        if (statusReportItemInfoForRemovalForCompare != null)
        {
          statusReportItemInfos.Remove(statusReportItemInfoForRemovalForCompare);
        }
      }
    }

    /// <summary>
    /// Does nothing without a loaded configurator that has header substitution data.
    /// </summary>
    private void SetProposalHeaderDataFromConfigurator()
    {
      if (LogicConfiguratorItem == null || !LogicConfiguratorItem.HasProposalHeaderSubstitutionData)
      {
        return;
      }

      //// If we are inside an existent hierarchy, proposal header shall be determined from hierarchy structure
      var positionNumberTreeItem = StartConfigurationItem?.TreeItem.Parent;
      // When any ancestor has its own configurator, that configurator determines the proposal
      // header.
      while (positionNumberTreeItem?.Value != null)
      {
        // Walks up from the start component's parent; without a start component the loop does not
        // run and substitution happens.
        if (positionNumberTreeItem.Value.HasConfigurator)
        {
          return;
        }

        positionNumberTreeItem = positionNumberTreeItem.Parent;
      }

      StructureItemLogicExecuter.SubstituteProposalHeaderData();
    }

    /// <summary>
    /// Returns null without a loaded configurator. With regeneration the branch is regenerated and
    /// status messages and report entries are produced; otherwise a new branch is generated. Either
    /// way the configuration is saved.
    /// </summary>
    public CoreErrorInfo? AddLocalConfigurationToProposal(
      TreeStructureItem<ConfigurationItem>? configurationTreeItemForConfigurator,
      ConfigurationBranchGenerator configurationBranchGenerator)
    {
      if (LogicConfiguratorItem == null)
      {
        return null;
      }

      using var debugStopWatch = new DebugStopWatch(nameof(AddLocalConfigurationToProposal));
      if (LogicConfiguratorItem.HasRegeneration)
      {
        configurationBranchGenerator.ReGenerate();
        // Requires a start branch; sends one client message per added, modified or deleted item in
        // it.
        BuildStatusMessagesForRegeneration(configurationTreeItemForConfigurator!);

        if (configurationBranchGenerator.MustCreateStatusReport)
        {
          // The report list is created here when ClearStatusReport was not called before.
          if (StatusReportItemInfos == null)
          {
            StatusReportItemInfos = new List<StatusReportItemInfo>();
          }

          StatusReportItemInfos?.AddRange(configurationBranchGenerator.BuildStatusReport());
        }
      }
      else
      {
        configurationBranchGenerator.Generate();
      }

      // Descriptions are substituted only when the branch is owned by a Configuration.
      if (configurationTreeItemForConfigurator?.Owner is Configuration configuration)
      {
        TraceLogHelper.Log(
          $"Run Configure: SubstituteConfigurationItemDescriptions [{configurationTreeItemForConfigurator}]");

        ConfigurationService.SubstituteConfigurationItemDescription(configuration,
          configurationTreeItemForConfigurator.Value, true, true);
      }

      return SaveAndRemoveDeletedItems(configurationBranchGenerator);
    }

    /// <summary>
    /// Gives every newly added local attribute in the proposal an ID before the save; does nothing
    /// without a configuration.
    /// </summary>
    private void FillLocalAttributeMissingIDs()
    {
      if (CurrentProposal?.Configuration == null)
      {
        return;
      }

      var listForAssignment = new List<LocalAttribute>();

      foreach (var configurationItem in CurrentProposal.Configuration.ToList())
      {
        var localAttributes = configurationItem.LocalAttributes?.Where(item => item.State() == ObjectState.Added).ToList();
        if (localAttributes != null && localAttributes.Any())
        {
          listForAssignment.AddRange(localAttributes);
        } 
      }

      if (listForAssignment.Any())
      {
        // The new local attributes receive IDs from the database in one batch, so they have IDs
        // before the save.
        var ids = IdentityService.Repository<ICoreUtilsRepository>().GetNewGuids(listForAssignment.Count);
        for (var i=0;i<listForAssignment.Count;i++)
        {
          listForAssignment[i].LocalConfigurationAttributeID = ids[i];
        }
      }
    }
    
    /// <summary>
    /// Deleted tree items are removed only after a successful save, so their deletion is persisted
    /// first; on a save error they stay and the error is returned.
    /// </summary>
    private CoreErrorInfo? SaveAndRemoveDeletedItems(ConfigurationBranchGenerator configurationBranchGenerator)
    {
      FillLocalAttributeMissingIDs();
      var coreErrorInfo = SaveProposalConfiguration(CurrentProposal!.Configuration);
      if (coreErrorInfo != null)
      {
        return coreErrorInfo;
      }

      configurationBranchGenerator.RemoveDeletedTreeItemsFromTreeStructure();

      return null;
    }

    /// <summary>
    /// Saves the whole configuration through the repository; null means success.
    /// </summary>
    public CoreErrorInfo? SaveProposalConfiguration(Configuration configuration)
    {
      return IdentityService.Repository<IConfigurationRepository>().Save(configuration);
    }

    /// <summary>
    /// Walks the branch depth-first and sends one message per item state. Example: a modified item
    /// whose Quantity and Description changed sends ItemModified with "Quantity,Description".
    /// </summary>
    private void BuildStatusMessagesForRegeneration(
      TreeStructureItem<ConfigurationItem> configurationTreeItem)
    {
      if (configurationTreeItem.Value.State() == ObjectState.Modified)
      {
        var differentAttributes = string.Join(",", configurationTreeItem.Value.ChangeTracker.OriginalValues.Keys);
        ShowConfiguratorStatusOnClient(null, "ItemModified", configurationTreeItem,
          differentAttributes);
      }

      if (configurationTreeItem.Value.State() == ObjectState.Added)
      {
        ShowConfiguratorStatusOnClient(null, "ItemAdded",
          configurationTreeItem);
      }

      if (configurationTreeItem.Value.State() == ObjectState.Deleted)
      {
        ShowConfiguratorStatusOnClient(null, "ItemDeleted",
          configurationTreeItem);
      }

      foreach (var childItem in configurationTreeItem.Children)
      {
        BuildStatusMessagesForRegeneration(childItem);
      }
    }

    /// <summary>
    /// Null when no report has been created in this session.
    /// </summary>
    public IEnumerable<StatusReportItemInfo> GetStatusReportItemInfos()
    {
      return StatusReportItemInfos;
    }

    /// <summary>
    ///   Evaluates a single structure item (including for scripts)
    /// </summary>
    public int? EvaluateSingleStructureItem(Guid masterStructureItemID)
    {
      // Delegates to the structure-item executer.
      return StructureItemLogicExecuter.EvaluateSingleStructureItem(masterStructureItemID);
    }

    /// <summary>
    /// Without a message the stopwatch just starts and nothing is sent to the client.
    /// </summary>
    public Stopwatch StartTimeForStatusMessage(string? message = null,
      TreeStructureItem<ConfigurationItem>? configurationTreeItem = null)
    {
      var stopwatch = Stopwatch.StartNew();

      if (!string.IsNullOrEmpty(message))
      {
        ShowConfiguratorStatusOnClient(stopwatch, message, configurationTreeItem);
      }

      return stopwatch!;
    }

    /// <summary>
    /// The stopwatch must not be null; it is stopped before the final message, so the reported
    /// duration is fixed.
    /// </summary>
    public void StopTimeForStatusMessage(Stopwatch? stopwatch, string message,
      TreeStructureItem<ConfigurationItem>? configurationTreeItem)
    {
      stopwatch!.Stop();

      ShowConfiguratorStatusOnClient(stopwatch, message, configurationTreeItem);
    }

    public void ShowConfiguratorStatusOnClient(Stopwatch? stopwatch, string? message,
      TreeStructureItem<ConfigurationItem>? configurationTreeItem,
      string? additionalInformation = null, bool? isConfiguring = null)
    {
      // Without a client communication service nothing is sent.
      if (Client == null)
      {
        return;
      }

      // Duration is 0 when no stopwatch is given, and the message text is marked for translation.
      var configuratorStatusMessage = new ConfiguratorStatusMessage
      {
        Message = message,
        Duration = stopwatch?.ElapsedMilliseconds ?? 0,
        MustTranslateMessage = true,
        AdditionalInformation = additionalInformation,
        IsConfiguring = isConfiguring
      };

      if (configurationTreeItem != null)
      {
        configuratorStatusMessage.ConfigurationItemPositionNumber = configurationTreeItem.PathAsString;
        configuratorStatusMessage.ConfigurationItemDescription =
          string.IsNullOrEmpty(configurationTreeItem.Value.SubstitutedDescription)
            ? configurationTreeItem.Value.Description
            : configurationTreeItem.Value.SubstitutedDescription;

        // The configurator name is added only when the item uses the loaded configurator version.
        if (LogicConfiguratorItem != null && configurationTreeItem.Value.ConfiguratorVersionID ==
          LogicConfiguratorItem.ConfiguratorVersionID)
        {
          configuratorStatusMessage.ConfiguratorName = LogicConfiguratorItem.DescriptionWithVersion;
        }
      }
      else
      {
        // Without a tree item the start component and the loaded configurator describe the
        // message.
        if (StartConfigurationItem != null)
        {
          configuratorStatusMessage.ConfigurationItemDescription = StartConfigurationItem.SubstitutedDescription;
        }

        if (LogicConfiguratorItem != null)
        {
          configuratorStatusMessage.ConfiguratorName = LogicConfiguratorItem.DescriptionWithVersion;
        }
      }

      Client.UpdateConfiguratorStatus(configuratorStatusMessage);
    }

    /// <summary>
    /// Returns null when the component is missing or has no configurator version, when a loading
    /// script aborts or when loading fails. Otherwise it loads attributes, loads the version, runs
    /// the full attribute logic and fires the loaded event.
    /// </summary>
    public ConfiguratorVersionItem? LoadConfiguratorVersionForConfigurationItem(
      Guid configurationItemID, string language, Configuration currentConfiguration,
      LoadConfiguratorMode loadConfiguratorMode = LoadConfiguratorMode.Visualization,
      bool skipShowConfiguratorStatusOnClient = false)
    {
      using var debugStopWatch = new DebugStopWatch(nameof(LoadConfiguratorVersionForConfigurationItem));

      //// 0 When changing the configurator a recalculation needs to be done
      ConfiguratorVersionItem? loadedConfiguratorVersion = null;
      var configurationTreeItem =
        currentConfiguration.FindInBreadth(item => item.Value.ComponentID ==
          configurationItemID);
      var configurationItem = configurationTreeItem?.Value;
      if (configurationItem?.ConfiguratorVersionID != null)
      {
        Stopwatch? stopwatch = null;

        if (!skipShowConfiguratorStatusOnClient)
        {
          stopwatch = StartTimeForStatusMessage();
        }

        // An OnConfiguratorLoading script can abort loading; the method then returns null, the
        // configurator is not loaded and no logic runs.
        if (!FireOnConfiguratorLoadingEvent(configurationItem, false))
        {
          if (!skipShowConfiguratorStatusOnClient)
          {
            ShowConfiguratorStatusOnClient(stopwatch, "LoadingConfiguratorAbortedByScriptOnConfiguratorLoading",
              configurationTreeItem);
          }

          return null;
        }

        // The component's attributes are loaded before the configurator, so its global attributes
        // are available when values are assigned.
        ProposalService.LoadAttributes(configurationItem);

        // Runs under the instance lock through the public overload.
        var configurator = LoadConfiguratorVersion(CurrentProposal, configurationItem, language,
          loadConfiguratorMode);
        if (configurator == null)
        {
          return null;
        }
        // Only these header properties are copied into a new version item.
        loadedConfiguratorVersion = new ConfiguratorVersionItem
        {
          ConfiguratorID = configurator.ConfiguratorID,
          ConfiguratorVersionID = configurator.ConfiguratorVersionID,
          ConfiguratorReleaseStatus = configurator.ConfiguratorReleaseStatus,
          Version = configurator.Version,
          Remark = configurator.Remark,
          GuiDefinitions = configurator.GuiDefinitions
        };

        var loadConfiguratorVersionSettings = new ConfiguratorLogicSettings
        {
          LogicServiceMode = ConfiguratorLogicServiceMode.Normal,
          AttributeName = string.Empty
        };
        // A run with an empty attribute name runs the full attribute logic and does not reset
        // values, which leaves the loaded values in place.
        RunConfiguratorAttributeLogic(loadConfiguratorVersionSettings, out string errorMessage);

        if (!skipShowConfiguratorStatusOnClient)
        {
          StopTimeForStatusMessage(stopwatch, "OpenedConfigurator", configurationTreeItem);
        }

        FireOnConfiguratorLoadedEvent(configurationItem, false);
      }

      return loadedConfiguratorVersion;
    }

    /// <summary>
    /// Same steps as the other overload, but it returns the loaded configurator itself with
    /// localised value descriptions and takes language, load mode and status display from one
    /// settings object.
    /// </summary>
    public ConfiguratorInfo? LoadConfiguratorVersionForConfigurationItem(
      LoadConfiguratorVersionSettings loadConfiguratorVersionSettings, Configuration currentConfiguration)
    {
      using var debugStopWatch = new DebugStopWatch(nameof(LoadConfiguratorVersionForConfigurationItem));

      //// 0 When changing the configurator a recalculation needs to be done
      LogicConfiguratorItem? loadedConfiguratorVersion = null;
      // A null configuration gives null.
      var configurationTreeItem =
        currentConfiguration?.FindInBreadth(item => item.Value.ComponentID ==
          loadConfiguratorVersionSettings.ConfigurationItemID);
      var configurationItem = configurationTreeItem?.Value;
      if (configurationItem?.ConfiguratorVersionID != null)
      {
        Stopwatch? stopwatch = null;

        if (!loadConfiguratorVersionSettings.SkipShowConfiguratorStatusOnClient)
        {
          stopwatch = StartTimeForStatusMessage();
        }

        if (!FireOnConfiguratorLoadingEvent(configurationItem, false))
        {
          if (!loadConfiguratorVersionSettings.SkipShowConfiguratorStatusOnClient)
          {
            ShowConfiguratorStatusOnClient(stopwatch, "LoadingConfiguratorAbortedByScriptOnConfiguratorLoading",
              configurationTreeItem);
          }

          return null;
        }

        ProposalService.LoadAttributes(configurationItem);

        loadedConfiguratorVersion = LoadConfiguratorVersion(CurrentProposal,
          configurationItem, loadConfiguratorVersionSettings.Language, loadConfiguratorVersionSettings.LoadConfiguratorMode);

        var configurationRunsLogicSettings = new ConfiguratorLogicSettings
        {
          LogicServiceMode = ConfiguratorLogicServiceMode.Normal,
          AttributeName = string.Empty
        };
        RunConfiguratorAttributeLogic(configurationRunsLogicSettings, out string errorMessage);

        if (!loadConfiguratorVersionSettings.SkipShowConfiguratorStatusOnClient)
        {
          StopTimeForStatusMessage(stopwatch, "OpenedConfigurator", configurationTreeItem);
        }

        FireOnConfiguratorLoadedEvent(configurationItem, false);
      }

      if (loadedConfiguratorVersion == null)
      {
        return null;
      }

      // Maps each attribute value ID to its description in the requested language; values without
      // one are left out.
      var localizedAttributeValueDescriptions = new Dictionary<Guid, string>();

      foreach (var attribute in loadedConfiguratorVersion.ConfiguratorAttributes)
      {
        foreach (var configuratorAttributeValue in attribute.ConfiguratorAttributeValues)
        {
          var localizedValueDescription =
            configuratorAttributeValue.GetDescriptionByLanguage(loadConfiguratorVersionSettings.Language);
          if (!string.IsNullOrEmpty(localizedValueDescription))
          {
            // Add throws on a duplicate value ID; this assumes each attribute value ID occurs only
            // once across the configurator.
            localizedAttributeValueDescriptions.Add(configuratorAttributeValue.AttributeValueID,
              localizedValueDescription);
          }
        }
      }

      loadedConfiguratorVersion.LocalizedAttributeValueDescriptions = localizedAttributeValueDescriptions;

      return loadedConfiguratorVersion;
    }

    /// <summary>
    /// Returns null for an unknown name. The info carries sequence number 0 and is never marked
    /// view-only.
    /// </summary>
    public ConfiguratorAttributeInfo? GetAttributeByName(string attributeName)
    {
      ConfiguratorAttributeInfo? configuratorAttributeInfo = null;
      var logicAttribute = AttributeLogicExecuter.LogicAttributes?.FindByName(attributeName, true);
      if (logicAttribute != null)
      {
        configuratorAttributeInfo = CreateConfiguratorAttributeInfo(logicAttribute, 0, false);
        // The returned info writes back to the logic. A value change runs the attribute logic for
        // it as a script change; a property change updates the attribute's properties.
        configuratorAttributeInfo.AttributeValueChangedEvent += ScriptAttributeValueChanged;
        configuratorAttributeInfo.AttributePropertyChanged += ScriptAttributePropertyChanged;
      }

      return configuratorAttributeInfo;
    }

    /// <summary>
    /// Null when the attribute is unknown or has no value.
    /// </summary>
    public string? GetAttributeValueByName(string attributeName)
    {
      return GetAttributeByName(attributeName)?.AttributeValue;
    }

    /// <summary>
    /// Returns false only when no attribute has this name.
    /// </summary>
    public bool SetAttributeValueByName(string attributeName, object? attributeValue, bool resetValueSource)
    {
      var configuratorAttributeInfo = GetAttributeByName(attributeName);
      if (configuratorAttributeInfo != null)
      {
        if (resetValueSource)
        {
          // A value source of zero clears the previous source before the new value is assigned.
          configuratorAttributeInfo.ValueSource = LogicAttributeValueSource.None;
        }

        configuratorAttributeInfo.AttributeValueAsObject = attributeValue;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Stores the value as a script value, so a manually entered value is kept, then runs the logic
    /// for that attribute as set by a script.
    /// </summary>
    private void ScriptAttributeValueChanged(object sender, string oldAttributeValue)
    {
      var configuratorAttributeInfo = (ConfiguratorAttributeInfo)sender;
      SetAttributeValue(configuratorAttributeInfo.ID, configuratorAttributeInfo.AttributeValue,
        LogicAttributeValueSource.Script);

      EnsureAttributeLogicSuccessful(
        AttributeLogicExecuter.RunForAttributeSetByScript(configuratorAttributeInfo.Name));
    }

    #region Configurator Maintenance

    /// <summary>
    /// Handles maintenance changes: clears cached versions, refreshes the loaded configurator when
    /// the change affects it and rebuilds dependencies when needed.
    /// </summary>
    protected void ConfiguratorLogicChanged(BusinessLayerConfiguratorLogicChangedEventArgs eventArgs)
    {
      // Maintenance events are handled only in the session of the user who made the change.
      if (eventArgs.UserId != (IdentityService.LoginUserID ?? Guid.Empty))
      {
        return;
      }

      // Removes the cached entries for every version of the changed configurator, not just the
      // edited one.
      if (IsCachingOfConfiguratorVersionsEnabled && eventArgs.ConfiguratorVersionItem != null &&
        ConfiguratorVersionCache.ContainsAny(eventArgs.ConfiguratorVersionItem.ConfiguratorVersionID))
      {
        ConfiguratorVersionCache.RemoveAll(eventArgs.ConfiguratorVersionItem.ConfiguratorVersionID);

        foreach (var configuratorVersionItem in eventArgs.ConfiguratorVersionItem.ConfiguratorItem.ConfiguratorVersions)
        {
          ConfiguratorVersionCache.RemoveAll(configuratorVersionItem.ConfiguratorVersionID);
        }
      }

      // Without a loaded configurator only the cache is cleared.
      var logicConfiguratorItem = LogicConfiguratorItem;
      if (logicConfiguratorItem == null)
      {
        return;
      }

      // Only a change to the loaded configurator, with at least one refresh mode, refreshes it and
      // notifies the client.
      if (eventArgs.ConfiguratorVersionItem != null &&
        logicConfiguratorItem.ConfiguratorID == eventArgs.ConfiguratorVersionItem.ConfiguratorID &&
        eventArgs.ClientConfiguratorLogicRefreshModes.Any())
      {
        RefreshActiveConfiguratorWithAttributesAndLogicFromConfiguratorMaintenance(
          eventArgs.ConfiguratorVersionItem,
          eventArgs.ClientConfiguratorLogicRefreshModes);

        Client?.PublishServerEvent("ConfiguratorLogicChanged", eventArgs.ClientConfiguratorLogicRefreshModesAsString);
      }

      // Dependencies are rebuilt for formulas starting with "Execute", because they can reach
      // attributes that the normal dependency build does not see.
      if (eventArgs.ClientConfiguratorLogicRefreshModes.Contains(
        ClientConfiguratorLogicRefreshMode.DependenciesOnAttributeLogicChanged) &&
        logicConfiguratorItem.RuleHeaders.Any(item =>
          item.AttributeRuleAssignments.Any(assignment =>
            assignment.Formula != null && assignment.Formula.StartsWith("Execute"))))
      {
        BuildDependencies();
        Client?.PublishServerEvent("ConfiguratorLogicChanged", "test");
      }
    }

    /// <summary>
    /// Applies each refresh mode to the loaded configurator independently; returns false only when
    /// nothing is loaded.
    /// </summary>
    private bool RefreshActiveConfiguratorWithAttributesAndLogicFromConfiguratorMaintenance(
      ConfiguratorVersionItem configuratorVersionItemMaintenance,
      IEnumerable<ClientConfiguratorLogicRefreshMode> clientConfiguratorLogicRefreshModes)
    {
      if (LogicConfiguratorItem == null)
      {
        return false;
      }

      // Materialised once, since several membership checks follow.
      var clientConfiguratorLogicRefreshModesCurrent = clientConfiguratorLogicRefreshModes.ToList();

      var configuratorItemMaintenance = configuratorVersionItemMaintenance.ConfiguratorItem;

      // After all versions are deleted the active configurator is dropped and no further refresh
      // is done.
      if (clientConfiguratorLogicRefreshModesCurrent.Contains(ClientConfiguratorLogicRefreshMode.AllVersionsDeleted))
      {
        LogicExecuterSettings.LogicConfiguratorItem = null;

        return true;
      }

      if (clientConfiguratorLogicRefreshModesCurrent.Contains(ClientConfiguratorLogicRefreshMode.AttributesChanged))
      {
        // The group-order mode decides the update-children flag for both the group and the
        // attribute assignment.
        var updateChildren = clientConfiguratorLogicRefreshModesCurrent.Contains(
          ClientConfiguratorLogicRefreshMode.AttributeGroupsOrdersChanged);

        LogicConfiguratorItem.AssignGroups(configuratorItemMaintenance.ConfiguratorAttributeGroups,
          updateChildren);

        // Only attributes and rules valid for the active version are taken over, and the
        // attributes are ordered by group and then by sequence.
        LogicConfiguratorItem.AssignAttributes(configuratorItemMaintenance.ConfiguratorAttributes
          .Where(item => ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, LogicConfiguratorItem.Version))
          .OrderBy(item => item.AttributeGroupSequentialNumber)
          .ThenBy(item => item.SequentialNumber)
          .ToList(), updateChildren);
        LogicConfiguratorItem.ConfiguratorFormulas = configuratorItemMaintenance.ConfiguratorFormulas;
        LogicConfiguratorItem.ConfiguratorLookups = configuratorItemMaintenance.ConfiguratorLookups;
        LogicConfiguratorItem.RuleHeaders =
          new RuleHeaders(configuratorItemMaintenance.RuleHeaders.Where(item => ConfiguratorHelper.MatchToLimits(item.ValidFrom, item.ValidTo, LogicConfiguratorItem.Version)));

        // In attribute view the construction kit is left unchanged.
        if (LogicConfiguratorItem.LoadConfiguratorMode != LoadConfiguratorMode.AttributeView)
        {
          LogicConfiguratorItem.ConstructionKitHeader!.ConstructionKit =
            configuratorItemMaintenance.ConstructionKitHeader!.ConstructionKit;
        }

        LogicConfiguratorItem.AssignHeaderPropertiesFromConfigurator(configuratorItemMaintenance);

        LogicConfiguratorItem.AllConfiguratorVersionIDs = null;

        // Relinks logic and attributes with the new definition while keeping the current values.
        RefreshData(LogicConfiguratorItem);
      }

      // GUI definitions change only when the edited version is the loaded one and the mode is not
      // attribute view.
      if (clientConfiguratorLogicRefreshModesCurrent.Contains(ClientConfiguratorLogicRefreshMode.GuiDefinitionsChanged))
      {
        if (LogicConfiguratorItem.LoadConfiguratorMode != LoadConfiguratorMode.AttributeView &&
          LogicConfiguratorItem.ConfiguratorVersionID == configuratorVersionItemMaintenance.ConfiguratorVersionID)
        {
          LogicConfiguratorItem.AssignGuiDefinitions(configuratorVersionItemMaintenance.GuiDefinitions);
        }
      }

      if (clientConfiguratorLogicRefreshModesCurrent.Contains(ClientConfiguratorLogicRefreshMode.ScriptChanged))
      {
        // The filter script then runs again on the next GetActiveConfiguratorAttributes call.
        LogicConfiguratorItem.IsConfiguratorAttributeFilteringDone = false;
      }

      return true;
    }

    /// <summary>
    /// For the same user only: reloads the construction kit header when the loaded configurator's
    /// master structure is among the changed ones, then relinks the logic while keeping values.
    /// </summary>
    private void ConstructionKitChanged(BusinessLayerConstructionKitChangedEventArgs eventArgs)
    {
      if (eventArgs.UserId != (IdentityService.LoginUserID ?? Guid.Empty))
      {
        return;
      }

      var logicConfiguratorItem = LogicConfiguratorItem;
      if (logicConfiguratorItem?.MasterStructureID == null)
      {
        return;
      }

      var masterStructureID = logicConfiguratorItem.MasterStructureID;
      if (eventArgs.ChangedMasterStructureIDs.Contains(masterStructureID.Value))
      {
        logicConfiguratorItem.ConstructionKitHeader =
          IdentityService.Repository<IConstructionKitHeadersRepository>().Load(logicConfiguratorItem.MasterStructureID,
            IdentityService.LoginLanguage);

        RefreshData(logicConfiguratorItem);
      }
    }

    /// <summary>
    /// For the same user only: replaces the Element of each construction kit entry whose internal
    /// element ID changed; no relinking happens.
    /// </summary>
    private void ElementsChanged(BusinessLayerElementChangedEventArgs eventArgs)
    {
      if (eventArgs.UserId != (IdentityService.LoginUserID ?? Guid.Empty))
      {
        return;
      }

      var constructionKit = LogicConfiguratorItem?.ConstructionKitHeader?.ConstructionKit?.ToList();
      if (constructionKit != null && constructionKit.Any())
      {
        foreach (var id in eventArgs.ChangedInternalElementIDs.ToList())
        {
          var constructionKitForRefresh = constructionKit.FirstOrDefault(item => item.InternalElementID == id);
          if (constructionKitForRefresh != null)
          {
            //// Refresh data
            constructionKitForRefresh.Element =
              IdentityService.Repository<IElementsRepository>().LoadByInternalElementID(id);
          }
        }
      }
    }

    /// <summary>
    /// Builds a separate logic setup from the maintenance data for the active version and seeds it
    /// with the current session values by name, leaving the session's own configurator untouched.
    /// </summary>
    private DebugLogicExecuter CreateDebugLogicExecuter(IConfiguratorMaintenanceService configuratorMaintenanceService)
    {
      //// Either running from proposal component view configurator or from maintenance dialog
      var proposalForEvaluation = AttributeLogicExecuter.CurrentProposal ?? CurrentProposal;
      // The version comes from the maintenance service's active version and may be null.
      var logicConfiguratorItem = new LogicConfiguratorItem(configuratorMaintenanceService.ConfiguratorItem)
      {
        Version = configuratorMaintenanceService.ActiveConfiguratorVersionItem?.Version
      };
      //// Take unmodified state of attributes snapshot state from logic executor
      //// for building accurate dependency attributes from active version
      //// otherwise version '1' will not be displayed at developer mode if a new version '2' has already been added
      var resultLogicAttributes =
        LogicExecuter.BuildLogicAttributes(logicConfiguratorItem, IdentityService.LoginLanguage, logicConfiguratorItem.Version);
      EnsureAttributeLogicSuccessful(resultLogicAttributes);
      var logicAttributes = resultLogicAttributes.Value;
      var logicAttributesActive = this.AttributeLogicExecuter?.LogicAttributes;
      // When no attributes are active the debug attributes keep the values BuildLogicAttributes
      // gave them.
      if (logicAttributesActive != null && logicAttributesActive.Any())
      {
        foreach (var logicAttribute in logicAttributes)
        {
          var logicAttributeReference = logicAttributesActive.FindByName(logicAttribute.Name, false);
          if (logicAttributeReference != null)
          {
            logicAttribute.AttributeValue = logicAttributeReference.AttributeValue;
            logicAttribute.SpecialRequirement = logicAttributeReference.SpecialRequirement;
            logicAttribute.ValueSource = logicAttributeReference.ValueSource;
            logicAttribute.IsRelevant = logicAttributeReference.IsRelevant;
            logicAttribute.RequirementStatus = logicAttributeReference.RequirementStatus;
            logicAttribute.InformationText = logicAttributeReference.InformationText;
          }
        }
      }

      return new DebugLogicExecuter(() => this,
        proposalForEvaluation,
        StartConfigurationItem,
        logicConfiguratorItem,
        logicAttributes,
        _componentContext,
        _sysSettingsService,
        _customDefinitionsService,
        _lbUsersService,
        IdentityService,
        _cachingService,
        new CheckSubstitutionFieldSyntax(_cachingService, _customDefinitionsService));
    }

    /// <summary>
    /// Runs a lookup against a debug executer built fresh for each call.
    /// </summary>
    public CoreErrorInfo? ExecuteLookupInDebugMode(DebugQuerySettings debugQuerySettings,
      IConfiguratorMaintenanceService configuratorMaintenanceService, out ConfiguratorQueryResultInfo result)
    {
      var debugLogicExecuter = CreateDebugLogicExecuter(configuratorMaintenanceService);

      return debugLogicExecuter.ExecuteLookupInDebugMode(debugQuerySettings, out result);
    }

    /// <summary>
    /// Runs a formula against a fresh debug executer; also returns the formula text after
    /// substitution.
    /// </summary>
    public CoreErrorInfo? ExecuteFormulaInDebugMode(ConfiguratorFormula configuratorFormula,
      IConfiguratorMaintenanceService configuratorMaintenanceService,
      out double result, out string substitutedFormulaText)
    {
      var debugLogicExecuter = CreateDebugLogicExecuter(configuratorMaintenanceService);

      return debugLogicExecuter.ExecuteFormulaInDebugMode(configuratorFormula, out result, out substitutedFormulaText);
    }

    /// <summary>
    /// Moves a component to the newest usable version of its configurator without saving; returns
    /// true only when the version ID was changed.
    /// </summary>
    public bool AssignNewConfiguratorVersion(ConfigurationItem? configurationItem)
    {
      if (configurationItem?.ConfiguratorVersionID == null)
      {
        return false;
      }

      var configuratorVersionItem = IdentityService.Repository<IConfiguratorVersionsRepository>()
        .LoadByPrimaryKey(configurationItem.ConfiguratorVersionID.Value);
      if (configuratorVersionItem?.ConfiguratorID == null)
      {
        return false;
      }
      
      // Max over strings returns null when nothing matches, which is treated as no version.
      var configuratorVersionItems = IdentityService.Repository<IConfiguratorVersionsRepository>().Load(configuratorVersionItem.ConfiguratorID.Value);

      // Max over version strings is also ordinal. When no released version exists, users who may
      // edit configurators fall back to the newest test-mode version.
      var maxVersion = configuratorVersionItems
        .Where(item => item.ConfiguratorReleaseStatus == ConfiguratorReleaseStatus.Released)
        .Max(item => item.Version);

      if (string.IsNullOrEmpty(maxVersion))
      {
        if (CanEditConfigurators(IdentityService))
        {
          maxVersion = configuratorVersionItems
            .Where(item => item.ConfiguratorReleaseStatus == ConfiguratorReleaseStatus.TestMode)
            .Max(item => item.Version);
        }
      }

      var configuratorChangedToNew = false;

      //// If the id can be found and there is a higher version then select this one
      if (!string.IsNullOrEmpty(maxVersion))
      {
        //// Compare version descending, a new one is "greater
        if (string.CompareOrdinal(configuratorVersionItem.Version, maxVersion) < 0)
        {
          // Example: from "2" to a released "3" the ID is switched and the client gets "2 -> 3".
          // From "9" a released "10" is not chosen, since "9" sorts after "10".
          var oldVersion = configuratorVersionItem.Version;
          configuratorVersionItem = configuratorVersionItems.FirstOrDefault(item => item.Version == maxVersion);
          if (configuratorVersionItem != null)
          {
            configurationItem.ConfiguratorVersionID = configuratorVersionItem.ConfiguratorVersionID;
            ShowConfiguratorStatusOnClient(null, "VersionChanged", configurationItem.TreeItem, oldVersion + " -> " + maxVersion);
            configuratorChangedToNew = true;
          }
        }
      }

      return configuratorChangedToNew;
    }
    
    /// <summary>
    /// Checks edit rights, sets the version ID (null clears it) and saves the whole proposal
    /// configuration.
    /// </summary>
    public Result AssignConfiguratorVersionToComponent(ConfigurationItem configurationItem, Guid? configuratorVersionId)
    {
      if (!ServerValidator.ValidateCanEditConfigurationItemStandardProperty(CurrentProposal, configurationItem, CurrentLBUser.IsTraveling, null, out string errorMessage))
      {
        return new Error(errorMessage);
      }

      configurationItem.ConfiguratorVersionID = configuratorVersionId;

      var coreErrorInfo = SaveProposalConfiguration(CurrentProposal!.Configuration);
      if (coreErrorInfo != null)
      {
        return new Error(coreErrorInfo.Message);
      }

      return new Ok();
      
    }

    /// <summary>
    /// Returns the stored help file bytes, or null when the attribute or its file is missing.
    /// </summary>
    public byte[]? LoadHelpTextForConfiguratorAttribute(Guid configuratorAttributeID)
    {
      return IdentityService.Repository<IConfiguratorAttributesRepository>()
        .LoadByPrimaryKey(configuratorAttributeID)?.FileData;
    }

    /// <summary>
    /// Same for a single attribute value.
    /// </summary>
    public byte[]? LoadHelpTextForConfiguratorAttributeValue(Guid configuratorAttributeValueID)
    {
      return IdentityService.Repository<IConfiguratorAttributeValuesRepository>()
        .LoadByPrimaryKey(configuratorAttributeValueID)?.FileData;
    }

    #endregion

    /// <summary>
    /// Turns a failed operation result into an exception. Known exception types are thrown again
    /// with their type, and anything else becomes a business-layer exception. A null or successful
    /// result does nothing.
    /// </summary>
    private static void EnsureAttributeLogicSuccessful(OperationResult? result)
    {
      if (result == null || result.Successful)
      {
        return;
      }

      // Prefers the innermost exception and falls back to the result's own exception.
      var mostInnerException = result.GetMostInnerException() ?? result.ExceptionDto;
      var exceptionTypeName = mostInnerException?.TypeName;
      // Message order: innermost exception, then short message, then a fixed text.
      var errorMessage = mostInnerException?.Message ?? result.ShortMessage ?? "Attribute logic failed.";

      // Matched by type name only; the new exception carries the message but not the original
      // stack.
      switch (exceptionTypeName)
      {
        case nameof(ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator.BidirectionalOverflowException):
          throw new ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator.BidirectionalOverflowException(errorMessage);
        case nameof(ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator.IncompleteAttributeLogicException):
          throw new ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator.IncompleteAttributeLogicException(errorMessage);
        case nameof(ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator.DependencyBuilderException):
          throw new ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator.DependencyBuilderException(errorMessage);
        case nameof(InvalidOperationException):
          throw new InvalidOperationException(errorMessage);
        case nameof(ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.BusinessLayerException):
          throw new ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.BusinessLayerException(errorMessage);
        default:
          // The short message is preferred for unknown types, with the innermost message kept as
          // the inner exception.
          if (!string.IsNullOrEmpty(result.ShortMessage))
          {
            throw new ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.BusinessLayerException(result.ShortMessage, mostInnerException != null ? new Exception(mostInnerException.Message) : null);
          }

          throw new ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.BusinessLayerException(errorMessage);
      }
    }
  }
}
