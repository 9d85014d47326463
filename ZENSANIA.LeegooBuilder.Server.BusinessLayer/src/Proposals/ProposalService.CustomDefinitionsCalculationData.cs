/*
 * Asks the calculation data service to fetch data for each item of a configuration tree against
 * one proposal.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
	public partial class ProposalService : ServiceBase, IProposalService
	{


		/// <summary>
		/// Returns nothing, so any effect of fetching rests in the service or in the passed
		/// objects.
		/// </summary>
		private async void ReadCustomDefinitionsCalculationData(
			 Proposal proposal, TreeStructure<ConfigurationItem> treeStructure)
		{

			// The null-forgiving operators assume each node and its value exist; a null node
			// throws here.
			treeStructure.ForEach(item => CalculationDataService.Fetch(proposal, item!.Value!, false));


		}
	}
}
