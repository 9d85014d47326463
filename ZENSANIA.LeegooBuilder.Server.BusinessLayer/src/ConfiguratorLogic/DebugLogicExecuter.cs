/*
 * Runs single lookups and formulas of a configurator in debug mode on top of LogicExecuter. The
 * constructor hands the shared services to the base class and calls Init with a factory for the
 * owner logic service. It then fixes the settings to the given proposal, start configuration item,
 * configurator item and attributes. Both public methods delegate to the inherited Substituter.
 * Each returns a CoreErrorInfo and passes the query or formula results out through out parameters.
 */
using Autofac;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    public class DebugLogicExecuter : LogicExecuter
    {
        /// <summary>
        /// Settable override, so a caller can attach or replace the trace tree of this executer.
        /// </summary>
        public override TreeStructure<LogicTraceInfo> TreeLogicTrace { get; set; }
        protected override LogicExecuterSettings LogicExecuterSettings { get; }

        
        public DebugLogicExecuter(Func<ConfiguratorLogicServiceBase> getOwnerLogicService, Proposal proposal, 
            ConfigurationItem configurationItem, LogicConfiguratorItem logicConfiguratorItem, 
            LogicAttributes logicAttributes, IComponentContext componentContext, 
            ISysSettingsService sysSettingsService, ICustomDefinitionsService customDefinitionsService, ILBUsersService lbUsersService,
            IIdentityService identityService, ICachingService cachingService, ICheckSubstitutionFieldSyntax checkSubstitutionFieldSyntax) 
            : base(componentContext, checkSubstitutionFieldSyntax, sysSettingsService, customDefinitionsService, lbUsersService, identityService, cachingService)
        {

            // The owner logic service is handed over as a factory, so it is fetched through the
            // delegate rather than stored at construction.
            Init(getOwnerLogicService);
            LogicExecuterSettings = new LogicExecuterSettings { CurrentProposal = proposal, LogicConfiguratorItem = logicConfiguratorItem, 
                LogicAttributes = logicAttributes, StartConfigurationItem = configurationItem};
        }

        public CoreErrorInfo ExecuteLookupInDebugMode(Common.CommonTypes.ConfiguratorClasses.DebugQuerySettings debugQuerySettings, out Common.CommonTypes.ConfiguratorClasses.ConfiguratorQueryResultInfo result)
        {
            return Substituter.ExecuteLookupInDebugMode(debugQuerySettings, out result);
        }

        /// <summary>
        /// Besides the numeric result, hands back the formula text after substitution, showing what
        /// was actually evaluated.
        /// </summary>
        public CoreErrorInfo ExecuteFormulaInDebugMode(ConfiguratorFormula configuratorFormula, out double result, out string substitutedFormulaText)
        {
            return Substituter.CalculateFormulaInDebugMode(configuratorFormula, out result, out substitutedFormulaText);
        }
    }
}
