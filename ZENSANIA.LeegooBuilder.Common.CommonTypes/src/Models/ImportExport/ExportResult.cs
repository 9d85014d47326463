using ZENSANIA.DataTransfer.DTO.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport
{
	/// <summary>
	/// A general export result
	/// </summary>
	[Serializable]
	[DataContract]
	public class ExportResult
	{
		#region Constructors
		/// <summary>
		/// A new export counts as successful until a caller replaces Result, whatever the nested
		/// project and proposal results report.
		/// </summary>
		public ExportResult()
		{
			Result = new Ok();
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
		public List<LogEntry> LogEntries { get; set; } = new List<LogEntry>();

		/// <summary>
		/// Informations about exported projects
		/// </summary>
		[DataMember(Order = 20)]
		public List<ProjectExportResult> ProjectExportResults { get; set; } = new List<ProjectExportResult>();

		/// <summary>
		/// Informations about exported proposals
		/// </summary>
		[DataMember(Order = 30)]
		public List<ProposalExportResult> ProposalExportResults { get; set; } = new List<ProposalExportResult>();

		/// <summary>
		/// Result of export
		/// </summary>
		[DataMember(Order = 40)]
		public Result Result { get; set; }

		#endregion Properties

		#region Methods
		/// <summary>
		/// Appends to this result's own log only; the nested project and proposal results keep
		/// their own entries and are not touched.
		/// </summary>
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

		#endregion Methods
	}
}
