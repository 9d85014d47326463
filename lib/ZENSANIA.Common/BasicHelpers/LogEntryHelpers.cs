using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.BasicHelpers.Extensions;

public static class LogEntryHelpers
{
    /// <summary>Adds a timestamped entry (Information unless a type is given) to the log.</summary>
    public static void Log(ICollection<LogEntry> logEntries, string message, LogEntry.LogType type = LogEntry.LogType.Information)
    {
        logEntries?.Add(new LogEntry(type, message));
    }
}
