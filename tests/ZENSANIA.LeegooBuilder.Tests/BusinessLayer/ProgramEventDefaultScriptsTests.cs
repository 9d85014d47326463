/*
 * Runs the default program-event scripts found in a fresh test database after logging in through
 * ElementsServiceTests.LogIn: recompiling every script type, calling the id generators,
 * calculating a proposal and computing proposal fields. The proposal tests first call
 * ProjectAndConfigurationServiceTests.PrepareProposals and CreateProposal, then call the hosted
 * IProjectAndConfigurationService. Calculate and CheckSpecialRequirements take no proposal
 * argument.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// The program's default event scripts on a fresh database, as the filler writes them.
public class ProgramEventDefaultScriptsTests
{
    [Fact]
    public void Every_default_script_of_a_fresh_database_compiles()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        // CustomScriptType.All is left out, so the list names each single script type and not the
        // combined value.
        var allTypes = Enum.GetValues<CustomScriptType>().Where(type => type != CustomScriptType.All).ToArray();

        var result = container.Resolve<IMaintenanceService>().ReCompileScripts(new ReCompileScriptsParameters { ScriptTypes = allTypes }, out var compiled);

        Assert.True(result.Successful, result.Message + result.DetailedMessage);
        // No script may fail, and at least one must be recompiled, so the test cannot pass on an
        // empty set of scripts.
        Assert.Equal(0, compiled.NumberOfScriptsWithErrors);
        Assert.True(compiled.NumberOfRecompiledScripts > 0);
    }

    [Fact]
    public void The_default_id_scripts_answer_no_id()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var project = container.Resolve<IProjectAndConfigurationService>().CreateNewProject("P-1", out _);
        var events = container.Resolve<IProgramEventService>();

        // With the default scripts, GenerateNewProposalId returns null and leaves all three out
        // values null; Guid.Empty is passed as the third argument.
        Assert.Null(events.GenerateNewProposalId(NewProposalCreationMode.New, project.InternalProjectID, Guid.Empty, out var mainPart, out var appendixPart, out var editable));
        Assert.Equal((null, null, null), (mainPart, appendixPart, editable));
        Assert.Null(events.GenerateNewProjectId(new CreateNewProjectIdArgs(), out var valid));
        // The default project id script reports the id as not valid.
        Assert.False(valid);
    }

    [Fact]
    public void A_proposal_calculates_on_the_default_script_and_on_the_customers_calculation_script()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var calculated = 0;
        // Counts OnCalculatedEvent raises, to show that one Calculate call raises it exactly once.
        proposal.OnCalculatedEvent += (_, _) => calculated++;
        var hosted = container.Resolve<IProjectAndConfigurationService>();

        var byDefault = hosted.Calculate();

        Assert.False(byDefault.HasErrors, byDefault.MessageAsString);
        // The single return value follows the script's hasErrors flag, which is false under the
        // default script.
        Assert.Equal(false, Assert.Single(byDefault.ReturnValues));
        Assert.Equal(1, calculated);

        // The replacement sets hasErrors to true only for proposal id P-1-A. The next Calculate
        // returning true shows both that this script replaced the default one and that the
        // proposal created with P-1 carries that id.
        TestScripts.SaveEventScript(container, ProgramEventTypes._4_DoCalculate,
            "public override void Calculate(CalculateArgs inputParameters, out bool hasErrors) { hasErrors = inputParameters.Proposal.ProposalID == \"P-1-A\"; }");

        Assert.Equal(true, Assert.Single(hosted.Calculate().ReturnValues));
    }

    [Fact]
    public void Special_requirements_and_proposal_fields_come_back_empty_from_the_default_scripts()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        ProjectAndConfigurationServiceTests.PrepareProposals(container);
        var proposal = ProjectAndConfigurationServiceTests.CreateProposal(container, "P-1");
        var hosted = container.Resolve<IProjectAndConfigurationService>();

        // The default scripts report no special requirements, no computed field values and no
        // changed controls for the Description field.
        Assert.Empty(hosted.CheckSpecialRequirements());
        Assert.Empty(hosted.ComputeProposalFields(proposal, "Description", new List<ProposalControlItemInfo>(), out var changedControls));
        Assert.Empty(changedControls);
    }
}
