/*
 * Part of the scripting service that lists script categories and script-relevant type names,
 * prepares and converts snippet source, initializes new scripts, invalidates cached compilations,
 * invokes scripts and loads stored script versions. Database reads and deletes each open a
 * short-lived context from `_dbFactory` and dispose it before returning. Invalidation clears three
 * layers in a fixed order (LAC, repository, then the stored compilation row) and stops at the
 * first failure. Invocation reads the shared `RunningScripts` list under `_lockRunningScripts` so
 * that a script called from inside another script runs in that caller's context.
 */
using AngleSharp;
using AutoMapper;
using DocumentFormat.OpenXml.Drawing.Charts;
using ZENSANIA.DataAccess.SqlServer;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Utils;
using ZENSANIA.LeegooBuilder.Server.DataAccess;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
using ZENSANIA.Licensing.Contracts;
using ZENSANIA.MailSender;
using LanguageExt;
using Microsoft.EntityFrameworkCore;
using NLog;
using PrismCompatibility;
using System.Reflection;
using System.Text;

using ZENSANIA.BasicHelpers.Extensions;
using PersonItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public partial class ScriptingService
{
    /// <summary>
    /// Builds the category list from stored scripts other than program events, then adds the
    /// program event category and sorts ascending; e.g. stored categories "B", "A" give "A", "B"
    /// plus the program event category in its sorted place.
    /// </summary>
    public List<string> GetScriptCategories()
    {
        using var dbContext = _dbFactory.Create();

        var categories = dbContext.SYS_SCRIPTSKP.AsNoTracking()
            .Where(item => item.TYPE != CustomScriptType.ProgramEvent)
            .Select(item => item.CATEGORY)
            .Distinct()
            .ToList();

        // Program-event rows are excluded by the query above, so their category is added here to
        // keep it in the list even when no such script exists yet.
        var programEventCategory = ProgramEventCategoryAttribute.ProgramEventCategory(ProgramEventCategory.All);
        if (!categories.Contains(programEventCategory))
        {
            categories.Add(programEventCategory);
        }

        return categories
            .OrderBy(item => item)
            .ToList();
    }

    /// <summary>
    /// Collects type full names from two sources: types carrying `IsScriptRelevantAttribute` in the
    /// matched Server, Common and Contracts assemblies, and every type, with or without the
    /// attribute, in assemblies whose name starts with the Entities prefix.
    /// </summary>
    public List<string> GetScriptRelevantClassNames()
    {
        var relevantClassNames = new List<string>();

        //Assemblies auflisten, welche im CurrentDomain liegen
        var assemblies = AppDomain.CurrentDomain.GetAssemblies()
            .Where(item =>
                (item.GetName().Name?.StartsWith("ZENSANIA.LeegooBuilder.Server.", StringComparison.InvariantCultureIgnoreCase) ?? false) ||
                (item.GetName().Name?.StartsWith("ZENSANIA.LeegooBuilder.Common.", StringComparison.InvariantCultureIgnoreCase) ?? false) ||
                (item.GetName().Name?.Equals("ZENSANIA.LeegooBuilder.Business.Contracts", StringComparison.InvariantCultureIgnoreCase) ?? false))
            .Distinct().ToList();

        var isScriptRelevantAttributeType = typeof(IsScriptRelevantAttribute);

        assemblies.ForEach(assembly =>
        {
            assembly.GetTypes().ForEach(x =>
            {
                // Compares attribute types exactly, so an attribute derived from
                // `IsScriptRelevantAttribute` does not qualify a type.
                if (x.CustomAttributes.Any(y => y.AttributeType == isScriptRelevantAttributeType))
                    if (x.FullName != null)
                        relevantClassNames.Add(x.FullName);
            });
        });

        //Assemblies auflisten, welche im CurrentDomain liegen
        AppDomain.CurrentDomain.GetAssemblies()
            .Where(item => item.GetName().Name?.StartsWith("ZENSANIA.LeegooBuilder.Server.Entities") == true).Distinct()
            .ForEach(assembly =>
            {
                // `GetTypes` can throw if a type fails to load; the exception propagates to the
                // caller.
                assembly.GetTypes().ForEach(x =>
                {
                    if (x.FullName != null)
                        relevantClassNames.Add(x.FullName);
                });
            });

        return relevantClassNames;
    }

    /// <summary>
    /// Returns the snippet sources joined one per line, or the collected error messages as text
    /// when snippet collection reported errors; `newSource` comes from `CollectSnippets`, is set to
    /// empty on an exception, and the exception becomes a failed result.
    /// </summary>
    public Result<string> GetSnippetsSourceCode(string sourceCode, out string newSource)
    {
        try
        {
            var snippets = CollectSnippets(sourceCode, out var messages, out newSource);

            StringBuilder snippetsSourceCode = new();
            snippets.ToList().ForEach(snippet => { snippetsSourceCode.AppendLine(snippet.SourceCode); });

            return (messages.Errors().Messages.HasItems() ? messages.Errors().Messages.ToString() :
                snippetsSourceCode.ToString()) ?? string.Empty;
        }
        catch (Exception ex)
        {
            newSource = string.Empty;
            return ex;
        }
    }

    public object GetUserVariables()
    {
        return UserVariables;
    }

    public string ImportWsdl(string wsdl)
    {
        return string.Empty;
    }

    /// <summary>
    /// Mutates the passed DTO in place (new source, type `ScriptHelper`) and persists it through
    /// `SaveScript` before returning the same instance.
    /// </summary>
    public Result<CustomScriptDto> ConvertToScriptHelper(CustomScriptDto snippet)
    {
        try
        {
            if (snippet == null)
                return new Error<CustomScriptDto>("Snippet is null.");

            snippet.SourceCode =
                ScriptSourceCodeAnalyzer.ConvertSnippetSourceToScriptHelper(snippet.SourceCode, snippet.Name);
            snippet.Type = CustomScriptType.ScriptHelper;

            SaveScript(snippet);
            return new Ok<CustomScriptDto>(snippet);
        }
        catch (Exception ex)
        {
            return new Error<CustomScriptDto>(ex);
        }
    }

    /// <summary>
    /// Delegates the source setup to `ScriptInitializer`, then stamps creator and modifier as the
    /// logged-in user, or `Guid.Empty` when no user is logged in.
    /// </summary>
    public CustomScriptDto Initialize(CustomScriptDto customScript, PersonItem person,
        string? entryMethodSignature = null, string? functionDescription = null,
        List<string>? inputParameterDescriptions = null, List<string>? outputParameterDescriptions = null,
        List<string>? noOperationSourceCodesLines = null)
    {
        var result = ScriptInitializer.Initialize(customScript, person, entryMethodSignature, functionDescription,
            inputParameterDescriptions, outputParameterDescriptions, noOperationSourceCodesLines);

        // Non-program-event scripts start in editing status and in test mode for the current user;
        // program events keep whatever status the initializer set.
        if (customScript.Type != CustomScriptType.ProgramEvent)
        {
            result.Status = CustomScriptStatus.Editing;
            result.IsInTestModeByCurrentUser = true;
        }

        result.CreatorId = IdentityService.LoginUserID ?? Guid.Empty;
        result.CreationDate = DateTime.UtcNow;
        result.ModifierId = IdentityService.LoginUserID ?? Guid.Empty;
        result.ModificationDate = DateTime.UtcNow;

        return result;
    }

    public CustomScriptDto InitializeProgramEvent(CustomScriptDto customScript,
        ProgramEventTypes programEventType)
    {
        return ScriptInitializer.InitializeProgramEvent(customScript, programEventType);
    }

    /// <summary>
    /// Runs the LAC step, then the repository step, then the database step; a failed step returns
    /// its own result and the later steps are not attempted.
    /// </summary>
    public OperationResult Invalidate(CustomScriptDto script)
    {
        try
        {
            var lacResult = LacInvalidate(script);
            if (!lacResult.Successful)
                return lacResult;

            var repoResult = RepositoryInvalidate(script);
            if (!repoResult.Successful)
                return repoResult;

            // An unset setting counts as false, so by default the stored compilation is deleted as
            // well.
            if (AppSettings.DoNotCacheScriptCompilationsInDatabase.GetValueOrDefault())
                return new OperationResult();

            using var dbContext = _dbFactory.Create();

            // Only the first compilation row matching the version id is removed.
            var existing = dbContext.SYS_SCRIPTSCOMPILATIONS
                .FirstOrDefault(item => item.SYS_SCRIPTSVERSIONS_ID == script.ScriptVersionId);
            if (existing != null)
            {
                dbContext.SYS_SCRIPTSCOMPILATIONS.Remove(existing);
                dbContext.SaveChanges();
            }

            return new OperationResult();
        }
        catch (Exception ex)
        {
            return new OperationResult(ex);
        }
    }

    /// <summary>
    /// Stops at the first script whose invalidation fails; scripts processed before it stay
    /// invalidated.
    /// </summary>
    public OperationResult InvalidateAllScripts()
    {
        var scripts = GetScriptCache().GetAllVersions();

        foreach (var script in scripts)
        {
            var result = Invalidate(script);
            if (!result.Successful)
                return result;
        }

        return new Ok();
    }

    /// <summary>
    /// Returns the script's first return value, or null both when there is none and when execution
    /// failed, because failures are reported through `OnScriptExceptionRaised` rather than thrown.
    /// </summary>
    public object? Invoke(CustomScriptDto script, CustomScriptArgs args)
    {
        try
        {
            RunningScript runningScript;
            // Takes the most recently started running script under the lock so the list cannot
            // change while it is read.
            using (_lockRunningScripts.EnterScope())
            {
                runningScript = RunningScripts.Count <= 0 ? null : RunningScripts.Last();
            }

            var scriptContext = runningScript?.ScriptContext;

            // With a running caller, the script continues in that caller's context; otherwise it
            // gets a fresh context from the factory.
            var continueProcessing = false;
            if (scriptContext != null)
                continueProcessing = true;
            else
                scriptContext = ScriptContextBaseFactory.GenerateScriptContextBase();

            // Null `args` becomes an empty `CustomScriptArgs`, and a missing proposal falls back
            // to `ProposalService.CurrentProposal`.
            var result = ExecuteScript(scriptContext, continueProcessing,
                args?.Proposal ?? ProposalService.CurrentProposal,
                script, new object[] { args ?? new CustomScriptArgs() });

            // Throws on errors so the catch block below handles them: it raises the event, sets
            // `_invokationMode` and clears the busy indicator.
            if (result.HasErrors)
                throw new Exception(
                    $"Could not execute script '{script.Name}'.\n{result.ErrorMessage}\n\n{result.Stacktrace}");

            return result.ReturnValues?.FirstOrDefault();
        }
        catch (Exception ex)
        {
            OnScriptExceptionRaised?.Invoke(script, ex);
            _invokationMode = true;
            CleanupBusyIndicator();
        }

        return null;
    }

    /// <summary>
    /// Returns null when no version has this id; the header row is included because the mapping to
    /// `CustomScriptDto` reads from it.
    /// </summary>
    public CustomScriptDto LoadScriptVersion(Guid id)
    {
        SYS_SCRIPTSVERSIONS script;
        using (var dbContext = _dbFactory.Create())
        {
            script = dbContext.SYS_SCRIPTSVERSIONS.AsNoTracking()
                .Include(x => x.SYS_SCRIPTSKP)
                .SingleOrDefault(item => item.SYS_SCRIPTSVERSIONS_ID == id);

            if (script == null)
                return null;

            var mapper = Automapper.Map.LbMapper;

            var result = mapper.Map<CustomScriptDto>(script);
            // Creator and modifier names stay null when the recorded user id has no matching user.
            result.CreatorName = dbContext.LBUser.AsNoTracking()
                .SingleOrDefault(item => item.UserID == script.REC_USER)?.LoginName;
            result.ModifierName = dbContext.LBUser.AsNoTracking()
                .SingleOrDefault(item => item.UserID == script.CHG_USER)?.LoginName;

            // Test mode is looked up by the script's header id, so it applies to the script as a
            // whole, not just to this version.
            result.IsTestMode = IsScriptInTestMode(result.ScriptsKpId);

            return result;
        }
    }
}
