/*
 * Resolves the server's per-user storage folders as path strings. Most of them hang off AppData,
 * and the assembly-cache folders also nest under the assembly version and the database name. Every
 * property is expression-bodied, so each read rebuilds the path and passes it through
 * FileNameHelper.CreateFolderIfNeccessary again. Nothing is cached, so changes to settings or to
 * the database name take effect on the next read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;

public static class SpecialFolderHelper
{
    /// <summary>
    /// This is null when the assembly has no version, and Path.Combine then throws in
    /// LocalAssemblyCacheBaseFolder.
    /// </summary>
    static string ApplicationVersion => Assembly.GetExecutingAssembly().GetName().Version?.ToString();

    public static string AppData
    {
        get
        {
            // Non-Windows hosts use a fixed "~/appdata" path instead of the system
            // application-data location.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return FileNameHelper.CreateFolderIfNeccessary("~/appdata");
            }

            // SpecialFolderOption.Create makes the operating system create the folder if it does
            // not exist yet.
            return FileNameHelper.CreateFolderIfNeccessary(
                Environment.GetFolderPath(
                    Environment.SpecialFolder.ApplicationData,
                    Environment.SpecialFolderOption.Create
                )
            );
        }
    }

    public static string LbNet => FileNameHelper.CreateFolderIfNeccessary(Path.Combine(AppData, "LB.Net"));

    public static string TempFolder => FileNameHelper.CreateFolderIfNeccessary(Path.Combine(AppData, "temp"));

    public static string SplashScreenImages
        => FileNameHelper.CreateFolderIfNeccessary(Path.Combine(AppData, "SplashScreenImages"));

    public static string CustomerLogos
        => FileNameHelper.CreateFolderIfNeccessary(Path.Combine(AppData, "CustomerLogos"));

    public static string DivergentTables
        => FileNameHelper.CreateFolderIfNeccessary(Path.Combine(AppData, "DivergentTables"));

    /// <summary>
    /// A non-empty configured folder overrides the default. Unlike the other properties, this path
    /// is returned without going through CreateFolderIfNeccessary.
    /// </summary>
    public static string LocalAssemblyCacheFolder
        => !string.IsNullOrEmpty(AppSettings.LocalAssemblyCacheFolder)
            ? AppSettings.LocalAssemblyCacheFolder
            : Path.Combine(AppData, "LB.Net", "LeegooBuilder.LAC");
    
    public static string LocalAssemblyCacheBaseFolder
        => FileNameHelper.CreateFolderIfNeccessary(Path.Combine(LocalAssemblyCacheFolder, ApplicationVersion, FileNameHelper.DatabaseName));

    public static string LocalAssemblyCacheTempFolder
        => FileNameHelper.CreateFolderIfNeccessary(Path.Combine(LocalAssemblyCacheBaseFolder, "Temp"));

    /// <summary>
    /// Each cache kind below gets its own subfolder of the version- and database-specific base
    /// folder.
    /// </summary>
    public static string EnvironmentLocalAssemblyCache =>
        FileNameHelper.CreateFolderIfNeccessary(Path.Combine(LocalAssemblyCacheBaseFolder,
            "Environment"));

    public static string CrmGatewayLocalAssemblyCache =>
        FileNameHelper.CreateFolderIfNeccessary(Path.Combine(LocalAssemblyCacheBaseFolder,
            "CrmGateway"));

    public static string ConfiguratorLocalAssemblyCache =>
        FileNameHelper.CreateFolderIfNeccessary(Path.Combine(LocalAssemblyCacheBaseFolder,
            "Configurator"));

    public static string ElementsLocalAssemblyCache =>
        FileNameHelper.CreateFolderIfNeccessary(Path.Combine(LocalAssemblyCacheBaseFolder,
            "Element"));

    public static string ProgramEventsLocalAssemblyCache =>
        FileNameHelper.CreateFolderIfNeccessary(Path.Combine(LocalAssemblyCacheBaseFolder,
            "ProgramEvent"));

    public static string UserScriptLocalAssemblyCache =>
        FileNameHelper.CreateFolderIfNeccessary(Path.Combine(LocalAssemblyCacheBaseFolder,
            "UserScript"));

    public static string ScriptCheckoutLocalAssemblyCache =>
        FileNameHelper.CreateFolderIfNeccessary(Path.Combine(LocalAssemblyCacheBaseFolder,
            "Checkout"));
}
