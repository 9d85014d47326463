/*
 * Nullable diagnostic switches nested in the server settings; null means the setting was not
 * given.
 */
namespace ZENSANIA.DataTransfer.DTO.LB;

/// <summary>Diagnostic switches of the server settings.</summary>
public class DebugSettings
{
    public bool? EnableDynamicEntitiesLog { get; set; }

    public bool? EnableScriptCompilerLog { get; set; }

    public bool? WriteDynamicGeneratedSourceFiles { get; set; }

    public bool? WritePreparedCurrentScriptSourceFile { get; set; }

    public int? TravelModeMaxThreadCount { get; set; }
}
