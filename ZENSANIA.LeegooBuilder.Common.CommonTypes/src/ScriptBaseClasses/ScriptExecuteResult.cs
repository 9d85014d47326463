/*
 * Reports the outcome of a script run: error state and message, stack trace, compiler messages,
 * return values with their output parameter names, and timing. Only members marked DataMember take
 * part in data contract serialization; MessageAsString and Duration are computed from them on
 * read. ToString renders the main fields in one line with "n/a" for missing values.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ScriptingToolsAndUtilities.Models.CompilerMessages;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses
{
    [DataContract]
    public class ScriptExecuteResult
    {
        public ScriptExecuteResult()
        {
        }

        public override string ToString()
        {
            // Null and empty return value lists both print as "n/a".
            var returnValuesAsString = ReturnValues != null && ReturnValues.Count > 0 ? string.Join(",", ReturnValues) : "n/a";
            var outputParametersAsString = "n/a";
            var compilerMessagesAsString =CompilerMessages == null ? "n/a": string.Join(",", CompilerMessages.Messages.Select(item => item.MessageText));
            // Formats the seconds and milliseconds components, with milliseconds padded to three
            // digits, e.g. 1.05 seconds gives "1.050".
            var waitForUserElasapsedTimeAsString = $"{WaitForUserElapsedTime.Seconds}.{WaitForUserElapsedTime.Milliseconds:000}";

            return $"ReturnValues = {returnValuesAsString}, " +
                   $"OutputParameters = {outputParametersAsString}, " +
                   $"HasErrors = {HasErrors}, " +
                   $"ErrorMessage = {ErrorMessage ?? "n/a"}, " +
                   $"Stacktrace = {Stacktrace ?? "n/a"}, " +
                   $"CompilerMessages = {compilerMessagesAsString}, " +
                   $"WaitForUserElapsedTime = {waitForUserElasapsedTimeAsString}";
        }

        [DataMember]
        public bool HasErrors { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public string Stacktrace { get; set; }
        [DataMember]
        public List<Object> ReturnValues { get; set; }
        [DataMember]
        public CompilerMessagesBase CompilerMessages { get; set; }

        [DataMember]
        public List<string> OutputParameterNames { get; set; }

        /// <summary>
        /// Relies on OutputParameterNames and ReturnValues being parallel lists: with names ["a",
        /// "b"] and values [1, 2], asking for "b" finds index 1 and returns 2.
        /// </summary>
        public Object ReadOutputParameter(string parameterName)
        {
            var indexOfParameter = OutputParameterNames.IndexOf(parameterName);

            // An unknown name raises KeyNotFoundException rather than returning null.
            if (indexOfParameter == -1)
            {
                throw new KeyNotFoundException("There is no output parameter with that name.");
            }

            // If ReturnValues is shorter than the names list, the List indexer throws
            // ArgumentOutOfRangeException.
            return ReturnValues[indexOfParameter];
        }

        public string MessageAsString
        {
            get
            {
                // A non-empty ErrorMessage wins over compiler messages; with neither, the result
                // is an empty string.
                if (!string.IsNullOrEmpty(ErrorMessage))
                {
                    return ErrorMessage; 
                }
                else if (CompilerMessages != null)
                {
                    return CompilerMessages.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// This is the amount of time the script spent in dialogs for which it was waiting for user 
        /// </summary>
        [DataMember]
        public TimeSpan WaitForUserElapsedTime { get; set; }

        /// <summary>
        /// This is the total execution time of the script.
        /// This includes the time spent for waiting for user input into dialogs etc.
        /// </summary>
        [DataMember]
        public TimeSpan TotalRuntime { get; set; }

        /// <summary>
        /// This is TotalRuntime minus the time that was spent for waiting for the user
        /// </summary>
        public TimeSpan Duration => TotalRuntime - WaitForUserElapsedTime;

        [DataMember]
        public Exception Exception { get; set; }
    }
}
