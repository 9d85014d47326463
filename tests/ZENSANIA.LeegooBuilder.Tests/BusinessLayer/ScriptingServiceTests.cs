/*
 * Exercises the scripting service end to end against a fresh test database and a newly built
 * business-layer container. Most tests log in a new user, save scripts through a helper, and then
 * compile, load, convert, invalidate or run them through the scripting, project and program-event
 * services. Custom scripts run through ExecuteCustomScript, and each run's single return value is
 * asserted. Two import tests feed a saved import script a temporary one-row workbook written with
 * ClosedXML. The last test inspects the generated external debug files.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Scripts are stored and compiled through Roslyn; program events run the stored scripts.
public class ScriptingServiceTests
{
    /// <summary>
    /// Saves an active user (IsPassive 0) and makes a claims principal carrying its id the current
    /// user. A null result from SaveLBUser counts as success. The id is returned so tests can
    /// compare it with a script's creator or look the user up again.
    /// </summary>
    private static Guid LogInNewUser(IContainer container)
    {
        var user = new LBUser { UserID = Guid.NewGuid(), LoginName = "anna", IsPassive = 0 };
        Assert.Null(container.Resolve<ILBUsersService>().SaveLBUser(user));
        var claim = new System.Security.Claims.Claim("http://zensania/leegoobuilder/claims/userid", user.UserID.ToString());
        // A non-empty authentication type such as "test" makes the ClaimsIdentity report
        // IsAuthenticated as true.
        container.Resolve<IIdentityService>().SetCurrentUser(new System.Security.Claims.ClaimsPrincipal(new System.Security.Claims.ClaimsIdentity(new[] { claim }, "test")));
        return user.UserID;
    }

    /// <summary>
    /// Each call gets fresh random key and version ids, so two scripts with the same name stay
    /// distinct. All of them are released user scripts, and callers may still overwrite fields such
    /// as ScriptsKpId.
    /// </summary>
    private static CustomScriptDto Script(string name, string source) => new()
    {
        ScriptsKpId = Guid.NewGuid(),
        ScriptVersionId = Guid.NewGuid(),
        Name = name,
        Type = CustomScriptType.UserScript,
        Status = CustomScriptStatus.Release,
        SourceCode = source
    };

    [Fact]
    public void A_saved_script_is_loaded_back_and_compiles_and_a_broken_one_reports_its_error()
    {
        // Using declarations dispose in reverse order, so the container is disposed before the
        // database it works on.
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var creator = LogInNewUser(container);
        var scripting = container.Resolve<IScriptingService>();

        // The body is a plain method, not a Main override, so it is only compiled here, never run.
        var script = Script("Answer", "public int Answer() { return 6 * 7; }");
        scripting.SaveScript(script);
        var loaded = scripting.LoadScriptByTypeAndName(CustomScriptType.UserScript, "Answer");
        Assert.Equal(script.SourceCode, loaded.SourceCode);
        // The creator id is not set on the DTO, so it must come from the user logged in above.
        Assert.Equal(creator, loaded.CreatorId);

        // Results come back through the out list, one per input script, which Assert.Single
        // checks. The compiler messages are joined into the assertion text so a failure shows
        // them.
        scripting.CompileScripts(new List<CustomScriptDto> { loaded }, out var good);
        var compiled = Assert.Single(good);
        Assert.True(compiled.Successful, string.Join("; ", compiled.CompilerMessages.Messages.Select(message => message.ToString())));

        // This script is compiled without being saved. Because undefinedName is never declared, at
        // least one error-level message must appear.
        scripting.CompileScripts(new List<CustomScriptDto> { Script("Broken", "public int Broken() { return undefinedName; }") }, out var bad);
        var failed = Assert.Single(bad);
        Assert.False(failed.Successful);
        Assert.NotEmpty(failed.CompilerMessages.Errors().Messages);
    }

    [Fact]
    public void A_saved_custom_script_runs_on_its_arguments()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogInNewUser(container);
        // CustomParameter arrives as a string: "21" parses to 21 and doubles to 42, which is
        // returned boxed as an int, so it equals the int literal 42.
        var script = Script("Doubler", "public override object Main(CustomScriptArgs args) { return int.Parse(args.CustomParameter) * 2; }");
        container.Resolve<IScriptingService>().SaveScript(script);

        var run = container.Resolve<IProjectAndConfigurationService>().ExecuteCustomScript(script.ScriptsKpId, new CustomScriptArgs(null) { CustomParameter = "21" });

        // The script's error message is passed as the assertion message, so a failing run explains
        // itself.
        Assert.False(run.ScriptExecuteResult.HasErrors, run.ScriptExecuteResult.ErrorMessage);
        Assert.Equal(42, Assert.Single(run.ScriptExecuteResult.ReturnValues));
    }

    [Fact]
    public void A_fresh_database_gets_a_default_script_per_event_and_a_released_event_script_runs_when_its_event_fires()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogInNewUser(container);
        var scripting = container.Resolve<IScriptingService>();
        var events = container.Resolve<IProgramEventService>();
        // One args instance is reused for both id requests, before and after the event script is
        // replaced.
        var elementIdArgs = new ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden.CreateNewElementIdArgs();

        // Loading by the event's name finds the default script already present in a fresh
        // database. Its source carries the DeleteProposal override with its two out parameters.
        var deleteProposal = scripting.LoadScriptByName(nameof(ProgramEventTypes.DeleteProposal), CustomScriptType.ProgramEvent);
        Assert.Contains("public override void DeleteProposal(DeleteProposalArgs inputParameters, out Boolean canDelete, out String errorMessageText)", deleteProposal.SourceCode);
        Assert.Contains(scripting.LoadScriptList(CustomScriptType.ProgramEvent), info => info.Name == nameof(ProgramEventTypes.DeleteProposal));
        // The default id script only says it is not implemented: no id.
        Assert.Null(events.GenerateNewElementId(elementIdArgs));

        // The saved override sets the out parameter to "E-" + 7, which C# concatenates to "E-7",
        // and GenerateNewElementId now returns it.
        TestScripts.SaveEventScript(container, ProgramEventTypes.CreateNewElementId,
            "public override void CreateNewElementId(CreateNewElementIdArgs inputParameters, out string newElementId) { newElementId = \"E-\" + 7; }");

        Assert.Equal("E-7", events.GenerateNewElementId(elementIdArgs));
    }

    // A snippet with a header comment, a using, an attributed class and a loose method returning a nullable is
    // converted to a script helper that compiles.
    [Fact]
    public void A_snippet_converted_to_a_script_helper_compiles()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogInNewUser(container);
        var scripting = container.Resolve<IScriptingService>();
        // The empty StringBuilder has Length 0, so Twice returns 2 * x. The method is only
        // compiled, never called.
        var snippet = Script("Price tools", "// Price tools\nusing System.Text;\n\n[Serializable]\npublic class Price { public int Value; }\n\npublic int? Twice(int x) { return new StringBuilder().Length + 2 * x; }\n");

        // The converted script is the result's Value, and that, not the raw snippet, is what gets
        // compiled below.
        var converted = scripting.ConvertToScriptHelper(snippet);

        Assert.True(converted.Successful);
        scripting.CompileScripts(new List<CustomScriptDto> { converted.Value }, out var results);
        var compiled = Assert.Single(results);
        Assert.True(compiled.Successful, string.Join("; ", compiled.CompilerMessages.Messages.Select(message => message.ToString())));
    }

    // Invalidating a script clears the script cache and builds it again, so the script is still found.
    [Fact]
    public void A_saved_script_is_still_found_after_it_is_invalidated()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogInNewUser(container);
        var scripting = container.Resolve<IScriptingService>();
        // A new script has no header yet, so saving it writes one.
        var script = Script("Answer", "public int Answer() { return 42; }");
        script.ScriptsKpId = Guid.Empty;
        scripting.SaveScript(script);

        // Invalidate is given the freshly loaded script and reports through Successful. The next
        // lookup by type and name runs against the rebuilt cache.
        Assert.True(scripting.Invalidate(scripting.LoadScriptByTypeAndName(CustomScriptType.UserScript, "Answer")).Successful);

        // The null-conditional turns a missing script into a null source, so a lost script fails
        // the equality instead of throwing.
        Assert.Equal(script.SourceCode, scripting.LoadScriptByTypeAndName(CustomScriptType.UserScript, "Answer")?.SourceCode);
    }

    // A custom script that failed is no longer marked as running, so it runs again.
    [Fact]
    public void A_custom_script_that_failed_runs_again()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogInNewUser(container);
        // With "0" the script computes 84 / 0 and throws DivideByZeroException; with "2" it
        // returns 84 / 2 = 42.
        var script = Script("Halver", "public override object Main(CustomScriptArgs args) { return 84 / int.Parse(args.CustomParameter); }");
        container.Resolve<IScriptingService>().SaveScript(script);
        var projects = container.Resolve<IProjectAndConfigurationService>();

        // ThrowsAny passes for any exception type, so the test does not depend on how the division
        // error is surfaced.
        Assert.ThrowsAny<Exception>(() => projects.ExecuteCustomScript(script.ScriptsKpId, new CustomScriptArgs(null) { CustomParameter = "0" }));
        // The same script key runs again. Getting 42 back shows the failed run left nothing that
        // blocks a second run.
        var run = projects.ExecuteCustomScript(script.ScriptsKpId, new CustomScriptArgs(null) { CustomParameter = "2" });

        Assert.False(run.ScriptExecuteResult.HasErrors, run.ScriptExecuteResult.ErrorMessage);
        Assert.Equal(42, Assert.Single(run.ScriptExecuteResult.ReturnValues));
    }

    // A script's write to a program table is refused also when the table is named with its schema in brackets.
    [Fact]
    public void A_script_write_to_a_program_table_named_with_its_schema_in_brackets_is_refused()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = LogInNewUser(container);
        // The update has two spaces after "update" and a bracketed, schema-qualified table name.
        // The refusal must hold for this spelling too.
        var script = Script("Renamer", "public override object Main(CustomScriptArgs args) { return Database.ExecuteNonQuery(\"update  [dbo].[SYS_BENUTZER] set USERNAME = 'bob'\"); }");
        container.Resolve<IScriptingService>().SaveScript(script);

        // No CustomParameter is set; the write attempted inside Main must throw out of
        // ExecuteCustomScript.
        Assert.ThrowsAny<Exception>(() => container.Resolve<IProjectAndConfigurationService>().ExecuteCustomScript(script.ScriptsKpId, new CustomScriptArgs(null)));

        // forceReload: true is passed so the check does not rest on a copy held from the save. The
        // login name set in LogInNewUser shows the update never took effect.
        Assert.Equal("anna", container.Resolve<ILBUsersService>().GetLBUserForUserID(userId, forceReload: true).LoginName);
    }

    // A user variable stored in the database keeps its value when a later run creates it again.
    [Fact]
    public void A_user_variable_stored_in_the_database_keeps_its_value_in_the_next_run()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var userId = LogInNewUser(container);
        // The user's id is written into the source as a Guid literal. A non-empty parameter sets
        // Value; an empty one only reads it.
        var script = Script("Counter", "public override object Main(CustomScriptArgs args) { "
            + "var counter = new ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.UserVariable<int>(\"Counter\", ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.UserVariablesScope.StoreInDatabase) { UserId = new System.Guid(\"" + userId + "\") }; "
            + "if (args.CustomParameter != \"\") counter.Value = int.Parse(args.CustomParameter); "
            + "return counter.Value; }");
        container.Resolve<IScriptingService>().SaveScript(script);
        var projects = container.Resolve<IProjectAndConfigurationService>();

        // The first run stores 5 and returns it. The second run, with an empty parameter, creates
        // the variable anew and must read 5 back from the database.
        Assert.Equal(5, Assert.Single(projects.ExecuteCustomScript(script.ScriptsKpId, new CustomScriptArgs(null) { CustomParameter = "5" }).ScriptExecuteResult.ReturnValues));
        var run = projects.ExecuteCustomScript(script.ScriptsKpId, new CustomScriptArgs(null) { CustomParameter = "" });

        Assert.False(run.ScriptExecuteResult.HasErrors, run.ScriptExecuteResult.ErrorMessage);
        Assert.Equal(5, Assert.Single(run.ScriptExecuteResult.ReturnValues));
    }

    // A row whose element id is the unpadded form of a saved element's id updates that element instead of adding a second one.
    [Fact]
    public void An_excel_import_updates_the_saved_element_its_row_names()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var elements = container.Resolve<IElementsService>();
        // The saved id is padded with zeros to eight digits, while the sheet row names it as 42.
        ElementsServiceTests.SaveElement(elements, "00000042");

        // Maps Element|MaterialNumber to column 3 and writes M-1 there. ImportRow yields "ok" on
        // success or the import's short message.
        Assert.Equal("ok", ImportRow(container, "Element|MaterialNumber", "M-1"));

        // Exactly one element afterwards means the row updated the saved element rather than
        // adding an element with id 42.
        var element = Assert.Single(elements.GetElements());
        Assert.Equal("00000042", element.ElementID);
        Assert.Equal("M-1", elements.LoadByElementID("00000042").MaterialNumber);
    }

    // A sheet giving only the end date of a priced element's new period cannot apply that period, and the import says so instead of reporting success.
    [Fact]
    public void An_excel_import_whose_price_period_cannot_be_applied_reports_the_failure()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var elements = container.Resolve<IElementsService>();
        // The element is priced and gets one calculation-data period reaching from a year ago to
        // five years ahead.
        var element = elements.NewElement();
        element.ElementID = "00000042";
        element.IsPricedItem = 1;
        Assert.Null(elements.Save(element).ErrorInfo);
        // The insert returns an error object or null. ?.Message keeps null as null, so Assert.Null
        // passes only when the insert succeeded.
        Assert.Null(container.Resolve<ICalculationDataService>().InsertElementCalculationData(new ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.StammCalculationDataItem
        {
            ElementCalculationDataID = Guid.NewGuid(), InternalElementID = element.InternalElementID, ElementID = element.ElementID,
            ValidFrom = DateTime.Today.AddYears(-1), ValidTo = DateTime.Today.AddYears(5)
        })?.Message);

        // Only the mapped CalculationData|GUEBIS column is written, with a date two years ahead.
        // Any return other than "ok" is the short message reporting the failure.
        Assert.NotEqual("ok", ImportRow(container, "CalculationData|GUEBIS", DateTime.Today.AddYears(2)));
    }

    // Runs the element import of a saved script on a sheet whose one row names element 42 and holds the value in the column mapped to the property.
    private static object ImportRow(IContainer container, string property, ClosedXML.Excel.XLCellValue value)
    {
        // Guid format "N" gives 32 hex digits without hyphens, so parallel runs do not share a
        // file. The finally block below deletes it.
        var workbookFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
        // Disposing the workbook before the script runs leaves the file written and released when
        // the import opens it.
        using (var workbook = new ClosedXML.Excel.XLWorkbook())
        {
            var sheet = workbook.AddWorksheet("Elements");
            // Row 1 holds the headers and row 2 the only data row. Column 2 carries the element
            // id, column 3 the value, and column 1 stays empty.
            sheet.Cell(1, 2).Value = "Element";
            sheet.Cell(1, 3).Value = "Value";
            sheet.Cell(2, 2).Value = "42";
            sheet.Cell(2, 3).Value = value;
            workbook.SaveAs(workbookFile);
        }

        // The property name is interpolated into AddColumnDefinition with column 3, matching the
        // cell written above. The workbook path reaches the script as CustomParameter.
        var script = Script("Import", "public override object Main(CustomScriptArgs args) { "
            + "var import = new ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions.ImportElementHelper(ScriptContext, args); "
            + $"import.LoadWorkbook(args.CustomParameter); import.LoadFirstWorksheet(); import.AddColumnDefinition(\"{property}\", 3); "
            + "var result = import.ImportElementsFromExcel(); return result.Successful ? \"ok\" : result.ShortMessage; }");
        container.Resolve<IScriptingService>().SaveScript(script);
        try
        {
            var run = container.Resolve<IProjectAndConfigurationService>().ExecuteCustomScript(script.ScriptsKpId, new CustomScriptArgs(null) { CustomParameter = workbookFile });

            Assert.False(run.ScriptExecuteResult.HasErrors, run.ScriptExecuteResult.ErrorMessage);
            // The import's outcome is the run's single return value: "ok" or the result's
            // ShortMessage.
            return Assert.Single(run.ScriptExecuteResult.ReturnValues);
        }
        finally
        {
            // This runs even when an assertion above fails, so no temporary workbook is left
            // behind.
            File.Delete(workbookFile);
        }
    }

    // The generated launch configuration loads symbols only for modules named like the assembly the checkout project builds.
    [Fact]
    public void The_external_debug_launch_configuration_includes_the_assembly_the_checkout_project_builds()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogInNewUser(container);
        var scripting = container.Resolve<IScriptingService>();
        scripting.SaveScript(Script("Answer", "public int Answer() { return 42; }"));
        // skipRecompile: false forces a compile, and a null instance fails the test before any
        // debug files are generated.
        Assert.NotNull(container.Resolve<IDynamicEntitiesService>().EnsureInstanceIsCreated(skipRecompile: false));

        var files = scripting.GenerateExternalDebugFiles("x64");

        Assert.True(files.Successful, files.ShortMessage);
        // Decodes one generated file, chosen by relative path, as UTF-8. Single throws if that
        // path is missing or appears twice.
        string Content(string path) => System.Text.Encoding.UTF8.GetString(files.Value.Files.Single(file => file.RelativePath == path).Content);
        // The greedy group captures the AssemblyName text up to the last underscore followed by a
        // literal $. For example, <AssemblyName>Foo_$(X)</AssemblyName> yields Foo.
        var assemblyName = System.Text.RegularExpressions.Regex.Match(Content("src/ScriptExternalDebug.csproj"), "<AssemblyName>(.*)_\\$").Groups[1].Value;
        // launch.json must quote that prefix followed by a _*.dll wildcard, so every build suffix
        // of the assembly matches.
        Assert.Contains($"\"{assemblyName}_*.dll\"", Content(".vscode/launch.json"));
    }
}
