/*
 * Kinds of script and configurator text that a full text search can cover.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [IsScriptRelevant]
    public enum FullTextSearchType
    {
        ConfiguratorScript,
        ElementScript,
        ProgramEventScript,
        ToolPaletteScript,
        SnippetScript,
        ConfiguratorFormula,
        ConfiguratorQuery,
        ScriptStandard,
        ScriptChart,
        ScriptDrawBackgroundImage,
        ScriptDxfExport,
        ScriptLogicManager,
        /// <summary>
        /// InFormula and InQuery are aliases with the values of ConfiguratorFormula (5) and
        /// ConfiguratorQuery (6).
        /// </summary>
        InFormula = ConfiguratorFormula,
        InQuery = ConfiguratorQuery
    }
}
