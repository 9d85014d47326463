using System.Data;
using System.Reflection;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using ZENSANIA.DataTransfer.Model.Scripts;
using ZENSANIA.EntityHelpers;
using ZENSANIA.Licensing;
using ZENSANIA.LicensingCommon;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using static ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.Map;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.LambdaExpression;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.MailSender;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlServerAndDatabaseHelper.StartUp;
using ScriptingToolsAndUtilities;
using ScriptingToolsAndUtilities.Models.CompilerMessages;
using static ScriptingToolsAndUtilities.Statics;
using Platform = Microsoft.CodeAnalysis.Platform;

#pragma warning disable CA1416 // Validate platform compatibility

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;

public partial class ScriptingService : ServiceBase, IScriptingService
{
    #region IScriptingService

    public void RemoveInSysScriptsCompilations(CustomScriptDto customScript)
    {
        using var db = _dbFactory.Create();
        var item = db.SYS_SCRIPTSCOMPILATIONS.FirstOrDefault(item => item.SYS_SCRIPTSVERSIONS_ID == customScript.ScriptVersionId);
        if (item != null)
        {
            db.SYS_SCRIPTSCOMPILATIONS.Remove(item);
            db.SaveChanges();
        }
    }


    public Guid SaveScript(CustomScriptDto script)
    {
        // The compiled copy is dropped before anything else, even when the method returns early,
        // so a stale assembly is never kept for this script.
        RemoveFromCompiledScripts(script);
        if (string.IsNullOrEmpty(script.SourceCode)) // in case we dropped a source code already, there is no need to save anything
        {
            return Guid.Empty;
        }

        using var db = _dbFactory.Create();

        ScriptLogger.Write(ScriptLogEvent.SaveScriptWaitsForPreCompileScripts);
        ScriptLogger.Write(ScriptLogEvent.SaveScriptWaitsForPreCompileScriptsDone);

        // Version 0 and new instances have nothing stored to compare against.
        if (script.Version > 0 && script.Status != CustomScriptStatus.NewInstance)
        {
            var storedScript = LoadScriptVersion(script.ScriptVersionId);
            if (storedScript != null)
            {
                // Both versions are hashed the same way. A difference in source, snippets or
                // environment produces a new version instead of overwriting the stored one.
                CalculateHashCode(storedScript, out var storedDetails);
                CalculateHashCode(script, out var scriptDetails);

                if (storedDetails.HashCode != scriptDetails.HashCode)
                {
                    //  create a new version for this new version
                    script = CreateNewCustomScriptVersion(storedScript, script);
                }
            }
        }

        //create new script
        if (script.Version == 0)
        {
            script.Version = 1;
        }

        // CreatorId validation: must reference a valid LBUser, otherwise the FK constraint on
        // SYS_SCRIPTSKP.SYS_BENUTZER_ID_ANLAGE fails with a generic SQL exception.
        if (script.CreatorId == Guid.Empty ||
            !db.LBUser.AsNoTracking().Any(item => item.UserID == script.CreatorId))
        {
            var fallbackCreatorId = IdentityService.LoginUserID;
            if (fallbackCreatorId.HasValue)
            {
                script.CreatorId = fallbackCreatorId.Value;
            }
            else
            {
                throw new InvalidOperationException("The script cannot be saved because its CreatorId is empty or invalid and no logged-in user is available to use as a fallback CreatorId.");
            }
        }

        var scriptToSave   = LbMapper.Map<SYS_SCRIPTSVERSIONS>(script);
        var scriptKpToSave = LbMapper.Map<SYS_SCRIPTSKP>(script);
        scriptToSave.SYS_SCRIPTSKP = scriptKpToSave;
        // The existence check decides between update and insert. For an existing version, both the
        // version row and its SYS_SCRIPTSKP row are marked Modified, and all mapped columns are
        // written back.
        if (db.SYS_SCRIPTSVERSIONS.Any(item => item.SYS_SCRIPTSVERSIONS_ID == script.ScriptVersionId))
        {
            db.Set<SYS_SCRIPTSVERSIONS>().Attach(scriptToSave);
            db.Entry(scriptToSave).State = EntityState.Modified;
            db.Set<SYS_SCRIPTSKP>().Attach(scriptKpToSave);
            db.Entry(scriptKpToSave).State = EntityState.Modified;
        }
        else
        {
            // An empty ScriptsKpId means a brand-new script: a fresh SYS_SCRIPTSKP is mapped, a
            // checksum is computed, and the client list may need a refresh. Otherwise the existing
            // SYS_SCRIPTSKP row is attached so that only the new version row is inserted.
            if (script.ScriptsKpId.IsEmpty())
            {
                var scriptKp = LbMapper.Map<SYS_SCRIPTSKP>(script);
                scriptToSave.SYS_SCRIPTSKP = scriptKp;
                _checksumValidator.UpdateChecksum(script);
                scriptToSave.CHECKSUM = script.Checksum;
                // Only these three types change the script list the client shows.
                _mustClientRefreshScriptList = script.Type.EqualsAny(CustomScriptType.NewInstance, CustomScriptType.ClientConfiguratorLogic, CustomScriptType.ToolPalette);
            }
            else
            {
                db.SYS_SCRIPTSKP.Attach(scriptToSave.SYS_SCRIPTSKP);
            }

            db.SYS_SCRIPTSVERSIONS.Add(scriptToSave);
        }
        db.SaveChanges();
        // The ids and change data are read back after SaveChanges, because the database or the
        // mapping may have assigned them.
        script.ScriptsKpId = scriptToSave.SYS_SCRIPTSKP_ID;
        script.ScriptVersionId = scriptToSave.SYS_SCRIPTSVERSIONS_ID;
        script.ModifierId = scriptToSave.CHG_USER.GetValueOrDefault();
        script.ModificationDate = scriptToSave.CHG_DATE.GetValueOrDefault();
        // SingleOrDefault returns null names when the user is not found. It throws if more than
        // one user shares the id.
        script.CreatorName = db.LBUser.AsNoTracking().SingleOrDefault(item => item.UserID == script.CreatorId)?.LoginName;
        script.ModifierName = db.LBUser.AsNoTracking().SingleOrDefault(item => item.UserID == script.ModifierId)?.LoginName;

        if (script.Type == CustomScriptType.ClientConfiguratorLogic)
        {
            // Activate logic always for Configurator Logics
            ClientConfiguratorLogicRefreshModes.Add(ClientConfiguratorLogicRefreshMode.Activate);
        }

        // Only the configurator script with exactly this name requests an OverrideData refresh.
        if (script is { Type: CustomScriptType.Configurator, Name: "OnShowingConfiguratorAttributes" })
        {
            ClientConfiguratorLogicRefreshModes.Add(ClientConfiguratorLogicRefreshMode.OverrideData);
        }

        // make sure the rest of the server has the uptodate version of the script
        // finally, we got a new version
        GetScriptCache().Add(script);
        return script.ScriptVersionId;
    }

    /// <summary>
    /// if set to true, the cached scripts are ignored and the scripts are recompiled.
    /// note that, if "IsDebugModeActive" is true, this setting has no effect (so to speak it is always true)
    /// so make sure to call with "false" here, in case the debug session ends
    /// </summary>
    public void SetScriptDebugMode(bool debugMode)
    {
        IsDebugModeActive = debugMode;
    }


    /// <summary>
    /// SetTest mode attaches/detaches user-specific scripts to/from a certain running instance(AppDomain).
    /// For this context, user-specific scripts from a new user with the already added scripts to an AppDomain (from other users)
    /// are "mixed".
    /// For example: There might be three users (A/B/C) that use the same AppDomain and even the same compiled assemblies (from
    /// cache), since all users have the very same scripts in use that have been configured in Leegoo Builder. As soon as one script
    /// should be attached to this very specific user to test its new version, this tested script must be available in a local, other so
    /// to say user-specific assembly (so other users stop using this very specifc script until testmode is switched off for this user).
    /// </summary>
    public void SetScriptTestMode(Guid scriptsKpId, Guid userId, bool testMode)
    {
        using var db = _dbFactory.Create();
        // At most one assignment per script and user is expected. Enabling twice adds no
        // duplicate, and disabling without an assignment does nothing.
        var scriptAssignment = db.SYS_SCRIPTSTESTASSIGNMENTS.FirstOrDefault(item => item.SYS_SCRIPTSKP_ID == scriptsKpId 
                                                                                    && item.SYS_BENUTZER_ID == userId);
        if (testMode)
        {
            if (scriptAssignment == null) // if not existing, create
            {
                scriptAssignment = new SYS_SCRIPTSTESTASSIGNMENTS
                {
                    SYS_SCRIPTSTESTASSIGNMENTS_ID = Guid.NewGuid(),
                    SYS_SCRIPTSKP_ID = scriptsKpId,
                    SYS_BENUTZER_ID = userId
                };
                db.SYS_SCRIPTSTESTASSIGNMENTS.Add(scriptAssignment);
            }
        }
        else
        {
            if (scriptAssignment != null) // if existing delete
            {
                db.SYS_SCRIPTSTESTASSIGNMENTS.Remove(scriptAssignment);
            }
        }
        // SaveChanges runs even when nothing changed, and the in-memory test mode is switched only
        // after the database reflects it.
        db.SaveChanges();

        // When SaveChanges throws, the in-memory test mode is left unchanged.
        SetTestMode(testMode, scriptsKpId);
    }


    /// <summary>
    /// The SQL text is passed through unchanged. Callers are responsible for building it.
    /// </summary>
    public DataSet SqlExecuteDataSet(string sql)
    {
        return DirectDbAccess.ExecuteDataSet(sql);
    }

    public int SqlExecuteNonQuery(string sql)
    {
        return DirectDbAccess.ExecuteNonQuery(sql);
    }

    public IDataReader SqlExecuteReader(string sql)
    {
        return DirectDbAccess.ExecuteReader(sql);
    }

    /// <summary>
    ///     gets the first value of the first row from the current query as an object. if the result
    ///     is empty, null will be returned.
    /// </summary>
    /// <returns>a value of a cell</returns>
    public object SqlExecuteScalar(string sql)
    {
        return DirectDbAccess.ExecuteScalar(sql);
    }


    #endregion

    /// <summary>
    /// wraps the given source code with the pragma directives, the usings, the assembly attributes and the namespace
    /// so that it can be compiled as a separate assembly
    /// </summary>
    public static string WrapUsingsAndNamespace(string unpreparedSourceCode, string usedNamespace, List<string> additionalUsings = null, bool useLineHiddenDirective = false, bool doNotUseStaticUsings = false)
    {
        var source = new StringBuilder();
        // "#line hidden" hides the generated header from debugger stepping and diagnostics
        // mapping.
        if (useLineHiddenDirective)
        {
            source.AppendLine("#line hidden");
        }
        source.AppendLine("#pragma warning disable CS0105 // ignore warning: using directive for ... appeared previously in this namespace");
        source.AppendLine("#pragma warning disable CS8019 // ignore warning: Unnecessary using directive");
        source.AppendLine("#pragma warning disable CS0649 // ignore warning: <property> is never assigned to, and will always have its default value");

        var usings = new List<string>();
        // With doNotUseStaticUsings, only additionalUsings are emitted.
        if (!doNotUseStaticUsings)
        {
            ScriptingUsingsHelper.AddStaticUsings(usings);
        }
        if (additionalUsings != null)
        {
            usings.AddRange(additionalUsings);
        }
        // Each using becomes "using X;", so the entries must be bare namespace names without
        // "using" or ";".
        usings.ForEach(item => source.AppendLine($"using {item};"));

        var executingAssembly = Assembly.GetExecutingAssembly();
        var version = executingAssembly.GetName().Version;
        var copyrightAttributes = executingAssembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
        var copyright = copyrightAttributes.Length != 0 ? ((AssemblyCopyrightAttribute)copyrightAttributes[0]).Copyright : string.Empty;

        source.AppendLine();
        source.AppendLine($"[assembly: AssemblyTitle(\"{usedNamespace}\")]");
        source.AppendLine($"[assembly: AssemblyVersion(\"{version}\")]");
        source.AppendLine($"[assembly: AssemblyFileVersion(\"{version}\")]");
        source.AppendLine($"[assembly: AssemblyInformationalVersion(\"{version}\")]");
        source.AppendLine("[assembly: AssemblyCompany(\"Sample Vendor Ltd.\")]");
        source.AppendLine("[assembly: AssemblyProduct(\"LEEGOO BUILDER G3\")]");
        source.AppendLine($"[assembly: AssemblyCopyright(\"{copyright}\")]");

        var targetFrameworkAttribute = executingAssembly.GetCustomAttribute<TargetFrameworkAttribute>();
        // Quotes are escaped because the values go inside a C# string literal. Without the
        // attribute, .NET 10 defaults are used.
        var frameworkName = (targetFrameworkAttribute?.FrameworkName ?? ".NETCoreApp,Version=v10.0").Replace("\"", "\\\"");
        var frameworkDisplayName = (targetFrameworkAttribute?.FrameworkDisplayName ?? ".NET 10.0").Replace("\"", "\\\"");
        source.AppendLine($"[assembly: global::System.Runtime.Versioning.TargetFrameworkAttribute(\"{frameworkName}\", FrameworkDisplayName = \"{frameworkDisplayName}\")]");

        source.AppendLine();
        // usedNamespace is appended to a fixed prefix, so it must be a valid namespace fragment.
        // For example, "Scripts" gives ZENSANIA.LeegooBuilder.Server.BusinessLayer.Scripts.
        source.AppendLine($"namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.{usedNamespace}");
        source.AppendLine("{");
        if (useLineHiddenDirective)
        {
            // "#line 1" resets numbering, so compiler messages point to the first line of the
            // user's source rather than the wrapped file.
            source.AppendLine("#line 1");
        }
        source.AppendLine(unpreparedSourceCode);
        source.AppendLine("}");
        return source.ToString();
    }

    /// <summary>
    /// Builds the cache key for a script. HashCode changes whenever the source, any included
    /// snippet, the script configuration, the internal imports and usings, the local .NET version,
    /// the dynamic entities hash, the platform, the script version, CodeBaseVersion or the server
    /// assembly version changes, so a cached assembly is reused only when all of them match.
    /// </summary>
    private void CalculateHashCode(CustomScriptDto customScript, out LocalAssemblyRepositoryEntry details)
    {
        // Returns the MD5 as 32 lowercase hex characters without dashes, so a 16-byte digest
        // "AB-01-..." becomes "ab01...". The stored hashes are compared as plain strings, so this
        // format has to stay the same.
        string CalculateHashFromText(string textToBeHashed)
        {
            using var md5 = MD5.Create();
            return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(textToBeHashed))).Replace("-", "").ToLower();
        }

        // Calls are serialized by _lockCalculateHashCode, so only one hash is computed at a time.
        using (_lockCalculateHashCode.EnterScope())
        {
            details = new LocalAssemblyRepositoryEntry
            {
                ScriptId = customScript.ScriptVersionId,
                ScriptsKpId = customScript.ScriptsKpId,
                Name = customScript.Name,
                Version = customScript.Version,
                CustomScriptType = customScript.Type,
                AssemblyLocation = customScript.AssemblyLocation,
                CanCompile = customScript.CanCompile.GetValueOrDefault(),
                CodeBaseVersion = ScriptingService.CodeBaseVersion
            };
            // With no source, details carries only the identity fields, and every hash stays at
            // its default. SaveScript then compares those defaults.
            if (string.IsNullOrEmpty(customScript.SourceCode)) //  no md5, so nothing to hash or compare
            {
                return;
            }

            using var streamReader = new StringReader(customScript.SourceCode);
            var sourceCodeBuilder = new StringBuilder();
            sourceCodeBuilder.Append(customScript.SourceCode);
            var snippetsContentHashesBuilder = new StringBuilder();
            while (streamReader.Peek() != -1)
            {
                var line = streamReader.ReadLine();
                if (line != null)
                {
                    // remove any end-of-line spaces
                    var lineTextTrimmed = line.TrimEnd();
                    // The test uses the fully trimmed, upper-cased line, so "#include", "#Include"
                    // and "  #INCLUDE" all match.
                    if (lineTextTrimmed.Trim().ToUpper().StartsWith("#INCLUDE"))
                    {
                        // Everything after the first 9 characters of the trimmed line is taken as the
                        // name. For "#include Foo" that is "Foo". As in CollectSnippets, ';',
                        // whitespace and comment marks are stripped here.
                        var includeName = lineTextTrimmed.Trim().Length > 9 ? lineTextTrimmed.Trim().Substring(9) : string.Empty;
                        if (string.IsNullOrEmpty(includeName) == false)
                        {
                            includeName = CleanIncludeName(includeName);

                            //Load snippet
                            var includeScript = LoadScriptByName(includeName);
                            // A snippet that cannot be loaded adds nothing to the hash, so it
                            // leaves no trace in Snippets or CommonSnippetHash.
                            if (includeScript != null)
                            {
                                sourceCodeBuilder.Append(includeScript.SourceCode);
                                var snippetContentHash = CalculateHashFromText(includeScript.SourceCode);
                                // Each entry has the form "Name=hash", so every snippet's own
                                // content can be checked later.
                                details.Snippets.Add(includeScript.Name + "=" + snippetContentHash);
                                snippetsContentHashesBuilder.AppendLine(snippetContentHash);
                            }
                        }
                    }
                }
            }

            // This hash is built from one snippet hash per line, in include order. Reordering the
            // #include lines therefore changes it.
            details.CommonSnippetHash = CalculateHashFromText(snippetsContentHashesBuilder.ToString());


            #region ScriptConfig

            var scriptConfigurationSb = new StringBuilder();
            var externalAssemblies = new List<ExternalAssembly>();
            Statics.ScriptConfiguration.ExternalAssemblies.ForEach(item => externalAssemblies.Add(item));
            // Assembly names are sorted before they are appended. The configured order does not
            // affect the hash, only the set of names.
            externalAssemblies.Select(x => x.AssemblyName).OrderBy(assemblyName => assemblyName).ForEach(assemblyName => scriptConfigurationSb.Append(assemblyName));
            var additionalUsings = new List<AdditionalUsing>();
            Statics.ScriptConfiguration.AdditionalUsings.ForEach(item => additionalUsings.Add(item));
            // Using names are sorted for the same reason. Names are appended without separators,
            // so "AB"+"C" and "A"+"BC" give the same text.
            additionalUsings.Select(x => x.Name).OrderBy(name => name).ForEach(name => scriptConfigurationSb.Append(name));
            //DefaultImports are the same as the default usings.
            //AdditionalImports: There is no difference between a using and an import as far as the compiler at Leegoo is concerned. (Imports are only used for VB.NET, and usings are used for C#.)
            //  Regarding source code, the difference between Imports and Usings in Visual Basic and C# is that the cs sources havea following ";". If the Imports or Usings are dynamically included in the sources, then the ";" seperator can normally beremoved.

            sourceCodeBuilder.Append(scriptConfigurationSb);
            details.ScriptConfigHash = CalculateHashFromText(scriptConfigurationSb.ToString());


            #endregion

            #region ImportsAndUsings

            var internalUsings = new List<string>();
            var internalImports = new List<string>();

            var internalImportsSb = new StringBuilder();
            var internalUsingsSb = new StringBuilder();

            ScriptingImportsHelper.AddImports(internalImports);
            ScriptingUsingsHelper.AddUsings(internalUsings);

            // These lists are joined with "|" in the order the helpers fill them, so reordering
            // inside the helpers changes the hash.
            internalImportsSb.Append(string.Join("|", internalImports));
            internalUsingsSb.Append(string.Join("|", internalUsings));


            sourceCodeBuilder.Append(internalImportsSb);
            sourceCodeBuilder.Append(internalUsingsSb);

            details.InternalImportsHash = CalculateHashFromText(internalImportsSb.ToString());
            details.InternalUsingsHash = CalculateHashFromText(internalUsingsSb.ToString());

            #endregion

            #region LocalDotNetCoreRuntime

            // add LocalDotNetCoreRuntime
            details.LocalDotNetVersion = LocalDotNetVersion;
            sourceCodeBuilder.Append(string.Format("LocalDotNetCoreVersion: {0}", details.LocalDotNetVersion));

            #endregion

            #region DynamicEntitiesHashCode

            // add DynamicEntitiesHashCode
            var dynamicEntitiesHashCode = DynamicEntitiesService.GetLatestCalculatedHashCode();
            sourceCodeBuilder.Append($"// latest calculated hash code: {dynamicEntitiesHashCode}");
            // A null dynamic entities hash is hashed as the empty text, which keeps
            // DynamicEntitiesHash from being null.
            details.DynamicEntitiesHash = CalculateHashFromText(dynamicEntitiesHashCode ?? "");

            #endregion

            #region Platform

            // added the platform to the hash code calculation
            var platform = Platform.AnyCpu;

            details.Platform = platform.ToString();
            sourceCodeBuilder.Append(string.Format("Platform: {0}", platform));

            #endregion

            #region Generic Version

            sourceCodeBuilder.Append(details.Version);
            sourceCodeBuilder.Append($"CodebaseVersion: {ScriptingService.CodeBaseVersion}");

            // This hash is taken before the server assembly version is appended. It stays the same
            // across server builds that differ only in assembly version, while HashCode does not.
            var versionlessHash = CalculateHashFromText(sourceCodeBuilder.ToString());
            details.HashCodeWithoutVersion = versionlessHash;


            details.AssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            sourceCodeBuilder.Append(details.AssemblyVersion);
            // The final hash covers everything above plus the assembly version, so each new server
            // build gives new HashCode values.
            var hashCode = CalculateHashFromText(sourceCodeBuilder.ToString());
            details.HashCode = hashCode;

            #endregion
        }
    }

    /// <summary>
    /// Checks whether the script context is required to be disposed manually. This is relevant to the fact that some program events require the
    /// script context to be disposed within one method. For example the UI context is used.
    /// </summary>
    /// <param name="programEventType">the program event whose definition is checked</param>
    /// <returns>true if the script context must be disposed manually</returns>
    /// <exception cref="Exception">thrown if the program event definition lacks the attribute</exception>
    private bool CheckScriptContextMustBeDisposedManuallyAttribute(ProgramEventTypes programEventType)
    {
        // The attribute is required on every program event method checked here. Its absence throws
        // instead of assuming a default.
        if (ProgramEvents.GetProgramEventMethodInfo(programEventType, false).GetCustomAttribute(typeof(ProgramEventScriptContextMustBeDisposedManuallyAttribute)) is not ProgramEventScriptContextMustBeDisposedManuallyAttribute attribute)
        {
            throw new Exception($"Method with {nameof(programEventType)} [{programEventType}] in ProgramEventDefinitions.cs does not have the ProgramEventScriptContextMustBeDisposedManuallyAttribute!");
        }

        return attribute.ScriptContextMustBeDisposedManually;
    }

    private void CleanupBusyIndicator()
    {
        _client.SetBusyIndicator(new BusyIndicatorState { IsBusy = false });
    }

    /// <summary>
    /// extracts all snippets from source code
    /// </summary>
    /// <returns></returns>
    private CustomScriptsDto CollectSnippets(string sourceCode, out CompilerMessagesBase missingSnippetErrors, out string newSource)
    {
        var streamReader = new StringReader(sourceCode);
        var includedSnippets = new CustomScriptsDto();

        //Als erste Messages wird ein Objekt des Typs 'CompilerMessageBase' erstellt,  wenn ein Snippet 'nicht gefunden' wird
        missingSnippetErrors = new CompilerMessagesBase();

        // Every input line writes exactly one output line, so row numbers in compiler messages
        // match the editor.
        var sourceCodeBuilder = new StringWriter();
        var lineCounter = 0;

        while (streamReader.Peek() != -1)
        {
            var line = streamReader.ReadLine();
            // The counter is 1-based and counts every line, including empty ones.
            lineCounter++;

            if (line != null)
            {
                // remove any end-of-line spaces
                var lineTextTrimmed = line.TrimEnd();
                // An "#include" line with an empty name is dropped from the output. This removes a
                // line and shifts later row numbers.
                if (lineTextTrimmed.Trim().ToUpper().StartsWith("#INCLUDE"))
                {
                    //lines starting with #include are replaced with the code of the named script
                    var includeName = lineTextTrimmed.Trim().Length > 9 ? lineTextTrimmed.Trim().Substring(9) : string.Empty;
                    if (string.IsNullOrEmpty(includeName) == false)
                    {
                        includeName = CleanIncludeName(includeName);

                        //Load snippet
                        var includeScript = LoadScriptByName(includeName);
                        if (includeScript != null)
                        {
                            includedSnippets.Add(includeScript);
                        }
                        else
                        {
                            //Compile error messages
                            var errorMessageItem = new CompilerMessageBase
                            {
                                Type = CompilerMessageType.Error,
                                Row = lineCounter,
                                //Index muss immer Zeichengenau sein. Steht im UI im vergleich zum Sourcecode-Editor ansonsten falsch.
                                Column = lineTextTrimmed.IndexOf(includeName, StringComparison.InvariantCultureIgnoreCase) + 1,
                                MessageText = $"Snippet '{includeName}' not found ",
                                IsIntellisense = true
                            };
                            errorMessageItem.OriginalColumn = errorMessageItem.Column;
                            missingSnippetErrors.Messages.Add(errorMessageItem);
                        }

                        //Wir setzen ein Kommentar vor den include, damit der Sourcecode komplett bleibt. Da die wahre Sourcecode-Zeilenanzahl von der Sourcecode-Zeilenanzzahl abweicht, können alle
                        //bis die {self included Snippets} erkannt werden durch ein Kommentar vor dem #Include erkannt werden.
                        //hier betrifft es die Zeilenanzahl: Im Scripteditor soll die richtige Zeilenanzahl angezeigt + angesprungen werden.
                        sourceCodeBuilder.WriteLine(ScriptConstants.IncludeDirectiveCommenter + lineTextTrimmed);
                    }
                }
                else // this is not an #Include, just add the original code line 
                {
                    // Lines are written with trailing spaces removed.
                    sourceCodeBuilder.WriteLine(lineTextTrimmed);
                }
            } // if (line == null) do not process any further
        }

        newSource = sourceCodeBuilder.ToString();
        return includedSnippets;
    }

    private bool DeleteVersion(Guid id)
    {
        var oldScriptDto = LoadScriptVersion(id);
        if (oldScriptDto == null)
        {
            return false;
        }

        // The type is temporarily set to NewInstance for validation and restored on both paths, so
        // the caller's object keeps its real type.
        var oldScriptDtoCustomScriptType = oldScriptDto.Type; // memorize last CustomScriptType
        oldScriptDto.Type = CustomScriptType.NewInstance; // Tentativly type artificially for helper methods in ServerValidator
        if (_serverValidator.ValidatePrerequisitesDeleteCustomScriptVersion(oldScriptDto, IdentityService.LoginLanguage, out _, out _) == false)
        {
            oldScriptDto.Type = oldScriptDtoCustomScriptType;
            return false;
        }

        oldScriptDto.Type = oldScriptDtoCustomScriptType; // reset to last CustomScriptType
        using var db = _dbFactory.Create();
        var scriptToDelete = db.SYS_SCRIPTSVERSIONS.FirstOrDefault(item => item.SYS_SCRIPTSVERSIONS_ID == id);
        if (scriptToDelete != null)
        {
            db.SYS_SCRIPTSVERSIONS.Remove(scriptToDelete);
        }
        // Returns true even when the row disappeared between loading and deleting.
        db.SaveChanges();
        return true;
    }

    private string GenerateScriptNotCompileableMessage(CustomScriptDto script)
    {
        return "This script (" + script.Name + ") was not compilable in local assembly cache. Consult your administrator.";
    }
}
