/*
 * Runs a configurator custom script named in an "Execute(...)" expression and returns a message
 * string. Run first parses the expression with GetScriptNameFromExpression, then gets the script
 * by name from the scripting service. It builds a script context bound to the executer's owner
 * logic service, plus arguments carrying the proposal, its project, the start item's component id
 * and an optional parameter. It then executes the script. The result is null for a non-Execute
 * expression, "ScriptNotFound" when no script exists, compiler error text, or the script's own
 * error message, which may be null.
 */
using System;
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Business.Contracts.Structs;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Configurator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    public class ConfiguratorScriptEvaluator : ServiceBase, IConfiguratorScriptEvaluator
    {
        private readonly IScriptContextBaseFactory _scriptContextBaseFactory;
        private readonly IScriptingService _scriptingService;

        public ConfiguratorScriptEvaluator(IScriptingService scriptingService, IScriptContextBaseFactory scriptContextBaseFactory, IIdentityService identityService)
            : base(identityService)
        {
            _scriptingService = scriptingService;
            _scriptContextBaseFactory = scriptContextBaseFactory;
        }

        public string Run(string expression, LogicExecuter logicExecuter)
        {
            Proposal proposal = logicExecuter.CurrentProposal;
            var currentComponentId = logicExecuter.StartConfigurationItem?.ComponentID;
            // Returns null unless the expression is an Execute call with a non-empty argument, so
            // other expressions fall through with a null result.
            var scriptName = GetScriptNameFromExpression(expression, out string customParameter);
            if (string.IsNullOrEmpty(scriptName))
            {
                return null;
            }

            var loadedScriptDto = _scriptingService.GetScriptByName(scriptName, Common.DataTransferObjects.CustomScripts.CustomScriptType.Configurator);
            // When GetScriptByName yields nothing, the script is loaded by name instead; a null
            // from both ends in "ScriptNotFound".
            loadedScriptDto ??= _scriptingService.LoadScriptByName(scriptName, Common.DataTransferObjects.CustomScripts.CustomScriptType.Configurator);
            if (loadedScriptDto != null)
            {
                try
                {
                    var scriptContextBase = _scriptContextBaseFactory.GenerateScriptContextBase();
                    scriptContextBase.ConfiguratorLogicService = logicExecuter.OwnerLogicService;

                    var customScriptArgs = new CustomScriptArgs(proposal, logicExecuter.ProjectOfCurrentProposal);
                    if (currentComponentId.HasValue)
                    {
                        customScriptArgs.CurrentConfigurationItemId = currentComponentId.Value;
                    }

                    // A leading colon marks the parameter for substitution. For example ":Width"
                    // becomes "Width", which then goes through the executer's Substituter; a
                    // parameter without the colon is passed on verbatim.
                    if (!string.IsNullOrEmpty(customParameter) &&
                        customParameter.StartsWith(":"))
                    {
                        customParameter = customParameter.Remove(0, 1);
                        customParameter = logicExecuter.Substituter.Substitute(customParameter, null);
                    }

                    customScriptArgs.CustomParameter = customParameter;
                    var executeResult = _scriptingService.ExecuteCustomScript(scriptContextBase, proposal, loadedScriptDto.ScriptsKpId, customScriptArgs);
                    // Only error-type compiler messages stop the run here; warnings fall through
                    // to the execution result.
                    if (executeResult.CompilerMessages?.Any(item => item.Type == ScriptingToolsAndUtilities.Models.CompilerMessages.CompilerMessageType.Error) == true)
                    {
                        return executeResult.CompilerMessages.ToString();
                    }

                    return executeResult?.ScriptExecuteResult?.ErrorMessage;
                }
                catch (Exception exception)
                {
                    // A BidirectionalOverflowException wrapped as an inner exception is rethrown
                    // unwrapped so callers can catch it by type; anything else is rethrown
                    // unchanged by the bare throw.
                    if (exception.InnerException is BidirectionalOverflowException)
                    {
                        throw exception.InnerException;
                    }

                    throw;
                }
            }

            return "ScriptNotFound";
        }

        /// <summary>
        /// Splits the extracted argument at its first comma into script name and parameter, both
        /// trimmed. If the argument is "Calc, :Width", the name is "Calc" and the parameter
        /// ":Width"; later commas stay in the parameter, and with no comma the parameter stays
        /// null.
        /// </summary>
        internal static string GetScriptNameFromExpression(string expression, out string customParameter)
        {
            customParameter = null;
            ExpressionSubstituter.ExtractFunctionAndArgumentFromExpression(expression, out var functionName, out var argument);
            if (!functionName.Equals("Execute", StringComparison.OrdinalIgnoreCase) ||
                string.IsNullOrEmpty(argument))
            {
                return null;
            }

            var indexOfColon = argument.IndexOf(",", StringComparison.OrdinalIgnoreCase);
            if (indexOfColon >= 0)
            {
                customParameter = argument[(indexOfColon + 1)..].Trim();
                return argument[..indexOfColon].Trim();
            }
            
            return argument.Trim();
        }
    }
}
