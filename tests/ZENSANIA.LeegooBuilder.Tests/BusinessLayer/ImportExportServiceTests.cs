/*
 * Runs the import/export service end to end on test databases: customisation texts, proposals,
 * configurator maintenance spreadsheets, duplicate checks and script versions. The proposal tests
 * replace the static StaticData.AppSettings with a customer id and an export IV key before
 * exporting, and restore the previous value in finally because that setting is shared
 * process-wide. Proposals are seeded as a KONFIG_BELEG row plus one KONFIG_BASE row at position 0,
 * under a project created through the project service. Async service methods are waited on through
 * .Result because the tests themselves are synchronous.
 */
using Autofac;
using ClosedXML.Excel;
using Xunit;
using ZENSANIA.DataTransfer.DTO.LB;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Proposals;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.DataTransfer.DTO.Scripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ImportExportServiceTests
{
    [Fact]
    public void Exported_customisation_texts_replace_later_changes_when_imported_back()
    {
        using var database = new TestDatabase();
        // Stores the standard German term that the custom text set below overrides.
        TranslatorServiceTests.StoreTerm(database, "Greeting.Hello", "de", "Hallo");
        using var container = BusinessLayerContainer.Build();
        var localisation = container.Resolve<CustomLocalisationService>();
        var importExport = container.Resolve<IImportExportService>();
        // Setting a custom text yields one header with one custom item. Its PrimaryKey and
        // HeaderId are kept so the same item can be addressed when it is cleared.
        var saved = Assert.Single(Assert.Single(localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "de", Term = "Servus" })).CustomLocalisationItems);

        // The export returns the file and reports its status through the out argument.
        var file = importExport.ExportCustomisationTexts(out var exported);
        Assert.True(exported.Successful, exported.Exception?.ToString());
        // Setting an empty Term with the saved keys removes the custom item, so the database no
        // longer holds "Servus" when the file is imported.
        var deleted = localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "de", Term = "", PrimaryKey = saved.PrimaryKey, HeaderId = saved.HeaderId });
        Assert.Empty(Assert.Single(deleted).CustomLocalisationItems);

        // Imports the file exported before the change, which should restore the custom text.
        var imported = importExport.ImportCustomisationTexts(file);

        Assert.True(imported.Successful, imported.Exception?.ToString());
        var standard = Assert.Single(container.Resolve<CustomLocalisationService>().GetLocalisation("Greeting.Hello"));
        // "Servus" is back, so the exported text replaced the later deletion.
        Assert.Equal("Servus", Assert.Single(standard.CustomLocalisationItems).Term);
    }

    [Fact]
    public void Two_exported_proposals_are_imported_into_another_fresh_database()
    {
        // Keeps the current settings so the finally block can put them back.
        var settings = StaticData.AppSettings;
        StaticData.AppSettings = new LeegooAppSettings { CustomerId = Guid.NewGuid().ToString(), ExportIvKey = Convert.ToBase64String(new byte[16]) };
        try
        {
            // This stream is shared across both database scopes: the first writes the export into
            // it, and the second imports from a copy of its bytes.
            var file = new MemoryStream();
            var proposals = new List<Guid> { Guid.NewGuid(), Guid.NewGuid() };
            // The first database and container are disposed at the end of this block, so the
            // import below runs against an entirely separate fresh database.
            using (var database = new TestDatabase())
            using (var container = BusinessLayerContainer.Build())
            {
                ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
                var project = container.Resolve<IProjectService>().CreateNewProject("P-1", out _);
                // The index gives the proposal numbers A-0 and A-1, which are checked after the
                // import.
                foreach (var (proposal, i) in proposals.Select((x, i) => (x, i)))
                {
                    database.Execute("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID, KONFIG_PROJEKT_ID) VALUES (@id, @number, @project)",
                        ("@id", proposal), ("@number", "A-" + i), ("@project", project.InternalProjectID));
                    database.Execute("INSERT INTO KONFIG_BASE (KONFIG_BASE_ID, KONFIG_BELEG_ID, POSI) VALUES (@id, @proposal, 0)", ("@id", Guid.NewGuid()), ("@proposal", proposal));
                }

                var exported = container.Resolve<IImportExportService>().ExportProposalAsync(new ExportProposalParameters { ProposalIds = proposals, Stream = file }).Result;
                Assert.True(exported.Successful, exported.ShortMessage);
                // Each proposal has its own result. On failure, its log messages are joined into
                // the assertion message.
                Assert.All(exported.Value.ProposalExportResults, x => Assert.True(x.Result.Successful, string.Join("\n", x.LogEntries.Select(e => e.Message))));
            }

            using (var database = new TestDatabase())
            using (var container = BusinessLayerContainer.Build())
            {
                ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
                // Wrapping ToArray in a new stream starts reading at position 0, whatever position
                // the export left the original stream at.
                var imported = container.Resolve<IImportExportService>().ImportProposalsAsync(new ImportProposalParameters { Stream = new MemoryStream(file.ToArray()) }).Result;

                Assert.True(imported.Successful, imported.ShortMessage);
                Assert.All(imported.Value.ImportedProposalResults, x => Assert.True(x.Result.Successful, string.Join("\n", x.LogEntries.Select(e => e.Message))));
                Assert.Equal(2, imported.Value.ImportedProposals.Count);
                // Each imported proposal is loaded by its new internal id. The numbers are sorted
                // because the import order is not asserted.
                var loaded = imported.Value.ImportedProposals.Select(x => container.Resolve<IProposalService>().GetProposal(new GetProposalArgs(x.InternalProposalID)).Value.ProposalID);
                Assert.Equal(new[] { "A-0", "A-1" }, loaded.OrderBy(x => x));
            }
        }
        finally
        {
            StaticData.AppSettings = settings;
        }
    }

    [Fact]
    public void A_configurator_import_row_whose_attribute_has_no_values_gets_an_error_status_and_the_import_goes_on()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        // Gives the configurator maintenance service plus an attribute definition to base the
        // configurator on.
        var (maintenance, definition) = ConfiguratorMaintenanceServiceTests.WithDefinition(container);
        var kits = container.Resolve<IConstructionKitService>();
        Assert.True(kits.NewConstructionKitHeader(out var kit).Successful);
        kit.Name = "Hall kit";
        // Save returns null on success. The kit's MasterStructureID then ties the new configurator
        // to this kit.
        Assert.Null(kits.Save(kit, new SaveConstructionKitHeaderSettings()));
        var error = maintenance.CreateConfiguratorDefinition(new ConfiguratorItem { Name = "Hall", AttributeDefinitionID = definition.ConfiguratorID, MasterStructureID = kit.MasterStructureID }, out var configurator, out _);
        Assert.True(error == null, error?.Message);
        maintenance.LoadConfigurator(configurator.ConfiguratorID, Guid.Empty);
        // Creates the attribute at position "01.00". It is saved below without any values, which
        // is the case under test.
        var colour = maintenance.CreateConfiguratorAttribute(configurator.ConfiguratorID, "01.00", out _);
        colour.Name = "Colour";
        colour.AttributeType = "S";
        Assert.Null(maintenance.SaveConfiguratorAttribute(colour, null)?.Message);
        using var workbook = new XLWorkbook();
        var sheet = workbook.AddWorksheet("Import");
        // Writes the header row into columns 1 to 4, with the status column fourth.
        foreach (var (text, column) in new[] { "Konfigurator", "Merkmalsname", "NeuerWert", "Status" }.Select((x, i) => (x, i + 1)))
        {
            sheet.Cell(1, column).Value = text;
        }

        // The data row names configurator "Hall", attribute "Colour" and new value "Red", and
        // leaves the status cell empty for the import to fill.
        foreach (var (text, column) in new[] { "Hall", "Colour", "Red" }.Select((x, i) => (x, i + 1)))
        {
            sheet.Cell(2, column).Value = text;
        }

        var file = new MemoryStream();
        workbook.SaveAs(file);

        // The import takes the workbook as bytes and returns a workbook in FileData.
        var imported = container.Resolve<IImportExportService>().ImportConfiguratorMaintenanceDataFromFile(file.ToArray());

        // A null ErrorMessage means the import as a whole went through, even though the row
        // failed.
        Assert.Null(imported.ErrorMessage);
        using var returned = new XLWorkbook(new MemoryStream(imported.FileData));
        // Row 2, column 4 is the status cell of the data row, marked as an error because the
        // attribute has no values.
        Assert.StartsWith("ERROR", returned.Worksheets.First().Cell(2, 4).GetString());
    }

    [Fact]
    public void A_stored_proposal_is_reported_as_duplicate_when_its_creator_is_unknown_on_either_side()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var proposal = Guid.NewGuid();
        // A proposal row with no project and no creator.
        database.Execute("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID) VALUES (@id, 'A-0')", ("@id", proposal));
        // The exported info names a random creator that is not stored on this side.
        var exported = new ExportedProposalInfo { InternalProposalID = proposal, ProposalID = "A-0", CreatorID = Guid.NewGuid() };

        var duplicates = container.Resolve<IImportExportService>().CheckIfProposalsExistAsync(new CheckIfProposalsExistParameters { ExportedProposalInfos = [exported] }).Result;

        Assert.True(duplicates.Successful, duplicates.ShortMessage);
        // The stored proposal is still reported as a duplicate, matched by its number A-0.
        Assert.Equal("A-0", Assert.Single(duplicates.Value.CheckProposalResults).ProposalID);
    }

    [Fact]
    public void Importing_a_newer_version_of_a_stored_script_adds_that_version()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var user = new LBUser { UserID = Guid.NewGuid(), LoginName = "anna", IsPassive = 0 };
        // The user is saved first so the script's CreatorId refers to a stored user. SaveLBUser
        // returns null on success.
        Assert.Null(container.Resolve<ILBUsersService>().SaveLBUser(user));
        var scripting = container.Resolve<IScriptingService>();
        var script = new CustomScriptDto { ScriptVersionId = Guid.NewGuid(), Name = "Answer", Type = CustomScriptType.UserScript, Status = CustomScriptStatus.Release, SourceCode = "public int Answer() { return 42; }", CreatorId = user.UserID };
        scripting.SaveScript(script);
        // ScriptsKpId is read back from the script after saving and used to list its versions,
        // exactly one at this point.
        var stored = Assert.Single(scripting.LoadScriptVersions(script.ScriptsKpId));
        var definition = new LeegooScriptDefinition { SYS_SCRIPTSKP_ID = script.ScriptsKpId, NAME = "Answer" };
        // The imported definition carries a single version, one higher than the stored one, with
        // changed source code.
        definition.SYS_SCRIPTSVERSIONS.Add(new LeegooScriptVersions { SYS_SCRIPTSVERSIONS_ID = Guid.NewGuid(), SYS_SCRIPTSKP_ID = script.ScriptsKpId, VERSION = stored.Version + 1, SCRIPT = "public int Answer() { return 43; }" });

        var result = container.Resolve<IImportExportService>().ImportScripts(new ImportScriptsParameter { ImportScriptsType = ImportScriptsType.UpdateScriptsVersion, AllScriptsDto = new LeegooScriptDto { LeegooScriptDefinitions = [definition] } }, out _);

        Assert.True(result.Successful, result.Message);
        // Both versions now exist, old then new, so the import added a version instead of
        // replacing the stored one.
        Assert.Equal(new[] { stored.Version, stored.Version + 1 }, scripting.LoadScriptVersions(script.ScriptsKpId).Select(x => x.Version));
    }

    [Fact]
    public void A_proposal_whose_export_the_export_script_stops_is_unlocked_again()
    {
        var settings = StaticData.AppSettings;
        StaticData.AppSettings = new LeegooAppSettings { CustomerId = Guid.NewGuid().ToString(), ExportIvKey = Convert.ToBase64String(new byte[16]) };
        try
        {
            using var database = new TestDatabase();
            using var container = BusinessLayerContainer.Build();
            ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
            var project = container.Resolve<IProjectService>().CreateNewProject("P-1", out _);
            var proposal = Guid.NewGuid();
            database.Execute("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID, KONFIG_PROJEKT_ID) VALUES (@id, 'A-0', @project)", ("@id", proposal), ("@project", project.InternalProjectID));
            database.Execute("INSERT INTO KONFIG_BASE (KONFIG_BASE_ID, KONFIG_BELEG_ID, POSI) VALUES (@id, @proposal, 0)", ("@id", Guid.NewGuid()), ("@proposal", proposal));
            // Registers an export event script that throws, which stops the export of the
            // proposal.
            TestScripts.SaveEventScript(container, ProgramEventTypes.ExportProposal,
                "public override void ExportProposal(ExportProposalArgs inputParameters, out ExportProposalResultArgs exportProposalResultArgs) { throw new InvalidOperationException(\"No export\"); }");

            var exported = container.Resolve<IImportExportService>().ExportProposalAsync(new ExportProposalParameters { ProposalIds = [proposal], Stream = new MemoryStream() }).Result;

            // The single proposal's export result reports failure.
            Assert.False(Assert.Single(exported.Value.ProposalExportResults).Result.Successful);
            // StatusLK is null again after the failed export, so the proposal was not left locked.
            Assert.Null(container.Resolve<IProposalService>().GetProposal(new GetProposalArgs(proposal)).Value.StatusLK);
        }
        finally
        {
            StaticData.AppSettings = settings;
        }
    }

    [Fact]
    public void A_proposal_imported_into_a_database_that_still_holds_it_is_not_listed_as_imported()
    {
        var settings = StaticData.AppSettings;
        StaticData.AppSettings = new LeegooAppSettings { CustomerId = Guid.NewGuid().ToString(), ExportIvKey = Convert.ToBase64String(new byte[16]) };
        try
        {
            using var database = new TestDatabase();
            using var container = BusinessLayerContainer.Build();
            ProjectServiceTests.LogIn(container, () => SecurityAction.Project.Create);
            var project = container.Resolve<IProjectService>().CreateNewProject("P-1", out _);
            var proposal = Guid.NewGuid();
            database.Execute("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID, KONFIG_PROJEKT_ID) VALUES (@id, 'A-0', @project)", ("@id", proposal), ("@project", project.InternalProjectID));
            database.Execute("INSERT INTO KONFIG_BASE (KONFIG_BASE_ID, KONFIG_BELEG_ID, POSI) VALUES (@id, @proposal, 0)", ("@id", Guid.NewGuid()), ("@proposal", proposal));
            var importExport = container.Resolve<IImportExportService>();
            var file = new MemoryStream();
            // Exports the proposal into the file while the proposal stays in this database.
            Assert.True(importExport.ExportProposalAsync(new ExportProposalParameters { ProposalIds = [proposal], Stream = file }).Result.Successful);

            // The proposal is still stored, so importing the file into the same database fails and is rolled back.
            var imported = importExport.ImportProposalsAsync(new ImportProposalParameters { Stream = new MemoryStream(file.ToArray()) }).Result;

            // The import call as a whole still reports success, but its list of imported proposals
            // is empty.
            Assert.True(imported.Successful, imported.ShortMessage);
            Assert.Empty(imported.Value.ImportedProposals);
        }
        finally
        {
            StaticData.AppSettings = settings;
        }
    }
}
