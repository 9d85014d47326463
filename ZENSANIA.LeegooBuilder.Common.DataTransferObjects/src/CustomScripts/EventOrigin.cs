/*
 * Names the application area an event came from; Configurator is zero.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

[IsScriptRelevant]
public enum EventOrigin
{
    Configurator,
    ConfigEditor,
    ScriptEditor,
    Shell,
    Documents,
    DocumentGenerator,
    ProjectAndProposals
}
