using Autofac;
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ProposalServiceTests
{
    // A proposal row in a new project. Creating one runs the customer's proposal-id scripts, which a fresh database
    // lacks, and the proposal repository's save runs a T-SQL BEGIN/END block the stand-in does not take yet.
    private static (Guid ProjectId, Guid ProposalId) SaveProposal(TestDatabase database, IContainer container, string proposalId)
    {
        var project = container.Resolve<IProjectService>().CreateNewProject("P-" + proposalId, out _);
        var id = Guid.NewGuid();
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        using var command = new SqlCommand("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID, KONFIG_PROJEKT_ID) VALUES (@id, @proposalId, @projectId)", connection);
        command.Parameters.AddWithValue("@id", id);
        command.Parameters.AddWithValue("@proposalId", proposalId);
        command.Parameters.AddWithValue("@projectId", project.InternalProjectID);
        command.ExecuteNonQuery();
        return (project.InternalProjectID, id);
    }

    [Fact]
    public void A_saved_proposal_is_loaded_by_id_and_listed_in_its_project_only()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
        var first = SaveProposal(database, container, "A-1");
        var second = SaveProposal(database, container, "A-2");
        var proposals = container.Resolve<IProposalService>();

        var loaded = proposals.GetProposal(new GetProposalArgs(first.ProposalId));
        Assert.True(loaded.Successful, loaded.ShortMessage);
        Assert.Equal("A-1", loaded.Value.ProposalID);
        var list = proposals.GetProposalList(new GetProposalListArgs { ProjectId = second.ProjectId });
        Assert.True(list.Successful, list.ShortMessage);
        Assert.Equal(second.ProposalId, Assert.Single(list.Value.Value).InternalProposalID);
        Assert.False(proposals.GetProposal(new GetProposalArgs(Guid.NewGuid())).Successful);
    }

    [Fact]
    public void A_role_assignment_is_stored_once_and_deleted()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
        var proposalId = SaveProposal(database, container, "A-1").ProposalId;
        var proposals = container.Resolve<IProposalService>();
        var assignment = new UserRoleAssignment { ReferenceID = proposalId, UserID = userId, UserAccessRole = 2 };

        Assert.True(proposals.SaveProposalUserRoleAssignment(assignment).Successful);
        Assert.True(proposals.SaveProposalUserRoleAssignment(assignment).Successful);
        Assert.Equal(userId, Assert.Single(proposals.LoadProposalUserRoleAssignments(proposalId).Value).UserID);

        Assert.True(proposals.DeleteProposalUserRoleAssignment(assignment).Successful);
        Assert.Empty(proposals.LoadProposalUserRoleAssignments(proposalId).Value);
    }

    [Fact]
    public void The_proposals_of_a_project_are_listed_with_their_customer()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create, () => SecurityAction.Proposal.ViewAll);
        var company = container.Resolve<ICompaniesAndPersonsService>()
            .SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Acme" }, SaveDataMode.InsertNew)).Value;
        var proposal = SaveProposal(database, container, "A-1");
        database.Execute("UPDATE KONFIG_BELEG SET STAMM_FIRMA_ID1 = @company", ("@company", company.InternalCompanyID));

        var proposals = container.Resolve<IProposalService>().GetProposals(proposal.ProjectId);

        Assert.Equal("A-1", Assert.Single(proposals).ProposalID);
        Assert.Equal("Acme", proposals[0].Company1.Name1);
    }

    [Fact]
    public void Local_attributes_are_read_back_per_requested_component()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (first, second, other) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        foreach (var (component, value) in new[] { (first, "10"), (first, "11"), (second, "20"), (other, "30") })
            database.Execute("INSERT INTO KONFIG_DATALOCAL (KONFIG_DATALOCAL_ID, KONFIG_BASE_ID, TDATA) VALUES (@id, @component, @value)",
                ("@id", Guid.NewGuid()), ("@component", component), ("@value", value));

        var attributes = container.Resolve<IProposalService>().GetLocalAttributes(new List<Guid> { first, second });

        Assert.Equal(new[] { "10", "11" }, attributes[first].Select(x => x.AttributeValue).OrderBy(x => x));
        Assert.Equal("20", Assert.Single(attributes[second]).AttributeValue);
        Assert.False(attributes.ContainsKey(other));
    }
}
