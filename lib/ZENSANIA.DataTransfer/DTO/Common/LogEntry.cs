/*
 * A timestamped log message of a given type, serialized as a data contract and rendered as one
 * text line.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.DataTransfer.DTO.Common
{
    /// <summary>One message of an operation's log.</summary>
    [DataContract]
    public class LogEntry
    {
        public enum LogType
        {
            Trace,
            Debug,
            Info,
            Information,
            Warning,
            Error,
            Fatal,
            Console,
            INFO,
            FAILURE,
            MEDIACONTENT
        }

        public LogEntry()
        {
            // The typed constructor chains here, so every entry built in code gets the local
            // creation time.
            Timestamp = DateTime.Now;
        }

        public LogEntry(LogType type, string message) : this()
        {
            Type = type;
            Message = message;
        }

        [DataMember]
        public LogType Type { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// The "O" round-trip format writes the full date and time with fractional seconds and, for
        /// local times, the UTC offset.
        /// </summary>
        public override string ToString() => $"{Timestamp:O} {Type}: {Message}";
    }
}
