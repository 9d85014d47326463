using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
	/// <summary>
	/// The objects a proposal refers to; the repository fills them from the id columns.
	/// </summary>
	public partial class Proposal
	{
		public string FileDataPropertyName => nameof(FileData);

		public Configuration.Configuration Configuration { get; set; }

		public Project Project { get; set; }

		public System.LBUser Owner1 { get; set; }

		public System.LBUser Owner2 { get; set; }

		public System.LBUser Owner3 { get; set; }

		public CompanyItem Company1 { get; set; }

		public CompanyItem Company2 { get; set; }

		public CompanyItem Company3 { get; set; }

		public CompanyItem Company4 { get; set; }

		public CompanyItem RepresentativeCompany { get; set; }

		public PersonItem Person1 { get; set; }

		public PersonItem Person2 { get; set; }

		public PersonItem Person3 { get; set; }

		public PersonItem Person4 { get; set; }

		public PersonItem RepresentativePerson { get; set; }

		public PersonItem PersonSignature1 { get; set; }

		public PersonItem PersonSignature2 { get; set; }

		public ProposalCustomDefinitionValues ProposalCustomDefinitionValues { get; set; }

		public override string ToString()
		{
			return $"{ProposalID} {Title}";
		}
	}
}
