using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService
    {
        /// <summary>
        /// Creates a new proposal (mode New) in the project under the ID the CreateNewProposalId event gives, for the
        /// logged-in user, and stores validUntil as its commitment date. The proposal has no columns for a model or
        /// its variants, so those IDs are not stored.
        /// </summary>
        public Proposal CreateNewProposal(Project project, string modelId, string colorVariantId, string showroomVariantId, DateTime validUntil)
        {
            if (IdentityService.LoginUserID == null)
                throw new BusinessLayerException("No user is logged in.");

            var newProposalId = ProgramEventService.GenerateNewProposalId(NewProposalCreationMode.New, project.InternalProjectID, Guid.Empty,
                out var proposalIdMainPart, out var proposalIdAppendixPart, out _);

            var newProposal = CreateNewProposal(
                new CreateNewProposalIdArgs { CreationMode = NewProposalCreationMode.New, DestinationProject = project },
                newProposalId,
                proposalIdMainPart,
                proposalIdAppendixPart,
                IdentityService.LoginUserID.Value,
                null,
                out var errorMessageInfo);
            if (newProposal == null)
                throw new BusinessLayerException($"Failed to create new proposal. {errorMessageInfo?.MessageText ?? errorMessageInfo?.TermId}");

            newProposal.CommitmentDate = validUntil;
            var errorInfo = Save(newProposal);
            if (errorInfo != null)
                throw new BusinessLayerException(errorInfo.Message);

            return newProposal;
        }
    }
}
