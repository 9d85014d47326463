/*
 * Moves customising data between databases and archives: customisation texts and translations as
 * encrypted zip entries, configurator maintenance data, whole databases through a backup helper,
 * and proposals as an AES-encrypted zip. Most methods open their own context from _dbFactory, so
 * calls do not share database state. ExportProposalAsync chooses the proposals, writes each into
 * the archive through AddProposalToExport and records one result per proposal. It then calls
 * WriteExportInformation on the same archive and context to add a summary of the successful ones.
 * Failures are returned as result objects rather than thrown, and a failed proposal does not stop
 * the others.
 */
using System.Data;
using System.IO.Compression;
using System.Security.Cryptography;
using AutoMapper;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.FileManagementHelper.Helper;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using static ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.Map;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SqlServerAndDatabaseHelper.IndependentDatabaseBackupHelper;
using ZENSANIA.SqlServerAndDatabaseHelper.IndependentDatabaseBackupHelper.Model;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService : ServiceBase, IImportExportService
{
    private const string CheckoutScriptExportKey = "CHECKOUT_SCRIPT_EXPORT_KEY_PLACEHOLDER";
    private const string CustomisationExportKey = "CUSTOMISATION_EXPORT_KEY_PLACEHOLDER";
    private const string ExportScriptKey = "EXPORT_SCRIPT_KEY_PLACEHOLDER";
    private const string SupportKey = "SUPPORT_KEY_PLACEHOLDER";
    
    private readonly ChecksumValidator _checksumValidator;
    private readonly IClientCommunicationService _clientCommunicationService;
    private readonly ICompaniesAndPersonsService _companiesAndPersonsService;
    private readonly IConfiguratorMaintenanceService _configuratorMaintenanceService;
    private readonly IConstructionKitService _constructionKitService;
    private readonly LeegooContextFactory _dbFactory;
    private readonly IElementsService _elementsService;
    private readonly ILBUsersService _lbUsersService;
    private readonly IProgramEventService _programEventService;
    private readonly IProposalService _proposalService;
    private readonly IScriptingService _scriptingService;
    private readonly IServerValidator _serverValidator;
    private readonly IScriptDocumentationService _scriptDocumentationService;
    private readonly ISysSettingsService _sysSettingsService;

    /// <summary>
    /// Interpolating the Assembly object uses its ToString, which gives the full display name of
    /// the executing assembly. The text becomes the archive comment of customisation exports.
    /// </summary>
    private static string ExportComment => $"Leegoo Customisation Export Version (1) Leegoo Version({System.Reflection.Assembly.GetExecutingAssembly()})";

    public ImportExportService(
        ICompaniesAndPersonsService companiesAndPersonsService, 
        IConfiguratorMaintenanceService configuratorMaintenanceService, 
        IConstructionKitService constructionKitService, 
        IElementsService elementsService, 
        ILBUsersService lbUsersService, 
        IProposalService proposalService, 
        IProgramEventService programEventService, 
        ISysSettingsService sysSettingsService, 
        IScriptingService scriptingService, 
        IServerValidator serverValidator, 
        IClientCommunicationService clientCommunicationService, 
        IIdentityService identityService, 
        LeegooContextFactory dbFactory,
        ChecksumValidator checksumValidator,
        IScriptDocumentationService scriptDocumentationService) : base(identityService)
    {
        _scriptingService = scriptingService;
        _companiesAndPersonsService = companiesAndPersonsService;
        _configuratorMaintenanceService = configuratorMaintenanceService;
        _constructionKitService = constructionKitService;
        _programEventService = programEventService;
        _elementsService = elementsService;
        _lbUsersService = lbUsersService;
        _proposalService = proposalService;
        _sysSettingsService = sysSettingsService;
        _serverValidator = serverValidator;
        _clientCommunicationService = clientCommunicationService;
        _dbFactory = dbFactory;
        _checksumValidator = checksumValidator;
        _scriptDocumentationService = scriptDocumentationService;
        
        LogManager.GetCurrentClassLogger();
    }

    public ConfiguratorMaintenanceImportInfo ExportConfiguratorTranslations(ConfiguratorTranslationSettings configuratorTranslationSettings)
    {
        // A new transfer object is built per call, so no translation state survives between
        // exports and imports.
        ConfiguratorTranslationTransfer configuratorTranslationTransfer = new ConfiguratorTranslationTransfer(_configuratorMaintenanceService, _sysSettingsService, IdentityService);
        return configuratorTranslationTransfer.RunExport(configuratorTranslationSettings);
    }

    /// <summary>
    /// Returns the archive bytes, or null when anything throws; in both cases returnParameter tells
    /// the caller which it is and carries the exception.
    /// </summary>
    public byte[] ExportCustomisationTexts(out ExportCustomisationReturnParameter returnParameter)
    {
        try
        {
            using var memoryStream = new MemoryStream();

            // The archive must be disposed before memoryStream.ToArray below, so that every entry
            // and the closing zip structures are in the buffer when it is copied.
            using (var archive = CryptedArchive.Create(memoryStream, CustomisationExportKey))
            {
                archive.Comment = ExportComment;
                using var dbContext = _dbFactory.Create();
                {
                    using var exportDs = new DataSet();
                    // The order here only sets the order of entries; the import finds tables by
                    // name, not by position.
                    exportDs.Tables.Add(DatatableObjectConverter.CreateDatatableFromList(dbContext.SYS_CUSTOMLOCALISATIONKP.ToList()));
                    exportDs.Tables.Add(DatatableObjectConverter.CreateDatatableFromList(dbContext.SYS_CUSTOMLOCALISATION.ToList()));

                    foreach (DataTable table in exportDs.Tables)
                    {
                        using var tableMemoryStream = new MemoryStream();
                        using (var tableStreamWriter = new StreamWriter(tableMemoryStream))
                        {
                            // The schema is written with the data so that ReadXml on import
                            // restores the table name and column types without further
                            // information.
                            table.WriteXml(tableStreamWriter, XmlWriteMode.WriteSchema);
                            tableStreamWriter.Flush();
                            var content = tableMemoryStream.ToArray();
                            // Each table becomes one entry named after its table name plus ".xml",
                            // which is what ImportCustomisationTexts filters on and looks up.
                            archive.PutNextEntry(CompressionLevel.SmallestSize, table.TableName + ".xml", content);
                        }
                    }
                }
            }

            returnParameter = new ExportCustomisationReturnParameter
            {
                Successful = true
            };
            return memoryStream.ToArray();
        }
        catch (Exception ex)
        {
            returnParameter = new ExportCustomisationReturnParameter{
                Successful = false,
                Exception = ex
            };
            return null;            
        }
    }

    public ConfiguratorMaintenanceImportInfo ImportConfiguratorMaintenanceDataFromFile(byte[] fileData)
    {
        // The data protection text setting is read here and handed to the importer, which receives
        // all its services and the raw file through its constructor.
        var dataProtectionText = _sysSettingsService.GetParameterValue(SysSettingsParameter.DataProtectionText); 
        ConfiguratorMaintenanceDataImporter configuratorMaintenanceDataImporter = new ConfiguratorMaintenanceDataImporter(
            _configuratorMaintenanceService, 
            _elementsService, 
            _constructionKitService, 
            IdentityService,
            dataProtectionText,
            fileData);
        configuratorMaintenanceDataImporter.RunImport();
        return configuratorMaintenanceDataImporter.ConfiguratorMaintenanceImportInfo;
    }
    
    public ConfiguratorMaintenanceImportInfo ImportConfiguratorTranslations(byte[] fileData)
    {
        ConfiguratorTranslationTransfer configuratorTranslationTransfer = new ConfiguratorTranslationTransfer(_configuratorMaintenanceService, _sysSettingsService, IdentityService);
        return configuratorTranslationTransfer.RunImport(fileData);
    }

    /// <summary>
    /// Replaces the entire contents of both customisation tables with the archive's contents, and
    /// returns failure with the exception instead of throwing.
    /// </summary>
    public ImportCustomisationReturnParameter ImportCustomisationTexts(byte[] importFile)
    {
        try
        {
            // The same key as the export is used, so only archives made by
            // ExportCustomisationTexts or with that key can be opened.
            ZipArchive zipArchive = CryptedArchive.Open(new MemoryStream(importFile), CustomisationExportKey);
            
            DataSet importDs = new DataSet();
            
            // Entries not ending in ".xml" are ignored; each table takes its name from the schema
            // embedded by the export.
            foreach (ZipArchiveEntry entry in zipArchive.Entries.Where(x => x.FullName.EndsWith(".xml")))
            {
                using (var entryStream = entry.Open())
                {
                    var dataTable = new DataTable();
                    dataTable.ReadXml(entryStream);
                    importDs.Tables.Add(dataTable);
                }
            }

            // Tables are looked up by entity name; a missing entry makes the indexer return null
            // for that table.
            var entities = new ImportExportCustomisationEntityLists
            {
                SYS_CUSTOMLOCALISATIONKP = DatatableObjectConverter.CreateObjectListFromDatatable<SYS_CUSTOMLOCALISATIONKP>(importDs.Tables[$"{nameof(SYS_CUSTOMLOCALISATIONKP)}"]),
                SYS_CUSTOMLOCALISATION = DatatableObjectConverter.CreateObjectListFromDatatable<SYS_CUSTOMLOCALISATION>(importDs.Tables[$"{nameof(SYS_CUSTOMLOCALISATION)}"])
            };

            using (var dbContext = _dbFactory.Create())
            {
                // Deletes and inserts run in one transaction: if anything throws before Commit,
                // the transaction is disposed uncommitted and both tables keep their old rows.
                using var transaction = dbContext.Database.BeginTransaction();
                dbContext.SYS_CUSTOMLOCALISATION.RemoveRange(dbContext.SYS_CUSTOMLOCALISATION);
                dbContext.SYS_CUSTOMLOCALISATIONKP.RemoveRange(dbContext.SYS_CUSTOMLOCALISATIONKP);
                // Saving the deletions first means the tracked deleted rows are gone before new
                // rows with possibly the same keys are added.
                dbContext.SaveChanges();

                dbContext.SYS_CUSTOMLOCALISATION.AddRange(entities.SYS_CUSTOMLOCALISATION);
                dbContext.SYS_CUSTOMLOCALISATIONKP.AddRange(entities.SYS_CUSTOMLOCALISATIONKP);
                dbContext.SaveChanges();
                transaction.Commit();
            }

            return new ImportCustomisationReturnParameter
            {
                Successful = true
            };
        }
        catch (Exception ex)
        {
            return new ImportCustomisationReturnParameter
            {
                Exception = ex,
                Successful = false
            };
        }
    }

    /// <summary>
    /// Checks permission, then runs a standalone SQL backup of the current database to
    /// parameter.ExportPath and returns its result; any exception becomes an Error.
    /// </summary>
    public OperationResult ExportDatabase(ExportDatabaseParameters parameter)
    {
        // Declared outside the try so the progress lambda below can capture it for its display
        // text.
        string databaseName;
        try
        {
            // validation
            if (!_serverValidator.ValidataCanExportDatabase(out var exception))
            {
                return new OperationResult(false, "NoPermission", exception);
            }
            
            using var connection = new SqlConnection(DataRepository.Provider.ConnectionString);
            string currentConnectionString = DataRepository.Provider.CurrentDatabase.ConnectionString;
            // The database name is taken from the Initial Catalog of the current connection
            // string, while the connection itself uses the provider's base connection string.
            databaseName = new SqlConnectionStringBuilder(currentConnectionString).InitialCatalog;
                    
            var backupDatabaseSettings = new IndependentSqlBackupSettings(parameter.ExportPath, connection, databaseName);
            // Exclusion settings are applied only when not exporting everything; in All mode the
            // ExcludeTablesString from the parameters is ignored.
            if (parameter.ExportMode != DatabaseExportMode.All)
            {
                backupDatabaseSettings.ExcludeTablesString = parameter.ExludeTablesString;
                backupDatabaseSettings.ExcludeTablesStringType = LbMapper.Map<ZENSANIA.SqlServerAndDatabaseHelper.Model.Enums.ExcludeStringType>(parameter.ExcludeType);
            }

#pragma warning disable CS0618 // Typ oder Element ist veraltet
            var progressHandler = new System.Action<int>(i =>
            {
                _clientCommunicationService.SetBusyIndicator(new BusyIndicatorState
                {
                    IsBusy = true, 
                    Percentage = i, 
                    Text = $"Export »{databaseName}« - {i}%",
                }, translate: false);
            });
#pragma warning restore CS0618 // Typ oder Element ist veraltet
            var backupper = new IndependendBackupper(null, progressHandler);
            return backupper.Backup(backupDatabaseSettings);
        }
        catch (Exception exception)
        {
            return new Error(exception);
        }
    }

    /// <inheritdoc />
    public async Task<Result<ExportResult>> ExportProposalAsync(ExportProposalParameters parameters) 
    {
        try
        {
            var result = new ExportResult();

            await using var dbContext = _dbFactory.Create();

            // Explicit proposal IDs win; only when none are given are all proposals of
            // parameters.ProjectID exported.
            var proposalsToExport = 
                parameters.ProposalIds.HasItems()
                    ? parameters.ProposalIds
                    : dbContext.Proposal
                        .Where(x => x.InternalProjectID == parameters.ProjectID)
                        .Select(x => x.InternalProposalID)
                        .ToList();


            // Taken before the empty check, but the empty case returns before any division by
            // count happens.
            var count = proposalsToExport.Count;
            
            // The archive key is fetched before the other checks, so its failure is reported even
            // when no proposals or user are present.
            var customerIdKeyResult = await this.GetKeyForArchive();
            if(!customerIdKeyResult.Successful)
            {
                return new Error<ExportResult>(customerIdKeyResult);
            }
            
				
            if(!proposalsToExport.HasItems())
            {
                return new Error<ExportResult>("No proposals to export.");
            }

            
            if (!this.IdentityService.LoginUserID.HasValue)
            {
                return new Error<ExportResult>("No user logged in.");
            }

                 
            if (customerIdKeyResult.Value == null) 
                return new Error<ExportResult>("No customer ID provided or set in the app settings. This is required for encryption of the export files.");
            
            // The proposal archive is encrypted with the customer key from GetKeyForArchive and
            // the base64 IV from the app settings; an import needs the same pair to read it.
            var aes = Aes.Create();

            // A file path takes precedence over the caller's stream; only a created file is
            // disposed here, the caller's stream is disposed too through this using.
            await using Stream outputblub = parameters.ExportFilePath != null
                ? new FileStream(parameters.ExportFilePath, FileMode.Create)
                : parameters.Stream;
            var cryptoStream = new CryptoStream(outputblub, aes.CreateEncryptor(customerIdKeyResult.Value, Convert.FromBase64String(StaticData.AppSettings.ExportIvKey)), CryptoStreamMode.Write);

            // Layering is zip over CryptoStream over output, so each entry is compressed before it
            // is encrypted.
            var archive = new ZipArchive(cryptoStream, ZipArchiveMode.Create);

            // Starts at 1 so the progress for the last proposal is exactly 100; e.g. the 3rd of 8
            // gives 100*3/8 = 37 by integer division.
            int currentProposalCount = 1;
            foreach (var internalProposalId in proposalsToExport)
            {
                if(parameters.ProgressUpdate != null)
                {
                    var progressUpdate = new ProgressUpdate(
                        100 * currentProposalCount / count,
                        $"Exporting proposal {currentProposalCount} of {count}"
                    )
                    {
                        TranslationTerm = new TranslationTerm("MSG_ExportingProposal", currentProposalCount, count)
                    };
                    // The update is wrapped in a completed task because the callback takes a Task
                    // of ProgressUpdate.
                    parameters.ProgressUpdate(Task.FromResult(progressUpdate));
                }


                try
                {
                    Result<ProposalExportResult> proposalExportResult = await this.AddProposalToExport(internalProposalId, parameters, archive, result, currentProposalCount, count);
                    if (!proposalExportResult.Successful)
                    {
                        // Short and detailed messages are joined with a space; the detailed one is
                        // added only when it has text.
                        string error = proposalExportResult.ShortMessage ?? "";
                        if (!string.IsNullOrWhiteSpace(proposalExportResult.DetailedMessage))
                        {
                            error = error + " " + proposalExportResult.DetailedMessage;
                        }

                        // A failed result may come without a value, so one is created and given at
                        // least the proposal ID, keeping every proposal represented in
                        // ProposalExportResults.
                        proposalExportResult.Value ??= new ProposalExportResult();
                        proposalExportResult.Value.Log(error, LogEntry.LogType.Error);
                        proposalExportResult.Value.Result = new Error(proposalExportResult);
                        proposalExportResult.Value.ProposalInfo ??= new ExportedProposalInfo
                        {
                            InternalProposalID = internalProposalId,
                            ProposalID = internalProposalId.ToString()
                        };

                        result.ProposalExportResults.Add(proposalExportResult.Value);
                    }
                    else
                    {
                        result.ProposalExportResults.Add(proposalExportResult.Value);
                    }

                }
                catch (Exception e)
                {
                    // An entry for this proposal may already exist if it was recorded before the
                    // exception; it is then marked failed instead of adding a second one.
                    var proposalExportResult = result.ProposalExportResults.FirstOrDefault(x => x.ProposalInfo.InternalProposalID == internalProposalId);
                    if (proposalExportResult != null)
                    {
                        proposalExportResult.Result = new Error(e, true);
                        proposalExportResult.ProposalInfo.Failed = true;
                        proposalExportResult.LogEntries.Add(new LogEntry(LogEntry.LogType.Warning, e.Message));
                        proposalExportResult.LogEntries.Add(new LogEntry(LogEntry.LogType.Trace, e.StackTrace));
                    }
                    else
                    {
                        // Otherwise a new failed entry is built with the message as a warning and
                        // the stack trace as a trace entry.
                        proposalExportResult = new ProposalExportResult
                        {
                            Result = new Error(e, true),
                            LogEntries =
                            {
                                new LogEntry(LogEntry.LogType.Warning, e.Message),
                                new LogEntry(LogEntry.LogType.Trace, e.StackTrace)
                            },
                            ProposalInfo = new ExportedProposalInfo
                            {
                                InternalProposalID = internalProposalId,
                                ProposalID = internalProposalId.ToString(),
                                Failed = true
                            }
                        };
                        result.ProposalExportResults.Add(proposalExportResult);
                        result.Log($"Error exporting proposal {internalProposalId}.", LogEntry.LogType.Error);
                        result.Log(e.Message, LogEntry.LogType.Error);
                    }

                }
                

                currentProposalCount++;
            }
  
            // Runs after the loop so the summary lists only proposals whose results are
            // successful.
            var exportInfoResult = await this.WriteExportInformation(result, dbContext, archive);
            
            if(!exportInfoResult.Successful)
            {
                result.Log(exportInfoResult.ShortMessage, LogEntry.LogType.Error);
                return new Error<ExportResult>(exportInfoResult.ShortMessage, exportInfoResult.DetailedMessage);
            }


            aes.Dispose();
            // The archive is disposed before the crypto stream so the zip's closing directory is
            // written through the encryptor, and the crypto stream's disposal then writes the
            // final padded block.
            archive.Dispose();
            await cryptoStream.DisposeAsync();

            return new Ok<ExportResult>(result);
        }
        catch (Exception ex)
        {
            // Removes a partly written file after a failure; with no path, File.Exists returns
            // false and the caller's stream is left as it is.
            if(File.Exists(parameters.ExportFilePath))
            {
                File.Delete(parameters.ExportFilePath);
            }
                
            return new Error<ExportResult>(ex);
        }
    }
}
