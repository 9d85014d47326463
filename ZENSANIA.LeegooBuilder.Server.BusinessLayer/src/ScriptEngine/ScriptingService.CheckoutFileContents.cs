using System.CodeDom.Compiler;
using System.Reflection;
using System.Text;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using ServiceWithIdentityCheck = ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;

// ReSharper disable once CheckNamespace
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
	/// <inheritdoc cref="IScriptingService" />
	public partial class ScriptingService : ServiceWithIdentityCheck.ServiceBase, IScriptingService
	{
		/// <summary>
		/// Merges all imported checkout folders with the same documentation folder.
		/// </summary>
		private List<DocumentationFolder> MergeDocumentationFolders(IEnumerable<CustomScriptImportItem> items)
		{
			return items.GroupBy(item => GetCheckoutFolder(item.RelativePath), StringComparer.OrdinalIgnoreCase)
				.Select(group => MergeDocumentationFolder(group.Key, group.ToList()))
				.ToList();
		}

		/// <summary>
		/// Merges duplicate file names and reports when more than twenty additional files remain.
		/// </summary>
		private DocumentationFolder MergeDocumentationFolder(string path, List<CustomScriptImportItem> items)
		{
			var entries = new List<ScriptDocumentationExportFile>();
			if (items[0].RelatedObject is CustomScriptDto script)
			{
				var (error, existingEntries) = _scriptDocumentationService.LoadExportableFiles([script.ScriptsKpId]);
				if (error != null)
				{
					return new DocumentationFolder(path, items, entries, $"The script documentation cannot be loaded: {error.ShortMessage}");
				}

				entries.AddRange((existingEntries ?? []).Where(file => file.ScriptId == script.ScriptsKpId));
			}

			foreach (var item in items)
			{
				var name = item.Name ?? string.Empty;
				var existingCount = entries.RemoveAll(file => string.Equals(file.FileName, name, StringComparison.Ordinal));
				var deleted = item.DocumentationStatus == CheckResultStatus.DeletedResource;
				if (deleted && (!IsReadmeFile(name) || existingCount == 0))
				{
					continue;
				}

				entries.Add(new ScriptDocumentationExportFile
				{
					FileName = name,
					Data = deleted ? [] : item.Content ?? []
				});
			}

			var limitExceeded = entries.Count(file => !IsReadmeFile(file.FileName)) > 20;
			return new DocumentationFolder(path, items, entries, limitExceeded
				? "The maximum number of additional documentation files is 20."
				: null);
		}

		/// <summary>
		/// Imports one validated documentation folder into its saved script.
		/// </summary>
		private void ImportDocumentationFolder(DocumentationFolder folder)
		{
			if (folder.Script == null)
			{
				throw new Exception($"The documentation in '{folder.ScriptFolder}' cannot be imported because its script was not saved.");
			}

			var result = _scriptDocumentationService.ImportFiles(new ImportScriptDocumentationFilesArgs
			{
				ScriptId = folder.Script.ScriptsKpId,
				Files = folder.Files
			});
			if (!result.Successful)
			{
				throw new Exception($"The documentation of script '{folder.Script.Name}' could not be imported: {result.ShortMessage}");
			}
		}

		/// <summary>
		/// Adds generated files from templates, formatted either as JSON or as source code.
		/// </summary>
		private static void AddGeneratedCheckoutFiles(ScriptCheckoutFiles checkoutFiles, ScriptCheckoutInfos infos,
			(string RelativePath, string Template)[] templates, bool json = false)
		{
			foreach (var (relativePath, template) in templates)
			{
				checkoutFiles.Files.Add(new ScriptCheckoutFile
				{
					RelativePath = relativePath,
					Content = json ? FormatJsonFile(template, infos) : FormatSourceCode(template, infos)
				});
			}
		}

		/// <summary>
		/// Determines the host application used for debugging and its process name.
		/// </summary>
		private void ApplyHostApplicationPath(ScriptCheckoutInfos infos, string hostApplicationPath = null)
		{
			var path = hostApplicationPath;
			if (string.IsNullOrWhiteSpace(path))
			{
				path = StaticData.AppSettings.ExternalDebug?.HostApplicationPath;
			}

			if (string.IsNullOrWhiteSpace(path))
			{
				path = Path.Join(infos.LeegooBinariesPath ?? string.Empty, infos.LeegooExeName);
			}

			infos.HostApplicationPath = path.Trim().TrimEnd('\\', '/');
			infos.HostProcessName = Path.GetFileNameWithoutExtension(infos.HostApplicationPath);
		}

		/// <summary>
		/// Loads the current additional documentation so checkout can include it.
		/// </summary>
		private Result<List<ScriptDocumentationExportFile>> LoadCheckoutDocumentation(IEnumerable<Guid> scriptIds)
		{
			var ids = scriptIds.Where(id => id != Guid.Empty).Distinct().ToList();
			if (ids.Count == 0)
			{
				return new List<ScriptDocumentationExportFile>();
			}

			var (error, files) = _scriptDocumentationService.LoadExportableFiles(ids);
			if (error == null)
			{
				return files ?? [];
			}

			return error.ShortMessage == "NotAllowedToSeeScriptDocumentation"
				? new List<ScriptDocumentationExportFile>()
				: error;
		}

		/// <summary>
		/// Adds one script's available documentation to the generated checkout files.
		/// </summary>
		private static List<ScriptCheckoutFile> AddDocumentationCheckoutFiles(ScriptCheckoutFiles checkoutFiles,
			IEnumerable<ScriptDocumentationExportFile> files, Guid scriptId, string docsFolderPrefix)
		{
			var added = new List<ScriptCheckoutFile>();
			if (files == null)
			{
				return added;
			}

			foreach (var file in files)
			{
				if (file.ScriptId != scriptId || string.IsNullOrEmpty(file.FileName) || file.Data == null)
				{
					continue;
				}

				var checkoutFile = new ScriptCheckoutFile
				{
					RelativePath = docsFolderPrefix + file.FileName,
					ContentBytes = file.Data
				};
				checkoutFiles.Files.Add(checkoutFile);
				added.Add(checkoutFile);
			}

			return added;
		}

		/// <summary>
		/// Creates the MSBuild settings for editing a script in the configurator project.
		/// </summary>
		private ScriptCheckoutInfos CreateScriptCheckoutInfos()
		{
			var dynamicEntitesAssembly = DynamicEntitiesService.GetDynamicEntityAssembly();
			var fileName = DynamicEntitiesService.GetAssemblyFileName(true);
			return new ScriptCheckoutInfos
			{
				UseWpf = "true",
				TargetFramework = "net10.0-windows",
				LeegooBinariesPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
				DynamicEntitiesDLLName = dynamicEntitesAssembly.GetName().Name,
				DynamicEntitiesDLLPath = Path.GetDirectoryName(fileName),
				DynamicEntitiesHintPath = fileName,
				ScriptCheckoutBasePath = Helper.SpecialFolderHelper.ScriptCheckoutLocalAssemblyCache
			};
		}

		private static byte[] FormatSourceCode(string sourceCode, ScriptCheckoutInfos args)
		{
			foreach (var property in args.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				var value = property.GetValue(args);
				sourceCode = sourceCode.Replace("%" + property.Name + "%", value?.ToString() ?? "");
			}

			return Encoding.UTF8.GetBytes(sourceCode);
		}

		/// <summary>
		/// Substitutes the %Placeholder% markers in an MSBuild file, XML-escaping the path and
		/// assembly name values so they cannot break out of their elements or inject MSBuild markup.
		/// </summary>
		private static byte[] FormatLocalProps(string sourceCode, ScriptCheckoutInfos args)
		{
			foreach (var property in args.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				var value = property.GetValue(args)?.ToString() ?? "";
				if (property.Name is "LeegooBinariesPath" or "HostApplicationPath" or "DynamicEntitiesDLLName" or "DynamicEntitiesHintPath")
				{
					value = System.Security.SecurityElement.Escape(value);
				}

				sourceCode = sourceCode.Replace("%" + property.Name + "%", value);
			}

			return Encoding.UTF8.GetBytes(sourceCode);
		}

		/// <summary>
		/// Writes the per-user .csproj.LocalProps file next to the SDK-style .csproj.
		/// It holds this machine's paths (Leegoo binaries, host application, dynamic-entities
		/// assembly) and is excluded from source control so every developer keeps their own.
		/// </summary>
		private static void AddLeegooLocalPropsFile(ScriptCheckoutInfos infos, ScriptCheckoutFiles checkoutFiles, string relativePath)
		{
			var content =
				"<!--–––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––\r\n" +
				" <auto-generated>\r\n" +
				"    Machine-specific settings for script debugging.\r\n" +
				"    This file should be excluded from version control (.gitignore).\r\n" +
				" </auto-generated>\r\n" +
				"––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––––– -->\r\n" +
				"\r\n" +
				"<Project>\r\n" +
				"\t<PropertyGroup>\r\n" +
				"\t\t<!-- Path to LEEGOO BUILDER binaries (ZENSANIA.LeegooBuilder.Client.GUI.Shell.exe) -->\r\n" +
				"\t\t<LBPath>%LeegooBinariesPath%</LBPath>\r\n" +
				"\t\t<HostApplicationPath>%HostApplicationPath%</HostApplicationPath>\r\n" +
				"\t\t<!-- Optional start args for the host, e.g. /CryptedStartParameters:&lt;base64&gt; -->\r\n" +
				"\t\t<CryptedStartParameters></CryptedStartParameters>\r\n" +
				"\t\t<DynamicEntitiesAssemblyName>%DynamicEntitiesDLLName%</DynamicEntitiesAssemblyName>\r\n" +
				"\t\t<DynamicEntitiesHintPath>%DynamicEntitiesHintPath%</DynamicEntitiesHintPath>\r\n" +
				"\t</PropertyGroup>\r\n" +
				"\t<ItemGroup>\r\n" +
				"\t\t<Reference Include=\"$(DynamicEntitiesAssemblyName)\">\r\n" +
				"\t\t\t<HintPath>$(DynamicEntitiesHintPath)</HintPath>\r\n" +
				"\t\t</Reference>\r\n" +
				"%LocalReferences%\r\n" +
				"\t</ItemGroup>\r\n" +
				"</Project>";

			checkoutFiles.Files.Add(new ScriptCheckoutFile
			{
				RelativePath = relativePath,
				Content = FormatLocalProps(content, infos)
			});
		}

		private static string PurifyExternalSource(string externalSource)
		{
			return ScriptCheckoutHelper.PurifyExternalSource(externalSource);
		}

		private static byte[] FormatJsonFile(string sourceCode, ScriptCheckoutInfos args)
		{
			foreach (var property in args.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				object value = property.GetValue(args);
				if (value is string pathOrObject)
				{
					value = pathOrObject
						.Replace('\\', '/')
						.Replace(@"\\", "/");
				}
				sourceCode = sourceCode.Replace("%" + property.Name + "%", value?.ToString() ?? "");
			}

			return Encoding.UTF8.GetBytes(sourceCode);
		}

		private static void GenerateReferences(ScriptCheckoutInfos infos)
		{
			var imports = new List<string>();
			ScriptingToolsAndUtilities.ScriptingImportsHelper.AddImports(imports);
			var customImports = new List<string>();
			ScriptingToolsAndUtilities.ScriptingImportsHelper.AddCustomImports(customImports, ScriptingToolsAndUtilities.Statics.ScriptConfiguration);
			imports.AddRange(customImports);
			imports.AddRange(["System.Runtime.Extensions.dll", "System.Runtime.InteropServices.dll"]);
			var corelibAssemblies = new List<string>();
			ScriptingToolsAndUtilities.ScriptingImportsHelper.AddMsCoreLibs(corelibAssemblies, false);
			var sb = new StringBuilder();
			var localSb = new StringBuilder();
			imports.ForEach(item =>
			{
				var pathFromAssembly = Path.GetDirectoryName(item);
				if (!string.IsNullOrEmpty(pathFromAssembly) &&
					!Path.IsPathRooted(pathFromAssembly))
				{
					pathFromAssembly = string.Empty;
				}
				var usedPath = !string.IsNullOrEmpty(pathFromAssembly) ? pathFromAssembly : infos.LeegooBinariesPath;
				var usedFileName = !string.IsNullOrEmpty(pathFromAssembly) ? Path.GetFileName(item) : item;
				var intermediateFolderRelative = !string.IsNullOrEmpty(pathFromAssembly)
					? pathFromAssembly.Replace(infos.LeegooBinariesPath ?? string.Empty, "", StringComparison.InvariantCultureIgnoreCase)
					: string.Empty;
				var fileName = Path.IsPathRooted(usedFileName) ? usedFileName : Path.Join(usedPath ?? string.Empty, Path.GetFileName(usedFileName));
				if (usedFileName.StartsWith("System.") || usedFileName.StartsWith("mscorlib") || usedFileName.StartsWith("netstandard"))
				{
					//keep core assemblies only if they are listed in the custom imports or core libs
					if (!customImports.Any(x => x.EndsWith(usedFileName)) &&
						!corelibAssemblies.Any(x => x.EndsWith(usedFileName)))
					{
						return;
					}
				}
				//resolve local dotnet assembly path
				if (!File.Exists(fileName))
				{
					var dotNetSharedRoot = ScriptingToolsAndUtilities.ScriptingImportsHelper.DotnetSharedRoot;
					var currentVersion = ScriptingToolsAndUtilities.ScriptingImportsHelper.GetLocalInstalledDotnetVersion();
					new List<string> { "Microsoft.NETCore.App", "Microsoft.WindowsDesktop.App", "Microsoft.AspNetCore.App", "Microsoft.AspNetCore.All" }.ForEach(searchFolder =>
					{
						var folderWithoutSlash = (searchFolder ?? string.Empty).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
						var versionWithoutSlash = (currentVersion ?? string.Empty).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
						var searchFileName = Path.Join(dotNetSharedRoot, folderWithoutSlash, versionWithoutSlash, Path.GetFileName(usedFileName));
						if (File.Exists(searchFileName))
						{
							fileName = searchFileName;
						}
					});
				}
				var useLeegooPath = false;
				if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(infos.LeegooBinariesPath) &&
					(Path.GetDirectoryName(fileName).Equals(infos.LeegooBinariesPath, StringComparison.InvariantCultureIgnoreCase) ||
					Path.GetDirectoryName(fileName).StartsWith(infos.LeegooBinariesPath + "\\", StringComparison.InvariantCultureIgnoreCase)))
				{
					fileName = "$(LBPath)" + intermediateFolderRelative + "\\" + usedFileName;
					useLeegooPath = true;
				}
				var referenceBlock =
$@"        <Reference Include=""{System.Security.SecurityElement.Escape(Path.GetFileNameWithoutExtension(item))}"">
            <HintPath>{System.Security.SecurityElement.Escape(fileName)}</HintPath>
        </Reference>";

				if (useLeegooPath)
				{
					sb.AppendLine(referenceBlock);
				}
				else
				{
					localSb.AppendLine(referenceBlock);
				}
			});

			infos.References = sb.ToString();
			infos.LocalReferences = localSb.ToString();
		}

		private static void GenerateGlobalUsings(ScriptCheckoutInfos infos)
		{
			var imports = new List<string>();
			ScriptingToolsAndUtilities.ScriptingUsingsHelper.AddUsings(imports);
			ScriptingToolsAndUtilities.ScriptingUsingsHelper.AddCustomUsings(imports, ScriptingToolsAndUtilities.Statics.ScriptConfiguration);
			var sb = new StringBuilder();
			imports.ForEach(item =>
			{
				var splitted = item.Split("=", StringSplitOptions.RemoveEmptyEntries);
				var line = splitted.Length > 1 ? $@"global using {splitted[0].Trim()} = {splitted[1].Trim()};" : "global using " + item + ";";
				sb.AppendLine(line);
			});
			infos.GlobalUsings = sb.ToString();
		}

		private void GenerateSnippets(ScriptCheckoutInfos infos, string sourceCode, out string newSourceCode)
		{
			var snippetsSource = GetSnippetsSourceCode(sourceCode, out newSourceCode)?.Value ?? string.Empty;
			if (!string.IsNullOrEmpty(snippetsSource.Trim()))
			{
				using var reader = new StringReader(snippetsSource);
				using var writer = new StringWriter();
				writer.WriteLine("#region Snippets");
				while (reader.Peek() != -1)
				{
					var line = reader.ReadLine();
					if (line != null)
					{
						var trimmedEnd = line.TrimEnd();
						var prefix = !string.IsNullOrEmpty(trimmedEnd.Trim()) ? "   " : string.Empty;
						writer.WriteLine(prefix + trimmedEnd);
					}
				}

				writer.WriteLine("#endregion Snippets");
				infos.SnippetsSourceCode = writer.ToString();
			}
			else
			{
				infos.SnippetsSourceCode = string.Empty;
			}
		}
	}
}
