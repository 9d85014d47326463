using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using System.Runtime.CompilerServices;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Moves proposals, scripts, customisation texts, configurator maintenance data and
    /// translations in and out of the system.
    /// </summary>
    public interface IImportExportService
    {
        /// <summary>
        /// Check the availability of the projects before exporting proposals
        /// </summary>
        Task<Result<CheckIfProposalsExistReturnParameters>> CheckIfProposalsExistAsync(CheckIfProposalsExistParameters parameterses);
        
        /// <summary>
        /// Exports the given <see cref="Proposal"/>.
        /// </summary>
        Task<Result<ExportResult>> ExportProposalAsync(ExportProposalParameters parameters);

        /// <summary>
        /// Returns an encrypted AES256 key for the archive encryption
        /// </summary>
        Task<Result<byte[]>> GetKeyForArchive();

        /// <summary>
        /// Imports the <see cref="Proposal"/> data
        /// </summary>
        Task<Result<ImportProposalReturnParameter>> ImportProposalsAsync(ImportProposalParameters parameters);
        /// <summary>
        /// Exports all available Scripts in the Business-Core.
        /// </summary>
        OperationResult ExportScripts(ExportScriptsParameter scriptsParameter,
                                      out ExportScriptsReturnParameter scriptReturnParameter);

        /// <summary>
        /// Exports script based an based in scripting framwork XML Object
        /// </summary>

        OperationResult BulkExportScripts(BulkExportScriptsParameter scriptsParameter,
                                      out BulkExportScriptsReturnParameter scriptsReturnParameter);

        /// <summary>
        /// Imports all available? Scripts into the Business-Core
        /// </summary>
        OperationResult BulkImportScripts(BulkImportScriptsParameter scriptsParameter,
                                      out BulkImportScriptsReturnParameter scriptsReturnParameter);
        /// <summary>
        /// Parse all selected scripts into a partial scripting framework object
        /// </summary>
        OperationResult ParseBulkImportScripts(ParseBulkImportScriptsParameter scriptsParameter,
                                      out ParseBulkImportScriptsReturnParameter scriptsReturnParameter);
        /// <summary>
        /// Phase an existing script export file into a partial object
        /// </summary>
        OperationResult PhaseScriptExportFile(PhaseScriptExportFileParameter phaseScriptExportFileParameter,
                                      out PhaseScriptExportFileReturnParameter phaseScriptExportFileReturnParameter);
        /// <summary>
        /// Import the partial script object with masking core script objects in the database and save.
        /// </summary>
        OperationResult ImportScripts(ImportScriptsParameter importScriptsParameter,
                                      out ImportScriptsReturnParameter importScriptsReturnParameter);

        /// <summary>
        /// Importiert alle Anpassungstexte.
        /// </summary>
        ImportCustomisationReturnParameter ImportCustomisationTexts(byte[] importFile);
        /// <summary>
        /// Exportiert alle Anpassungtexte.
        /// </summary>
        byte[] ExportCustomisationTexts(out ExportCustomisationReturnParameter returnParameter);

        /// <summary>
        /// Imports all configurator maintenance data.
        /// </summary>
        ConfiguratorMaintenanceImportInfo ImportConfiguratorMaintenanceDataFromFile(byte[] fileData);
        /// <summary>
        /// Exports and still returns the import info type, which carries the outcome of the run.
        /// </summary>
        ConfiguratorMaintenanceImportInfo ExportConfiguratorTranslations(ConfiguratorTranslationSettings configuratorTranslationSettings);

        /// <summary>
        /// Imports all configurator translations
        /// </summary>
        ConfiguratorMaintenanceImportInfo ImportConfiguratorTranslations(byte[] fileData);

        /// <summary>
        /// exports the data base 
        /// </summary>
        OperationResult ExportDatabase(ExportDatabaseParameters parameter);
      }
}
