/*
 * Collects timestamped step lines for dynamic-entity work and, when the debug setting enables it,
 * rewrites a log file with them after every entry.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities;

using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using System;
using System.Collections.Generic;
using System.IO;

public class DynamicEntitiesLogger
{
    private static bool TrackingEnabled { get; set; }

    private static string LogFileName { get; set; }

    private static object _lockLog = new();

    private List<string> Log { get; set; }

    /// <summary>
    /// Each new instance resets the shared static switch and file name from current settings, while
    /// its own Log list starts empty.
    /// </summary>
    public DynamicEntitiesLogger()
    {
        TrackingEnabled = AppSettings.DebugSettings.EnableDynamicEntitiesLog ?? false;
        LogFileName = Path.Combine(SpecialFolderHelper.LbNet, "DynamicEntities.log");
        Log = new List<string>();
    }

    public void Write(DynamicEntitiesLogEvent logEvent, string text, params object[] arguments)
    {
        if (TrackingEnabled)
        {
            // A line looks like "<UTC ISO time>|Step: Load|<event name>|Parameters: {1|x}" for
            // text "Load" and arguments 1 and "x"; null arguments give "n/a".
            var epoch = $"{DateTime.UtcNow:O}";
            var eventname = Enum.GetName(typeof(DynamicEntitiesLogEvent), logEvent);
            var paramList = arguments == null ? "n/a" : string.Join("|", arguments);
            var paramText = "|Parameters: {" + paramList + "}";

            lock (_lockLog)
            {
                Log.Add(
                $"{epoch}|Step: {text}|{eventname}{paramText}"
                );
            }

            Save();
        }
    }

    /// <summary>
    /// Replaces the whole file with this instance's list, so the file shows only lines from the
    /// instance that wrote last.
    /// </summary>
    private void Save()
    {
        lock (_lockLog)
        {
			File.WriteAllLines(LogFileName, Log);
		}
    }
}
