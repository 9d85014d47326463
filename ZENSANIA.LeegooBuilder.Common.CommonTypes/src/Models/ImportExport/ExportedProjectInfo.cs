using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport
{
	/// <summary>
	/// Exported item info for a project
	/// </summary>
	[Serializable]
	[DataContract]
	public class ExportedProjectInfo
	{
		#region Properties

		/// <summary>
		/// The creation time of a project
		/// </summary>
		[DataMember(Order = 10)]
		public DateTime? Created { get; set; }

		/// <summary>
		/// The user ID of the project user
		/// </summary>
		[DataMember(Order = 20)]
		public Guid? CreatorID { get; set; }

		/// <summary>
		/// The project depth
		/// </summary>
		[DataMember(Order = 30)]
		public int Depth { get; set; }

		/// <summary>
		/// The folder name of the archived directory
		/// </summary>
		[IgnoreDataMember]
		public string? FolderName { get; set; }

		/// <summary>
		/// The internal identifier of a project
		/// </summary>
		[DataMember(Order = 40)]
		public Guid InternalProjectID { get; set; }

		/// <summary>
		/// The modified/export time
		/// </summary>
		[DataMember(Order = 50)]
		public DateTime? Modified { get; set; }

		/// <summary>
		/// The modifier user ID
		/// </summary>
		[DataMember(Order = 60)]
		public Guid? ModifierID { get; set; }

		/// <summary>
		/// The identifier of the project
		/// </summary>
		[DataMember(Order = 70)]
		public string? ProjectID { get; set; }

		/// <summary>Same as <see cref="ProjectID"/>.</summary>
		[IgnoreDataMember]
		public string? ProjectId { get => ProjectID; set => ProjectID = value; }

		[DataMember(Order = 80)]
		public string? ProjectNumber { get; set; }

		[DataMember(Order = 90)]
		public string? CustomerName { get; set; }

		[DataMember(Order = 100)]
		public string? Description { get; set; }

		#endregion Properties
	}
}
