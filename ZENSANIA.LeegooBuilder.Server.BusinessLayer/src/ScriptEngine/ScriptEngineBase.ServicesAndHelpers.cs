/*
 * Wraps a per-script context so that scripts can reach the server services, talk to the connected
 * client and run work behind a busy indicator. The constructor stores the context and then runs
 * SetGlobalVariables. That step builds the database helper, user variables, system codes, mail
 * sender and cryptor, and copies them into the shared ScriptContext so other code holding the
 * context sees the same objects. Client calls go through the Client field, which
 * SetGlobalVariables finally sets to the context's client communication service. A background
 * worker held in _worker drives the busy indicator: InitializeBusyIndicator starts it,
 * ShowBusyIndicator and HideBusyIndicator report progress, and WaitForBackgoundWorkerToBeFinished
 * blocks until it completes and then disposes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using ZENSANIA.DataTransfer.DTO;
using ZENSANIA.DataTransfer.DTO.Common;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;
using ZENSANIA.DataTransfer.Interface;
using ZENSANIA.LeegooBuilder.Business.Contracts.Definitions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
// using ZENSANIA.LeegooBuilder.Business.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using static ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.Data.SqlClient;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using TXTextControl.DocumentServer.TextProcessingServer;
using TXTextControl.DocumentServer.TextProcessingServer.ViewsAndSections;
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public partial class ScriptEngineBase : IDisposable
    {
        #region Property
        /// <summary>
        /// Each service property re-reads ScriptContext on every access, so after SetScriptContext
        /// swaps the context, every property here resolves against the new one.
        /// </summary>
        protected IDictionaryService DictionaryService => ScriptContext.DictionaryService;
        protected IDocumentGeneratorService DocumentGeneratorService => ScriptContext.DocumentGeneratorService;
        protected IDocumentDataService DocumentDataService => ScriptContext.DocumentDataService;
        protected IElementClassesService ElementClassesService => ScriptContext.ElementClassesService;
        protected IElementsService ElementsService => ScriptContext.ElementsService;
        protected IImageService ImageService => ScriptContext.ImageService;
        protected ILBUsersService LBUsersService => ScriptContext.LBUsersService;
        protected IProductGroupsService ProductGroupsService => ScriptContext.ProductGroupsService;
        protected IProjectService ProjectService => ScriptContext.ProjectService;
        protected IProposalService ProposalService => ScriptContext.ProposalService;
        protected ISysCodesService SysCodesService => ScriptContext.SysCodesService;
        protected ISysSettingsService SysSettingsService => ScriptContext.SysSettingsService;
        protected IServerValidator ServerValidator => ScriptContext.ServerValidator;
        protected IFavoritesService FavoritesService => ScriptContext.FavoritesService;
        protected ICustomDefinitionsService CustomDefinitionsService => ScriptContext.CustomDefinitionsService;
        protected IComplementTableService ComplementTableService => ScriptContext.ComplementTableService;
        protected IAttributeDefinitionsService AttributeDefinitionsService => ScriptContext.AttributeDefinitionsService;

        protected ITemplateService TemplateService => ScriptContext.TemplateService;
        protected IScriptingService ScriptingService => ScriptContext.ScriptingService;
        protected ILocalAttributesService LocalAttributesService => ScriptContext.LocalAttributesService;
        protected IGlobalAttributesService GlobalAttributesService => ScriptContext.GlobalAttributesService;
        protected IClientCommunicationService ClientCommunicationService => ScriptContext.ClientCommunicationService;
        protected INotificationService NotificationService => ScriptContext.NotificationService;
        protected IMaterialListService MaterialListService => ScriptContext.MaterialListService;
        protected ICrmGatewayService CrmGatewayService => ScriptContext.CrmGatewayService;
        protected IConfigurationProtocolService ConfigurationProtocolService => ScriptContext.ConfigurationProtocolService;
        protected IApplicationBehaviourService ApplicationBehaviourService => ScriptContext.ApplicationBehaviourService;
        protected IProgramEventService ProgramEventService => ScriptContext.ProgramEventService;
        protected ISubstitutionService SubstitutionService => ScriptContext.SubstitutionService;
  
        protected ICalculationDataService CalculationDataService => ScriptContext.CalculationDataService;
        protected ISystemViewsService SystemViewsService => ScriptContext.SystemViewsService;
        protected IIdentityService IdentityService => ScriptContext.IdentityService;
        protected IMaintenanceService MaintenanceService => ScriptContext.MaintenanceService;
        
        protected ICachingService CachingService => ScriptContext.CachingService;
        
        protected IConfigurationNavigatorService ConfigurationNavigatorService => ScriptContext.ConfigurationNavigatorService;

        /// <summary>
        /// Returns the same service as ConfigurationNavigatorService, under a second name.
        /// </summary>
        protected IConfigurationNavigatorService ConfigurationNavigator => ScriptContext.ConfigurationNavigatorService;
        protected ITextService TextService => ScriptContext.TextService;

        protected IConfiguratorLogicServiceForPlugins ConfiguratorLogicServiceForPlugins => ScriptContext.ConfiguratorLogicServiceForPlugins;

        protected IDocumentService DocumentService => ScriptContext.DocumentService;

        public IInstructionSolver InstructionSolver => ScriptContext.InstructionSolver;

        protected IScriptDocumentationService ScriptDocumentationService => ScriptContext.ScriptDocumentationService;

        /// <summary>
        /// Settable only inside the class, through SetScriptContext, and Dispose disposes it, so
        /// the engine owns the context it is given.
        /// </summary>
        public ScriptContext ScriptContext { get; private set; }
        #endregion

        #region methods

        public void SetScriptContext(ScriptContext scriptContext) => ScriptContext = scriptContext;
     
        /// <summary>
        /// Must run after SetScriptContext, because every service it uses is read from
        /// ScriptContext. It fills the engine's fields and then mirrors them onto the context.
        /// </summary>
        public void SetGlobalVariables(Proposal proposal)
        {

            FakeUsingsOfDynamicUsedAssembliesOnServerSide.Force();
            
           // Picks the first registered connection whose provider is named
           // "SqlLeegooBuilderConnectionString". Null providers are skipped through the
           // null-conditional operators, and if nothing matches, connString is null and the 600
           // second default stays.
           var connString = DataRepository.Connections.Values.FirstOrDefault(x =>
               x.Provider?.ConnectionStringName == "SqlLeegooBuilderConnectionString")?.Provider?.ConnectionString;
            var commandTimeoutInSeconds = 600;

            if (!string.IsNullOrWhiteSpace(connString))
            {
                // The connection string's Connect Timeout, in seconds, is multiplied by 60. For
                // example, Connect Timeout=30 gives 1800 seconds, and a string without the key
                // gives the builder's default of 15, so 900.
                commandTimeoutInSeconds = new SqlConnectionStringBuilder(connString).ConnectTimeout.ToInt32() * 60;
            }

            Database =  new DirectDBAccess(commandTimeoutInSeconds);
            
            // Explicit cast, so a user-variables object of any other type throws
            // InvalidCastException here.
            UserVariables = (UserVariables)ScriptContext.ScriptingService.GetUserVariables();
            SysCodes = new ScriptingExtensions.SysCodesHelper(ScriptContext); 
          
            MailSender = ScriptContext.ScriptingService.GetMailSender();
            CustomCryptor = ScriptContext.ScriptingService.GetCustomCryptor();

            // Keeps delegates that are already on the context; only a context without them gets a
            // freshly built set bound to this engine's methods.
            ScriptContext.EventDelegates ??= EventDelegates;
            if (ScriptContext.ScriptingService == null)
            {
                throw new InstanceNotFoundException("ScriptingService ist null!");
            }
         
            // Throws when no login user id is available, so the engine cannot be built for an
            // anonymous call.
            var userId = IdentityService.LoginUserID ?? throw new Exception("User not set!");
            // The loaded user is stored both on the engine and on the shared context.
            User = ScriptContext.LBUsersService.GetLBUserForUserID(userId, false);
            ScriptContext.User = User;
            ScriptContext.Database = Database;
            ScriptContext.UserVariables = UserVariables;
            ScriptContext.SysCodes = SysCodes;
            ScriptContext.CustomCryptor = CustomCryptor;
            ScriptContext.MailSender = MailSender;
            // Overwrites the client passed to the constructor with the context's client
            // communication service; ClientFileHandler is then built on that same client.
            Client = ClientCommunicationService;
            ClientFileHandler = new ClientFileHandler(Client);
        }

        public void AddLog(string text)
        {
            // Owner may be null. The log call is skipped entirely when the context has no
            // scripting service.
            CustomScriptDto? scriptDto = ScriptContext.Owner;
            ScriptContext.ScriptingService?.AddLog(scriptDto, text);
        }

        public void WriteLine(string text)
        {
            Client.WriteLineToScriptingEditorOutput(text);
        }

        public void UpdateConfiguratorAttributesOnClient(bool mustReloadGlobalAttributes = false)
        {
            Client.UpdateConfiguratorAttributesOnClient(mustReloadGlobalAttributes);
        }

        public void UpdateConfigurationTreeOnClient()
        {
            Client.UpdateConfigurationTreeOnClient();
        }

        public void UpdateSelectedProposalInProposalList()
        {
            Client.UpdateSelectedProposalInProposalList();
        }

        public void UpdateSelectedProjectInProjectList()
        {
            Client.UpdateSelectedProjectInProjectList();
        }

        public void AddProjectToProjectList(Guid internalProjectId)
        {
            Client.AddProjectToProjectList(internalProjectId);
        }

        [Obsolete("use 'ChangeConfigurationData'-CheckBox in CustomTools editor instead")]
        public void UpdateCalculationGrid()
        {
            Client.UpdateCalculationGrid();
        }

        [Obsolete("use 'ChangeConfigurationData'-CheckBox in CustomTools editor instead")]
        public void SmartUpdateCalculationGrid()
        {
            Client.SmartUpdateCalculationGrid();
        }

        /// <summary>
        /// The dialog result comes back through outArgs, filled by the client call.
        /// </summary>
        public void OpenConfiguratorAttributeSelectorDialogOnClient(OpenConfiguratorAttributeSelectorDialogInputArgs inpArgs, out OpenConfiguratorAttributeSelectorDialogOutputArgs outArgs)
        {
            Client.OpenConfiguratorAttributeSelectorDialogOnClient(inpArgs, out outArgs);
        }

        public void OpenSpecialRequirementsDialogOnClient(List<SpecialRequirement> specialRequirements)
        {
            Client.OpenSpecialRequirementsDialogOnClient(specialRequirements);
        }

        public MessageBoxResult ShowMessageBox(
            string messageBoxText, string? caption = null,
            MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.None,
            MessageBoxResult defaultResult = MessageBoxResult.OK)
        {
            // Measures only the time spent waiting for the client's answer and adds it to
            // ShowMessageBoxElapsed. If the client call throws, nothing is added.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            var result = Client.ShowMessageBox(messageBoxText, caption, button, icon, defaultResult);
            ShowMessageBoxElapsed += sw.Elapsed;
            return result;
        }

        /// <summary>
        /// A single-parameter adapter so ShowMessageBox fits the text-only delegate slot in
        /// EventDelegates, using all the default buttons and icons.
        /// </summary>
        private void ShowMessageBoxEvent(string text)
        {
            ShowMessageBox(text);
        }

        public void SetBusyIndicator(BusyIndicatorState state)
        {
            Client.SetBusyIndicator(state);
        }

        /// <summary>
        /// Returns whatever the client's ShowAll reports for the result.
        /// </summary>
        public bool Show(OperationResult operationResult)
        {
            IResultValidatorService service = Client;
           return service.ShowAll(operationResult);
        }

        public bool ShowWhenError(OperationResult operationResult)
        {
            IResultValidatorService service = Client;
            // Inverts the client's ShowError answer before returning it.
            return !service.ShowError(operationResult);
        }

        /// <summary>
        /// Builds a new EventDelegates object on every read. The arguments are passed by position,
        /// so their order must match that type's constructor.
        /// </summary>
        private EventDelegates EventDelegates => new EventDelegates(
            WriteLine,
            AddLog, 
            InitializeBusyIndicator,
            ShowMessageBoxEvent, 
            ShowBusyIndicator,
            HideBusyIndicator,
            WaitForBackgoundWorkerToBeFinished,
            UpdateConfigurationTreeOnClient,
            OpenSpecialRequirementsDialogOnClient,
            OpenConfiguratorAttributeSelectorDialogOnClient,
            UpdateSelectedProposalInProposalList,
            UpdateSelectedProjectInProjectList
            );
        #endregion
       /// <summary>
       /// Polls every 10 ms and calls the client's DoEvents between checks until
       /// worker_RunWorkerCompleted sets the finished flag. Disposing the worker then fires its
       /// Disposed handler, which clears the flag and the field, so a new InitializeBusyIndicator
       /// call can start another run.
       /// </summary>
       public void WaitForBackgoundWorkerToBeFinished()
        {
            while (!_wokerHasFinished)
            {
                Thread.Sleep(10);
                Client?.DoEvents();
            }

            _worker?.Dispose();
            _worker = null;

        }

        #region private
        
        /// <summary>
        /// Runs the callback passed to InitializeBusyIndicator on the worker's background thread.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            _worker?.Callback();
        }
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The reported percentage selects the state: 0 hides the indicator (IsBusy false), -1
            // shows it without a value (Percentage null), and any other value is shown as given.
            // For example, ReportProgress(40) shows 40, and ShowBusyIndicator(text) sends -1. Tree
            // updates stay blocked in every case while the worker runs.
            BusyIndicatorState state = new BusyIndicatorState()
            {
                Text = _worker?.Text, 
                IsBusy = e.ProgressPercentage != 0, 
                Percentage=e.ProgressPercentage == -1?null:e.ProgressPercentage,
                BlockTreeUpdates = true
            };
            SetBusyIndicator(state);
        }
        /// <summary>
        /// Clears the indicator, unblocks tree updates, and only then sets the flag that
        /// WaitForBackgoundWorkerToBeFinished polls.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BusyIndicatorState state = new BusyIndicatorState()
            {
                IsBusy = false, 
                BlockTreeUpdates = false
               
            };
          
            SetBusyIndicator(state);
            _wokerHasFinished = true;
        }
     
        /// <summary>
        /// Only one worker can exist at a time. If one is already set, it returns false and the
        /// callback is not started. Event handlers are attached before RunWorkerAsync, so progress
        /// and completion are not missed.
        /// </summary>
        public bool InitializeBusyIndicator(Action callback)
        {
            if (_worker != null)
            {
                return false;
            }
            _worker = new BackgroundWorkerForBusyIndicator(ScriptContext.ScriptingService, callback);
            _worker.DoWork += worker_DoWork;
            _worker.ProgressChanged += worker_ProgressChanged;
            _worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            _worker.Owner=ScriptContext.Owner;
            _worker.Disposed += (_, _) =>
            {
                _wokerHasFinished=false;
                _worker = null;
            };
            // The flag is reset before the worker starts, so a wait that begins straight after
            // this call blocks until this run completes.
            _wokerHasFinished = false;
            // Blocks tree updates while leaving the indicator hidden until the callback reports
            // progress.
            SetBusyIndicator(new BusyIndicatorState(){IsBusy=false,BlockTreeUpdates=true});
            _worker.RunWorkerAsync(10);
            return true;
        }

        public void ShowBusyIndicator(string text)
        {
            ShowBusyIndicator(text, -1);
        }


        /// <summary>
        /// Does nothing when no worker is running. The text is stored on the worker before
        /// ReportProgress, so worker_ProgressChanged reads the new text.
        /// </summary>
        public void ShowBusyIndicator(string text, int percentage)
        {
            if (_worker == null) return;
            _worker.Text = text;
            _worker.ReportProgress(percentage);
        }

        public void HideBusyIndicator()
        {
            // Reporting 0 makes worker_ProgressChanged send IsBusy false, while the worker keeps
            // running.
            _worker?.ReportProgress(0);

        }
        #endregion

        /// <summary>
        /// The client is stored first and the context is set before SetGlobalVariables, because
        /// that step reads every service through ScriptContext.
        /// </summary>
        public ScriptEngineBase(
            IClientCommunicationService client,
           
            ScriptContext scriptContext,
            Proposal proposal )
        {
            Client = client;
           
            SetScriptContext(scriptContext);
            SetGlobalVariables(proposal);
        }

        /// <summary>
        /// Disposing the engine also disposes the ScriptContext it was given, so the context must
        /// not be used after the engine is gone.
        /// </summary>
        public virtual void Dispose()
        {
            ScriptContext.Dispose();
        }
        /// <summary>
        /// Main Method
        /// </summary>
        /// <param name="args">Arguments for the script</param>
        [MethodImpl(MethodImplOptions.NoOptimization)]
        public virtual object? Main(CustomScriptArgs args)
        {
            // This base version always throws, so a script that is run must override Main.
            throw new NotImplementedException("Method Main(CustomScriptArgs args) not found!");
        }

       
        /// <summary>
        /// Loads the file from the documentation folder.
        /// </summary>
        /// <param name="fileName">file Name Including extension</param>
        /// <returns>Datas</returns>
        /// <exception cref="InvalidOperationException"></exception>
        public byte[] LoadDocumentationFile(string fileName)
        {
            // Throws when the context or its owner script is missing, because the loader needs the
            // owning script to locate its documentation.
            var scriptDto = ScriptContext?.Owner ?? throw new InvalidOperationException("The current script is not set.");
            
            // Passes the owner script, the local checkout cache folder, the external-debug setting
            // (null when no app settings exist) and the documentation service to the loader, and
            // returns the file's bytes from it.
            return ScriptDocumentationFileLoader.Load(fileName, scriptDto, SpecialFolderHelper.ScriptCheckoutLocalAssemblyCache, StaticData.AppSettings?.ExternalDebug,ScriptDocumentationService); 
        }
        
        /// <summary>
        /// https://support.microsoft.com/en-us/kb/196652
        /// </summary>
        /// <param name="inputValue"></param>
        /// <param name="decimals"></param>
        /// <returns></returns>
        public  static decimal RoundExt(decimal inputValue, int decimals)
        {
            // A negative decimals value rounds to tens, hundreds and so on, computed in double.
            // For example, 1234.5 with -2 gives interval 100, then 12.345 rounds to 12, and the
            // result is 1200. Math.Round(double) rounds halves to even, so 1250 with -2 gives
            // 12.5, then 12, then 1200.
            if (decimals < 0)
            {
                double roundInterval = Math.Pow(10, -decimals);
                return (decimal)((int)Math.Round(Convert.ToDouble(inputValue) / roundInterval) * roundInterval);
            }
            // Decimal.Round also rounds halves to even: 2.345 with 2 decimals gives 2.34, and
            // 2.355 gives 2.36.
            return Decimal.Round(inputValue, decimals);
        }



        public Guid GetNewGuid()
        {
            // The new id comes from the core utils repository, not from Guid.NewGuid.
            var coreUtilsRepository = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Repository<ICoreUtilsRepository>();
            return coreUtilsRepository.GetNewGuid();
        }

        public IList<Guid> GetNewGuids(int number)
        {
            var coreUtilsRepository = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.DataRepository.Repository<ICoreUtilsRepository>();
            // Requests all number ids from the repository in a single call.
            return coreUtilsRepository.GetNewGuids(number);
        }
    }
}
