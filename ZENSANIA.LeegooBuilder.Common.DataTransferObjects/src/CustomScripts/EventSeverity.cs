/*
 * Severities ordered Verbose (0) to Exception (4), so integer comparison ranks them.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

[IsScriptRelevant]
public enum EventSeverity
{
    Verbose,
    Info,
    Warning,
    Error,
    Exception
}
