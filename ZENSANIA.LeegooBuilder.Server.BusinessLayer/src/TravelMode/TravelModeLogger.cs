/*
 * Keeps a process-wide log of travel mode events through a single eagerly created instance. Write
 * formats one pipe-separated line, appends it to an in-memory list and then calls Save. Save
 * rewrites the whole TravelMode.log with every line kept so far. Both steps take the same static
 * lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    /// <summary>
    /// Log of the travel mode steps, kept in memory and written to TravelMode.log after each event
    /// (same layout as CrmGatewayLogger).
    /// </summary>
    public class TravelModeLogger
    {
        /// <summary>
        /// Created when the type is first used; the constructor also sets the static file name.
        /// </summary>
        private static readonly TravelModeLogger singletonInstance = new TravelModeLogger();
        /// <summary>
        /// Guards the Log list and the file write, so concurrent writers do not interleave lines or
        /// write the file at the same time.
        /// </summary>
        private static object _lockLog = new object();

        private static string LogFileName { get; set; }
        private List<string> Log { get; set; }

        public static TravelModeLogger SingletonInstance => singletonInstance;

        private TravelModeLogger()
        {
            LogFileName = Path.Combine(SpecialFolderHelper.LbNet, "TravelMode.log");
            Log = [];
        }

        public void Write(TravelModeLogEvent logEvent, TaskId? taskId, string text, params object[] arguments)
        {
            // Round-trip ISO 8601 UTC timestamp, which keeps the lines sortable across machines.
            var dt = $"{DateTime.UtcNow:O}";
            var logEventText = Enum.GetName(typeof(TravelModeLogEvent), logEvent);
            // A missing task id is written as "n/a".
            var taskIdText = !taskId.HasValue ? "n/a" : Enum.GetName(typeof(TaskId), taskId);
            var argumentsText = arguments == null ? string.Empty : "Parameters: " + string.Join("|", arguments);

            lock (_lockLog)
            {
                Log.Add($"{dt}|{logEventText}|{taskIdText}|{text}|Parameters: {{{argumentsText}}}");
            }

            // Save runs outside the first lock and takes it again. Lines are never removed, so
            // each event rewrites the full file.
            Save();
        }

        public void Save()
        {
            lock (_lockLog)
            {
                File.WriteAllLines(LogFileName, Log);
            }
        }
    }
}
