/*
 * Tests IProposalService and the proposal paths of the hosted IProjectAndConfigurationService.
 * Most tests follow the same steps: log in, call PrepareProposals, then create proposals through
 * the client-style CreateProposal helper, so ids follow the "<project>-A" scheme. Proposals of the
 * other form are made from project rows written straight into TBL_SYSADMIN_PROJECT and come back
 * as ProposalListView entities. The Create helper layers IdScheme on top of PrepareProposals and
 * builds a saved source with one item. It then makes a copy, appendix or configuration-based
 * proposal, and AssertCopiedConfiguration compares the configuration of that proposal with its
 * source.
 */
using Autofac;
using Xunit;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Tests.Support;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ProposalItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ProposalServiceTests
{
    // A proposal in a new project, created as the client creates it (the customer's id scheme gives "<project>-A").
    private static (Guid ProjectId, Guid ProposalId) SaveProposal(IContainer container, string projectId)
    {
        // A new project is created for each call, so two calls with different ids give two
        // projects with one proposal each.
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
        // With the PrepareProposals scheme, projects "A" and "B" give the proposals "A-A" and
        // "B-A".
        var first = SaveProposal(container, "A");
        var second = SaveProposal(container, "B");
        var proposals = container.Resolve<IProposalService>();

        var loaded = proposals.GetProposal(new GetProposalArgs(first.ProposalId));
        Assert.True(loaded.Successful, loaded.ShortMessage);
        Assert.Equal("A-A", loaded.Value.ProposalID);
        var list = proposals.GetProposalList(new GetProposalListArgs { ProjectId = second.ProjectId });
        Assert.True(list.Successful, list.ShortMessage);
        // The list for the second project holds only its own proposal, not the first project's.
        Assert.Equal(second.ProposalId, Assert.Single(list.Value.Value).InternalProposalID);
        // An unknown id gives an unsuccessful result rather than an exception.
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
        // doNotUseCache forces a read from storage, both here and after the save, so the edit has
        // to be stored and not only cached.
        var proposal = proposals.GetProposal(proposalId, doNotUseCache: true);

        proposal.Title = "Hall 3";
        // SaveProposal2 returns null when it succeeds.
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
        // Saving the same assignment a second time must not add a row; Single below checks that
        // only one exists.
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

        // The proposal is deleted by its external id "A-A"; the services the deletion needs are
        // passed in, and the out message becomes the assertion text.
        Assert.True(proposals.DeleteProposal("A-A", container.Resolve<ILBUsersService>(), container.Resolve<ICompaniesAndPersonsService>(), container.Resolve<IScriptingService>(), out var message), message);
        // Once deleted, loading by internal id fails.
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

        // This overload takes CreateNewProposalArgs and the internal project id of the inserted
        // row; its result Value is a ProposalListView.
        var created = container.Resolve<IProjectAndConfigurationService>().CreateNewProposal(new CreateNewProposalArgs
        {
            ProjectID = projectId, ProposalName = "Offer", ProposalVersion = 1, ProposalValidUntil = DateTime.Today.AddDays(30), CreationDate = DateTime.Today
        });

        Assert.True(created.Successful, created.ShortMessage);
        // The project description comes from the inserted project row, which shows that the
        // proposal was linked to that project.
        Assert.Equal("Hall 3", ((ZENSANIA.LeegooBuilder.Server.Entities.ProposalListView)created.Value).ProjectDescription);
    }

    [Fact]
    public void A_proposal_of_the_other_form_keeps_the_consultants_contract_partner_beside_the_end_users()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var projectId = Guid.NewGuid();
        // The row has a consultant contact and an end-user contact, so both have to survive as
        // separate contract partners.
        database.Execute("INSERT INTO TBL_SYSADMIN_PROJECT (InternalProjectID, ProjectNumber, ProjectVersion, Currency, ConsultantContact, ForeignCompanyEndUserContact) VALUES (@id, 'P-1', 1, 'EUR', 'Bob', 'Eve')", ("@id", projectId));

        var created = container.Resolve<IProjectAndConfigurationService>().CreateNewProposal(new CreateNewProposalArgs
        {
            ProjectID = projectId, ProposalName = "Offer", ProposalVersion = 1, ProposalValidUntil = DateTime.Today.AddDays(30), CreationDate = DateTime.Today
        });

        Assert.True(created.Successful, created.ShortMessage);
        var proposal = (ZENSANIA.LeegooBuilder.Server.Entities.ProposalListView)created.Value;
        // The consultant's value goes to ConsultantContractPartner and does not overwrite the
        // end-user one.
        Assert.Equal(("Bob", "Eve"), (proposal.ConsultantContractPartner, proposal.ForeignCompanyEndUserContractPartner));
    }

    // The client moves a proposal of the other form to another project; the row keeps the move and who made it.
    [Fact]
    public void A_moved_proposal_of_the_other_form_is_stored_in_its_new_project_with_its_change_stamp()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var projectId = Guid.NewGuid();
        database.Execute("INSERT INTO TBL_SYSADMIN_PROJECT (InternalProjectID, ProjectNumber, ProjectVersion, Currency) VALUES (@id, 'P-1', 1, 'EUR')", ("@id", projectId));
        var hosted = container.Resolve<IProjectAndConfigurationService>();
        var created = hosted.CreateNewProposal(new CreateNewProposalArgs
        {
            ProjectID = projectId, ProposalName = "Offer", ProposalVersion = 1, ProposalValidUntil = DateTime.Today.AddDays(30), CreationDate = DateTime.Today
        });
        Assert.True(created.Successful, created.ShortMessage);
        var proposal = (ZENSANIA.LeegooBuilder.Server.Entities.ProposalListView)created.Value;
        // The target project is created through the hosted service, unlike the source project,
        // which was inserted by SQL.
        var targetId = hosted.CreateNewProject("P-2", out _).InternalProjectID;

        // MoveProposalsToProject returns the ids of the proposals it moved; a single id is
        // expected.
        var moved = hosted.MoveProposalsToProject(new List<Proposal> { proposal }, new Project { InternalProjectID = targetId }, out _);

        Assert.Equal(proposal.InternalProposalID, Assert.Single(moved));
        // A fresh context from LeegooContextFactory reads the stored row, so the check does not go
        // through the service's cache or objects.
        using var db = container.Resolve<ZENSANIA.LeegooBuilder.Server.Entities.LeegooContextFactory>().Create();
        var row = db.ProposalListView.Single(p => p.InternalProposalID == proposal.InternalProposalID);
        // The row carries the new project id and the id of the logged-in user as its changer.
        Assert.Equal(((Guid?)targetId, (Guid?)userId), (row.InternalProjectID, row.ChangedById));
    }

    // The client sets the concurrent engineering filter of the proposal list.
    [Fact]
    public void The_concurrent_engineering_filter_lists_only_proposals_with_concurrent_engineering()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var concurrentId = SaveProposal(container, "A").ProposalId;
        SaveProposal(container, "B");
        var proposals = container.Resolve<IProposalService>();
        var proposal = proposals.GetProposal(concurrentId, doNotUseCache: true);
        // Only proposal A is saved with the flag set; B keeps its default, so the filter has
        // something to exclude.
        proposal.HasConcurrentEngineering = 1;
        Assert.Null(container.Resolve<IProjectAndConfigurationService>().SaveProposal2(proposal));
        var settings = new ProposalFilterLoadSettings();
        // A true value for this filter key builds the concurrent engineering condition for this
        // user.
        settings.BuildProposalFilter(new FilterControlItemValues { ["Proposal.HasConcurrentEngineering"] = true }, userId, null);

        var listed = proposals.GetProposalsByFilter(settings);

        // ErrorInfo is null when the filtered load succeeds.
        Assert.Null(listed.ErrorInfo);
        Assert.Equal(concurrentId, Assert.Single(listed.ObjectData).InternalProposalID);
    }

    [Fact]
    public void The_proposals_of_a_project_are_listed_with_their_customer()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var profileId = Guid.NewGuid();
        var company = container.Resolve<ICompaniesAndPersonsService>()
            .SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Acme", ProfileID = profileId }, SaveDataMode.InsertNew)).Value;
        var proposal = SaveProposal(container, "A");
        // The UPDATE has no WHERE and sets STAMM_FIRMA_ID1 on every KONFIG_BELEG row; only one
        // proposal exists here, and the test expects it as Company1.
        database.Execute("UPDATE KONFIG_BELEG SET STAMM_FIRMA_ID1 = @company", ("@company", company.InternalCompanyID));

        var proposals = container.Resolve<IProposalService>().GetProposals(proposal.ProjectId);

        Assert.Equal("A-A", Assert.Single(proposals).ProposalID);
        // Company1 comes back loaded with the name and the profile id that were saved.
        Assert.Equal(("Acme", profileId), (proposals[0].Company1.Name1, proposals[0].Company1.ProfileID));
    }

    [Fact]
    public void A_business_field_right_without_a_business_field_lists_no_proposal()
    {
        using var database = new TestDatabase();
        using (var creator = BusinessLayerContainer.Build())
        {
            ElementsServiceTests.LogIn(creator);
            ProjectAndConfigurationServiceTests.PrepareProposals(creator);
            // The proposal is made by the creator's user, whose container is disposed before the
            // viewer logs in.
            SaveProposal(creator, "A");
        }

        using var viewer = BusinessLayerContainer.Build();
        ProjectServiceTests.LogIn(viewer, () => ZENSANIA.LeegooBuilder.Common.Security.SecurityActions.SecurityAction.Proposal.ManageOwnBusifield);

        // ManageOwnBusifield limits the list to the user's business field; with no field set and
        // Guid.Empty as project, nothing is listed.
        Assert.Empty(viewer.Resolve<IProposalService>().GetProposals(Guid.Empty));
    }

    [Fact]
    public void Local_attributes_are_read_back_per_requested_component()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (first, second, other) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        // Four rows are inserted: two for first, one for second, and one for a component that is
        // not requested.
        foreach (var (component, value) in new[] { (first, "10"), (first, "11"), (second, "20"), (other, "30") })
            database.Execute("INSERT INTO KONFIG_DATALOCAL (KONFIG_DATALOCAL_ID, KONFIG_BASE_ID, TDATA) VALUES (@id, @component, @value)",
                ("@id", Guid.NewGuid()), ("@component", component), ("@value", value));

        var attributes = container.Resolve<IProposalService>().GetLocalAttributes(new List<Guid> { first, second });

        // The values of one component may come back in any order, so they are sorted before
        // comparing.
        Assert.Equal(new[] { "10", "11" }, attributes[first].Select(x => x.AttributeValue).OrderBy(x => x));
        Assert.Equal("20", Assert.Single(attributes[second]).AttributeValue);
        // A component that was not asked for gets no key at all, not even an empty list.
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
        // Guid.Empty as parent with insert mode Last adds the element's item at the end of the top
        // level.
        var inserted = container.Resolve<IConfigurationService>().CreateConfigurationItemFromElement(proposal,
            new CreateConfigurationItemParameters(elementId, Guid.Empty, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItemInsertMode.Last), out var insertError);
        Assert.True(inserted != null, insertError);
        var proposals = container.Resolve<IProposalService>();
        // Save returns null on success; LoadConfiguration reads stored data, so the proposal has
        // to be saved first.
        Assert.Null(proposals.Save(proposal));

        var configuration = proposals.LoadConfiguration(proposal.InternalProposalID, out var error);

        Assert.True(configuration != null, error);
        // The configuration holds exactly the one item made from the element.
        Assert.Equal(elementId, Assert.Single(configuration.ToList()).InternalElementID);
        // The navigator only has to return a result for the proposal's items; its content is not
        // inspected.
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
        // The element class has to exist before its attribute definitions are saved against it.
        Assert.Null(classes.Save(elementClass));
        // The definitions are saved together with the loaded class list; WIDTH is the only
        // attribute of the class.
        Assert.Null(classes.Save(classes.LoadElementClasses(), new List<AttributeDefinitionItem>
            { new() { LocalAttributeID = Guid.NewGuid(), InternalClassificationID = elementClass.InternalClassificationID, SequentialNumber = 1, AttributeName = "WIDTH", AttributeType = "N" } }));
        var elements = container.Resolve<IElementsService>();
        var elementId = ElementsServiceTests.SaveElement(elements, "E-1", elementClass.InternalClassificationID);
        // The element of that class has exactly one attribute value, WIDTH, which is set to 100
        // and saved.
        var width = Assert.Single(elements.GetElementAttributeValues(elementId, "de"));
        width.Value = "100";
        Assert.Null(elements.Save(width).ErrorInfo);
        var source = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var inserted = container.Resolve<IConfigurationService>().CreateConfigurationItemFromElement(source,
            new CreateConfigurationItemParameters(elementId, Guid.Empty, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItemInsertMode.Last), out var insertError);
        Assert.True(inserted != null, insertError);
        // The item's local copy of WIDTH is changed to 120 before saving, so a copy holding 120
        // shows that local values are copied rather than taken from the element's 100.
        Assert.Single(inserted.Value.LocalAttributes).AttributeValue = "120";
        var proposals = container.Resolve<IProposalService>();
        Assert.Null(proposals.Save(source));
        var hosted = container.Resolve<IProjectAndConfigurationService>();
        var project = hosted.CreateNewProject("P-2", out _);
        // Copy mode passes the source proposal's id; the PrepareProposals scheme names the copy
        // after the destination, "P-2-A".
        var id = hosted.GenerateNewProposalId(NewProposalCreationMode.Copy, project.InternalProjectID, source.InternalProposalID, out var mainPart, out var appendixPart, out _);

        var copy = hosted.CreateNewProposal(new CreateNewProposalIdArgs { CreationMode = NewProposalCreationMode.Copy, DestinationProject = project, SourceProposal = source },
            id, mainPart, appendixPart, userId, new ClientDetails(), out var error);

        Assert.True(copy != null, error?.MessageText ?? error?.TermId);
        Assert.Equal("P-2-A", proposals.GetProposal(new GetProposalArgs(copy.InternalProposalID)).Value?.ProposalID);
        var (copiedConfiguration, originalConfiguration) = (proposals.LoadConfiguration(copy.InternalProposalID, out var copyError), proposals.LoadConfiguration(source.InternalProposalID, out var sourceError));
        Assert.True(copiedConfiguration != null && originalConfiguration != null, copyError ?? sourceError);
        var (copied, original) = (Assert.Single(copiedConfiguration.ToList()), Assert.Single(originalConfiguration.ToList()));
        Assert.Equal((elementId, elementId), (copied.InternalElementID, original.InternalElementID));
        // The copied item gets its own ComponentID, while both items still point at the same
        // element.
        Assert.NotEqual(original.ComponentID, copied.ComponentID);
        // LoadLocalAttributes is called on each loaded item before its LocalAttributes are read.
        proposals.LoadLocalAttributes(copied);
        proposals.LoadLocalAttributes(original);
        var (copiedWidth, originalWidth) = (Assert.Single(copied.LocalAttributes), Assert.Single(original.LocalAttributes));
        Assert.Equal(("120", "120"), (copiedWidth.AttributeValue, originalWidth.AttributeValue));
        // The copied attribute is a new row with its own id, and the original keeps its row.
        Assert.NotEqual(originalWidth.LocalConfigurationAttributeID, copiedWidth.LocalConfigurationAttributeID);
        // The copied attribute points at the copy's proposal and component, not at the source's.
        Assert.Equal((copy.InternalProposalID, copied.ComponentID), (copiedWidth.InternalProposalID, copiedWidth.ComponentID));
    }

    // A customer's id scheme: an appendix is the next index of its source's number, any other proposal "<project>-A".
    private const string IdScheme = "public override void CreateNewProposalId(CreateNewProposalIdArgs inputParameters, out string newProposalId, out EditableProposalIdDefinition editableProposalIdDefinition, out string proposalIdMainPart, out string proposalIdAppendixPart) "
        + "{ var appendix = inputParameters.CreationMode.ToString() == \"Appendix\"; proposalIdMainPart = appendix ? inputParameters.SourceProposal.ProposalIDMainNumber : inputParameters.DestinationProject.ProjectID; "
        + "proposalIdAppendixPart = appendix ? ((char)(inputParameters.SourceProposal.ProposalIDIndexNumber[0] + 1)).ToString() : \"A\"; newProposalId = proposalIdMainPart + \"-\" + proposalIdAppendixPart; editableProposalIdDefinition = null; }";

    // The client asks for the new proposal's id, then creates it from the saved source (a proposal with one item).
    private static (ProposalItem Source, ProposalItem Created, Guid ElementId) Create(IContainer container, Guid userId, NewProposalCreationMode mode, string destinationProjectId, Guid? customerId = null)
    {
        // PrepareProposals installs its own CreateNewProposalId script first; the next line saves
        // IdScheme for the same event, and the results below depend on IdScheme being the one
        // used.
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        // Under IdScheme, appendix mode keeps the source's main number and adds 1 to the first
        // character of its index; source "P-1-A" with index "A" gives 'A' + 1 = 'B', so "P-1-B".
        // Other modes give "<project>-A".
        TestScripts.SaveEventScript(container, ProgramEventTypes.CreateNewProposalId, IdScheme);
        var elementId = ElementsServiceTests.SaveElement(container.Resolve<IElementsService>(), "E-1");
        var source = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var inserted = container.Resolve<IConfigurationService>().CreateConfigurationItemFromElement(source,
            new CreateConfigurationItemParameters(elementId, Guid.Empty, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItemInsertMode.Last), out var insertError);
        Assert.True(inserted != null, insertError);
        // The source item is marked as released; AssertCopiedConfiguration expects the flag to
        // stay on the source and not reach the new proposal.
        inserted.Value.EditStateWasReleased = true;
        Assert.Null(container.Resolve<IProposalService>().Save(source));
        // The source is reloaded from storage, so the proposal handed to the id scheme and to
        // creation is the stored state with its id parts.
        source = container.Resolve<IProposalService>().GetProposal(source.InternalProposalID, doNotUseCache: true);
        var hosted = container.Resolve<IProjectAndConfigurationService>();
        // A null destination keeps the source's own project, as an appendix needs; otherwise a new
        // project with that id is created.
        var project = destinationProjectId == null ? hosted.GetProject(source.InternalProjectID.Value) : hosted.CreateNewProject(destinationProjectId, out _);
        if (customerId != null)
        {
            // The customer is stored as the project's Company2ID before the id is generated, so
            // the new proposal can take it from the project.
            project.Company2ID = customerId;
            Assert.Null(hosted.SaveProject(project));
        }
        var id = hosted.GenerateNewProposalId(mode, project.InternalProjectID, source.InternalProposalID, out var mainPart, out var appendixPart, out _);
        var created = hosted.CreateNewProposal(new CreateNewProposalIdArgs { CreationMode = mode, DestinationProject = project, SourceProposal = source },
            id, mainPart, appendixPart, userId, new ClientDetails(), out var error);
        Assert.True(created != null, error?.MessageText ?? error?.TermId);
        return (source, created, elementId);
    }

    /// <summary>
    /// Compares the configuration of a new proposal with its source's: one item each, made from the
    /// same element, with different ComponentIDs, and the released flag only on the source.
    /// </summary>
    private static void AssertCopiedConfiguration(IProposalService proposals, ProposalItem source, ProposalItem created, Guid elementId)
    {
        var (copied, original) = (proposals.LoadConfiguration(created.InternalProposalID, out var copyError), proposals.LoadConfiguration(source.InternalProposalID, out var sourceError));
        Assert.True(copied != null && original != null, copyError ?? sourceError);
        var (copiedItem, originalItem) = (Assert.Single(copied.ToList()), Assert.Single(original.ToList()));
        Assert.Equal((elementId, elementId), (copiedItem.InternalElementID, originalItem.InternalElementID));
        Assert.NotEqual(originalItem.ComponentID, copiedItem.ComponentID);
        Assert.Equal((false, true), (copiedItem.EditStateWasReleased, originalItem.EditStateWasReleased));
    }

    // The source is marked (StatusGK 1), saved and locked on a background task that the call does not wait for.
    [Fact]
    public void An_appendix_is_the_next_index_of_its_source_with_its_configuration_and_the_source_is_marked_and_stays_locked()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = ElementsServiceTests.LogIn(container);
        // Appendix mode with no destination id creates the appendix in the source's own project.
        var (source, appendix, elementId) = Create(container, userId, NewProposalCreationMode.Appendix, null);
        var proposals = container.Resolve<IProposalService>();

        var loaded = proposals.GetProposal(new GetProposalArgs(appendix.InternalProposalID)).Value;
        // Index "A" is followed by "B", the main number stays "P-1", and the origin names the
        // source "P-1-A".
        Assert.Equal(("P-1-B", "P-1", "B", "P-1-A", source.InternalProjectID), (loaded?.ProposalID, loaded?.ProposalIDMainNumber, loaded?.ProposalIDIndexNumber, loaded?.ProposalIDOrigin, loaded?.InternalProjectID));
        ProposalItem marked = null;
        // The source is marked on a background task, so this loop reads it up to 100 times with 50
        // ms between reads (about 5 seconds) and bypasses the cache until StatusGK is 1.
        for (var i = 0; i < 100 && marked?.StatusGK != 1; i++, Thread.Sleep(50))
            marked = proposals.GetProposal(source.InternalProposalID, doNotUseCache: true);
        // The source ends with StatusGK 1 and keeps its id; the appendix has StatusGK 2.
        Assert.Equal((1, 2, "P-1-A"), (marked.StatusGK, proposals.GetProposal(appendix.InternalProposalID, doNotUseCache: true).StatusGK, marked.ProposalID));
        // StatusLK holds the logged-in user's id on the locked source.
        Assert.Equal(userId, marked.StatusLK);
        AssertCopiedConfiguration(proposals, source, appendix, elementId);
    }

    // A proposal made from a configuration takes the source's configuration and the defaults of a new offer.
    [Fact]
    public void A_proposal_from_a_configuration_has_the_configuration_and_the_defaults_of_a_new_offer()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = ElementsServiceTests.LogIn(container);
        var customer = container.Resolve<ICompaniesAndPersonsService>()
            .SaveCompany(new SaveCompanyParameter(new CompanyItem { CompanyID = "C-1", Name1 = "Acme", TargetCurrency = "USD", Language = "EN" }, SaveDataMode.InsertNew)).Value;
        // The configuration-based proposal goes into the new project P-2, whose Company2ID is set
        // to the customer before creation.
        var (source, created, elementId) = Create(container, userId, NewProposalCreationMode.FromConfiguration, "P-2", customer.InternalCompanyID);
        var proposals = container.Resolve<IProposalService>();

        var loaded = proposals.GetProposal(new GetProposalArgs(created.InternalProposalID)).Value;
        // The new proposal is named after its own project, "P-2-A", and keeps "P-1-A" as its
        // origin.
        Assert.Equal(("P-2-A", "P-1-A", created.InternalProjectID), (loaded?.ProposalID, loaded?.ProposalIDOrigin, loaded?.InternalProjectID));
        var offer = proposals.GetProposal(created.InternalProposalID, doNotUseCache: true);
        // The new offer is owned by the user, has the project's customer as Company2, and takes
        // its target currency and language from that customer.
        Assert.Equal((userId, customer.InternalCompanyID, "USD", "EN"), (offer.Owner1ID, offer.Company2ID, offer.TargetCurrency, offer.Language1));
        // BasicCurrency matches the system's DefaultCurrency parameter, and ProposalType is 1, not
        // a value copied from the source.
        Assert.Equal((container.Resolve<ISysSettingsService>().GetParameterValue(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysSettingsParameter.DefaultCurrency), 1), (offer.BasicCurrency, offer.ProposalType));
        AssertCopiedConfiguration(proposals, source, created, elementId);
    }
}
