using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.Contracts
{
    /// <summary>
    /// Evaluates script expressions inside configurator logic.
    /// </summary>
    public interface IConfiguratorScriptEvaluator : IServiceBase
    {
        /// <summary>
        /// Wertet den Script-Parameter aus und Liefert den entsprechenden Script-Ergebniswert zurück.
        /// </summary>
        /// <param name="expression">expression or statements the script knows to interpret</param>
        /// <param name="logicExecuter">provides the control tables, master structure item and parameter for string.format methods in scripts</param>
        /// <returns>Ergebniswert des Skriptausdrucks.</returns>
        string Run(string expression, LogicExecuter logicExecuter);
    }
}
