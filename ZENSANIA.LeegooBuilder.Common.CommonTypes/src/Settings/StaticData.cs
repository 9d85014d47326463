/*
 * Process-wide static settings, held in static properties so every caller shares and can replace
 * the same values.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;

using ZENSANIA.DataTransfer.DTO.LB;
using ZENSANIA.DataTransfer.Model.Scripts;
using System.Collections.Generic;

public static class StaticData
{
    public static List<string> Licenses { get; set; }

    public static ScriptConfiguration ScriptConfiguration { get; set; }

    /// <summary>
    /// Starts empty, while Licenses and ScriptConfiguration start null.
    /// </summary>
    public static string ConnectionString { get; set; } = "";


    public static LeegooAppSettings AppSettings { get; set; } = new LeegooAppSettings();



}
