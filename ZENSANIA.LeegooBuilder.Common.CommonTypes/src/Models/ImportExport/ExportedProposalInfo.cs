using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport
{
	/// <summary>
	/// Exported item info for a proposal
	/// </summary>
	[Serializable]
	[DataContract]
	public class ExportedProposalInfo
	{
		#region Properties

		/// <summary>
		/// The creation time of a proposal
		/// </summary>
		[DataMember(Order = 10)]
		public DateTime? Created { get; set; }

		/// <summary>
		/// The user ID of the proposal user
		/// </summary>
		[DataMember(Order = 20)]
		public Guid? CreatorID { get; set; }

		/// <summary>
		/// The customer ID of our internal customer
		/// </summary>
		[DataMember(Order = 30)]
		public Guid? CustomerID { get; set; }

		/// <summary>
		/// Gets or sets the action overriden by import proposal dialog
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public ImportProposalDuplicateDialogAction? DuplicateAction { get; set; }

		/// <summary>
		/// Indicates that import of proposal was failed
		/// </summary>
		[DataMember(Order = 100)]
		public bool Failed { get; set; }

		/// <summary>
		/// The folder name of the archived directory
		/// </summary>
		[DataMember(Order = 40)]
		public string? FolderName { get; set; }

		/// <summary>
		/// The identifier of the project
		/// </summary>
		[DataMember(Order = 55)]
		public Guid? InternalProjectID { get; set; }

		/// <summary>
		/// The internal identifier of a proposal
		/// </summary>
		[DataMember(Order = 50)]
		public Guid InternalProposalID { get; set; }

		/// <summary>
		/// The modified/export time
		/// </summary>
		[DataMember(Order = 60)]
		public DateTime? Modified { get; set; }

		/// <summary>
		/// The modifier user ID
		/// </summary>
		[DataMember(Order = 70)]
		public Guid? ModifierID { get; set; }

		/// <summary>
		/// Gets or sets the on export script tables.
		/// </summary>
		/// <value>
		/// The on export script tables.
		/// </value>
		[DataMember(Order = 75)]
		public List<string> OnExportScriptTables { get; set; } = new List<string>();

		/// <summary>
		/// The identifier of the project
		/// </summary>
		[DataMember(Order = 80)]
		public string? ProposalID { get; set; }

		/// <summary>
		/// The title of a proposal
		/// </summary>
		[DataMember(Order = 90)]
		public string? Title { get; set; }

		[DataMember(Order = 110)]
		public string? ProposalNumber { get; set; }

		[DataMember(Order = 120)]
		public string? CustomerName { get; set; }

		[DataMember(Order = 130)]
		public string? Description { get; set; }

		#endregion Properties
	}
}
