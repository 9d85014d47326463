using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Job 17: scripts are stored and compiled through Roslyn; program events run the stored scripts.
public class ScriptingServiceTests
{
    private static Guid LogInNewUser(IContainer container)
    {
        var user = new LBUser { UserID = Guid.NewGuid(), LoginName = "anna", IsPassive = 0 };
        Assert.Null(container.Resolve<ILBUsersService>().SaveLBUser(user));
        var claim = new System.Security.Claims.Claim("http://zensania/leegoobuilder/claims/userid", user.UserID.ToString());
        container.Resolve<IIdentityService>().SetCurrentUser(new System.Security.Claims.ClaimsPrincipal(new System.Security.Claims.ClaimsIdentity(new[] { claim }, "test")));
        return user.UserID;
    }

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
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var creator = LogInNewUser(container);
        var scripting = container.Resolve<IScriptingService>();

        var script = Script("Answer", "public int Answer() { return 6 * 7; }");
        scripting.SaveScript(script);
        var loaded = scripting.LoadScriptByTypeAndName(CustomScriptType.UserScript, "Answer");
        Assert.Equal(script.SourceCode, loaded.SourceCode);
        Assert.Equal(creator, loaded.CreatorId);

        scripting.CompileScripts(new List<CustomScriptDto> { loaded }, out var good);
        var compiled = Assert.Single(good);
        Assert.True(compiled.Successful, string.Join("; ", compiled.CompilerMessages.Messages.Select(message => message.ToString())));

        scripting.CompileScripts(new List<CustomScriptDto> { Script("Broken", "public int Broken() { return undefinedName; }") }, out var bad);
        var failed = Assert.Single(bad);
        Assert.False(failed.Successful);
        Assert.NotEmpty(failed.CompilerMessages.Errors().Messages);
    }

    [Fact]
    public void A_program_event_without_a_script_has_no_implementation_and_gives_no_id()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        LogInNewUser(container);
        var events = container.Resolve<IProgramEventService>();

        Assert.False(events.HasImplementation(ProgramEventTypes.CreateNewElementId));
        Assert.Null(events.GenerateNewElementId(new ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden.CreateNewElementIdArgs()));
    }
}
