/*
 * Builds a snapshot of the logged-in user's login, names and mail address, and fills a proposal
 * list row with the PLA number and project level read from its project.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
    public partial class ProposalService
    {
        /// <summary>The user who creates a proposal: login, names and mail address.</summary>
        private sealed class CreatingUser
        {
            public string LoginName { get; init; }
            public string FirstName { get; init; }
            public string LastName { get; init; }
            public string EMail { get; init; }
        }

        /// <summary>The logged-in user; null without one.</summary>
        private CreatingUser Principal
        {
            get
            {
                // With no current user ID, or when the lookup finds no user, Principal returns
                // null.
                var user = CurrentUserId == null ? null : _lbUsersService.GetLBUserForUserID(CurrentUserId.Value);
                // Without a linked person, FirstName and LastName are null, while LoginName and
                // EMail still come from the user record.
                return user == null ? null : new CreatingUser
                {
                    LoginName = user.LoginName,
                    FirstName = user.Person?.FirstName,
                    LastName = user.Person?.Name,
                    EMail = user.MailAccount,
                };
            }
        }

        /// <summary>Copies the PLA number and the project level of the proposal's project onto the new row.</summary>
        private async Task AttachAdditionalEntitiesToProposal(ProposalListView proposal)
        {
            // A row without a project is left unchanged, and no database context is created.
            if (proposal.Project == null)
            {
                return;
            }
            await using var db = _dbFactory.Create();
            var project = await db.Projects.AsNoTracking().FirstOrDefaultAsync(x => x.InternalProjectID == proposal.Project.InternalProjectID);
            // When no project row matches the ID, both fields are set to null, overwriting any
            // earlier values.
            proposal.ZPLIdNumber = project?.ProjectPLAIdentificationNumber;
            proposal.ProjectLevel = project?.ProjectLevel;
        }
    }
}
