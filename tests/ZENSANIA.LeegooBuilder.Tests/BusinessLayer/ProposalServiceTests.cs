using Autofac;
using Xunit;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Tests.Support;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ProposalServiceTests
{
    // A proposal in a new project, created as the client creates it (the customer's id scheme gives "<project>-A").
    private static (Guid ProjectId, Guid ProposalId) SaveProposal(IContainer container, string projectId)
    {
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, projectId);
        return (proposal.InternalProjectID.Value, proposal.InternalProposalID);
    }

    [Fact]
    public void A_saved_proposal_is_loaded_by_id_and_listed_in_its_project_only()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var first = SaveProposal(container, "A");
        var second = SaveProposal(container, "B");
        var proposals = container.Resolve<IProposalService>();

        var loaded = proposals.GetProposal(new GetProposalArgs(first.ProposalId));
        Assert.True(loaded.Successful, loaded.ShortMessage);
        Assert.Equal("A-A", loaded.Value.ProposalID);
        var list = proposals.GetProposalList(new GetProposalListArgs { ProjectId = second.ProjectId });
        Assert.True(list.Successful, list.ShortMessage);
        Assert.Equal(second.ProposalId, Assert.Single(list.Value.Value).InternalProposalID);
        Assert.False(proposals.GetProposal(new GetProposalArgs(Guid.NewGuid())).Successful);
    }

    // The client edits a loaded proposal and saves it through the hosted service.
    [Fact]
    public void An_edited_proposal_loads_back_with_its_edit()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var proposalId = SaveProposal(container, "A").ProposalId;
        var proposals = container.Resolve<IProposalService>();
        var proposal = proposals.GetProposal(proposalId, doNotUseCache: true);

        proposal.Title = "Hall 3";
        Assert.Null(container.Resolve<IProjectAndConfigurationService>().SaveProposal2(proposal));

        Assert.Equal("Hall 3", proposals.GetProposal(proposalId, doNotUseCache: true).Title);
    }

    [Fact]
    public void A_role_assignment_is_stored_once_and_deleted()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var proposalId = SaveProposal(container, "A").ProposalId;
        var proposals = container.Resolve<IProposalService>();
        var assignment = new UserRoleAssignment { ReferenceID = proposalId, UserID = userId, UserAccessRole = 2 };

        Assert.True(proposals.SaveProposalUserRoleAssignment(assignment).Successful);
        Assert.True(proposals.SaveProposalUserRoleAssignment(assignment).Successful);
        Assert.Equal(userId, Assert.Single(proposals.LoadProposalUserRoleAssignments(proposalId).Value).UserID);

        Assert.True(proposals.DeleteProposalUserRoleAssignment(assignment).Successful);
        Assert.Empty(proposals.LoadProposalUserRoleAssignments(proposalId).Value);
    }

    [Fact]
    public void A_proposal_that_its_default_event_script_lets_go_is_deleted()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var proposal = SaveProposal(container, "A");
        var proposals = container.Resolve<IProposalService>();

        Assert.True(proposals.DeleteProposal("A-A", container.Resolve<ILBUsersService>(), container.Resolve<ICompaniesAndPersonsService>(), container.Resolve<IScriptingService>(), out var message), message);
        Assert.False(proposals.GetProposal(new GetProposalArgs(proposal.ProposalId)).Successful);
    }

    [Fact]
    public void A_proposal_of_the_other_form_is_made_in_the_project_the_client_names()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var projectId = Guid.NewGuid();
        // The project as the project table of this form holds it; no service of the program writes that table.
        database.Execute("INSERT INTO TBL_SYSADMIN_PROJECT (InternalProjectID, ProjectNumber, ProjectVersion, ProjectDescription, Currency) VALUES (@id, 'P-1', 1, 'Hall 3', 'EUR')", ("@id", projectId));

        var created = container.Resolve<IProjectAndConfigurationService>().CreateNewProposal(new CreateNewProposalArgs
        {
            ProjectID = projectId, ProposalName = "Offer", ProposalVersion = 1, ProposalValidUntil = DateTime.Today.AddDays(30), CreationDate = DateTime.Today
        });

        Assert.True(created.Successful, created.ShortMessage);
        Assert.Equal("Hall 3", ((ZENSANIA.LeegooBuilder.Server.Entities.ProposalListView)created.Value).ProjectDescription);
    }

    [Fact]
    public void The_proposals_of_a_project_are_listed_with_their_customer()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var company = container.Resolve<ICompaniesAndPersonsService>()
            .SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Acme" }, SaveDataMode.InsertNew)).Value;
        var proposal = SaveProposal(container, "A");
        database.Execute("UPDATE KONFIG_BELEG SET STAMM_FIRMA_ID1 = @company", ("@company", company.InternalCompanyID));

        var proposals = container.Resolve<IProposalService>().GetProposals(proposal.ProjectId);

        Assert.Equal("A-A", Assert.Single(proposals).ProposalID);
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

    // Loading reads the items' attribute values through the repository's xml batch, in the configured document mode;
    // the navigator reads the local attributes of every item through the EF model.
    [Fact]
    public void A_saved_configuration_loads_back_with_its_item_and_the_navigator_reads_its_local_attributes()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var elementId = ElementsServiceTests.SaveElement(container.Resolve<IElementsService>(), "E-1");
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var inserted = container.Resolve<IConfigurationService>().CreateConfigurationItemFromElement(proposal,
            new CreateConfigurationItemParameters(elementId, Guid.Empty, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItemInsertMode.Last), out var insertError);
        Assert.True(inserted != null, insertError);
        var proposals = container.Resolve<IProposalService>();
        Assert.Null(proposals.Save(proposal));

        var configuration = proposals.LoadConfiguration(proposal.InternalProposalID, out var error);

        Assert.True(configuration != null, error);
        Assert.Equal(elementId, Assert.Single(configuration.ToList()).InternalElementID);
        Assert.NotNull(container.Resolve<IConfigurationNavigatorService>().GetLocalAttributesForAllConfigurationItems(proposal.InternalProposalID));
    }

    // The client asks for the id of the copy in the destination project, then creates the proposal from its source.
    [Fact]
    public void A_copied_proposal_has_its_own_keys_and_the_configuration_with_its_attribute_values_and_the_original_stays()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var classes = container.Resolve<IElementClassesService>();
        var elementClass = new ElementClassItem { InternalClassificationID = Guid.NewGuid(), LFDNR = "K1", SequentialNumber = 1, Dictionary = new ElementClassDictionary() };
        Assert.Null(classes.Save(elementClass));
        Assert.Null(classes.Save(classes.LoadElementClasses(), new List<AttributeDefinitionItem>
            { new() { LocalAttributeID = Guid.NewGuid(), InternalClassificationID = elementClass.InternalClassificationID, SequentialNumber = 1, AttributeName = "WIDTH", AttributeType = "N" } }));
        var elements = container.Resolve<IElementsService>();
        var elementId = ElementsServiceTests.SaveElement(elements, "E-1", elementClass.InternalClassificationID);
        var width = Assert.Single(elements.GetElementAttributeValues(elementId, "de"));
        width.Value = "100";
        Assert.Null(elements.Save(width).ErrorInfo);
        var source = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var inserted = container.Resolve<IConfigurationService>().CreateConfigurationItemFromElement(source,
            new CreateConfigurationItemParameters(elementId, Guid.Empty, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItemInsertMode.Last), out var insertError);
        Assert.True(inserted != null, insertError);
        Assert.Single(inserted.Value.LocalAttributes).AttributeValue = "120";
        var proposals = container.Resolve<IProposalService>();
        Assert.Null(proposals.Save(source));
        var hosted = container.Resolve<IProjectAndConfigurationService>();
        var project = hosted.CreateNewProject("P-2", out _);
        var id = hosted.GenerateNewProposalId(NewProposalCreationMode.Copy, project.InternalProjectID, source.InternalProposalID, out var mainPart, out var appendixPart, out _);

        var copy = hosted.CreateNewProposal(new CreateNewProposalIdArgs { CreationMode = NewProposalCreationMode.Copy, DestinationProject = project, SourceProposal = source },
            id, mainPart, appendixPart, userId, new ClientDetails(), out var error);

        Assert.True(copy != null, error?.MessageText ?? error?.TermId);
        Assert.Equal("P-2-A", proposals.GetProposal(new GetProposalArgs(copy.InternalProposalID)).Value?.ProposalID);
        var (copiedConfiguration, originalConfiguration) = (proposals.LoadConfiguration(copy.InternalProposalID, out var copyError), proposals.LoadConfiguration(source.InternalProposalID, out var sourceError));
        Assert.True(copiedConfiguration != null && originalConfiguration != null, copyError ?? sourceError);
        var (copied, original) = (Assert.Single(copiedConfiguration.ToList()), Assert.Single(originalConfiguration.ToList()));
        Assert.Equal((elementId, elementId), (copied.InternalElementID, original.InternalElementID));
        Assert.NotEqual(original.ComponentID, copied.ComponentID);
        proposals.LoadLocalAttributes(copied);
        proposals.LoadLocalAttributes(original);
        var (copiedWidth, originalWidth) = (Assert.Single(copied.LocalAttributes), Assert.Single(original.LocalAttributes));
        Assert.Equal(("120", "120"), (copiedWidth.AttributeValue, originalWidth.AttributeValue));
        Assert.NotEqual(originalWidth.LocalConfigurationAttributeID, copiedWidth.LocalConfigurationAttributeID);
        Assert.Equal((copy.InternalProposalID, copied.ComponentID), (copiedWidth.InternalProposalID, copiedWidth.ComponentID));
    }
}
