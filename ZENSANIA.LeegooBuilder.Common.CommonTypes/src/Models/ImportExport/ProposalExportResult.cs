using ZENSANIA.DataTransfer.DTO.Common;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport
{
	/// <summary>
	/// Class to store proposal export result
	/// </summary>
	[Serializable]
	[DataContract]
	public class ProposalExportResult
	{
		#region Constructors
		/// <summary>
		/// A new result counts as successful until a caller replaces Result.
		/// </summary>
		public ProposalExportResult()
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
		public List<LogEntry> LogEntries { get; } = new();

		/// <summary>
		/// Informations a proposal
		/// </summary>
		[DataMember(Order = 20)]
		public ExportedProposalInfo? ProposalInfo { get; set; }

		/// <summary>
		/// Result of export
		/// </summary>
		[DataMember(Order = 30)]
		public Result Result { get; set; }

		// the exported proposal's data, as ExportInformation lists it
		public string? ProposalId => ProposalInfo?.ProposalID;
		public string? ProposalNumber => ProposalInfo?.ProposalNumber;
		public string? CustomerName => ProposalInfo?.CustomerName;
		public string? Description => ProposalInfo?.Description;

		#endregion Properties

		#region Methods
		/// <summary>
		/// Appends an entry stamped with local time; the Result is never changed here, even for an
		/// Error entry.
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
