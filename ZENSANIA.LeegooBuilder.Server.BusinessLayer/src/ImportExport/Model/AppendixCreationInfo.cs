namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model
{
	/// <summary>
	/// AppendixCreationInfo is used to store the entity IDs of an appendex, both root and child objects. 
	/// </summary>
	public class AppendixCreationInfo
	{
		/// <summary>
		/// The initialiser runs before the constructor body, so the one-argument constructor
		/// overwrites this generated ID.
		/// </summary>
		public Guid NewProposalID { get; set; } = Guid.NewGuid();

		/// <summary>
		/// Each dictionary maps an ID from the source to the ID created for the copy.
		/// </summary>
		public Dictionary<Guid, Guid> ComponentTextIDs { get; set; } = new Dictionary<Guid, Guid>();
		public Dictionary<Guid, Guid> ConfigurationItemIDs { get; set; } = new Dictionary<Guid, Guid>();
		public Dictionary<Guid, Guid> ProposalDocumentItemIDs { get; set; } = new Dictionary<Guid, Guid>();
		public Dictionary<Guid, Guid> ProposalTextIDs { get; set; } = new Dictionary<Guid, Guid>();

		public AppendixCreationInfo(Guid newProposalId)
		{
			NewProposalID = newProposalId;
		}

		public AppendixCreationInfo() { }
	}
}
