/*
 * Turns ZIP archives of custom scripts and their documentation files into database records and
 * back. ParseBulkImportScripts reads a plain archive into script definitions, each with a single
 * version, plus the documentation entries. BulkImportScripts stores those definitions: it appends
 * a new version to a script already present under the same name, or inserts a new script, then
 * attaches documentation to the saved scripts by name and type. PhaseScriptExportFile decrypts a
 * single-script export and deserializes its XML. The documentation helpers group files per script
 * id for writing into archives and parse them back out on import.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Autofac;
using AutoMapper;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.Scripts;
using ZENSANIA.FileManagementHelper.Helper;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SqlServerHelper;
using ZENSANIA.SqlServerHelper.Helper;
using Microsoft.EntityFrameworkCore;
using static ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.Map;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService : Automapper.ServiceWithIdentityCheck.ServiceBase, IImportExportService
{
  /// <summary>
  /// Only ".cs" entries under a type folder become scripts. For example, "Element/MyScript.cs"
  /// yields fileName "Element/MyScript", type Element and NAME "MyScript". "Element/sub/X.cs"
  /// leaves "sub/X" as the name and is skipped. The StartsWith check is case-sensitive, while the
  /// later prefix removal ignores case.
  /// </summary>
  public OperationResult ParseBulkImportScripts(ParseBulkImportScriptsParameter scriptsParameter, out ParseBulkImportScriptsReturnParameter scriptsReturnParameter)
  {
    scriptsReturnParameter = new ParseBulkImportScriptsReturnParameter
    {
      Scripts = [],
      DocumentationFiles = []
    };

    using var archiveStream = new MemoryStream(scriptsParameter.ExportedScriptsArchive);
    using var archive = new ZipArchive(archiveStream);
    // Documentation entries are read from the same archive independently of the script loop, so
    // they are returned even when no script entry matches.
    scriptsReturnParameter.DocumentationFiles = ReadDocumentationEntries(archive);

    foreach (var zipEntry in archive.Entries.Where(x => x.FullName.EndsWith(".cs", StringComparison.InvariantCultureIgnoreCase)).ToList())
    {
      var script = new LeegooScriptDefinition()
      {
        CHG_USER = scriptsParameter.UserId,
        CHG_DATE = DateTime.Now
      };

      // The Where filter guarantees a three-character ".cs" suffix in any casing, so dropping the
      // last three characters is always valid.
      var fileName = zipEntry.FullName[..^3]; //<-- remove the ".cs" extension

      //get the script type from the first matching value of the ScriptType enum
      var prefix = Enum.GetValues<CustomScriptType>().FirstOrDefault(st => fileName.StartsWith($"{st}/"));
      // Only a prefix that resolves to a type other than Unknown produces a script; other entries
      // are silently ignored.
      if (prefix is not CustomScriptType.Unknown)
      {
        script.NAME = fileName.Replace($"{prefix}/", string.Empty, StringComparison.InvariantCultureIgnoreCase);

        //if the script name contains a "/" or "\", it is likely a scripts directory or something else
        if (script.NAME.Contains('/') || script.NAME.Contains('\\')) continue;

        script.TYPE = prefix;

        using var sourceCodeStream = new MemoryStream();
        zipEntry.Extract(sourceCodeStream);

        // MemoryStream.ToArray still returns the buffer after Close, so closing before decoding
        // does not lose the extracted code.
        sourceCodeStream.Close();
        var code = Encoding.UTF8.GetString(sourceCodeStream.ToArray());
        sourceCodeStream.Dispose();

        // Every parsed script starts at version 1. BulkImportScripts renumbers it when a script
        // with the same name already exists.
        var scriptVersion = new LeegooScriptVersions()
        {
          RELEASECOMMENT = "Imported " + DateTime.Now.ToShortDateString(CultureInfo.CurrentCulture),
          SCRIPT         = code,
          CHG_USER       = scriptsParameter.UserId,
          CHG_DATE       = DateTime.Now,
          VERSION        = 1, 
        };

        script.SYS_SCRIPTSVERSIONS = new List<LeegooScriptVersions>
        {
          scriptVersion
        };

        scriptsReturnParameter.Scripts.Add(script);
      }
    }

    return new OperationResult();
  }

  /// <summary>
  /// The export is encrypted, so it is opened with the shared export key. The lookup uses Name
  /// rather than FullName, so "ScriptExport.xml" matches in any folder, but only with exact casing.
  /// If the entry is missing, the method reports success with an empty return parameter. Any
  /// exception from decryption or deserialization is returned as a failed result, and the out value
  /// is null.
  /// </summary>
  public OperationResult PhaseScriptExportFile(PhaseScriptExportFileParameter phaseScriptExportFileParameter,
    out PhaseScriptExportFileReturnParameter phaseScriptExportFileReturnParameter)
  {
    try
    {
      phaseScriptExportFileReturnParameter = new PhaseScriptExportFileReturnParameter();
      using var encryptedStream = new MemoryStream(phaseScriptExportFileParameter.ExportFileBytes);
      using var archive = OpenScriptExportArchive(encryptedStream);

      var zipEntry = archive.Entries.FirstOrDefault(x => x.Name == "ScriptExport.xml");

      if (zipEntry == null) return new OperationResult();

      using var sourceCodeStream = new MemoryStream();
      zipEntry.Extract(sourceCodeStream);
      var leegooScriptDto = new Deserializer().OpenFromXmlByteArray<LeegooScriptDto>(sourceCodeStream.ToArray(), out _);
      phaseScriptExportFileReturnParameter.LeegooScriptImportDto = leegooScriptDto;
      phaseScriptExportFileReturnParameter.DocumentationFiles = ReadDocumentationEntries(archive);
      return new OperationResult();
    }
    catch (Exception ex)
    {
      phaseScriptExportFileReturnParameter = null!;
      return new OperationResult(ex, false, null);
    }
  }

  /// <summary>
  /// Sends a default GET to the base address and reports reachability only for a success status.
  /// Blank input, an invalid URI or any transport error yields false instead of an exception.
  /// </summary>
  private bool CheckIfServerIsReachable(string url)
  {
    try
    {
      if (string.IsNullOrWhiteSpace(url)) return false;

      using var httpClient = new HttpClient
      {
        BaseAddress = new Uri(url)
      };

      var result = httpClient.Send(new HttpRequestMessage());

      return result.IsSuccessStatusCode;
    }
    catch
    {
      return false;
    }
  }

  private bool GetBoolFromSysSettings(SysSettingsParameter parameter)
  {
    // Only the exact string "1" counts as true; "true", " 1" or null give false.
    return _sysSettingsService.GetParameterValue(parameter) == "1";
  }

  /// <summary>
  /// Scripts are matched by name only, so an existing script receives the new version even if the
  /// incoming type differs. All changes go into one SaveChanges call. Element scripts that are not
  /// yet in the database are not created. Their names are returned as a newline-separated Error,
  /// but only after the other scripts have been saved and their documentation imported.
  /// </summary>
  public OperationResult BulkImportScripts(BulkImportScriptsParameter scriptsParameter, out BulkImportScriptsReturnParameter scriptsReturnParameter)
  {
    scriptsReturnParameter = new BulkImportScriptsReturnParameter();

    var skippedNames = new List<string>();

    using var context = _dbFactory.Create();
    var importedScripts = new List<(string ScriptName, string ScriptType, Guid ScriptId)>();
    var newEntities = new List<(SYS_SCRIPTSKP Entity, string ScriptType)>();
    foreach (var script in scriptsParameter.Scripts)
    {
      var entity = context.SYS_SCRIPTSKP.Include(x => x.SYS_SCRIPTSVERSIONS)
        .FirstOrDefault(x => x.NAME == script.NAME);

      if (entity is not null)
      {
        var scriptVersion = script.SYS_SCRIPTSVERSIONS.FirstOrDefault();
        if (scriptVersion is null) continue;
        scriptVersion.SYS_SCRIPTSKP_ID = entity.SYS_SCRIPTSKP_ID;
        // The imported version continues the existing numbering: existing versions 1, 2 and 3 give
        // the new version 4.
        scriptVersion.VERSION = entity.SYS_SCRIPTSVERSIONS.Max(x => x.VERSION) + 1;
        var newVersion = LbMapper.Map<SYS_SCRIPTSVERSIONS>(scriptVersion);
        // Existing versions are marked as History before the new one is added, so the new version
        // keeps the status it was mapped with.
        entity.SYS_SCRIPTSVERSIONS.ForEach(x => x.STATUS = CustomScriptStatus.History);
        newVersion.CHECKSUM = CalculateChecksum(newVersion);
        entity.SYS_SCRIPTSVERSIONS.Add(newVersion);
        // The type string falls back to the stored type and then to an empty string. It must match
        // the type parsed from documentation paths for the documentation to attach.
        importedScripts.Add((script.NAME, (script.TYPE?.ToString() ?? entity.TYPE?.ToString()) ?? string.Empty, entity.SYS_SCRIPTSKP_ID));
        continue;
      }

      if (script.TYPE == CustomScriptType.Element)
      {
        skippedNames.Add(script.NAME);
        continue;
      }

      // Ids are reset so that new keys are generated on insert. The keys are read only after
      // SaveChanges, which is why new entities are collected and turned into importedScripts
      // afterwards.
      script.SYS_SCRIPTSKP_ID = Guid.Empty;
      script.SYS_SCRIPTSVERSIONS.ForEach(x => x.SYS_SCRIPTSKP_ID = Guid.Empty);
      var newEntity = LbMapper.Map<SYS_SCRIPTSKP>(script);
      newEntity.CATEGORY = ProgramEventCategoryAttribute.ProgramEventCategory(Common.CommonTypes.Constants.ProgramEventCategory.Unknown);
      context.SYS_SCRIPTSKP.Add(newEntity);
      newEntities.Add((newEntity, (script.TYPE?.ToString() ?? newEntity.TYPE?.ToString()) ?? string.Empty));
    }

    context.SaveChanges();

    foreach (var (Entity, ScriptType) in newEntities)
    {
      importedScripts.Add((Entity.NAME, ScriptType, Entity.SYS_SCRIPTSKP_ID));
    }

    if (scriptsParameter.IncludeDocumentation)
    {
      scriptsReturnParameter.DocumentationImportErrors = ImportDocumentationForImportedScripts(importedScripts, scriptsParameter.DocumentationFiles);
    }

    if (skippedNames.Count > 0)
      return new Error(string.Join(Environment.NewLine, skippedNames));

    return new OperationResult();
  }

  private string CalculateChecksum(SYS_SCRIPTSVERSIONS scriptversion) {
    // The validator writes the checksum into the mapped DTO; the entity itself is not touched by
    // this call.
    var dto = LbMapper.Map<CustomScriptDto>(scriptversion);
    _checksumValidator.UpdateChecksum(dto);
    return dto.Checksum;
  }

  internal static ZipArchive CreateScriptExportArchive(Stream output)
  {
    // Creation and opening use the same ExportScriptKey, so archives written here can be read by
    // OpenScriptExportArchive.
    return CryptedArchive.Create(output, ExportScriptKey);
  }

  internal static ZipArchive OpenScriptExportArchive(Stream input)
  {
    return CryptedArchive.Open(input, ExportScriptKey);
  }

  private Result<Dictionary<Guid, List<ScriptDocumentationExportFile>>> LoadDocumentationByScript(bool includeDocumentation, IEnumerable<Guid> scriptIds)
  {
    // When documentation is disabled or there are no ids, an empty map is returned without calling
    // the documentation service.
    if (!includeDocumentation)
      return new Dictionary<Guid, List<ScriptDocumentationExportFile>>();

    var orderedIds = scriptIds.ToList();
    if (orderedIds.Count == 0)
      return new Dictionary<Guid, List<ScriptDocumentationExportFile>>();

    var (error, files) = _scriptDocumentationService.LoadExportableFiles(orderedIds);
    if (error != null) return error;

    // A null file list from the service also yields an empty map. Files are grouped by their
    // ScriptId for lookup per script.
    return (files ??= new List<ScriptDocumentationExportFile>())
      .GroupBy(file => file.ScriptId)
      .ToDictionary(group => group.Key, group => group.ToList());
  }

  private static void AddDocumentationEntries(ZipArchive archive,
    IReadOnlyDictionary<Guid, List<ScriptDocumentationExportFile>> documentationByScript,
    Guid scriptId,
    string docsFolderPrefix,
    CompressionLevel? compressionLevel = null)
  {
    // A script without documentation adds no entries.
    if (!documentationByScript.TryGetValue(scriptId, out var files))
      return;

    foreach (var file in files)
    {
      if (string.IsNullOrEmpty(file.FileName) || file.Data == null)
        continue;

      // The prefix is concatenated as is: "docs/" with "a.pdf" gives "docs/a.pdf", but "docs"
      // would give "docsa.pdf". Files with an empty name or null data are skipped before this
      // point.
      var entryPath = docsFolderPrefix + file.FileName;
      if (compressionLevel.HasValue)
        archive.PutNextEntry(compressionLevel.Value, entryPath, file.Data);
      else
        archive.PutNextEntry(entryPath, file.Data);
    }
  }

  private static List<ScriptDocumentationArchiveFile> ReadDocumentationEntries(ZipArchive archive)
  {
    var docFiles = new List<ScriptDocumentationArchiveFile>();
    foreach (var entry in archive.Entries)
    {
      // Directory entries have an empty Name and are skipped, as are paths the helper does not
      // recognise as script documentation.
      if (string.IsNullOrEmpty(entry.Name))
        continue;

      if (!ScriptDocumentationArchiveHelper.TryParseScriptDocsEntry(entry.FullName, out var scriptType, out var scriptName, out var fileName))
        continue;

      using var memoryStream = new MemoryStream();
      entry.Extract(memoryStream);

      docFiles.Add(new ScriptDocumentationArchiveFile
      {
        ScriptType = scriptType,
        ScriptName = scriptName,
        FileName = fileName,
        Data = memoryStream.ToArray()
      });
    }

    return docFiles;
  }

  private List<Error> ImportDocumentationForImportedScripts(IEnumerable<(string ScriptName, string ScriptType, Guid ScriptId)> importedScripts,
    List<ScriptDocumentationArchiveFile> documentationFiles)
  {
    // Without documentation files, no import calls are made and the error list is empty.
    if (documentationFiles == null || documentationFiles.Count <= 0)
      return new List<Error>();

    var errors = new List<Error>();

    foreach (var imported in importedScripts)
    {
      // Entries without a key or name cannot be linked to a stored script, so they are skipped.
      if (imported.ScriptId == Guid.Empty || string.IsNullOrEmpty(imported.ScriptName))
        continue;

      // A file belongs to a script only if both name and type match, ignoring case. A file whose
      // type differs from the imported type string is never attached.
      var files = documentationFiles
        .Where(file => string.Equals(file.ScriptName, imported.ScriptName, StringComparison.OrdinalIgnoreCase)
                       && string.Equals(file.ScriptType, imported.ScriptType, StringComparison.OrdinalIgnoreCase))
        .Select(file => new ScriptDocumentationExportFile
        {
          ScriptId = imported.ScriptId,
          FileName = file.FileName,
          Data = file.Data
        })
        .ToList();

      if (files == null || files.Count <= 0)
        continue;

      var importResult = _scriptDocumentationService.ImportFiles(new ImportScriptDocumentationFilesArgs
      {
        ScriptId = imported.ScriptId,
        Files = files
      });

      var error = importResult as Error;
      if (error != null)
      {
        // Failures do not stop the loop; each is reported with its script path, for example
        // "Element/MyScript: message".
        errors.Add(new Error($"{imported.ScriptType}/{imported.ScriptName}: {error.ShortMessage}"));
      }
    }

    return errors;
  }
}
