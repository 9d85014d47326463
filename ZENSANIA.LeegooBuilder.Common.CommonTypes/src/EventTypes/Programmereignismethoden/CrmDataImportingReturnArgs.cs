/*
 * Names the target project and, optionally, the target proposal; the one-argument constructor
 * leaves TargetProposal null.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CrmDataImportingReturnArgs
{
    public CrmDataImportingReturnArgs(Project targedProject, Proposal targetProposal)
    {
        TargetProject = targedProject;
        TargetProposal = targetProposal;
    }

    /// <summary>
    /// Setting TargetProposal to null only restates its default, so the two constructors differ
    /// just in that value.
    /// </summary>
    public CrmDataImportingReturnArgs(Project targedProject)
    {
        TargetProject = targedProject;
        TargetProposal = null;
    }

    public Project TargetProject { get; set; }
    public Proposal TargetProposal { get; set; }
}
