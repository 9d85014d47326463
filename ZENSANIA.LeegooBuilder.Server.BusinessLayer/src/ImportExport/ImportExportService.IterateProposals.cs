/*
 * Checks, converts and imports proposal files for the import/export service.
 * CheckIfProposalsExistWithTransactionAsync matches each exported proposal to a stored one by
 * customer and external number. It returns duplicate-dialog data holding the formatted internal
 * number and version, read from the file when no proposal object came with the request.
 * IterateProposalsAsync processes a list of file paths one at a time: it either rewrites a file
 * for a desired release, or checks that the release appears in the file and runs the version
 * updater on it. ImportConfigTablesFromLeegoon runs the module configuration updater on one file.
 * Each method resolves its own Entity from EntitiesContainer and disposes it when it ends.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.Configurations.Json;
using ZENSANIA.DataTransfer.DTO.DataImports;
using Autofac;
using Autofac.Core;
using Autofac.Features.OwnedInstances;
using ZENSANIA.auto2do.Administration.api_2DOJobManager.Logic;
using ZENSANIA.DataTransfer.DTO.DataImportsOrExports;
using ZENSANIA.DataTransfer.DTO.Forms.SystemConfiguration;
using ZENSANIA.DataTransfer.DTO.Proposals;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.CloseProposal;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.Proposals;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.Scripts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.UiConfigurations;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Types;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Wrappers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.FormsAndEditors;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ProposalOperations.Formatters;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Abstractions.Dao;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.People;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.ProposalOperations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.People;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.ProposalOperations;
using ZENSANIA.LicenseManagement;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService.Auth;
using ZENSANIA.SerializeHelper;
using ZENSANIA.SqlDataStructureHelper;
using Aspose.Words.Tables;
using Autofac;
using Autofac.Core;
using Autofac.Features.OwnedInstances;
using ClosedXML.Excel;
using ZENSANIA.auto2do.Configurations.api_ModuleConfigurationUpdaterManager.Logic;
using ZENSANIA.auto2do.Configurations.api_ModuleConfigurationUpdaterManager.Types.WorkingSession;
using ZENSANIA.auto2do.Files.Import.ConfigurationUpdater.Logic;
using ZENSANIA.auto2do.Files.Import.MultipleProposalImporter.Types;
using ZENSANIA.auto2do.Files.Import.ProposalImporter;
using ZENSANIA.auto2do.Files.Import.ProposalImporter.Types;
using ZENSANIA.auto2do.Files.Import.ProposalImporter.Types.ImportMessages;
using ZENSANIA.auto2do.Files.Import.ProposalImporter.Types.Json.UserConfiguration;
using ZENSANIA.auto2do.Files.XmlHelper;
using ZENSANIA.BusinessRegulations;
using ZENSANIA.CsvHelper.Configuration;
using ZENSANIA.EntityHelpers;
using ZENSANIA.ExtendedObjectsHelper;
using ZENSANIA.FileSystemHelper;
using ZENSANIA.FuzzyLogicAndMath;
using ZENSANIA.LeegooBuilder.BusinessLayer.ImportExport.ImportConfigurationUpdater;
using ZENSANIA.LeegooBuilder.BusinessLayer.Mailer;
using ZENSANIA.LeegooBuilder.BusinessLayer.Serializer;
using ZENSANIA.LeegooBuilder.DataAccessLayer;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ProposalOperations.Customers;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ProposalOperations.Proposal;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ProposalOperations.TagsConfiguration;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security.PermissionSetProvider;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security.ProposalsSecurity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Viewer;
using ZENSANIA.LeegooBuilder.Server.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.Dialogs.CLA;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.Dialogs.Common;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.Dialogs.ConfigurationAdmin;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.Dialogs.CorrectionLFChange;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.Dialogs.Discounts;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.Dialogs.ImportConfigurationData.Changes;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.Dialogs.ImportExport;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.Dialogs.MassDelete;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.Dialogs.TemplatesAdministration;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.Dialogs.TreeSearchDialog;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Abstractions.Dao;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.People;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.ProposalOperations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.People;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.ProposalOperations;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.MailSender;
using ZENSANIA.SqlServerAndDatabaseHelper;using Microsoft.EntityFrameworkCore;
using Microsoft.Practices.EnterpriseLibrary.Data;
using NLog;
using Syncfusion.XlsIO;
using TXTextControl.Web.Model.Form;
using IExtensionContext = Aspose.Words.IExtensionContext;
using FilterComparison = ZENSANIA.DataTransfer.DTO.Common.FilterComparison;
using CompareWrapper = ZENSANIA.DataTransfer.DTO.Common.CompareWrapper;
using Aspose.Words.Fields;
using Autofac.Core.Lifetime;
using ZENSANIA.auto2do.Files.Import.ProposalImporter.Delegates;
using ZENSANIA.auto2do.Files.Import.ProposalImporter.Types.Json.MasterFiles;
using ZENSANIA.DataTransfer.DTO.DataImports.LegacyImport;
using ZENSANIA.DataTransfer.DTO.GlobalOperations;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Snapshots;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Users;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Snapshots;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Users;
using DatabaseEntities.Database;
using DatabaseEntities.TypeStructure;
using ZENSANIA.auto2do.Files.FixedColumnsReader.DataTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions.BusinessSync;
using ZENSANIA.LeegooBuilder.Server.DataAccess.DatabaseDiffInfrastructure;
using ZENSANIA.SqlServerAndDatabaseHelper.Parameters;
using ZENSANIA.SqlServerAndDatabaseHelper.StoredProcedureBasedOperations;
using Microsoft.Data.SqlClient;
using PrismCompatibility.Extensions.PublisherSubscriber;
using PrismCompatibility.Namespaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService : ServiceWithIdentityCheck.ServiceBase, IImportExportService
{
    /// <inheritdoc />
    public Task<Result<CheckIfProposalsExistReturnParameters>> CheckIfProposalsExistWithTransactionAsync(CheckIfProposalsExistParameters existParameters)
    {
        return ToResultAsync(async () =>
        {
            // The entity is used only to resolve each file's save path and is disposed when the
            // lambda finishes.
            await using var entity = EntitiesContainer.Resolve(new TypedParameter(typeof(IServiceBaseHelper), this.LogThis()));
            var importProposalDuplicateDialogDatas = new List<ImportProposalDuplicateDialogData>();

            foreach (var exportedProposalInfo in existParameters.ExportedProposalInfos)
            {
                // Entries lacking either the customer number or the proposal number are skipped
                // without producing any dialog data.
                if (exportedProposalInfo.CustomerNumber != null && exportedProposalInfo.ProposalNumber != null)
                {
                    // The customer is loaded by number; a null business partner id afterwards
                    // means no stored customer, so no duplicate can exist and the entry is
                    // skipped.
                    var customerCreater = new Customer(exportedProposalInfo.CustomerNumber);
                    await customerCreater.Load();
                    if (customerCreater.SYS_CUSTOMER_BUSINESSPARTNERID != null)
                    {
                        // The query runs untracked and matches on both the external proposal
                        // number and the customer's business partner id; a successful check is
                        // treated as "a matching proposal already exists".
                        var proposalExists = await ServiceChecker.CheckEntities<Proposal>(q => q.AsNoTracking().Where(z => z.NUMBER_EXTERN == exportedProposalInfo.ProposalNumber && z.SYS_CUSTOMER_BUSINESSPARTNERID == customerCreater.SYS_CUSTOMER_BUSINESSPARTNERID, 1));
                        if (proposalExists.Success)
                        {
                            // A proposal object supplied with the info is used as is; only when it
                            // is null is the file at the resolved save path opened.
                            var instance = exportedProposalInfo.Proposal;

                            var saveFilePathForImportProposal = this.WithIdentityManager.GetServiceByConnectionId<IConfigurationService>().GetSaveFilePathForImport(entity, exportedProposalInfo.FilePath);

                            if (instance == null)
                            {
                                // Path.GetExtension returns the extension including its dot, so
                                // the case labels must be compared in that form.
                                switch (Path.GetExtension(saveFilePathForImportProposal))
                                {
                                    case FileFormatExtensions.Leegoo:
                                        // The file is read as JSON and deserialised into an
                                        // Entity; First throws when that entity holds no
                                        // proposals.
                                        var json = await File.ReadAllTextAsync(saveFilePathForImportProposal);
                                        var entWithNumber = LeegooSerializer.Deserialize<Entity>(json);
                                        instance = entWithNumber.Proposals.First();
                                        break;
                                    case FileFormatExtensions.Leegoop:
                                        var leegoopService = this.WithIdentityManager.GetServiceByConnectionId<ILeegooProposalIEService>();
                                        // The callbacks passed here do nothing and return an empty
                                        // string, so messages raised while opening the file are
                                        // dropped.
                                        instance = leegoopService.OpenProposal(saveFilePathForImportProposal, e => { }, e => "");
                                        break;
                                    case FileFormatExtensions.Leegoon:
                                        var proposalAn = XmlHelper.Deserialize<VQCOperationParameterRootProposal, Proposal>(saveFilePathForImportProposal, "");
                                        instance = proposalAn.Proposal;
                                        break;
                                    default:
                                        // instance is still null in this branch, so the log entry
                                        // carries no proposal Guid; continue then skips this
                                        // entry, leaving it out of the returned list.
                                        this.DialogManager.LifecycleEnvironment?.Logger.Log($"ImportExportService.CheckIfProposalsExistAsync: unsupported file format: {exportedProposalInfo.FilePath}", LogLevel.Error, Logging.LogContextTypes.ProposalId, instance?.Guid);
                                        continue;
                                }
                            }

                            // The revision shown in the dialog is built from the internal number
                            // and version of the file's proposal, not of the proposal already
                            // stored.
                            var formatProposal = instance.FormatProposal();
                            var format = ProposalNumberFormatter.FormatterInstance.Format(formatProposal.NUMBER_INTERN, formatProposal.VERSION);

                            importProposalDuplicateDialogDatas.Add(new ImportProposalDuplicateDialogData() { ProposalInfo = exportedProposalInfo, ExistingCustomer = customerCreater.SYS_CUSTOMER_BUSINESSPARTNERID, ExistingProposalRevision = format.ToStringIfNotNull() });
                        }
                    }
                }
            }

            // An empty list means none of the supplied proposals matched a stored one.
            return new CheckIfProposalsExistReturnParameters() { ImportProposalDuplicateDialogDatas = importProposalDuplicateDialogDatas };
        }, true);
    }

    /// <summary>
    /// Not wrapped in ToResultAsync, so exceptions leave the method directly. The only return
    /// reports success true; per-file problems are attached as extra results, each flagged false.
    /// </summary>
    public async Task<Result<IterateProposalsReturnParameters>> IterateProposalsAsync(IterateProposalsParameters iterateProposalsParameters)
    {
        // The lifetime scope and the provider resolved from it live until the method returns.
        await using var lifetimeScope = EntitiesContainer.BeginLifetimeScope();
        lifetimeScope.Resolve<IDbContextProvider>("DataContextStateless");
        // One entity is shared by every file in the loop, both for the release conversion and for
        // the version updater.
        await using var entity = EntitiesContainer.Resolve<Entity>(new AutoActivateProperty(false), new TypedParameter(typeof(IServiceBaseHelper), this.LogThis()));
        var result = new List<UpdateConfigurationReturnInformations>();

        foreach (var exportedProposal in iterateProposalsParameters.ExportedProposals)
        {
            // Collected per file; the deserialisation callback and the missing-release branch both
            // append here before the list goes into the file's result entry.
            var errorMessages = new List<ProcessingMessage>();


            // The release conversion is tried only for the leegoop format and only when a
            // non-empty release number is given. If the structure check fails, or the file does
            // not deserialise to the expected root type, processing falls through to the version
            // scan below.
            if (!string.IsNullOrEmpty(iterateProposalsParameters.DesiredReleaseNumber) && Path.GetExtension(exportedProposal) == FileFormatExtensions.Leegoop)
            {
                if (this.WithIdentityManager.GetServiceByConnectionId<ILeegooProposalIEService>().CheckStructureForReleaseVersion(exportedProposal, iterateProposalsParameters.DesiredReleaseNumber))
                {
                    if (XmlHelper.Deserialize(exportedProposal) is VQCOperationParameterRootProposal proposalDeserialized)
                    {
                        var desiredVersionProvider = this.WithIdentityManager.GetServiceByConnectionId<IDesiredVersionProvider>();

                        var deserializeParameter = new DeserializeParameter();
                        // With ContinueOnError set, deserialisation does not stop at the first
                        // problem; failures reach AppVersionBuildFailed and are added to this
                        // file's message list.
                        deserializeParameter.ContinueOnError = true;
                        deserializeParameter.AppVersionBuild = desiredVersionProvider.DesiredVersionBuild;
                        deserializeParameter.AppVersionConfigurationDatabase = desiredVersionProvider.DesiredConfigurationVersion;
                        deserializeParameter.AppVersionBuildFailed = (g, errors) =>
                        {
                            errorMessages.AddRange(errors);
                        };


                        proposalDeserialized.DeserializeParameter = deserializeParameter;
                        // UpdateVersions needs the DeserializeParameter assigned on the line above
                        // before it runs.
                        proposalDeserialized.UpdateVersions(entity);
                        // The converted proposal is written next to the source under the same base
                        // name with the LeegoopZ extension; the source file is not overwritten.
                        XmlHelper.Serialize(proposalDeserialized, exportedProposal.RemoveFileExtension() + FileFormatExtensions.LeegoopZ, ". Leegooi");
                        // continue skips the scan, the updater and result.Add, so a converted file
                        // gets no entry in the returned results.
                        continue;
                    }
                }
                else
                {
                    this.DialogManager.LifecycleEnvironment?.Logger.Log($"The existing version can not be converted to DesiredReleaseNumber '{iterateProposalsParameters.DesiredReleaseNumber}'", LogLevel.Error, Logging.LogContextTypes.Proposal, exportedProposal);
                }
            }



            // A fresh operation list is created for each file and disposed when that loop
            // iteration ends.
            await using var operationList = ScriptingToolsWithLogOperationsList.New();
            var found = false;
            // With a null release number the scan is skipped and found stays false, so every file
            // then takes the error branch below. An empty string, by contrast, is scanned and
            // matches only a VERSION attribute that is itself empty.
            if (iterateProposalsParameters.DesiredReleaseNumber is not null)
            {
                var readUtil = new VqcElevatedStructureReaderUtil();
                var reader = readUtil.OpenStreamReader(exportedProposal);
                try
                {
                    // The scan first moves to the STRUCTURE_INTERN start tag, then visits each
                    // VERSION_XVCD element inside it. It stops at the first one whose VERSION
                    // attribute equals the desired release exactly. For a desired "5.2", an
                    // element with "5.1" is passed over and the next with "5.2" sets found.
                    if (readUtil.MoveToTagStart(reader, "STRUCTURE_INTERN"))
                    {
                        while (readUtil.MoveToTagInner(reader, "VERSION_XVCD"))
                        {
                            // Only element nodes are checked, so other nodes the reader stops on
                            // inside the tag are ignored.
                            if (reader.NodeType == System.Xml.XmlNodeType.Element)
                            {
                                if (readUtil.MoveToAttribute(reader, "VERSION") == true)
                                {
                                    if (reader.Value == iterateProposalsParameters.DesiredReleaseNumber)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Closing in finally releases the file even when the scan throws, before the
                    // updater reopens the same path.
                    reader.Close();
                }
            }


            // A file whose structure does not list the desired release is not updated. It only
            // gets a logged error and an MP8300 processing message, filled with the file name and
            // the requested release.
            if (found == false)
            {
                this.DialogManager.LifecycleEnvironment?.Logger.Log($"The existing version can not be converted to DesiredReleaseNumber '{iterateProposalsParameters.DesiredReleaseNumber}'", LogLevel.Error, Logging.LogContextTypes.Proposal, exportedProposal);
                errorMessages.Add(new ProcessingMessage(ProcessingMessage.MessageType.Error, nameof(ImportExportService), SystemProcessingMessageDefinitions.MP8300, $"{Path.GetFileName(exportedProposal)}", $"{iterateProposalsParameters.DesiredReleaseNumber}"));
            }
            else
            {
                // ShowAllErrors is turned off for the updater.
                var updater = new VqcVersionUpdater(new VqcVersionUpdaterSettings
                {
                    ShowAllErrors = false,
                });

                // Base units are prepared from the shared entity's SYS_UNITS before the update
                // runs for this file.
                ImportXmlData.GetBaseUnitsForImport(entity.SYS_UNITS);


                using (var inputReader = updater.UpdaterDataProvider
                           .GetInputReaderForFile(exportedProposal))
                {
                    // When binary data is not to be converted, the filter predicate is set after
                    // the input reader exists but before the filtered writer is built from it.
                    // That way it applies to the writer and to the update run. Content is tested
                    // for the text "Base64".
                    if (iterateProposalsParameters.ConvertLeegoonBinaryData == false)
                    {
                        updater.UpdaterDataProvider.IsFilteredXmlReader = content => !content.Contains("Base64");
                    }

                    // The writer is derived from the input reader, and both using blocks dispose
                    // them even when RunUpdateProcess throws.
                    using (var outputWriter =
                           updater.UpdaterDataProvider.CreateFilteredWriterForReader(inputReader))
                    {
                        updater.RunUpdateProcess(entity, inputReader, outputWriter);


                        // The log entry is written only after the update process has returned.
                        this.DialogManager.LifecycleEnvironment?.Logger.Log($"VqcVersionUpdater() for pathName:'{exportedProposal}'", LogLevel.Information, Logging.LogContextTypes.Proposal, exportedProposal);
                    }
                }
            }

            // One entry is added for each file that reaches this point, whether it was updated or
            // rejected for a missing release.
            result.Add(new UpdateConfigurationReturnInformations(operationList, errorMessages, exportedProposal));
        }

        // Each collected message is turned into a marker message and wrapped as a failed Result;
        // the return parameters object itself carries no data.
        return new Result<IterateProposalsReturnParameters>(true, new IterateProposalsReturnParameters() { }, result.ToMarkerMessages().Select(rp => new Result<MarkerMessage>(false, error: rp)).ToArray());
    }


    public Task<Result> ImportConfigTablesFromLeegoon(ImportParameters parameter)
    {
       // The lambda's outcome, including the exception thrown below, is handed to ToResultAsync.
       return ToResultAsync(async () =>

       {
           await using var entity = EntitiesContainer.Resolve(new TypedParameter(typeof(IServiceBaseHelper), this.LogThis()));           
           // The parser context bundles a new scripting adapter, the dialog manager, the logger,
           // the container with context, the resolved entity and the PNG scaling factor. The
           // logger is passed with the null-forgiving operator, although LifecycleEnvironment may
           // be null.
           LeegoonParserContext parserContext = new LeegoonParserContext(this.PrismScriptingServiceAdapterFactory.CreateInstance(), this.DialogManager, this.DialogManager.LifecycleEnvironment?.Logger!, this.WithIdentityManager.EntitiesContainerWithContext, entity, this.TXTextControlScalingFactorForPng);
           ModuleConfigurationUpdaterManager moduleConfigurationUpdaterManager = new ModuleConfigurationUpdaterManager(parserContext);
           // The activity-scope logger reads the logger from the parser context's
           // LifecycleEnvironment without a null check; it is initialised from the import
           // parameters before being handed to the manager.
           LoggingWithActivityScopeCorrelationHint loggerForActivityScope = new(parserContext.LifecycleEnvironment.Logger);
           moduleConfigurationUpdaterManager.LoggerForActivityScope = loggerForActivityScope.Initialize(parameter);
           // ReplaceAll from the request decides whether simple update handling is allowed.
           moduleConfigurationUpdaterManager.SimpleUpdateHandlingPossible = parameter.ReplaceAll;
           // Do returns a bool for the given file; true yields an empty success Result, while
           // false is reported as a FileNotFoundException naming the path.
           if (moduleConfigurationUpdaterManager.Do(parameter.FullFilePathName))
           {
               return new Result();
           }
           throw new FileNotFoundException(parameter.FullFilePathName);
           }, true);
    }
    }
