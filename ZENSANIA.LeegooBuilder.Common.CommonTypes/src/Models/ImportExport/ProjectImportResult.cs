/*
 * Collects the outcome of importing one project: a list of timestamped log entries, the project's
 * info and an overall Result. Result starts as Ok unless a constructor sets it; each LogError
 * overload adds an error entry, replaces Result with a failure and returns the same instance, so a
 * caller can return it in one step.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.BasicHelpers.Extensions;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport
{
	/// <summary>
	/// Class to store project import result
	/// </summary>
	[Serializable]
	[DataContract]
	public class ProjectImportResult
	{
		#region Constructors



		public ProjectImportResult()
		{
			Result = new Ok();
		}

		public ProjectImportResult(Result result)
		{
			Result = result;
		}

		/// <summary>
		/// The LogEntries initializer has already run here, so the error entry can be added before
		/// Result is built; on success no entry is logged and the message lives only in Result.
		/// </summary>
		public ProjectImportResult(bool success, string message)
		{
			if (!success)
			{
				LogEntryHelpers.Log(LogEntries, message, LogEntry.LogType.Error);
			}

			Result = new Result(success, message);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Log entries that were generated during export
		/// </summary>
		/// <value>
		/// The log entries.
		/// </value>
		[DataMember(Order = 10)]
		public List<LogEntry> LogEntries { get; } = new();

		/// <summary>
		/// Informations a project
		/// </summary>
		[DataMember(Order = 20)]
		public ExportedProjectInfo? ProjectInfo { get; set; }

		/// <summary>
		/// Result of export
		/// </summary>
		[DataMember(Order = 30)]
		public Result Result { get; set; }

		#endregion Properties

		#region Methods
		public void Log(string message, LogEntry.LogType logType = LogEntry.LogType.Information)
		{
			var entry = new LogEntry
			{
				Type = logType,
				Message = message,
				Timestamp = DateTime.Now,
			};

			LogEntries.Add(entry);
		}

		public ProjectImportResult LogError(string message)
		{
			var entry = new LogEntry
			{
				Type = LogEntry.LogType.Error,
				Message = message,
				Timestamp = DateTime.Now,
			};

			LogEntries.Add(entry);

			// This overwrites any earlier Result, so the last LogError call decides the reported
			// failure.
			Result = new Result(false, message);

			return this;
		}

		public ProjectImportResult LogError(Result result)
		{
			// The passed result's own entries are copied first, so the new error entry with its
			// ShortMessage comes after them in LogEntries.
			if (result.LogEntries.HasItems())
			{
				LogEntries.AddRange(result.LogEntries);
			}

			var entry = new LogEntry
			{
				Type = LogEntry.LogType.Error,
				Message = result.ShortMessage,
				Timestamp = DateTime.Now,
			};

			LogEntries.Add(entry);

			Result = result;

			return this;
		}

		#endregion Methods
	}
}
