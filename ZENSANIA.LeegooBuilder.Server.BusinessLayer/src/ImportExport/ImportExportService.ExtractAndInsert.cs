/*
 * Restores tables from an import archive into the database, inside a transaction that the caller
 * opens and owns. ExtractAndInsertList reads one serialized list and reorders self-referencing
 * hierarchies. When appendixInfo is given it rewrites the rows through AppendixCreationHelper,
 * then bulk inserts or updates them with their identity values kept. Company, company custom value
 * and person lists are sent to helpers that only add rows whose internal ID is not yet stored.
 * ExtractAndInsertRaw copies a whole table file with SqlBulkCopy on the same SQL transaction, and
 * ExtractExportInformationAsync reads the archive's metadata file.
 */
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ImportExport;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SerializeHelper.Extensions;
using ZENSANIA.SerializeHelper.Serializers;
using ZENSANIA.SqlDataStructureHelper;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data;
using TXTextControl;
using Z.BulkOperations;
using Z.BulkOperations.Mappings;
using ExportInformation = ZENSANIA.LeegooBuilder.Common.CommonTypes.ImportExport.ExportInformation;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService : ServiceBase, IImportExportService
{
    /// <summary>
    /// Returns an Error when the archive entry cannot be read or the bulk write throws, and Ok
    /// otherwise; every write runs on the given transaction, so nothing is committed here.
    /// </summary>
    private async Task<Result> ExtractAndInsertList<T>(
        string name,
        DbSet<T> dbSet,
        ArchiveToEntityHelper helper,
        List<LogEntry> onLog,
        Entity entity,
        IDbContextTransaction transaction,
        AppendixCreationInfo? appendixInfo = null)
        where T : class
    {
        onLog.Add(new LogEntry(LogEntry.LogType.INFO, $"Extracting {name} from archive"));
        // A failed read is passed up unchanged, before anything is logged as inserted or written.
        var listResult = await helper.GetEntityFromZip<List<T>>(name);
        if (!listResult.Successful) return new Error(listResult);

        // A null list ends with an Ok message, while an empty list goes on and is skipped by the
        // HasItems check before the write.
        if (listResult.Value == null) return new Ok("Nothing to insert");
        List<T> preSortedList = null;

        // InsertKeepIdentity writes the archive's own key values instead of new identity values,
        // so rows that point at each other by ID keep matching; the DbTransaction enlists the bulk
        // call in the caller's transaction.
        var bulkOptions = new BulkOperationOptions<T>
        {
            InsertKeepIdentity = true,
            Transaction = transaction.GetDbTransaction()
        };

        if (listResult.Value is List<ConfigurationItem> configurationItemsValue)
        {
            // Orders the rows along the ComponentID-to-ParentID links, so a parent row is inserted
            // before the rows that point to it; the sorted list is kept because it is what gets
            // written.
            configurationItemsValue = configurationItemsValue.TopologicalSort(x => x.ComponentID, x => x.ParentID);
            if (appendixInfo != null)
                AppendixCreationHelper.ConfigurationItem(configurationItemsValue, appendixInfo);

            // T is ConfigurationItem in this branch, so the cast succeeds, and preSortedList takes
            // precedence over the unsorted list when the rows are written.
            preSortedList = configurationItemsValue as List<T>;
        }

        if (listResult.Value is List<ProposalDocument> proposalDocuments)
        {
            proposalDocuments = proposalDocuments.TopologicalSort(x=> x.ProposalDocumentID, x => x.ParentID);
            if (appendixInfo != null)
                AppendixCreationHelper.ProposalDocument(proposalDocuments, appendixInfo);
            preSortedList = proposalDocuments as List<T>;
        }

        if (listResult.Value is List<ProposalText> proposalTexts)
        {
            proposalTexts = proposalTexts.TopologicalSort(x=> x.ProposalTextID, x => x.ParentID);
            if (appendixInfo != null)
                AppendixCreationHelper.ProposalText(proposalTexts, appendixInfo);
            preSortedList = proposalTexts as List<T>;
        }

        // These three types return early through their own helpers, bypassing the logging,
        // appendix handling and exception catching below; an exception from them reaches the
        // caller unwrapped.
        if (listResult.Value is List<CompanyItem> companyItems)
            return await InsertCompanyItemAsync(companyItems, entity, transaction);

        if (listResult.Value is List<CompanyCustomValues> companyCustomValues)
            return await InsertCompanyCustomValuesAsync(companyCustomValues, entity, transaction);

        if (listResult.Value is List<PersonItem> personItems)
            return await InsertPersonItemAsync(personItems, entity, transaction);

        // These helpers are called only for their effect on the rows, since their lists are later
        // written as they stand, unlike the sorted lists above, which are written through
        // preSortedList.
        if (appendixInfo != null)
        {
            if (listResult.Value is List<ProposalData> proposalDatas)
                AppendixCreationHelper.ProposalData(proposalDatas, appendixInfo);
            if (listResult.Value is List<FavoriteProposal> favoriteProposals)
                AppendixCreationHelper.FavoriteProposal(favoriteProposals, appendixInfo);
            if (listResult.Value is List<ProposalCustomValues> proposalCustomValues)
                AppendixCreationHelper.ProposalCustomValues(proposalCustomValues, appendixInfo);
            if (listResult.Value is List<ProposalDocumentData> proposalDocumentData)
                AppendixCreationHelper.ProposalDocumentData(proposalDocumentData, appendixInfo);
            if (listResult.Value is List<LocalAttribute> localAttributes)
                AppendixCreationHelper.LocalAttribute(localAttributes, appendixInfo);
            if (listResult.Value is List<GlobalAttribute> globalAttributes)
                AppendixCreationHelper.GlobalAttribute(globalAttributes, appendixInfo);
            if (listResult.Value is List<ConfigEntry> configEntries)
                AppendixCreationHelper.ConfigEntry(configEntries, appendixInfo);
            if (listResult.Value is List<ComponentVarField> componentVarFields)
                AppendixCreationHelper.ComponentVarField(componentVarFields, appendixInfo);
            if (listResult.Value is List<ComponentDocument> componentDocument)
                AppendixCreationHelper.ComponentDocument(componentDocument, appendixInfo);
            if (listResult.Value is List<ComponentText> componentTexts)
                AppendixCreationHelper.ComponentText(componentTexts, appendixInfo);
            if (listResult.Value is List<ComponentTextData> componentTextData)
                AppendixCreationHelper.ComponentTextData(componentTextData, appendixInfo);
            if (listResult.Value is List<ConfigMaterialDataItem> configMaterialDataItems)
                AppendixCreationHelper.ConfigMaterialDataItem(configMaterialDataItems, appendixInfo);
            if (listResult.Value is List<ComponentDictionaryEntry> componentDictionaryEntry)
                AppendixCreationHelper.ComponentDictionaryEntry(componentDictionaryEntry, appendixInfo);
            if (listResult.Value is List<ComponentCustomDefinitionValueItem> componentCustomDefinitionValueItems)
                AppendixCreationHelper.ComponentCustomDefinitionValueItem(componentCustomDefinitionValueItems, appendixInfo);
        }

        try
        {
            onLog.Add(new LogEntry(LogEntry.LogType.INFO, $"Inserting {name} into database"));
            // preSortedList is set only for the three hierarchical types; every other type is
            // written in archive order.
            var toInsert = preSortedList ?? listResult.Value;
            if (toInsert.HasItems())
            {
                // Rows of these four types are written with BulkUpdateAsync, so they change rows
                // already stored under the same keys instead of adding new ones.
                if (toInsert is List<ProposalDocumentData> || toInsert is List<ComponentTextData> || toInsert is List<ProjectData> || toInsert is List<ProposalData>)
                {
                    await dbSet.BulkUpdateAsync(toInsert, bulkOptions);
                }
                else
                {
                    await dbSet.BulkInsertAsync(toInsert, bulkOptions);
                }
            }
        }
        catch (Exception ex)
        {
            // The failure is logged and returned, but the transaction is left as it is; rolling
            // back is up to the caller.
            onLog.Add(new LogEntry(LogEntry.LogType.FAILURE, $"Error while inserting {name} into database: {ex.Message}"));
            return new Error(ex);
        }

        return new Ok();
    }

    /// <summary>
    /// Loads a table file from the archive as a DataTable and copies it straight into tableName,
    /// without going through the EF entity mapping.
    /// </summary>
    private async Task<Result> ExtractAndInsertRaw(
        string fileName,
        string tableName,
        ArchiveToEntityHelper helper,
        IDbContextTransaction transaction,
        AppendixCreationInfo? appendixInfo = null)
    {
        try
        {
            // SqlBulkCopy needs the SqlTransaction and its connection to write inside the same
            // transaction, so any other provider's transaction is refused with an Error.
            var sqlTransaction = transaction.GetDbTransaction() as Microsoft.Data.SqlClient.SqlTransaction;
            if (sqlTransaction == null)
                return new Error("Transaction is not a SQL transaction");

            // Default options are used; the copy object is disposed when the method returns.
            using var sqlCopy = new Microsoft.Data.SqlClient.SqlBulkCopy(sqlTransaction.Connection, Microsoft.Data.SqlClient.SqlBulkCopyOptions.Default, sqlTransaction);

            var dataTableResult = await helper.GetDataTableFromZip(fileName);
            if (!dataTableResult.Successful)
                return new Error(dataTableResult);
            var dataTable = dataTableResult.Value;
            if (appendixInfo != null)
            {
                // Only KONFIG_MATERIALDATA goes through the MaterialData rewrite; every other
                // table name gets the CalculationData rewrite.
                if (tableName == "KONFIG_MATERIALDATA")
                    AppendixCreationHelper.MaterialData(dataTable, appendixInfo);
                else
                    AppendixCreationHelper.CalculationData(dataTable, appendixInfo);
            }
            // No ColumnMappings are set, so SqlBulkCopy matches DataTable columns to table columns
            // by position; the file's column order must match the destination table.
            sqlCopy.DestinationTableName = tableName;
            await sqlCopy.WriteToServerAsync(dataTable);
            return new Ok();
        }
        catch (Exception ex)
        {
            // Any exception, whether from reading the archive or from the copy, becomes an Error;
            // unlike the list path, nothing is logged here.
            return new Error(ex);
        }
    }

    /// <summary>
    /// Looks for the first entry whose path ends with ExportInformation.json, ignoring case, so the
    /// file may sit in any folder of the archive.
    /// </summary>
    private async Task<Result<ExportInformation>> ExtractExportInformationAsync(System.IO.Compression.ZipArchive archive,
        List<LogEntry> logEntries)
    {
        logEntries.Add(new LogEntry(LogEntry.LogType.MEDIACONTENT, $"Extracting proposal information"));
        var exportInformationEntry =
            archive.Entries.FirstOrDefault(x =>
                x.FullName.EndsWith("ExportInformation.json", StringComparison.InvariantCultureIgnoreCase));

        if (exportInformationEntry == null)
            return new Error<ExportInformation>("No ExportInformation.json file found");

        // The whole entry is read into a byte array before deserializing; a failed deserialization
        // is returned as an Error with the same details.
        var exportInformationStr =  await JsonSerializer.DeserializeAsync<ExportInformation>(exportInformationEntry.Open().ToByteArray());
        if (!exportInformationStr.Successful)
            return new Error<ExportInformation>(exportInformationStr);

        return new Ok<ExportInformation>(exportInformationStr.Value);
    }

    /// <summary>
    /// Keeps only incoming rows whose InternalCompanyID is not already in the table; the Any runs
    /// against the database once for each incoming row.
    /// </summary>
    private async Task<Result> InsertCompanyCustomValuesAsync(List<CompanyCustomValues> listOfCompanyCustomValues, Entity entity,
        IDbContextTransaction transaction)
    {
        var companyCustomValuesToInsert = listOfCompanyCustomValues.Where(x =>
                entity.CompanyCustomValues.AsNoTracking().Any(y => y.InternalCompanyID == x.InternalCompanyID) == false)
            .ToList();

        // If every row already exists, nothing is written and Ok is still returned; exceptions are
        // not caught here.
        if (companyCustomValuesToInsert.HasItems())
            await entity.CompanyCustomValues.BulkInsertAsync(companyCustomValuesToInsert, new BulkOperationOptions<CompanyCustomValues>
            {
                InsertKeepIdentity = true,
                MergeKeepIdentity = true,
                SynchronizeKeepidentity = true,
                Transaction = transaction.GetDbTransaction(),
            });
        return new Ok();
    }

    private async Task<Result> InsertCompanyItemAsync(List<CompanyItem> listOfCompanyItem, Entity entity,
        IDbContextTransaction transaction)
    {
        // Rows are only checked against what is already stored, so two incoming rows with the same
        // InternalCompanyID both pass this filter.
        var companyItemsToInsert = listOfCompanyItem.Where(x =>
            entity.CompanyItem.AsNoTracking().Any(y => y.InternalCompanyID == x.InternalCompanyID) == false).ToList();
        
        // Identity values from the archive are kept, as in the generic path, and the insert joins
        // the caller's transaction.
        if (companyItemsToInsert.HasItems())
            await entity.CompanyItem.BulkInsertAsync(companyItemsToInsert, new BulkOperationOptions<CompanyItem>
            {
                InsertKeepIdentity = true,
                MergeKeepIdentity = true,
                SynchronizeKeepidentity = true,
                Transaction = transaction.GetDbTransaction(),
            });
        return new Ok();
    }

    private async Task<Result> InsertPersonItemAsync(List<PersonItem> listOfPersonItem, Entity entity,
        IDbContextTransaction transaction)
    {
        // The filter keys on InternalPersonID; for example, if stored IDs are 1 and 2 and the
        // archive holds 2 and 3, only the row with ID 3 is inserted.
        var personItemsToInsert = listOfPersonItem.Where(x =>
            entity.PersonItem.AsNoTracking().Any(y => y.InternalPersonID == x.InternalPersonID) == false).ToList();

        if (personItemsToInsert.HasItems())
            await entity.PersonItem.BulkInsertAsync(personItemsToInsert, new BulkOperationOptions<PersonItem>
            {
                InsertKeepIdentity = true,
                MergeKeepIdentity = true,
                SynchronizeKeepidentity = true,
                Transaction = transaction.GetDbTransaction(),
            });

        // The result is Ok whether or not any rows were inserted.
        return new Ok();
    }
}
