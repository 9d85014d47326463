namespace ZENSANIA.DataTransfer.DTO.LB;

/// <summary>Settings for debugging scripts in an external debugger.</summary>
public class ExternalDebugSettings
{
    public bool? IsEnabled { get; set; }

    public string ScriptsSourceDirectoryPath { get; set; }

    public string HostApplicationPath { get; set; }

    public int? DebuggerAttachTimeoutSeconds { get; set; }
}
