/*
 * Builds zip archives of stored scripts for export and hands the bytes back through an out
 * parameter, with errors reported as an OperationResult instead of thrown. BulkExportScripts
 * writes only the highest-numbered version of each selected script as UTF-8 source, plus optional
 * documentation. ExportScripts first writes an XML serialization of the mapped script definitions,
 * then every version's source file named by its status, the documentation, and locally present
 * external assemblies. Both load scripts without change tracking and fetch documentation through
 * LoadDocumentationByScript before writing any entry.
 */
using AutoMapper;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.Scripts;
using ZENSANIA.DataTransfer.Model.Scripts;
using ZENSANIA.FileManagementHelper.Helper;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SerializeHelper;
using Microsoft.EntityFrameworkCore;
using static ScriptingToolsAndUtilities.Statics;
using System.IO.Compression;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport
{
	public partial class ImportExportService : Automapper.ServiceWithIdentityCheck.ServiceBase, IImportExportService
	{
		public OperationResult BulkExportScripts(BulkExportScriptsParameter scriptsParameter, out BulkExportScriptsReturnParameter scriptsReturnParameter)
		{
			// Assigned before the try so the out value exists on every return path, including the
			// catch, which does not reassign it.
			scriptsReturnParameter = new BulkExportScriptsReturnParameter();
			try
			{
				using var memStream = new MemoryStream();
				// leaveOpen keeps memStream readable after the archive is disposed; disposing the
				// archive finishes the zip, so ToArray must run after this block closes.
				using (var archive = new ZipArchive(memStream, ZipArchiveMode.Create, leaveOpen: true))
				{
					using var ctx = _dbFactory.Create();

					var scripts = ctx.SYS_SCRIPTSKP.AsNoTracking().Where(x => scriptsParameter.ScriptIds.Contains(x.SYS_SCRIPTSKP_ID)).Include(x => x.SYS_SCRIPTSVERSIONS).ToList();

					// A failed documentation load returns before any entry is written; the using
					// statements still dispose the archive and context.
					var (error, docsByScript) = LoadDocumentationByScript(scriptsParameter.IncludeDocumentation, scripts.Select(x => x.SYS_SCRIPTSKP_ID));
					if (error != null)
						return error;

					// Scripts without versions are skipped entirely, including their
					// documentation.
					foreach (var script in scripts.Where(x => x.SYS_SCRIPTSVERSIONS.Any()))
					{
						// The version with the highest VERSION wins regardless of status, e.g.
						// versions 1, 3 and 2 export version 3.
						var version = script.SYS_SCRIPTSVERSIONS.OrderByDescending(x => x.VERSION).FirstOrDefault() ?? script.SYS_SCRIPTSVERSIONS.First();
						string scriptEntryPath = $"{script.TYPE}/{script.NAME}.cs";
						byte[] scriptContent = Encoding.UTF8.GetBytes(version.SCRIPT!);

						archive.PutNextEntry(scriptEntryPath, scriptContent);

						// The documentation prefix uses forward slashes like the script entry
						// above, unlike ExportScripts, which uses backslashes.
						AddDocumentationEntries(archive, docsByScript, script.SYS_SCRIPTSKP_ID,  $"{script.TYPE}/{script.NAME}/docs/");
					}
				}

				scriptsReturnParameter.ExportedScripts = memStream.ToArray();

				return new OperationResult();
			}
			catch (Exception ex)
			{
				// GetBaseException reports the innermost exception rather than any wrapper.
				return new OperationResult(ex.GetBaseException());
			}
		}

		public OperationResult ExportScripts(ExportScriptsParameter scriptsParameter, out ExportScriptsReturnParameter? scriptReturnParameter)
		{
			try
			{
				using var ctx = _dbFactory.Create();

				// Stays null on the validation and documentation error returns.
				scriptReturnParameter = null;
				var operationResult = new OperationResult();

				// Rejects a null parameter, or an explicitly empty ScriptIds list when not
				// exporting all; for example ExportAllScripts false with zero ids yields the
				// InvalidScriptExportParameters result.
				if (scriptsParameter is null || (!scriptsParameter.ExportAllScripts && scriptsParameter.ScriptIds != null && !scriptsParameter.ScriptIds.Any()))
					return new OperationResult(false, "InvalidScriptExportParameters", "InvalidScriptExportParametersDetails");

				var queryScripts = ctx.SYS_SCRIPTSKP.Include(x => x.SYS_SCRIPTSVERSIONS).AsNoTracking();

				// With ExportAllScripts set, ScriptIds is ignored and every script is loaded.
				var scripts = scriptsParameter.ExportAllScripts ?   queryScripts.ToList() : queryScripts.Where(x => scriptsParameter.ScriptIds.Contains(x.SYS_SCRIPTSKP_ID)).ToList();

				var (error, docsByScript) = LoadDocumentationByScript(scriptsParameter.IncludeDocumentation, scripts.Select(x => x.SYS_SCRIPTSKP_ID));

				if (error != null)
					return error;

				using var memStream = new MemoryStream();
				using (var archive = CreateScriptExportArchive(memStream))
				{
					// Add scriptdefinitions to exportfile
					var returnDto = new LeegooScriptDto()
					{
						LeegooScriptDefinitions = Automapper.Map.LbMapper.Map<List<LeegooScriptDefinition>>(scripts)
					};

					var serializer = new Serializer();
					// The serialization result decides the archive content: script files on
					// success, only an error text on failure.
					var result = serializer.SerializeObjectToXml(returnDto, out var xmlContent);

					if (result.Successful)
					{
						var xmlAsBytes = Encoding.UTF8.GetBytes(xmlContent);
						archive.PutNextEntry(CompressionLevel.SmallestSize, "ScriptExport.xml", xmlAsBytes);

						foreach (var script in scripts)
						{
							var versions = script.SYS_SCRIPTSVERSIONS;
							if (versions is not null && versions.Any())
							{
								// The file named "(Release)" takes the first Release version, or
								// the first version of any status if none is released; in that
								// case the same version is also written again under its own status
								// below.
								var version = script.SYS_SCRIPTSVERSIONS.FirstOrDefault(y => y.STATUS == CustomScriptStatus.Release) ?? script.SYS_SCRIPTSVERSIONS.First();
								var historyVersions = script.SYS_SCRIPTSVERSIONS.Where(y => y.STATUS == CustomScriptStatus.History);
								var editingVersions = script.SYS_SCRIPTSVERSIONS.Where(y => y.STATUS == CustomScriptStatus.Editing);
								var noneVersion = script.SYS_SCRIPTSVERSIONS.Where(y => y.STATUS == CustomScriptStatus.None);
								// A null TYPE places the files under the Unknown folder.
								var scriptType = version.SYS_SCRIPTSKP.TYPE ?? CustomScriptType.Unknown;
								// For type T, name Foo and version 4 this gives
								// \T\Foo\Foo_V4(Release).cs, with a leading backslash.
								var releaseScriptName = $"\\{scriptType}\\{version.SYS_SCRIPTSKP.NAME}\\{version.SYS_SCRIPTSKP.NAME}_V{version.VERSION}(Release).cs";
								if (version.SCRIPT != null)
								{
									// Uses Encoding.Default, whereas BulkExportScripts encodes
									// with UTF8.
									var script1AsByte = Encoding.Default.GetBytes(version.SCRIPT);
									archive.PutNextEntry(CompressionLevel.SmallestSize, releaseScriptName, script1AsByte);
								}

								// Each History version gets its own entry; versions with a null
								// SCRIPT are skipped, as in the Editing and None loops.
								foreach (var item in historyVersions)
								{
									if (item.SCRIPT != null)
									{
										var historyScriptName = $"\\{scriptType}\\{version.SYS_SCRIPTSKP.NAME}\\{version.SYS_SCRIPTSKP.NAME}_V{item.VERSION}(History).cs";
										archive.PutNextEntry(CompressionLevel.SmallestSize, historyScriptName, Encoding.Default.GetBytes(item.SCRIPT));
									}
								}

								foreach (var item in editingVersions)
								{
									if (item.SCRIPT != null)
									{
										var editingScriptName = $"\\{scriptType}\\{version.SYS_SCRIPTSKP.NAME}\\{version.SYS_SCRIPTSKP.NAME}_V{item.VERSION}(Editing).cs";
										archive.PutNextEntry(CompressionLevel.SmallestSize, editingScriptName, Encoding.Default.GetBytes(item.SCRIPT));
									}
								}

								foreach (var item in noneVersion)
								{
									if (item.SCRIPT != null)
									{
										var noneScriptName = $"\\{scriptType}\\{version.SYS_SCRIPTSKP.NAME}\\{version.SYS_SCRIPTSKP.NAME}_V{item.VERSION}(None).cs";
										archive.PutNextEntry(CompressionLevel.SmallestSize, noneScriptName, Encoding.Default.GetBytes(item.SCRIPT));
									}
								}

								// Documentation goes under the script's docs folder after all its
								// version files.
								AddDocumentationEntries(archive, docsByScript, script.SYS_SCRIPTSKP_ID, $"\\{scriptType}\\{version.SYS_SCRIPTSKP.NAME}\\docs\\", CompressionLevel.SmallestSize);
							}
						}

						// Assemblies come from the global script configuration, so they are added
						// whatever scripts were selected.
						var assemblies = ScriptingToolsAndUtilities.Statics.ScriptConfiguration.ExternalAssemblies;
						foreach (var assembly in assemblies)
						{
							var assemblyPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assembly.AssemblyName);
							// Only Local assemblies that exist in the application base directory
							// are included; others are silently left out.
							if (assembly.AssemblyLocation == AssemblyLocation.Local && File.Exists(assemblyPath))
							{
								var assemblyFileContents = File.ReadAllBytes(assemblyPath);
								archive.PutNextEntry(CompressionLevel.SmallestSize, "\\Assemblies\\" + Path.GetFileName(assemblyPath) + ".dll", assemblyFileContents);
							}
						}
					}
					else
					{
						// On serialization failure no script files are written, only this message
						// as ExportError.txt.
						operationResult.ShortMessage = "SomeScriptsCouldNotBeExported";
						operationResult.DetailedMessage += $"Error: {result.Error} {result.Exception.GetAllExceptionmessages()}";
						// The error text is encoded as UTF-16 via Encoding.Unicode.
						archive.PutNextEntry("\\ExportError.txt", Encoding.Unicode.GetBytes(operationResult.DetailedMessage));
					}
				}

				// Read after the archive block has disposed the archive, so the zip bytes are
				// complete.
				scriptReturnParameter = new ExportScriptsReturnParameter()
				{
					ExportedScripts = memStream.ToArray(),
				};

				return operationResult;
			}
			catch (Exception e)
			{
				scriptReturnParameter = null;
				return new OperationResult(e);
			}
		}
	}
}
