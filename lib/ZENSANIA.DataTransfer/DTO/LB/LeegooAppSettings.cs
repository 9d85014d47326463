/*
 * Server settings as nullable values, so an absent entry stays distinguishable from an explicit
 * one. SqlCompatibilityLevel starts at 130, the same as its declared minimum.
 */
using ZENSANIA.DataTransfer.Attributes;

namespace ZENSANIA.DataTransfer.DTO.LB;

/// <summary>The server's application settings (appsettings); null values mean "not set".</summary>
public class LeegooAppSettings
{
    public string CustomerId { get; set; }

    public bool? UseCustomerIdFromDatabaseForImport { get; set; }

    public string ExportIvKey { get; set; }

    public string CustomCrmGatewayClientAssemblyName { get; set; }

    public bool? DoNotCacheScriptCompilationsInDatabase { get; set; }

    public bool? EnableUserScriptTrackingLog { get; set; }

    public string LanguageTableDirectoryPath { get; set; }

    public string LocalAssemblyCacheFolder { get; set; }

    public string SqlFilesDirectoryPath { get; set; }

    public string TranslatorLogFileName { get; set; }

    /// <summary>The compatibility level the database must have at least.</summary>
    [MinimumValue(130)]
    public int? SqlCompatibilityLevel { get; set; } = 130;

    /// <summary>
    /// Created together with the settings, so its switches can be read without a null check while
    /// nothing replaces the instance.
    /// </summary>
    public DebugSettings DebugSettings { get; set; } = new DebugSettings();

    /// <summary>
    /// Also created up front, for the same reason as DebugSettings.
    /// </summary>
    public ExternalDebugSettings ExternalDebug { get; set; } = new ExternalDebugSettings();
}
