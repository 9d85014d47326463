/*
 * Tests the hosted IProjectAndConfigurationService against a fresh TestDatabase and its own
 * container per test. Each test logs in first through a shared LogIn helper. It then stores what
 * the call needs (event scripts, a configuration kit, codes, product groups, elements, documents)
 * and compares the result with what other services load back. The class also exposes
 * CreateProposal and PrepareProposals, which ProposalServiceTests reuses. PrepareProposals has to
 * run before CreateProposal, because it installs the CreateNewProposalId script and the main
 * configuration kit that proposal creation relies on.
 */
using System.Data;
using System.Text;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TranslationManager;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ProjectAndConfigurationServiceTests
{
    [Fact]
    public void A_project_created_through_the_hosted_service_is_found_by_the_project_service()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
        var hosted = container.Resolve<IProjectAndConfigurationService>();

        // The out message is discarded; a null project would fail the next assertion.
        var project = hosted.CreateNewProject("P-1", out _);

        Assert.NotNull(project);
        Assert.True(hosted.ExistsProjectId("P-1"));
        // Loading through IProjectService proves that the hosted service wrote the same stored
        // project and did not keep a separate copy.
        Assert.Equal("P-1", container.Resolve<IProjectService>().GetProject(project.InternalProjectID).ProjectID);
    }

    [Fact]
    public void A_new_project_id_comes_from_the_customers_id_scheme()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
        // The saved script overrides CreateNewProjectId, so "P-" + 1 yields "P-1" and the valid
        // flag is set to true.
        TestScripts.SaveEventScript(container, ProgramEventTypes.CreateNewProjectId,
            "public override void CreateNewProjectId(CreateNewProjectIdArgs inputParameters, out string newProjectId, out bool isProjectIdValid) { newProjectId = \"P-\" + 1; isProjectIdValid = true; }");

        var id = container.Resolve<IProjectAndConfigurationService>().GenerateNewProjectId(new CreateNewProjectIdArgs(), out var valid);

        Assert.Equal("P-1", id);
        Assert.True(valid);
    }

    // The client asks for the id of the new proposal, then creates the proposal under it.
    internal static Proposal CreateProposal(IContainer container, string projectId)
    {
        // Each call creates a new project under projectId, so every proposal made here lives in
        // its own project.
        var hosted = container.Resolve<IProjectAndConfigurationService>();
        var project = hosted.CreateNewProject(projectId, out _);
        // New mode has no source proposal, so Guid.Empty is passed; the main and appendix parts
        // the script returns are handed unchanged to CreateNewProposal.
        var id = hosted.GenerateNewProposalId(NewProposalCreationMode.New, project.InternalProjectID, Guid.Empty, out var mainPart, out var appendixPart, out _);
        // LoginUserID is read through .Value, so a user has to be logged in before this helper
        // runs.
        var proposal = hosted.CreateNewProposal(new CreateNewProposalIdArgs { CreationMode = NewProposalCreationMode.New, DestinationProject = project }, id, mainPart, appendixPart,
            container.Resolve<IIdentityService>().LoginUserID.Value, new ClientDetails(), out var error);
        // The assertion message shows the error text, or the term id when the error carries no
        // text.
        Assert.True(proposal != null, error?.MessageText ?? error?.TermId);
        return proposal;
    }

    // A customer's proposal id scheme and the main configuration kit a new proposal starts from.
    internal static void PrepareProposals(IContainer container)
    {
        // With this scheme the main part is the destination project's ID and the appendix is "A";
        // project "P-7" therefore gives proposal "P-7-A".
        TestScripts.SaveEventScript(container, ProgramEventTypes.CreateNewProposalId,
            "public override void CreateNewProposalId(CreateNewProposalIdArgs inputParameters, out string newProposalId, out EditableProposalIdDefinition editableProposalIdDefinition, out string proposalIdMainPart, out string proposalIdAppendixPart) "
            + "{ proposalIdMainPart = inputParameters.DestinationProject.ProjectID; proposalIdAppendixPart = \"A\"; newProposalId = proposalIdMainPart + \"-\" + proposalIdAppendixPart; editableProposalIdDefinition = null; }");
        var kits = container.Resolve<IConstructionKitService>();
        Assert.True(kits.NewConstructionKitHeader(out var kit).Successful);
        kit.Name = "Main";
        // The kit is marked as the main configuration master structure, which is the kind of kit a
        // new proposal starts from.
        kit.TypeOfMasterStructure = (int)MasterStructureType.MainConfiguration;
        // Save returns null when it succeeds.
        Assert.Null(kits.Save(kit, new SaveConstructionKitHeaderSettings()));
    }

    [Fact]
    public void A_new_proposal_gets_the_id_of_the_customers_scheme_and_passes_the_default_validation_and_creation_scripts()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        PrepareProposals(container);

        var proposal = CreateProposal(container, "P-7");

        Assert.Equal("P-7-A", proposal.ProposalID);
        Assert.Equal("P-7-A", container.Resolve<IProposalService>().GetProposal(new GetProposalArgs(proposal.InternalProposalID)).Value.ProposalID);
    }

    [Fact]
    public void The_KPI_figures_count_elements_per_business_field_and_sum_the_fields_that_have_figures()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        // The KPI column text is taken from the business field's text in the login language, so
        // the code below is stored only for "DE".
        container.Resolve<IIdentityService>().LoginLanguage = "DE";
        var code = new SysCodeItem { SystemTableID = Guid.NewGuid(), DataGroup = "BUSIFIELD", Language = "DE", Code = 1, SequentialNumber = 1, ShortText = "Halls", Text = "Halls" };
        var field = new SysCodeItemDataGroup { DataGroup = "BUSIFIELD", Code = 1 };
        // The sys code is registered per language in DicOfSysCodes; business field code 1 with
        // text "Halls" later becomes the column "BF1: Halls".
        field.DicOfSysCodes["DE"] = code;
        container.Resolve<ISysCodesService>().Save(new SysCodesDataGroup(new[] { field }));
        // The product group belongs to business field 1, so an element in this group counts toward
        // that field.
        var group = new ExtendedProductGroupItem { ProductGroupID = Guid.NewGuid(), ProductGroup = 0, SequentialNumber = 0, BusinessField = 1 };
        group.SysCodes.Add(new SysCodeItem { SystemTableID = Guid.NewGuid(), DataGroup = "PRODGRP", Language = "DE", Code = 0, SequentialNumber = 0, Text = "Pumps" });
        Assert.Null(container.Resolve<IProductGroupsService>().SaveProductGroup(group).ErrorInfo);
        var elements = container.Resolve<IElementsService>();
        var element = elements.NewElement();
        element.ElementID = "E-1";
        element.ProductGroupID = group.ProductGroupID;
        // One element in field 1 and none without a field gives CountElements the values 1 under
        // "BF1: Halls", 0 under NoBFassigned and 1 as SumOfKPIs.
        Assert.Null(elements.Save(element).ErrorInfo);

        var tables = container.Resolve<IProjectAndConfigurationService>().GetKpiInfo();

        // tables[0] holds one row per KPI, keyed by the "kpi" column; Single requires exactly one
        // CountElements row.
        var counted = tables[0].Rows.Cast<DataRow>().Single(row => (string)row["kpi"] == "CountElements");
        Assert.Equal((1, 0, 1), ((int)counted["BF1: Halls"], (int)counted["NoBFassigned"], (int)counted["SumOfKPIs"]));
        // tables[1] gets a column only for a business field that has figures, and it has no
        // NoBFassigned column, unlike tables[0].
        Assert.Equal(new[] { "LfdKPIs", "kpi", "kpi2", "BF1: Halls", "SumOfKPIs" }, tables[1].Columns.Cast<DataColumn>().Select(column => column.ColumnName));
    }

    [Fact]
    public void Range_values_of_the_requested_attributes_are_read_in_their_order_with_their_texts()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var (size, colour, medium) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        // The size attribute has S at LFD 2 and M at LFD 1, and colour has one value; only the
        // medium row gets a dictionary text below.
        database.Execute("INSERT INTO STAMM_ATTRRANGEVAL (STAMM_ATTRRANGEVAL_ID, STAMM_ATTRDEF_ID, LFD, MWERT) VALUES (@s, @size, 2, 'S'), (@m, @size, 1, 'M'), (@r, @colour, 1, 'Red')",
            ("@s", Guid.NewGuid()), ("@m", medium), ("@r", Guid.NewGuid()), ("@size", size), ("@colour", colour));
        database.Execute("INSERT INTO STAMM_ATTRRANGEVALDICTIONARY (STAMM_ATTRRANGEVALDICTIONARY_ID, STAMM_ATTRRANGEVAL_ID, SPRACHE, OBJTEXT) VALUES (@id, @m, 'de', 'Mittel')",
            ("@id", Guid.NewGuid()), ("@m", medium));

        // Only size is requested, so the colour values must be left out.
        var ranges = container.Resolve<IProjectAndConfigurationService>().GetLocalAttributeRangeValues(new List<Guid> { size });

        Assert.Equal(new[] { size }, ranges.Keys);
        // Values come back in LFD order, so M (1) comes before S (2) whatever order they were
        // inserted in.
        Assert.Equal(new[] { "M", "S" }, ranges[size].Select(x => x.StringValue));
        // The dictionary text "Mittel" is attached to M, the first value in LFD order.
        Assert.Equal("Mittel", Assert.Single(ranges[size][0].Dictionary).Description);
    }

    [Fact]
    public void The_translation_manager_lists_an_elements_saved_texts_with_its_descriptions_in_both_languages()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var elements = container.Resolve<IElementsService>();
        var element = elements.NewElement();
        element.ElementID = "E-1";
        // NewElement may leave Dictionary null, so one is created before the descriptions are
        // added.
        element.Dictionary ??= new ElementDictionaryEntries();
        foreach (var (language, description) in new[] { ("de-DE", "Pumpe"), ("en-US", "Pump") })
        {
            // Each description is tied to the element through InternalElementID, in one source and
            // one target language.
            element.Dictionary.Add(new ElementDictionaryEntry { StammDictionaryID = Guid.NewGuid(), InternalElementID = element.InternalElementID, Language = language, Description = description });
        }

        Assert.Null(elements.Save(element).ErrorInfo);
        var hosted = container.Resolve<IProjectAndConfigurationService>();
        foreach (var (language, text) in new[] { ("de-DE", "Eine Pumpe"), ("en-US", "A pump") })
        {
            // One plain-text document per language is stored for the element; the bytes come from
            // Encoding.Default, so they depend on the platform's default encoding.
            hosted.AddOrUpdateDocument(new DocumentInfo(element.InternalElementID, null, DocumentType.Element, ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentFormat.PlainText, language, null, null, Guid.Empty, Encoding.Default.GetBytes(text), 1, false));
        }

        // The parameters ask for the source language "de-DE" and the target "en-US"; one saved
        // element should give exactly one entry.
        var found = hosted.LoadTranslationManagerElementsClass(new TranslationManagerElementParameterClass(null, "de-DE", "en-US", 1, null, false, true, 100, null, false, 0, false));

        var entry = Assert.Single(found).Value;
        Assert.Equal(("E-1", "Pumpe", "Pump"), (entry.SourceElementId, entry.SourceDescription, entry.TargetDescription));
        // Each language has its own document, so the source and target document ids must differ.
        Assert.NotEqual(entry.SourceElementDocumentId, entry.TargetElementDocumentId);
    }

    [Fact]
    public void A_script_name_is_looked_up_under_the_script_type_asked_for()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        // The user script is saved under the name of a program event, so the same name exists
        // under two script types.
        container.Resolve<IScriptingService>().SaveScript(new CustomScriptDto { ScriptsKpId = Guid.NewGuid(), ScriptVersionId = Guid.NewGuid(), Name = nameof(ProgramEventTypes.DeleteProposal),
            Type = CustomScriptType.UserScript, Status = CustomScriptStatus.Release, SourceCode = "public int Answer() { return 42; }" });
        var hosted = container.Resolve<IProjectAndConfigurationService>();

        Assert.Equal(CustomScriptType.UserScript, hosted.LoadScriptByName(nameof(ProgramEventTypes.DeleteProposal), CustomScriptType.UserScript).Type);
        // Asking for the same name as a ProgramEvent does not return the user script just saved;
        // the type asked for decides the lookup.
        Assert.Equal(CustomScriptType.ProgramEvent, hosted.LoadScriptByName(nameof(ProgramEventTypes.DeleteProposal), CustomScriptType.ProgramEvent).Type);
    }

    [Fact]
    public void The_KPI_figures_of_an_empty_catalogue_are_listed_without_business_field_columns()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        // Without business fields and elements there are no figures, so tables[1] keeps only its
        // fixed columns.
        var tables = container.Resolve<IProjectAndConfigurationService>().GetKpiInfo();
        Assert.Equal(new[] { "LfdKPIs", "kpi", "kpi2", "SumOfKPIs" }, tables[1].Columns.Cast<DataColumn>().Select(column => column.ColumnName));
    }
}
