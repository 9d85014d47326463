using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ConcurrentEngineering
{
	/// <summary>
	/// Settings of the concurrent engineering singleton.
	/// </summary>
	public class ConcurrentEngineeringEntryPointSettings
	{
		#region Properties

		/// <summary>
		/// The operation to perform (=Link, unlink, copy, queue, separate, expand)
		/// </summary>
		public EntryPointOperation EntryPointOperation { get; set; }

		/// <summary>
		/// The internal ID of the underlying proposal
		/// </summary>
		public Guid InternalProposalID { get; set; }

		/// <summary>
		/// The selected component
		/// </summary>
		public Guid ComponentID { get; set; }

		/// <summary>
		/// The unique description of the entry point, used as a caption
		/// </summary>
		public string? Description { get; set; }

		#endregion Properties
	}
}
