/*
 * Imports localisation data into the database, either from files in a language table directory or
 * from a downloaded localisation export. ImportLanguageTableFromFileDirectory first resolves the
 * directory through ProbeForLanguageTablePath and SetLanguageTableFullPath. If Localization.locex
 * is present, it imports every .locex* file, but only when the files' combined SHA-1 hash differs
 * from the stored one or the table is empty. Otherwise it falls back to a legacy XML import gated
 * by a version number. Progress is recorded in system event log entries keyed by the event name
 * constants, and the instance fields carry state between calls, so the private steps must run in
 * the order the public methods use.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.LB;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.SerializeHelper.Model;
using ZENSANIA.SerializeHelper.Serializers;
using ZENSANIA.SqlDataStructureHelper.Helper;
using System.Security.Cryptography;
using System;
using System.IO.Compression;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DAC
{
   internal class LanguageTableUpdater
   {
      /// <summary>
      /// Event names used as keys for system event log entries; each entry keeps its value in
      /// Data1.
      /// </summary>
      private const string EventNameLanguageTableLastImport = "LanguageTableLastImport";
      private const string EventNameLanguageTableLastImportHash = "LanguageTableLastImportHash";
      private const string EventNameLanguageTableVersion = "LanguageTableVersion";
      /// <summary>
      /// Gives a 14-digit UTC timestamp running from year down to second, written in invariant
      /// culture.
      /// </summary>
      private const string LastImportFormat = "yyyyMMddHHmmss";
      private const string LocalizationFileName = "Localization.locex";
      private const string XmlLanguageTableInfoFileName = "LanguageTableInfo.xml";
      private readonly CustomLocalisationService _customLocalisationService;
      private readonly ILogwatchService _logwatch;
      /// <summary>
      /// Stays null until SetLanguageTableFullPath succeeds; every path-building method reads it.
      /// </summary>
      private string _languageTableFullPath;
      /// <summary>
      /// Written by CheckLanguageTableWithLegacyXML and later read by
      /// UpdateLanguageVersionSystemEvents.
      /// </summary>
      private int _languageTableVersionFromXml;
      private SystemEventLog _sytemEventLogLanguageTable;
      private readonly IIdentityService _identityService;

      public LanguageTableUpdater(CustomLocalisationService customLocalisationService, IIdentityService identityService, ILogwatchService logwatch)
      {
         _customLocalisationService = customLocalisationService;
         _identityService = identityService;
         _logwatch = logwatch;
      }

      /// <summary>
      /// Returns null both on success and when there is nothing to import, for example when no
      /// directory is found; it returns a CoreErrorInfo only on failure.
      /// </summary>
      internal CoreErrorInfo ImportLanguageTableFromFileDirectory()
      {
         if (SetLanguageTableFullPath() == false)
            return null;

         var localizationFilePath = Path.Combine(_languageTableFullPath, LocalizationFileName);

         if (File.Exists(localizationFilePath))
         {
            // The pattern also matches Localization.locex itself, so the core file and any plugin
            // files are hashed and imported together.
            var files = Directory.GetFiles(_languageTableFullPath, "*.locex*");

            var result = ImportLocalizationFilesIfNewer(files);

            if (result.Successful)
               return null;

            var exception = result.GetException();

            // Some failed results carry no exception, so one is built from the short and detailed
            // messages.
            if (exception == null)
               return new CoreErrorInfo(new Exception(result.ShortMessage + "\n" + result.DetailedMessage));

            return new CoreErrorInfo(exception);
         }

         // === LEGACY XML IMPORT ===
         try
         {
            // The legacy tables are imported only when the XML version is newer than the stored
            // one.
            if (CheckLanguageTableWithLegacyXML() == false)
               return null;

            ImportTableFromXml("SYS_LOCALISATIONKP");
            ImportTableFromXml("SYS_LOCALISATION");
            // The version is stored only after both tables import; if an import throws, this is
            // skipped and the next run tries again.
            UpdateLanguageVersionSystemEvents();
         }
         catch (Exception ex)
         {
            return new CoreErrorInfo(ex);
         }

         return null;
      }

      /// <summary>
      /// Fails early when no customer id is configured; an error from the import step is wrapped
      /// into a CoreErrorInfo.
      /// </summary>
      internal CoreErrorInfo ImportLanguageFromLocalizationExport()
      {
         using (var conHelper = new EspConnectionHelper())
         {
            if (conHelper.CustomerId == Guid.Empty)
               return new CoreErrorInfo(new Exception("CustomerID not set"));

            var tableResult = conHelper.DownloadLeegooLanguageTable();

            if (tableResult.Successful)
            {
               var importResult = _identityService.Repository<ILanguageTableHeadersRepository>().ImportTableLocalizationFile(tableResult.Value.LocalizationExport);

               if (!importResult.Successful)
               {
                  return new CoreErrorInfo(importResult.GetException());
               }
            }

            return null;
         }
      }

      // ############################### PRIVATE #######################

      private Result ImportLocalizationFilesIfNewer(string[] files)
      {
         // Computed before anything is imported, so the stored hash matches exactly the file set
         // that was processed.
         var currentCombinedHash = GetCombinedHash(files);

         var lastHashSysLog = DataRepository.Repository<ISystemEventLogsRepository>(_identityService.ToCoreStartupInfo()).LoadByEventName(EventNameLanguageTableLastImportHash)
                              .FirstOrDefault();

         _identityService.Repository<ILanguageTableHeadersRepository>().CheckIfLanguageTableIsEmpty(out var tableIsEmpty);

         // Skips the import only when both conditions hold; an empty table forces a reimport even
         // if the files are unchanged.
         if (currentCombinedHash == lastHashSysLog?.Data1 && tableIsEmpty == false)
            return new Ok();

         // Loaded before the loop so that LogImportToDb can update an existing entry instead of
         // adding a second one.
         var lastImportSysLog = DataRepository.Repository<ISystemEventLogsRepository>(_identityService.ToCoreStartupInfo()).LoadByEventName(EventNameLanguageTableLastImport)
                                .FirstOrDefault();

         foreach (var file in files)
         {
            // The core file goes through the binary deserializer, and every other file is read as
            // plugin JSON. The async plugin import is blocked on synchronously.
            Result result = Path.GetFileName(file) == LocalizationFileName
                               ? ImportCoreLocalizations(file)
                               : Task.Run(() => ImportPluginLocalizations(file)).GetAwaiter().GetResult();

            // Stops at the first failure without calling LogImportToDb, so the old hash stays and
            // all files are imported again next time.
            if (!result.Successful)
               return result;
         }

         LogImportToDb(lastImportSysLog, lastHashSysLog, currentCombinedHash);

         return new Ok();
      }

      private Result ImportCoreLocalizations(string file)
      {
         var deserializationResult = BinarySerializer.Deserialize<LocalizationExport>(file, BinarySerializeMethod.XmlNet);

         if (deserializationResult.Successful == false)
            return new Error(deserializationResult);

         var result = _identityService.Repository<ILanguageTableHeadersRepository>().ImportTableLocalizationFile(deserializationResult.Value);

         if (!result.Successful)
            return new Error(result);

         return new Ok();
      }

      private async Task<Result> ImportPluginLocalizations(string file)
      {
         // The logwatch scope is disposed when the method returns, after the import has been
         // awaited.
         using var logwatch = _logwatch.Create($"Imported plugin localizations from '{file}'");

         var jsonData = await File.ReadAllTextAsync(file);
         var args = new ImportPluginLocaltisationsArgs
         {
            CleanImport = true, // clean import, as we are importing into one of modules/plugins, and it must contain all the IDs
            JsonData = jsonData
         };

         return await _customLocalisationService.ImportPluginLocalisations(args);
      }

      /// <summary>
      /// Creates either event entry with a new GUID if it does not exist yet, then writes the
      /// current UTC time and the hash into Data1.
      /// </summary>
      private void LogImportToDb(SystemEventLog lastImportSysLog, SystemEventLog lastHashSysLog, string hash)
      {
         if (lastImportSysLog == null)
         {
            lastImportSysLog = new SystemEventLog
                               {
                                  SystemLogID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                                  Event = EventNameLanguageTableLastImport,
                               };
         }

         lastImportSysLog.Data1 = DateTime.UtcNow.ToString(LastImportFormat, CultureInfo.InvariantCulture);
         _identityService.Repository<ISystemEventLogsRepository>().Save(lastImportSysLog);

         if (lastHashSysLog == null)
         {
            lastHashSysLog = new SystemEventLog
                             {
                                SystemLogID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                                Event = EventNameLanguageTableLastImportHash,
                             };
         }

         lastHashSysLog.Data1 = hash;
         _identityService.Repository<ISystemEventLogsRepository>().Save(lastHashSysLog);
      }

      /// <summary>
      /// Sorts the paths so the result does not depend on the order Directory.GetFiles returns.
      /// Each step computes SHA1(previous combined hash followed by this file's hash); for the
      /// first file the previous value is empty, so the result is SHA1 of that file's hash. Only
      /// file contents go into the hash, so renaming a file without changing the sort order leaves
      /// it unchanged. The output uses BitConverter's hyphen-separated hex format, such as
      /// "0A-1B-…".
      /// </summary>
      private static string GetCombinedHash(IEnumerable<string> files)
      {
         byte[] combinedHash = Array.Empty<byte>();

         foreach (var file in files.OrderBy(x => x))
         {
            using var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
            using var sha1 = SHA1.Create();
            var fileHash = sha1.ComputeHash(stream);
            combinedHash = sha1.ComputeHash(combinedHash.Concat(fileHash).ToArray());
         }

         return BitConverter.ToString(combinedHash);
      }

      private string BuildXmlFileName(string tableName)
      {
         // Builds a path such as <dir>\SYS_LOCALISATION.xml, using a backslash as the separator.
         return _languageTableFullPath + "\\" + tableName + ".xml";
      }

      /// <summary>
      /// Returns true only if the XML version is strictly greater than the stored one. For example,
      /// XML 5 against stored 4 gives true, and 5 against 5 gives false. A missing LanguageTable or
      /// Version element leaves the version at 0. A non-numeric value makes int.Parse throw, and
      /// the caller's catch turns that into a CoreErrorInfo.
      /// </summary>
      private bool CheckLanguageTableWithLegacyXML()
      {
         _languageTableVersionFromXml = 0;
         var currentLanguageTableVersion = 0;

         // File exists?
         var xmlFileName = _languageTableFullPath + "\\" + XmlLanguageTableInfoFileName;

         if (File.Exists(xmlFileName) == false)
            return false;

         // read version information
         var languageTableInfo = XDocument.Load(xmlFileName)
                                          .Element("LanguageTable");

         if (languageTableInfo != null)
         {
            var languageTableVersionElement = languageTableInfo.Element("Version");

            if (languageTableVersionElement != null)
            {
               _languageTableVersionFromXml = int.Parse(languageTableVersionElement.Value);
            }
         }

         // get current version from system event log  
         _sytemEventLogLanguageTable = _identityService.Repository<ISystemEventLogsRepository>()
                                                       .LoadByEventName(EventNameLanguageTableVersion)
                                                       .FirstOrDefault();

         // When no version entry exists, the current version counts as 0.
         if (_sytemEventLogLanguageTable != null)
         {
            currentLanguageTableVersion = int.Parse(_sytemEventLogLanguageTable.Data1);
         }

         return _languageTableVersionFromXml > currentLanguageTableVersion;
      }

      private void ImportTableFromXml(string tableName)
      {
         _identityService.Repository<ILanguageTableHeadersRepository>().ImportTableFromXml(tableName, BuildXmlFileName(tableName));
      }

      /// <summary>
      /// A path beginning with a backslash is treated as relative to the application base
      /// directory. The method returns false when no path is found or the directory does not exist,
      /// which makes the caller skip the whole import.
      /// </summary>
      private bool SetLanguageTableFullPath()
      {
         var pathName = ProbeForLanguageTablePath();

         if (string.IsNullOrEmpty(pathName))
            return false;

         if (pathName.StartsWith("\\"))
            pathName = AppDomain.CurrentDomain.BaseDirectory + pathName;

         var languageTableDirectory = new DirectoryInfo(pathName);

         if (languageTableDirectory.Exists == false)
            return false;

         _languageTableFullPath = languageTableDirectory.FullName;

         return true;
      }

      /// <summary>
      /// Reuses the entry loaded by CheckLanguageTableWithLegacyXML and must run after it;
      /// otherwise a duplicate version entry could be created.
      /// </summary>
      private void UpdateLanguageVersionSystemEvents()
      {
         if (_sytemEventLogLanguageTable == null)
         {
            _sytemEventLogLanguageTable = new SystemEventLog
                                          {
                                             SystemLogID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                                             Event = EventNameLanguageTableVersion
                                          };
         }

         _sytemEventLogLanguageTable.Data1 = _languageTableVersionFromXml.ToString();
         _identityService.Repository<ISystemEventLogsRepository>().Save(_sytemEventLogLanguageTable);
      }

      /// <summary>
      /// Tries the configured path first, then a LanguageTable folder under the base directory,
      /// then one level up, then two levels up.
      /// </summary>
      private string ProbeForLanguageTablePath()
      {
         var languageTableDirectoryPath = AppSettings.LanguageTableDirectoryPath;

         // does pathName from config exist?
         if (string.IsNullOrWhiteSpace(languageTableDirectoryPath) == false && Directory.Exists(languageTableDirectoryPath))
            return languageTableDirectoryPath;

         var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;

         // for server
         if (Directory.Exists(Path.Combine(baseDirectory, "LanguageTable")))
            return Path.Combine(baseDirectory, "LanguageTable");

         // for backoffice
         if (Directory.Exists(Path.Combine(baseDirectory, "..\\LanguageTable")))
            return Path.Combine(baseDirectory, "..\\LanguageTable");

         // in case the server is started standalone
         if (Directory.Exists(Path.Combine(baseDirectory, "..\\..\\LanguageTable")))
            return Path.Combine(baseDirectory, "..\\..\\LanguageTable");

         // for tests
         if (Directory.Exists(Path.Combine(baseDirectory, "..\\..\\LanguageTable")))
            return Path.Combine(baseDirectory, "..\\..\\LanguageTable");

         // Falls back to the configured value even when it did not match an existing directory.
         // SetLanguageTableFullPath then rejects it if it is empty, or resolves it against the
         // base directory if it starts with a backslash.
         return languageTableDirectoryPath;
      }
   }
}
