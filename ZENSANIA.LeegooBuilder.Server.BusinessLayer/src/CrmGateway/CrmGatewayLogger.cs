/*
 * Keeps one process-wide log of CRM gateway events as text lines in memory and mirrors the whole
 * list to a file under SpecialFolderHelper.LbNet. Write formats each event and appends it under a
 * shared lock, then rewrites the file; Save rewrites it on demand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    [IsScriptRelevant]
    public class CrmGatewayLogger
    {
        /// <summary>
        /// Created eagerly by the static initializer; the private constructor is also what sets the
        /// static TrackingEnabled and LogFileName.
        /// </summary>
        private static readonly CrmGatewayLogger singletonInstance = new CrmGatewayLogger();
        private static object _lockLog = new object();

        private static bool TrackingEnabled { get; set; }
        private static string LogFileName { get; set; }
        private List<string> Log { get; set; }

        public static CrmGatewayLogger SingletonInstance => singletonInstance;

        private CrmGatewayLogger()
        {
            TrackingEnabled = true;
            LogFileName = Path.Combine(SpecialFolderHelper.LbNet, "TravelMode.log");
            Log = [];
        }

        public void Write(CrmGatewayLogEvent logEvent, TaskId? taskId, string text, params object[] arguments)
        {
            if (TrackingEnabled)
            {
                var dt = $"{DateTime.UtcNow:O}";

                var logEventText = Enum.GetName(typeof(CrmGatewayLogEvent), logEvent);
                // A call without a task id is written as "n/a" in the task column.
                var taskIdText = !taskId.HasValue ? "n/a" : Enum.GetName(typeof(TaskId), taskId);
                var argumentsText = arguments == null ? string.Empty : "Parameters: " + string.Join("|", arguments);

                lock (_lockLog)
                {
                    Log.Add($"{dt}|{logEventText}|{taskIdText}|{text}|Parameters: {{{argumentsText}}}");
                }

                SaveToFile();
            }
        }

        private void SaveToFile()
        {
            lock (_lockLog)
            {
                // Overwrites the file with every line logged so far, so each write grows with the
                // whole log; holding the lock keeps Write from adding while the list is
                // enumerated.
                File.WriteAllLines(LogFileName, Log);
            }
        }

        public void Save()
        {
            SaveToFile();
        }
    }
}
