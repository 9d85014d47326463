/*
 * Records script-engine activity as pipe-separated lines in an in-memory list and, after each
 * entry, rewrites UserScriptTracking.log in the LbNet special folder with the whole list. The two
 * script-related Write overloads do nothing unless EnableUserScriptTrackingLog was true when an
 * instance was constructed, while the debug overload always writes. Per-script execution counts
 * are kept so each line can carry the iteration of the script it belongs to. List and counter
 * access, and the file write, all go through one static lock.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public class ScriptLogger
{
    private const string LoggerName = "UserScriptTrackingLogFileName";

    private static readonly ScriptLogger singletonInstance = new();

    private static object _lockLog = new();

    public ScriptLogger()
    {
        // The static flag is reassigned by every constructor run, including the one that builds
        // the static instance, and a missing setting counts as off.
        TrackingEnabled = StaticData.AppSettings.EnableUserScriptTrackingLog ?? false;
        LogFileName = Path.Combine(SpecialFolderHelper.LbNet, "UserScriptTracking.log");
        Log = [];
        IterationRepository = [];
    }

    private static bool TrackingEnabled { get; set; }
    private static string LogFileName { get; set; }
    private List<string> Log { get; set; }
    private Dictionary<Guid, int> IterationRepository { get; set; }

    public void Write(ScriptLogEvent logEvent, CustomScriptDto? script = null, params object[] arguments)
    {
        if (TrackingEnabled)
        {
            var timestamp = $"{DateTime.UtcNow:O}";
            var evnt = Enum.GetName(typeof(ScriptLogEvent), logEvent);
            var scriptType = script != null ? Enum.GetName(typeof(CustomScriptType), script.Type) : "n/a";
            var args = arguments == null ? "n/a" : string.Join("|", arguments);
            // A runtime is reported only when the first argument is a ScriptExecuteResult,
            // otherwise zero.
            var runtime = (arguments?.FirstOrDefault() as ScriptExecuteResult)?.Duration ?? TimeSpan.Zero;
            // Joins the seconds and milliseconds components, e.g. 2 s 45 ms gives "2.045".
            var runtimeMs = $"{runtime.Seconds}.{runtime.Milliseconds:000}";
            var iteration = 0;
            var scriptName = string.Empty;
            if (script != null)
            {
                lock (_lockLog)
                {
                    // Only ExecuteStart increments the per-script counter, starting at 1; other
                    // events report the current count, or 0 if that script never started.
                    if (logEvent == ScriptLogEvent.ExecuteStart)
                    {
                        IterationRepository[script.ScriptsKpId] =
                            (IterationRepository.ContainsKey(script.ScriptsKpId)
                                ? IterationRepository[script.ScriptsKpId]
                                : 0) + 1;
                    }

                    iteration = IterationRepository.ContainsKey(script.ScriptsKpId)
                        ? IterationRepository[script.ScriptsKpId]
                        : 0;
                }
                scriptName = script.Name;
            }

            lock (_lockLog)
            {
                Log.Add(
                    $"{timestamp}|Runtime: {runtimeMs} s|Iteration: {iteration}|{evnt}|{scriptType}|{scriptName}|Parameters: {{{args}}}");
            }

            Save();
        }
    }

    public void Write(CustomScriptDto script, string text)
    {
        if (TrackingEnabled)
        {
            var timestamp = $"{DateTime.UtcNow:O}";
            var evnt = "AddLog()";
            lock (_lockLog)
            {
                Log.Add($"{timestamp}|{script?.Name ?? "n/a"}|{evnt}|Text: {text}");
            }

            Save();
        }
    }

    public void Write(int p)
    {
        // Unlike the other overloads, this one does not check TrackingEnabled.
        var timestamp = $"{DateTime.UtcNow:O}";
        lock (_lockLog)
        {
            Log.Add($"{timestamp}|Debug [{p}]");
        }

        Save();
    }

    private void Save()
    {
        lock (_lockLog)
        {
            // The whole file is rebuilt from the full list each time, so it mirrors every line
            // this instance has logged.
            File.WriteAllLines(LogFileName, Log);
        }
    }
}
