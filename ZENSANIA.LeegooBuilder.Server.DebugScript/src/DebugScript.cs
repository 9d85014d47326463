using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Client.ServerProxy.BusinessServiceClientBase;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Diagnostics;
using System.Windows.Threading;

namespace ZENSANIA.LeegooBuilder.Server.DebugScript
{
	public partial class DebugScript
	{
		/// <summary>
		/// Every service property below reads through this context on each access, so a service
		/// replaced in the context is visible at once.
		/// </summary>
		private readonly ScriptContext _scriptContext;
		private readonly EventDelegates _eventDelegates;

		/// <summary>
		/// Resolved once in the constructor; Debug reads its current selection at the time it is
		/// called.
		/// </summary>
		private ProjectAndConfigurationClientBase _projectAndConfigurationModel;

		protected IConfigurationService ConfigurationService => _scriptContext.ConfigurationService;
		protected ICompaniesAndPersonsService CompaniesAndPersonsService => _scriptContext.CompaniesAndPersonsService;
		protected IConfiguratorMaintenanceService ConfiguratorMaintenanceService => _scriptContext.ConfiguratorMaintenanceService;
		protected IConfiguratorLogicService ConfiguratorLogicService => _scriptContext.ConfiguratorLogicService;
		protected IConstructionKitService ConstructionKitService => _scriptContext.ConstructionKitService;
		protected ICurrencyService CurrencyService => _scriptContext.CurrencyService;
		protected IDictionaryService DictionaryService => _scriptContext.DictionaryService;
		protected IDocumentGeneratorService DocumentGeneratorService => _scriptContext.DocumentGeneratorService;
		protected IElementClassesService ElementClassesService => _scriptContext.ElementClassesService;
		protected IElementsService ElementsService => _scriptContext.ElementsService;
		protected IImageService ImageService => _scriptContext.ImageService;
		protected ILBUsersService LBUsersService => _scriptContext.LBUsersService;
		protected IProductGroupsService ProductGroupsService => _scriptContext.ProductGroupsService;
		protected IProjectService ProjectService => _scriptContext.ProjectService;
		protected IProposalService ProposalService => _scriptContext.ProposalService;
		protected ISysCodesService SysCodesService => _scriptContext.SysCodesService;
		protected ISysSettingsService SysSettingsService => _scriptContext.SysSettingsService;
		protected IServerValidator ServerValidator => _scriptContext.ServerValidator;
		protected IFavoritesService FavoritesService => _scriptContext.FavoritesService;
		protected ICustomDefinitionsService CustomDefinitionsService => _scriptContext.CustomDefinitionsService;
		protected IComplementTableService ComplementTableService => _scriptContext.ComplementTableService;
		protected IAttributeDefinitionsService AttributeDefinitionsService => _scriptContext.AttributeDefinitionsService;
		protected ITemplateService TemplateService => _scriptContext.TemplateService;
		protected IScriptingService ScriptingService => _scriptContext.ScriptingService;
		protected ILocalAttributesService LocalAttributesService => _scriptContext.LocalAttributesService;
		protected IGlobalAttributesService GlobalAttributesService => _scriptContext.GlobalAttributesService;
		protected ConfigurationNavigator ConfigurationNavigator => _scriptContext.ConfigurationNavigator;
		protected ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser User => _scriptContext.User;

		protected readonly DirectDBAccess Database;
		protected ScriptEngineEntities Entities => _scriptContext.Entities;
		protected SysCodes SysCodes => _scriptContext.SysCodes;
		protected IClientCommunicationService ClientCommunicationService => _scriptContext.ClientCommunicationService;


		/// <summary>
		/// Gibt Informationen im Ausgabefenster aus.
		/// </summary>
		/// <param name="text"></param>
		protected void WriteLine(string text)
		{
			_eventDelegates.WriteLineDelegate(text);
		}

		/// <summary>
		/// Blendet den Busy-Indicator ein, um Skriptausführende Nutzer darüber zu informieren, dass eine Aktion durchgeführt wird.
		/// Außerdem wird eine Abbrechen-Schaltfläche eingeblendet. Bei Betätigung der Schaltfläche, wird das mitgegebene
		/// Callback aufgerufen, welches im Skript definiert werden kann. Im Callback sollen die aktuell laufenden Vorgänge
		/// abgebrochen werden.
		/// </summary>
		/// <param name="callback"></param>
		/// <returns></returns>
		protected bool InitializeBusyIndicator(Action callback)
		{
			return _eventDelegates.InitializeBusyIndicatorDelegate(callback);
		}

		/// <summary>
		/// Blendet eine MessageBox mit dem als Parameter übergebenen Text ein.
		/// </summary>
		/// <param name="text">MessageBox-Text</param>
		protected void ShowMessageBox(string text)
		{
			_eventDelegates.ShowMessageBoxDelegate(text);
		}
		/// <summary>
		/// Blendet eine MessageBox mit dem als Parameter übergebenen Text ein.
		/// Der Titel wird nicht ausgewertet.
		/// </summary>
		/// <param name="title"></param>
		/// <param name="text"></param>
		protected void ShowMessageBox(string title, string text)
		{
			_eventDelegates.ShowMessageBoxDelegate(text);
		}
		/// <summary>
		/// Blendet eine MessageBox mit dem als Parameter übergebenen Text ein.
		/// Titel, Schaltflächen und Symbol werden nicht ausgewertet.
		/// </summary>
		/// <param name="title"></param>
		/// <param name="text"></param>
		/// <param name="buttons"></param>
		/// <param name="image"></param>
		protected void ShowMessageBox(string title, string text, MessageBoxButton buttons, MessageBoxImage image)
		{
			_eventDelegates.ShowMessageBoxDelegate(text);
		}

		/// <summary>
		/// Blendet den Busy-Indicator mit dem als Parameter übergebenen Text ein, um Skriptausführende
		/// Nutzer darüber zu informieren, dass eine Aktion durchgeführt wird.
		/// </summary>
		/// <param name="text"></param>
		protected void ShowBusyIndicator(string text)
		{
			_eventDelegates.ShowBusyIndicatorDelegate(text);
		}
		/// <summary>
		/// Blendet den Busy-Indicator aus.
		/// Dieser wird im Regelfall ausgeblendet, wenn die Skriptausführung beendet ist.
		/// Die Methode muss also nur in Ausnahmefällen manuell aufgerufen werden.
		/// </summary>
		protected void HideBusyIndicator()
		{
			_eventDelegates.HideBusyIndicatorDelegate();
		}

		/// <summary>
		/// Pausiert die Ausführung des Skripts, bis der in einem Skript im Background-Worker-Thread gestartet Vorgang,
		/// abgeschlossen ist. Danach wird die Ausführung des Skripts fortgesetzt.
		/// </summary>
		protected void WaitForBackgoundWorkerToBeFinished()
		{
			_eventDelegates.WaitForBackgoundWorkerToBeFinishedDelegate();
		}

		/// <summary>
		/// Aktualisiert den Konfigurations-Navigator auf dem Client.
		/// </summary>
		protected void UpdateConfigurationTreeOnClient()
		{
			_eventDelegates.UpdateConfigurationTreeOnClientDelegate();
		}

		/// <summary>
		/// Takes the event delegates from the context once, so later changes to
		/// scriptContext.EventDelegates have no effect on this instance. The project and
		/// configuration model is resolved through the service locator, which must already be set
		/// up.
		/// </summary>
		protected DebugScript(ScriptContext scriptContext)
		{
			_scriptContext = scriptContext;
			_eventDelegates = scriptContext.EventDelegates;
			_projectAndConfigurationModel = ServiceLocator.Current.GetInstance<ProjectAndConfigurationClientBase>();
			// Each script instance gets its own DirectDBAccess.
			Database = new DirectDBAccess();
		}

		/// <summary>
		/// Runs the script's Main against the project, proposal and configuration currently
		/// selected in the client model, then writes the elapsed milliseconds to the output window.
		/// SelectedProjectInfo and SelectedProposal must not be null, or a NullReferenceException
		/// is thrown before Main runs. An exception from Main skips the timing output.
		/// </summary>
		public void Debug()
		{
			var e = new CustomScriptArgs();

			// The project is fetched anew by its internal ID, while the proposal is the selected
			// instance itself.
			e.Project = _projectAndConfigurationModel.GetProject(_projectAndConfigurationModel.SelectedProjectInfo.InternalProjectID);
			e.Proposal = _projectAndConfigurationModel.SelectedProposal;
			// The configuration comes from the selected proposal, so all three values describe the
			// same selection.
			e.Configuration = e.Proposal.Configuration;

			var sw = new Stopwatch();
			sw.Start();

			Main(e);

			sw.Stop();

			// Lets pending dispatcher work caused by the script run before the running time is
			// written. It falls after Stop, so it is not counted in the reported time.
			DoEvents();

			// The format "n0" groups thousands with no decimals, so 12345 ms appears as "12,345
			// ms" in an English culture.
			WriteLine($"Running time: {sw.ElapsedMilliseconds:n0} ms");
		}

		/// <summary>
		/// Pumps the current thread's dispatcher until everything queued above Background priority
		/// has run, then returns. Must be called on a thread whose dispatcher is able to run a
		/// nested frame.
		/// </summary>
		public void DoEvents()
		{
			DispatcherFrame frame = new DispatcherFrame();
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
				new DispatcherOperationCallback(ExitFrame), frame);
			// Blocks in a nested message loop until ExitFrame sets Continue to false.
			Dispatcher.PushFrame(frame);
		}

		/// <summary>
		/// Callback queued by DoEvents at Background priority; clearing Continue ends the nested
		/// PushFrame loop. The argument must be a DispatcherFrame or the cast throws. Always
		/// returns null, as DispatcherOperationCallback needs a return value.
		/// </summary>
		public object ExitFrame(object f)
		{
			((DispatcherFrame)f).Continue = false;

			return null;
		}
	}
}
