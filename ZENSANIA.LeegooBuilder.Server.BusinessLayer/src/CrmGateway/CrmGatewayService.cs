/*
 * Manages the CRM data value converters stored in the current CRM configuration's settings:
 * listing, saving, deleting and testing them, and compiling custom-script converters into
 * assemblies cached on disk. GetAssembly names each cached DLL after an MD5 hash of the script
 * source plus the converter Id. Unchanged source reuses the file, while changed source deletes
 * every older build for that Id before recompiling. CompileCustomScriptOneToOneValueConverter sets
 * InvokeCustomScriptOneToOneValueConverter as the converter's OnInvoke callback. When the
 * converter is later invoked, that callback makes sure an assembly exists, creates the generated
 * class by reflection, injects the client, scripting service and a script context, and calls
 * Convert or ConvertBack. Table-lookup converters get GetCrmValueConverterUserTableDictionary as
 * their loader, which reads external/internal value pairs from a user table with SQL.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    using Autofac;
    using BasicHelpers;
    using BasicHelpers.Exceptions;
    using BasicHelpers.Extensions;
    using BusinessLayer.Automapper.ServiceWithIdentityCheck;
    using BusinessLayer.Helper;
    using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
    using DataAccess.Core.AddressData;
    using DataAccess.Core.Projects;
    using DataAccess.Core.Proposals;
    using DataAccess.Core.System;
    using DataAccess.Core.System.CustomTables;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
    using Entities;
    using Helper;
    using Interfaces;
    using Licensing;
    using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
    using Microsoft.CodeAnalysis;
    using Microsoft.EntityFrameworkCore;
    using Services;
    using ScriptEngine;
    using ScriptEngine.FuzzyScript;
    using ScriptingToolsAndUtilities.Models.CompilerMessages;
    using Security;
    using Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
    using ZEFExtensionsEFCore.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.Json;
    using ValueConverterBase = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter.ValueConverterBase;
    using TableLookupOneToOneValueConverter = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter.TableLookupOneToOneValueConverter;
    using Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses;
    using UserTableInfo = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode.UserTableInfo;
    /// <inheritdoc />
    [IsScriptRelevant]
    public partial class CrmGatewayService : ServiceBase, ICrmGatewayService
    {
        #region Fields
        private readonly IComponentContext _componentContext;

        private readonly IProjectService _projectService;

        private readonly IProposalService _proposalService;

        /// <summary>
        /// Looks up the logged-in user placed into the ScriptContext each time a custom script
        /// converter runs.
        /// </summary>
        private readonly ILBUsersService _lbUsersService;

        private readonly ICustomDefinitionsService _customDefinitionsService;

        /// <summary>
        /// Supplies the CLR type of a user table for GetFieldNames and the assembly file name
        /// passed as a reference when converter scripts are compiled.
        /// </summary>
        private readonly IDynamicEntitiesService _dynamicEntitiesService;

        /// <summary>
        /// Handed to every script converter instance through its Client property before Convert or
        /// ConvertBack is invoked.
        /// </summary>
        private readonly IClientCommunicationService _client;

        /// <summary>
        /// Supplies the person whose display name is written into the header of the default script
        /// template.
        /// </summary>
        private readonly ILBUsersService _usersService;

        private readonly ICompaniesAndPersonsService _companiesAndPersonsService;

        private readonly IProgramEventService _programEventService;

        private readonly IClientCommunicationService _clientCommunicationService;

        private readonly LeegooContextFactory _dbFactory = new LeegooContextFactory();

        private readonly ICachingService _cachingService;

        private readonly ISecurityService _securityService;

        
        private IScriptingService _scriptingService;

        private IScriptContextBaseFactory _scriptContextBaseFactory;

        private CrmGatewayClientConfigurations _configurations;

        private CrmConfiguration _currentConfiguration;

        private Proposal _latestImportedProposal;

        #endregion

        /// <summary>
        /// If the converter already holds an in-memory assembly, GetAssembly is told not to load
        /// the cached DLL again. A cache hit then returns a null assembly, and the existing one is
        /// kept.
        /// </summary>
        public CompileCustomScriptOneToOneValueConverterResult CompileCustomScriptOneToOneValueConverter(CustomScriptOneToOneValueConverter customScriptOneToOneValueConverter)
        {
            var doNotLoadAssemblyIfNotNeccessary = customScriptOneToOneValueConverter.Assembly != null;

            var result = GetAssembly(customScriptOneToOneValueConverter, out var compledAssembly, out var compileNotNeeded, doNotLoadAssemblyIfNotNeccessary);

            // Only a freshly compiled or freshly loaded assembly replaces the converter's current
            // one. A failed compile or a skipped load leaves the previous assembly in place.
            if (compledAssembly != null)
            {
                customScriptOneToOneValueConverter.Assembly = compledAssembly;
            }

            // Set on every compile so that later Convert and ConvertBack calls on the converter
            // are routed through the reflection-based invoker below.
            customScriptOneToOneValueConverter.OnInvoke = InvokeCustomScriptOneToOneValueConverter;

            return new CompileCustomScriptOneToOneValueConverterResult(result, compileNotNeeded);
        }

        /// <summary>
        /// Custom script converters are compiled first, and any compiler error yields a failed
        /// "Compile error" result carrying the messages. Otherwise the value is run through
        /// ConvertBack when useReverseMode is true, or through Convert when it is false. Unlike
        /// TestCrmDataValueConverter, this method does not attach the table-lookup loader.
        /// </summary>
        public TestCrmDataValueConverterResult ConvertCrmDataGatewayValue(ICrmDataValueConverter valueConverter, string inputValue, bool useReverseMode)
        {
            // Taken before compiling, so the result's timestamp marks when the request started,
            // not when conversion finished.
            var timeStamp = DateTime.Now;

            if (valueConverter is CustomScriptOneToOneValueConverter customScriptOneToOneValueConverter)
            {
                var customScriptOneToOneValueConverterResult = CompileCustomScriptOneToOneValueConverter(customScriptOneToOneValueConverter);

                if (customScriptOneToOneValueConverterResult.CompilerMessages.Errors().Messages.HasItems())
                {
                    return new TestCrmCustomScriptOneToOneValueConverterResult("Compile error", false, customScriptOneToOneValueConverterResult.CompilerMessages, timeStamp);
                }
            }

            return new TestCrmDataValueConverterResult(
                useReverseMode
                ? valueConverter.ConvertBack(inputValue)
                : valueConverter.Convert(inputValue), true, timeStamp);
        }

        /// <summary>
        /// Returns false only when there is no configuration or no settings. Otherwise it removes
        /// every converter with the same Id, persists the settings and returns true, even when no
        /// converter matched.
        /// </summary>
        public bool DeleteCrmDataValueConverter(ICrmDataValueConverter dataValueConverter)
        {
            if (CurrentConfiguration?.Settings == null)
            {
                return false;
            }

            CurrentConfiguration.Settings.DataValueConverters.RemoveWhere(item => item.Id.Equals(dataValueConverter.Id));

            CurrentConfiguration.Settings.Save();

            return true;
        }

        /// <summary>
        /// The template contains only member declarations: two override stubs that throw
        /// NotImplementedException. GetAssembly wraps them in a generated class body, so user
        /// scripts must likewise contain members only. Each stub gets a header with today's date
        /// and the current user's display name.
        /// </summary>
        public string GetCrmCustomScriptDataValueConverterDefaultSourceCode()
        {
            var person = _usersService.GetPersonOfCurrentLBUser();

            return
                @"//************************************************************************************************************************************************************" + Environment.NewLine +
                @"// Zweck          : Konvertiert einen Wert des CRM-Systems in einen internen Wert." + Environment.NewLine +
                @"//" + Environment.NewLine +
                $@"// Erstellung     : {DateTime.Today:0:yyyy/MM/dd}, {person.Displayname}" + Environment.NewLine +
                @"// Änderung       : " + Environment.NewLine +
                @"//************************************************************************************************************************************************************" + Environment.NewLine +
                @"public override CustomScriptOneToOneValueConverterConvertReturnArgs Convert(CustomScriptOneToOneValueConverterConvertArgs args)" + Environment.NewLine +
                @"{" + Environment.NewLine +
                @"    throw new NotImplementedException();" + Environment.NewLine +
                @"}" + Environment.NewLine +
                @"//************************************************************************************************************************************************************" + Environment.NewLine +
                @"// Zweck          : Konvertiert einen internen Wert in einen Wert des CRM-Systems." + Environment.NewLine +
                @"//" + Environment.NewLine +
                $@"// Erstellung     : {DateTime.Today:0:yyyy/MM/dd}, {person.Displayname}" + Environment.NewLine +
                @"// Änderung       : " + Environment.NewLine +
                @"//************************************************************************************************************************************************************" + Environment.NewLine +
                @"public override CustomScriptOneToOneValueConverterConvertBackReturnArgs ConvertBack(CustomScriptOneToOneValueConverterConvertBackArgs args)" + Environment.NewLine +
                @"{" + Environment.NewLine +
                @"    throw new NotImplementedException();" + Environment.NewLine +
                @"}";
        }

        /// <summary>
        /// Returns null when there is no configuration. The list is changed in memory here but not
        /// saved; persistence happens only through SaveCrmDataValueConverter or
        /// DeleteCrmDataValueConverter.
        /// </summary>
        public CrmDataValueConverters GetCrmDataValueConverters()
        {
            if (CurrentConfiguration == null)
            {
                return null;
            }

            // create dummy
            if (CurrentConfiguration.Settings?.DataValueConverters?.Any() != true)
            {
                // A missing settings object is created, and a missing or empty list is replaced.
                // The sample converter then maps "rot" to "1", "grün" to "2" and "blau" to "3".
                CurrentConfiguration.Settings ??= new CrmGatewaySettings();
                CurrentConfiguration.Settings.DataValueConverters = new CrmDataValueConverters();

                var sampleOneToOneValueDictionary = new OneToOneValueDictionary { new("rot", "1"), new("grün", "2"), new("blau", "3") };
                
                var sampleOneToOneValueConverter = new FastOneToOneValueConverter("SampleOneToOneValueConverter", sampleOneToOneValueDictionary);
                
                CurrentConfiguration.Settings?.DataValueConverters.Add(sampleOneToOneValueConverter);
            }

            // always add an empty converter if first is not empty
            if (CurrentConfiguration?.Settings?.DataValueConverters?.Any() != true || CurrentConfiguration.Settings.DataValueConverters.First() is not EmptyValueConverter)
            {
                // Inserted only when the first entry is not already an EmptyValueConverter, so
                // repeated calls keep exactly one at index 0 instead of stacking them.
                CurrentConfiguration?.Settings?.DataValueConverters.Insert(0, new EmptyValueConverter());
            }

            return CurrentConfiguration?.Settings?.DataValueConverters;
        }

        /// <summary>
        /// The first selected column becomes External and the second becomes Internal, each taken
        /// through ToString, so DBNull values become empty strings. If the query gives no
        /// DataTable, an empty list is returned.
        /// </summary>
        public IEnumerable<CrmValuePair> GetCrmValueConverterUserTableDictionary(UserTableInfo userTableInfo, string externalFieldName, string internalFieldName)
        {
            // For example, externalFieldName "Color", internalFieldName "Code" and table
            // "dbo.Colors" produce: select [Color], [Code] from [dbo].[Colors].
            var sqlQuery = new SqlQuery($"select {QuoteSqlIdentifier(externalFieldName)}, {QuoteSqlIdentifier(internalFieldName)} from {QuoteSqlIdentifier(userTableInfo.TableName)}");
            
            IdentityService.Repository<ICustomTablesRepository>().ExecuteCustomSqlQuery(sqlQuery, out var dataTable);

            var result = new List<CrmValuePair>();

            dataTable?.DataSet?.Tables[0].Rows.ForEach(row =>
                {
                    var item = new CrmValuePair
                    {
                        External = (row as DataRow)?.ItemArray[0]?.ToString(),
                        Internal = (row as DataRow)?.ItemArray[1]?.ToString()
                    };

                    result.Add(item);
                });

            return result;
        }

        /// <summary>
        /// Splits on dots, strips surrounding brackets from each part, doubles any remaining ']'
        /// and re-wraps the part in brackets. For example, "dbo.Colors" becomes "[dbo].[Colors]"
        /// and "a]b" becomes "[a]]b]". A null identifier becomes "[]".
        /// </summary>
        private static string QuoteSqlIdentifier(string identifier)
        {
            return string.Join(".", (identifier ?? string.Empty).Split('.').Select(part => $"[{part.Trim('[', ']').Replace("]", "]]")}]"));
        }

        /// <summary>
        /// Returns the public property names of the entity type registered for the table. The names
        /// are produced lazily when the caller enumerates the result.
        /// </summary>
        public IEnumerable<string> GetFieldNames(UserTableInfo userTableInfo)
        {
            var type = _dynamicEntitiesService.GetType(userTableInfo.TableName);

            var properties = type.GetProperties();

            return properties.Select(item => item.Name);
        }

        /// <summary>
        /// Works as replace-by-Id: any existing converter with the same Id is removed, and the new
        /// one is appended at the end of the list. If the list itself is null, nothing is added,
        /// but the settings are still saved and true is returned.
        /// </summary>
        public bool SaveCrmDataValueConverter(ValueConverterBase dataValueConverter)
        {
            if (CurrentConfiguration?.Settings == null)
            {
                return false;
            }

            CurrentConfiguration.Settings.DataValueConverters?.RemoveWhere(item => item.Id.Equals(dataValueConverter.Id));

            CurrentConfiguration.Settings.DataValueConverters?.Add(dataValueConverter);

            CurrentConfiguration.Settings.Save();

            return true;
        }

        /// <summary>
        /// Unlike ConvertCrmDataGatewayValue, this method wires table-lookup converters to the
        /// user-table loader before converting. A successfully compiled script converter returns
        /// its script-specific result, with ResultValue filled in after conversion.
        /// </summary>
        public TestCrmDataValueConverterResult TestCrmDataValueConverter(ICrmDataValueConverter valueConverter, string inputValue, bool useReverseMode)
        {
            TestCrmDataValueConverterResult customScriptOneToOneValueConverterResult = null;

            var timeStamp = DateTime.Now;

            if (valueConverter is TableLookupOneToOneValueConverter tableLookupOneToOneValueConverter)
            {
                // Without this loader, a table-lookup converter would have no way to fetch its
                // external/internal pairs during Convert or ConvertBack.
                tableLookupOneToOneValueConverter.OnLoadDictionary = GetCrmValueConverterUserTableDictionary;
            }

            if (valueConverter is CustomScriptOneToOneValueConverter customScriptOneToOneValueConverter)
            {
                var testCrmDataValueConverterResult = CompileCustomScriptOneToOneValueConverter(customScriptOneToOneValueConverter);

                var success = testCrmDataValueConverterResult.CompilerMessages.Errors().Messages.HasItems() == false;

                // Created before conversion with empty text, so the compiler messages travel with
                // the final result. Its ResultValue is set once conversion has run.
                customScriptOneToOneValueConverterResult = new TestCrmCustomScriptOneToOneValueConverterResult(string.Empty, success, testCrmDataValueConverterResult.CompilerMessages, timeStamp);

                if (success == false)
                {
                    return new TestCrmCustomScriptOneToOneValueConverterResult("Compile error", false, testCrmDataValueConverterResult.CompilerMessages, timeStamp);
                }
            }

            var resultValue = useReverseMode
                ? valueConverter.ConvertBack(inputValue)
                : valueConverter.Convert(inputValue);
            
            if (customScriptOneToOneValueConverterResult != null)
            {
                customScriptOneToOneValueConverterResult.ResultValue = resultValue;
            }

            return customScriptOneToOneValueConverterResult ?? new TestCrmDataValueConverterResult(resultValue, true, timeStamp);
        }

        /// <summary>
        /// Produces the 32-character lowercase hex form of the MD5 digest of the UTF-8 text. The 16
        /// digest bytes print as "AB-CD-…", and the dashes are removed before lowercasing. The
        /// value serves only as a cache key in assembly file names.
        /// </summary>
        private string CalculateHashCode(string text)
        {
            using var md5 = MD5.Create();
            var bytes = Encoding.UTF8.GetBytes(text);
            var hash = md5.ComputeHash(bytes);
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        private CompilerMessagesBase GetAssembly(CustomScriptOneToOneValueConverter customScriptOneToOneValueConverter, out Assembly compledAssembly, out bool compileNotNeeded, bool doNotLoadAssemblyIfNotNeccessary)
        {
            var folder = SpecialFolderHelper.CrmGatewayLocalAssemblyCache;

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var sourceHash = CalculateHashCode(customScriptOneToOneValueConverter.SourceCode);

            // For a given Id, each distinct source text maps to its own file name, so any edit to
            // the script changes the name and forces a recompile.
            var assemblyFileName = $"CustomScriptOneToOneValueConverter_{sourceHash}_{customScriptOneToOneValueConverter.Id}.dll";

            // Matches every build for this Id regardless of hash or extension, which covers both
            // the DLL and its PDB.
            var wildCardSearchFileName = $"CustomScriptOneToOneValueConverter_*_{customScriptOneToOneValueConverter.Id}.*";

            var assemblyFileLocation = Path.Combine(folder, assemblyFileName);

            // A zero-length file counts as a cache miss and is recompiled. On a hit, no compiler
            // runs, empty messages are returned, and compileNotNeeded is true.
            if (File.Exists(assemblyFileLocation) && new FileInfo(assemblyFileLocation).Length > 0)
            {
                // no need to compile

                compledAssembly = doNotLoadAssemblyIfNotNeccessary ? null : Assembly.Load(FileHelper.ReadAllBytes(assemblyFileLocation));

                compileNotNeeded = true;

                return new CompilerMessagesBase();
            }

            var scriptBuilder = new StringBuilder();

            var customScriptOneToOneValueConverterClassName = "CustomScriptOneToOneValueConverter";

            // The user source becomes the body of a sealed class deriving from
            // CustomScriptOneToOneValueConverterBase, which is why the script consists of override
            // members.
            scriptBuilder.AppendLine($"public sealed class {customScriptOneToOneValueConverterClassName} : CustomScriptOneToOneValueConverterBase");
            scriptBuilder.AppendLine("{");
            scriptBuilder.AppendLine($"public {customScriptOneToOneValueConverterClassName}() : base() {{ }}");
            // Resets line numbering so compiler messages point at lines of the user's script
            // rather than at the generated wrapper.
            scriptBuilder.AppendLine("#line 1");
            scriptBuilder.AppendLine(customScriptOneToOneValueConverter.SourceCode);
            scriptBuilder.AppendLine("}");

            var usingsList = new List<string>
            {
                "ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter",
                "ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.FuzzyScript"
            };

            // The namespace and class name produced here must match the full type name that
            // InvokeCustomScriptOneToOneValueConverter looks up with GetType.
            var sourceCode = ScriptingService.WrapUsingsAndNamespace(scriptBuilder.ToString(), customScriptOneToOneValueConverterClassName, usingsList);

            // clear old assemblies
            Directory.GetFiles(folder, wildCardSearchFileName).ForEach(File.Delete);

            if (AppSettings.DebugSettings.WriteDynamicGeneratedSourceFiles.GetValueOrDefault())
            {
                File.WriteAllText(Path.Combine(SpecialFolderHelper.LbNet, $"{customScriptOneToOneValueConverterClassName}.cs"), sourceCode);
            }

            // Compiles against the dynamic-entities assembly so scripts can use user table types.
            // It returns the loaded assembly together with the raw DLL and PDB bytes.
            var compilerMessages = ScriptingService.QuickCompile(sourceCode, _dynamicEntitiesService.GetAssemblyFileName(true), folder, assemblyFileName, out compledAssembly, true, out var assemblyBytes, out var pdbBytes);

            // Files are written only for error-free compiles. A failed compile leaves no DLL for
            // this hash, so the next call tries to compile again.
            if (compilerMessages != null && !compilerMessages.Errors().Messages.Any())
            {
                var assemblyFilePath = compilerMessages.AssemblyLocation;
                // The PDB sits next to the DLL under the same name with a .pdb extension.
                var pdbFilePath = Path.ChangeExtension(assemblyFilePath, ".pdb");

                if (!string.IsNullOrEmpty(assemblyFilePath) &&
                    !string.IsNullOrEmpty(pdbFilePath) &&
                    assemblyBytes != null &&
                    pdbBytes != null)
                {
                    File.WriteAllBytes(assemblyFilePath, assemblyBytes);
                    File.WriteAllBytes(pdbFilePath, pdbBytes);
                }
            }

            compileNotNeeded = false;

            // Never returns null, so callers can call Errors() on the result without checking.
            return compilerMessages ?? new CompilerMessagesBase();
        }

        private string InvokeCustomScriptOneToOneValueConverter(CustomScriptOneToOneValueConverter customScriptOneToOneValueConverter, InvocationMode invocationMode, string inputparameter)
        {
            var assembly = customScriptOneToOneValueConverter.Assembly;

            // As in CompileCustomScriptOneToOneValueConverter, an assembly already held in memory
            // means a cache hit does not reload the DLL.
            var doNotLoadAssemblyIfNotNeccessary = customScriptOneToOneValueConverter.Assembly != null;

            // Recompiles here if the source has changed since the last build, so invoking a
            // converter works even without a prior explicit compile.
            GetAssembly(customScriptOneToOneValueConverter, out var compledAssembly, out _, doNotLoadAssemblyIfNotNeccessary);

            if (compledAssembly != null)
            {
                customScriptOneToOneValueConverter.Assembly = compledAssembly;
                assembly = compledAssembly;
            }

            // The resolved type is cached on the converter. Once ClassInfo is set, later calls
            // reuse it without looking it up in the assembly again.
            var type = customScriptOneToOneValueConverter.ClassInfo ??= assembly.GetType("ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomScriptOneToOneValueConverter.CustomScriptOneToOneValueConverter");

            // If the generated type cannot be found, the converter yields an empty string instead
            // of the input value.
            if (type != null)
            {
                var scriptingService = ResolvedScriptingService;

                var scriptContextBase = ResolvedScriptContextBaseFactory.GenerateScriptContextBase();

                // A new script context is built for every invocation, bound to the logged-in user.
                // Guid.Empty is used as the user id when no one is logged in.
                var scriptContext = new ScriptContext(null, scriptContextBase)
                {
                    ScriptingService = scriptingService,
                    User = _lbUsersService.GetLBUserForUserID(IdentityService.LoginUserID ?? Guid.Empty, false),
                    Database = new DirectDBAccess(600),
                    CustomCryptor = scriptingService.GetCustomCryptor(),
                    MailSender = scriptingService.GetMailSender()
                };

                scriptContext.SysCodes = new ScriptEngine.ScriptingExtensions.SysCodesHelper(scriptContext);

                // The instance is created once and cached, while Client, ScriptingService and
                // ScriptContext are injected again on each call. Properties the generated class
                // lacks are skipped.
                var classInfoInstance = customScriptOneToOneValueConverter.ClassInfoInstance ??= Activator.CreateInstance(type);

                type.GetProperty("Client")?.SetValue(classInfoInstance, _client);

                type.GetProperty("ScriptingService")?.SetValue(classInfoInstance, scriptingService);

                type.GetProperty("ScriptContext")?.SetValue(classInfoInstance, scriptContext);

                string result;

                if (invocationMode == InvocationMode.Convert)
                {
                    var customScriptOneToOneValueConverterArgs = new CustomScriptOneToOneValueConverterConvertArgs
                    {
                        InputValue = inputparameter
                    };

                    var convertInfo = customScriptOneToOneValueConverter.ConvertInfo ??= type.GetMethod("Convert", new[] { typeof(CustomScriptOneToOneValueConverterConvertArgs) });

                    var converterresult = convertInfo?.Invoke(classInfoInstance, new object[] { customScriptOneToOneValueConverterArgs }) as CustomScriptOneToOneValueConverterConvertReturnArgs;

                    // If Convert is not found or returns no result, the input value is passed
                    // through unchanged.
                    result = converterresult?.OutputValue ?? inputparameter;
                }
                else if (invocationMode == InvocationMode.ConvertBack)
                {
                    var customScriptOneToOneValueConverterArgs = new CustomScriptOneToOneValueConverterConvertBackArgs
                    {
                        InputValue = inputparameter
                    };

                    var convertBackInfo = customScriptOneToOneValueConverter.ConvertBackInfo ??= type.GetMethod("ConvertBack", new[] { typeof(CustomScriptOneToOneValueConverterConvertBackArgs) });

                    var converterresult = convertBackInfo?.Invoke(classInfoInstance, new object[] { customScriptOneToOneValueConverterArgs }) as CustomScriptOneToOneValueConverterConvertBackReturnArgs;

                    // ConvertBack follows the same fallback: a missing method or null result
                    // returns the input value unchanged.
                    result = converterresult?.OutputValue ?? inputparameter;
                }
                else
                {
                    // Only Convert and ConvertBack are supported; any other invocation mode
                    // throws.
                    throw new Exception($"unknown InvocationMode '{invocationMode}'");
                }

                // Runs the generated type's Dispose after each successful conversion, if the type
                // has one. It is not reached when the script throws.
                type.GetMethod("Dispose")?.Invoke(classInfoInstance, null);

                return result;
            }
        
            return string.Empty;
        }

        /// <summary>
        /// Forwards the documents to the currently configured CRM client and returns that client's
        /// result unchanged.
        /// </summary>
        public AddDocumentsResults AddDocuments(List<CrmDocument> documentsToBeAdded)
        {
            return CurrentClient.AddDocuments(documentsToBeAdded);
        }
    }
}
