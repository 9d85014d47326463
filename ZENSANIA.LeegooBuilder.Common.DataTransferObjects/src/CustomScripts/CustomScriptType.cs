/*
 * Classifies custom scripts by kind; members through ScriptHelper take implicit values 0 to 6, and
 * later ones are numbered explicitly.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

[IsScriptRelevant]
public enum CustomScriptType
{
    Unknown,
    Configurator,
    Element,
    ProgramEvent,
    UserScript,
    Snippet,
    ScriptHelper,
    // kinds callers use beyond the ones above
    ToolPalette = 7,
    Workflow = 8,
    ClientConfiguratorLogic = 9,
    NewInstance = 10,
    ConfiguratorAttributeChanged = 11,
    RuleBody = 12,
    DataExchangeScript = 13,
    LogicScript = 14,
    BusinessForm = 15,
    CustomEventTypeScripts = 16,
    ProductScripts = 17,
    ProductPartScripts = 18,
    AutomaticScript = 19,
    Calculation = 20,
    Intern = 21,
    Standard = 22,
    Chart = 23,
    DrawBackgroundImage = 24,
    DxfExport = 25,
    LogicManager = 26,
    MainScript = 27,
    /// <summary>
    /// All is -1, outside the 0 to 27 range of concrete kinds, so it collides with none of them.
    /// </summary>
    All = -1
}
