/*
 * Creates a project through IProjectService after logging in with the project create action,
 * inserts a bare proposal row for it with SqlClient, then has ISubstitutionService resolve dotted
 * paths starting from that proposal. Project.ProjectID resolves to P-7 even though only the
 * proposal is given, through the project id stored in the row.
 */
using Autofac;
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Fields of a proposal and its project substituted into text.
public class SubstitutionServiceTests
{
    [Fact]
    public void Fields_of_a_saved_proposal_and_its_project_are_substituted_and_unknown_ones_left_out()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
        var project = container.Resolve<IProjectService>().CreateNewProject("P-7", out _);
        var proposalId = Guid.NewGuid();
        // The proposal row holds only its key, its id A-7 and the link to the project.
        using (var connection = new SqlConnection(database.ConnectionString))
        {
            connection.Open();
            using var command = new SqlCommand("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID, KONFIG_PROJEKT_ID) VALUES (@id, @proposalId, @projectId)", connection);
            command.Parameters.AddWithValue("@id", proposalId);
            command.Parameters.AddWithValue("@proposalId", "A-7");
            command.Parameters.AddWithValue("@projectId", project.InternalProjectID);
            command.ExecuteNonQuery();
        }
        var service = container.Resolve<ISubstitutionService>();
        var parameters = new SubstituteBatchParameters();
        // Only the proposal is given as a start object; the project is reached from it.
        parameters.StartObjectIds.ProposalId = proposalId;
        parameters.BreadCrumbs.AddRange(new[] { "Proposal.ProposalID", "Project.ProjectID", "Proposal.NoSuchField" });

        var batch = service.SubstituteBatch(parameters);

        Assert.True(batch.Successful, batch.ShortMessage);
        Assert.Equal("A-7", batch.Value.SubstitutionResults["Proposal.ProposalID"]);
        Assert.Equal("P-7", batch.Value.SubstitutionResults["Project.ProjectID"]);
        // Proposal.NoSuchField gets no entry, so three paths give two results.
        Assert.Equal(2, batch.Value.SubstitutionResults.Count);
        // With empty start objects and a path naming no object, TryParse reports failure in its
        // OperationResult with a NotSupportedException instead of throwing.
        var unknownObject = service.TryParse<string>(new SubstitutionParseParameters(new SubstitutionStartObjects(), "ProposalID"));
        Assert.False(unknownObject.OperationResult.Successful);
        Assert.IsType<NotSupportedException>(unknownObject.OperationResult.Exception);
    }
}
