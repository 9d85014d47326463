/*
 * Replaces base data in the local master database with the tables stored in an export archive, and
 * copies one user's favorites into the trip database. The overwrite method reads the archive's
 * metadata while, in a second queued task, reading the same metadata from the local master
 * database. It then rejects the archive if the two customer ids differ. Only after that does it
 * decode the stored structure and table data, drop and recreate the tables the archive carries
 * data for, and bulk-write the rows. Progress is reported throughout into a tree of progress items
 * located by task id.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    using ZENSANIA.DataTransfer.DTO.Common;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;
    using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using global::TravelModeCompressor;

    public partial class TravelModeService : ServiceBase, Business.Contracts.Services.ITravelModeService
    {
        /// <summary>
        /// Returns a successful result only after the data has been written, a failed result with
        /// "MetaDataNotCompatible" if the customer ids differ, or an error result wrapping any
        /// exception thrown on the way.
        /// </summary>
        public OperationResult OverwriteLocalBaseDataWithTestDatabase(
            string importDataFileName,
            TravelModeProgressDetailsInfo progressDetailsInfo)
        {
            // Every failure, including a missing file or a bad archive entry, is caught below and
            // returned as an error result rather than thrown to the caller.
            try
            {
                // Collects everything decoded from the archive (metadata, structure and table
                // data) so the later steps can work from one object.
                DatabaseExport importedUnCompressedData = new DatabaseExport();

                #region IMPORT DATA
                // The stream stays open for the whole import because the archive reader pulls each
                // entry from it on demand; it is released on every return path, including the
                // early incompatibility return.
                using (FileStream fileStream = new FileStream(importDataFileName, FileMode.Open))
                {
                    ArchiveReader archive = new ArchiveReader(fileStream);

                    TravelModeThreadManager threads = new TravelModeThreadManager(80);

                    // First queued task: decodes the archive's metadata entry, with its three
                    // progress items each set to two steps, one "start" and one "done" message.
                    threads.AddToQueue(
                        () =>
                        {
                            TreeStructureItem<TravelModeProgressDetailItemInfo> saveExportProgressDetailItemInfo = progressDetailsInfo.DetailItems?.FindInBreadth(item => item.Value.TaskId == TaskId.SaveExport);
                            TreeStructureItem<TravelModeProgressDetailItemInfo> databaseMetaDataWriterProgressDetailItemInfo = saveExportProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.SaveDatabaseMetaData);
                            TreeStructureItem<TravelModeProgressDetailItemInfo> sqlServerMetaDataWriterProgressDetailItemInfo = saveExportProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.SaveSqlServerMetaData);


                            SetCountOfSteps(saveExportProgressDetailItemInfo, 2);
                            SetCountOfSteps(databaseMetaDataWriterProgressDetailItemInfo, 2);
                            SetCountOfSteps(sqlServerMetaDataWriterProgressDetailItemInfo, 2);


                            SetProgress(saveExportProgressDetailItemInfo, "TravelModeProcessStepDecompressingMetaDataFromExportFile");
                            SetProgress(databaseMetaDataWriterProgressDetailItemInfo, "TravelModeProcessStepDecompressingDatabaseMetaDataFromExportFile");
                            SetProgress(sqlServerMetaDataWriterProgressDetailItemInfo, "TravelModeProcessStepDecompressingSqlServerMetaDataFromExportFile");

                            importedUnCompressedData.Metadata = new TravelModeObjectSerializer().DeserializeFromStream<TravelModeMetadata>(archive.GetEntry("Metadata.bin"));

                            SetProgress(databaseMetaDataWriterProgressDetailItemInfo, "TravelModeProcessStepDecompressingDatabaseMetaDataFromExportFileDone");
                            SetProgress(sqlServerMetaDataWriterProgressDetailItemInfo, "TravelModeProcessStepDecompressingSqlServerMetaDataFromExportFileDone");

                            SetProgress(saveExportProgressDetailItemInfo, "TravelModeProcessStepDecompressingMetaDataFromExportFileDone");
                        });
                    // The connection to the master database is opened here so that the second
                    // queued task and every later step can use ProviderToMasterDb.
                    ConnectToMasterDb();
                    TreeStructureItem<TravelModeProgressDetailItemInfo> metaDataReaderProgressDetailItemInfo = progressDetailsInfo?.DetailItems?.FindInBreadth(item => item.Value.TaskId == TaskId.ReadLocalMetaData);
                    SetCountOfSteps(metaDataReaderProgressDetailItemInfo, 2);
                    // Filled by the second task with the local master database's own database and
                    // server metadata, for comparison against the archive's metadata.
                    TravelModeMetadata metaData = new TravelModeMetadata();
                    threads.AddToQueue(() =>
                    {
                        TreeStructureItem<TravelModeProgressDetailItemInfo> sqlDatabaseMetaDataReaderProgressDetailItemInfo = metaDataReaderProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.ReadSqlDatabaseMetaData);
                        SetCountOfSteps(sqlDatabaseMetaDataReaderProgressDetailItemInfo, 2);

                        SetProgress(sqlDatabaseMetaDataReaderProgressDetailItemInfo, "TravelModeProcessStepReadingSqlDatabaseMetaData");
                        ReadSqlDatabaseMetaData(ProviderToMasterDb, metaData.MasterDbInformation.DatabaseInformation);
                        SetProgress(sqlDatabaseMetaDataReaderProgressDetailItemInfo, "TravelModeProcessStepReadingSqlDatabaseMetaDataDone");


                        // Each of the two child readers reports once to the parent item, which
                        // matches the two steps set for it above.
                        SetProgress(metaDataReaderProgressDetailItemInfo, null);
                        TreeStructureItem<TravelModeProgressDetailItemInfo> sqlServerMetaDataReaderProgressDetailItemInfo = metaDataReaderProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.ReadSqlServerMetaData);
                        SetCountOfSteps(sqlServerMetaDataReaderProgressDetailItemInfo, 2);

                        SetProgress(sqlServerMetaDataReaderProgressDetailItemInfo, "TravelModeProcessStepReadingSqlServerMetaData");
                        ReadSqlServerMetaData(ProviderToMasterDb, metaData.MasterDbInformation.SqlServerInformation);
                        SetProgress(sqlServerMetaDataReaderProgressDetailItemInfo, "TravelModeProcessStepReadingSqlServerMetaDataDone");


                        SetProgress(metaDataReaderProgressDetailItemInfo, null);
                    });
                    // The check below reads both importedUnCompressedData.Metadata and metaData,
                    // so it depends on both queued tasks having finished by the time this call
                    // returns.
                    threads.StartProcessing();


                    bool dataMetaDataCompatible = true;
                    TreeStructureItem<TravelModeProgressDetailItemInfo> checkMetaDataCompatibilityProgressDetailItemInfo = progressDetailsInfo?.DetailItems?.FindInBreadth(item => item.Value.TaskId == TaskId.CheckMetaDataCompatibility);
                    TreeStructureItem<TravelModeProgressDetailItemInfo> checkDatabaseMetaDataCompatibilityProgressDetailItemInfo = checkMetaDataCompatibilityProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.CheckDatabaseMetaDataCompatibility);
                    TreeStructureItem<TravelModeProgressDetailItemInfo> checkSqlServerMetaDataCompatibilityProgressDetailItemInfo = checkMetaDataCompatibilityProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.CheckSqlServerMetaDataCompatibility);
                    SetCountOfSteps(checkMetaDataCompatibilityProgressDetailItemInfo, 2);
                    SetCountOfSteps(checkDatabaseMetaDataCompatibilityProgressDetailItemInfo, 2);
                    SetCountOfSteps(checkSqlServerMetaDataCompatibilityProgressDetailItemInfo, 2);
                    SetProgress(checkMetaDataCompatibilityProgressDetailItemInfo, "TravelModeProcessStepCheckMetaDataCompatibility");
                    SetProgress(checkDatabaseMetaDataCompatibilityProgressDetailItemInfo, "TravelModeProcessStepCheckDatabaseMetaDataCompatibility");
                    SetProgress(checkSqlServerMetaDataCompatibilityProgressDetailItemInfo, "TravelModeProcessStepCheckSqlServerMetaDataCompatibility");


                    // Only the customer id is compared; for example, an archive exported for a
                    // different customer id ends the import here, before any table is dropped or
                    // written.
                    if (!importedUnCompressedData.Metadata.MasterDbInformation.DatabaseInformation.EspCustomerId.Equals(metaData.MasterDbInformation.DatabaseInformation.EspCustomerId))
                    {
                        dataMetaDataCompatible = false;
                    }

                    SetProgress(checkMetaDataCompatibilityProgressDetailItemInfo, "TravelModeProcessStepCheckMetaDataCompatibilityDone");
                    SetProgress(checkDatabaseMetaDataCompatibilityProgressDetailItemInfo, "TravelModeProcessStepCheckDatabaseMetaDataCompatibilityDone");

                    SetProgress(checkMetaDataCompatibilityProgressDetailItemInfo, "TravelModeProcessStepCheckMetaDataCompatibilityDone");
                    SetProgress(checkSqlServerMetaDataCompatibilityProgressDetailItemInfo, "TravelModeProcessStepCheckSqlServerMetaDataCompatibilityDone");
                    if (!dataMetaDataCompatible)
                    {
                        return new OperationResult()
                        {
                            Successful = false,
                            DetailedMessage = "MetaDataNotCompatible"
                        };
                    }

                    TreeStructureItem<TravelModeProgressDetailItemInfo> structureProgressDetailItemInfo = progressDetailsInfo?.DetailItems?.FindInBreadth(item => item.Value.TaskId == TaskId.WriteDataStructure);
                    TreeStructureItem<TravelModeProgressDetailItemInfo> structureTablesProgressDetailItemInfo = structureProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.WriteDataTableStructure);
                    TreeStructureItem<TravelModeProgressDetailItemInfo> structurePrimaryAndForeignKeysProgressDetailItemInfo = structureProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.WritePrimaryAndForeignKeysStructure);
                    TreeStructureItem<TravelModeProgressDetailItemInfo> structureIndexesProgressDetailItemInfo = structureProgressDetailItemInfo?.FindInBreadth(item => item.Value.TaskId == TaskId.WriteIndexesStructure);


                    // The parent structure item gets three steps, one for each child item (tables,
                    // keys and indexes); each child gets a single step, marked finished once the
                    // structure entry is decoded.
                    SetCountOfSteps(structureProgressDetailItemInfo, 3);
                    SetCountOfSteps(structureTablesProgressDetailItemInfo, 1);
                    SetCountOfSteps(structurePrimaryAndForeignKeysProgressDetailItemInfo, 1);
                    SetCountOfSteps(structureIndexesProgressDetailItemInfo, 1);

                    SetProgress(structureProgressDetailItemInfo, "TravelModeProcessStepDecompressingDataStructureFromExportFile");
                    SetProgress(structureTablesProgressDetailItemInfo, "TravelModeProcessStepDecompressingTabelsAndColumnsStructureFromExportFile");
                    SetProgress(structurePrimaryAndForeignKeysProgressDetailItemInfo, "TravelModeProcessStepDecompressingPrimaryAndForeignKeysStructureFromExportFile");
                    SetProgress(structureIndexesProgressDetailItemInfo, "TravelModeProcessStepDecompressingIndexesStructureFromExportFile");

                    // The whole structure (tables, keys, indexes) lives in one archive entry, so a
                    // single read serves all three child progress items.
                    importedUnCompressedData.DataStructure = new TravelModeObjectSerializer().DeserializeFromStream<DataStructureInfo>(archive.GetEntry("DatabaseStructure.bin"));

                    SetProgressFinished(structureTablesProgressDetailItemInfo, "TravelModeProcessStepDecompressingTabelsAndColumnsStructureFromExportFileDone");
                    SetProgressFinished(structurePrimaryAndForeignKeysProgressDetailItemInfo, "TravelModeProcessStepDecompressingPrimaryAndForeignKeysStructureFromExportFileDone");
                    SetProgressFinished(structureIndexesProgressDetailItemInfo, "TravelModeProcessStepDecompressingIndexesStructureFromExportFileDone");
                    SetProgressFinished(structureProgressDetailItemInfo, "TravelModeProcessStepDecompressingDataStructureFromExportFileDone");

                    // Each entry under the "BaseData/" prefix holds one serialized table, which is
                    // added to the mass data under the table name stored inside it.
                    List<ZipArchiveEntry> entries = archive.GetEntries("BaseData/");

                    importedUnCompressedData.ExportedData = new SqlMassData();

                    foreach (ZipArchiveEntry entry in entries)
                    {
                        MemoryStream memoryStreamToProvider = archive.GetEntry(entry.FullName);
                        var sqlMassDataTable = new TravelModeObjectSerializer().DeserializeFromStream<SqlMassDataTable>(memoryStreamToProvider);

                        importedUnCompressedData.ExportedData.AddTable(sqlMassDataTable.TableName, sqlMassDataTable.TableData);

                    }

                    SqlDataStructureWriter sqlDataStructureWriter = new SqlDataStructureWriter(ProviderToMasterDb);
                    // First, every table in the structure is marked as ignored; the loop below
                    // clears the mark only for tables that have data in the archive.
                    importedUnCompressedData.DataStructure.Tables.ForEach(item => { importedUnCompressedData.DataStructure.MarkTableObjectsAsIgnored(item.Name, true); });
                    // Each table that has data is dropped from the master database before it is
                    // recreated. For example, with structure tables A, B and C but data only for A
                    // and C, tables A and C are dropped and rebuilt, and B is left as it is.
                    foreach (var metaDataTable in importedUnCompressedData.ExportedData.Tables)
                    {
                        SqlDatabaseManager.DropTable(ProviderToMasterDb, metaDataTable.TableName);
                        importedUnCompressedData.DataStructure.MarkTableObjectsAsIgnored(metaDataTable.TableName, false);
                    }

                    // Creates only the objects whose tables are not marked ignored, which replaces
                    // the tables dropped in the loop above.
                    sqlDataStructureWriter.CreateObjects(importedUnCompressedData.DataStructure);

                    TreeStructureItem<TravelModeProgressDetailItemInfo> dataWriterProgressDetailItemInfo = progressDetailsInfo?.DetailItems?.FindInBreadth(item => item.Value.TaskId == TaskId.WriteData);

                    // The writer receives this service and the WriteData progress item so it can
                    // report its own progress while it bulk-writes the rows.
                    SqlMassDataWriter sqlMassDataWriter = new SqlMassDataWriter(this, ProviderToMasterDb, dataWriterProgressDetailItemInfo);
                    sqlMassDataWriter.WriteBaseData(importedUnCompressedData.ExportedData);

                }
                #endregion

                return new OperationResult()
                {
                    Successful = true
                };
      


            }
            catch (Exception ex)
            {
                // Turns the exception into the method's result, so callers must check the returned
                // result rather than rely on an exception.
                return new Error(ex);
            }

        }

        /// <summary>
        /// Copies the given user's rows from both favorite tables of the master database into the
        /// trip database and returns the total number of rows inserted.
        /// </summary>
        public TravelModeCopyRowsDetails CopyFavorites(Guid userId)
        {
            // The handler is built with both providers, since it reads favorites from the master
            // database and inserts into the trip database.
            SqlChangeTrackingHandler sqlChangeTrackingHandler = new SqlChangeTrackingHandler(ProviderToMasterDb, ProviderToTripDb);

            var customTablesToCopy = new List<string>()
            {
                "KONFIG_FAVORITEPROJEKT",
                "KONFIG_FAVORITEBELEG",
            };

            // Running total over both tables; the lambda below adds each table's inserted row
            // count to it.
            long count = 0;

            customTablesToCopy.ForEach(tableName =>
            {
                var favoritesTable = sqlChangeTrackingHandler.GetUsersFavorites(tableName, userId);

                // The trip table is emptied completely, not just for this user, and only when the
                // user has at least one favorite row; with no rows the existing trip data stays
                // and the insert below receives an empty table.
                if (favoritesTable.TableData.Length > 0)
                {
                    SqlDatabaseManager.TruncateTable(ProviderToTripDb, tableName);
                }

                count += sqlChangeTrackingHandler.InsertRows(tableName, favoritesTable);
            });

            // Reports the copy under one wildcard name that covers both favorite tables, with the
            // combined row count from the loop.
            return new TravelModeCopyRowsDetails("KONFIG_FAVORITE*", count, 0, 0);
        }

    }
}
