/*
 * Carries the project, proposal and company role for a company change, and formats them into one
 * log line.
 */
using System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ChangeCompanyArgs
{
    /// <summary>
    /// ToString overridden for logging
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        
        // A null project or proposal becomes n/a, so logging does not throw on a partly filled
        // argument object.
        var project = Project == null ? "n/a" : Project.ProjectID;
        var proposal = Proposal == null ? "n/a" : Proposal.ProposalID;
        var internalProposalId = InternalProposalID.ToString();
        // Enum.GetName returns null for a value that is not a defined Role member, and the
        // interpolation below prints that as empty text.
        var companyRole = Enum.GetName(typeof(Constants.CompanyRoleEnumClass.Role), CompanyRole);

        return $"Project = {project}, " +
               $"Proposal = {proposal}, " +
               $"InternalProposalId = {internalProposalId}, " +
               $"CompanyRole = {companyRole}";
    }

    public Project Project { get; set; }
    public Proposal Proposal { get; set; }
    public Guid InternalProposalID { get; set; }
    public Guid? InternalCompanyID { get; set; }
    public Constants.CompanyRoleEnumClass.Role CompanyRole { get; set; }
}
