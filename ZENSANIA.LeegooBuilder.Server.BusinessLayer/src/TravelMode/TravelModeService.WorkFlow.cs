/*
 * Builds the progress tree a client shows while a travel-mode operation runs, together with the
 * number of steps its progress bar should count, without running any of the steps.
 * GetTravelModeWorkFlow picks one path per TravelModeOperation. Each path calls section helpers in
 * a fixed order. Each helper appends one top-level node under DetailItems.Root.RootTreeItem, hangs
 * child nodes under it and returns its share of the step count. Most helpers return a fixed
 * literal, while the per-table sections return how many tables a SqlMassDataReader over
 * ProviderToMasterDb lists, or how many "BaseData" entries an import archive holds. The only state
 * they share is the progress object passed down, which the entry method fills between BeginInit
 * and EndInit.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    using System;
    using System.Linq;
    using System.IO;

    using Automapper.ServiceWithIdentityCheck;
    using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using global::TravelModeCompressor;

    public partial class TravelModeService : ServiceBase, ITravelModeService
    {
        //=====================================
        // For the client, to get one element after the other, for display in the progress-dialog
        //
        public TravelModeProgressDetailsInfo GetTravelModeWorkFlow
        (
            TravelModeOperation operation, 
            TravelModeProposalCandidates proposalCandidates,
            params string[] arguments
        )
        {
            // A fresh progress object is made on every call, so nodes from earlier calls never mix
            // into this tree; every helper below writes into this one instance.
            var travelModeProgressDetailsInfo = new TravelModeProgressDetailsInfo();

            // All nodes are added between BeginInit and EndInit. If a helper throws, for example
            // on a missing import file or a failing table read, the exception leaves this method
            // and EndInit is never called on this object.
            travelModeProgressDetailsInfo.DetailItems.BeginInit();

            // Helper, to count all the children items in the process tree
            int count = 0;

            // Each case adds its sections to the same root and sums what the helpers return. The
            // order of nodes in the tree follows the order of helper calls inside the chosen path.
            switch (operation)
            {
                case TravelModeOperation.CreateTestDatabase:
                    count += GetWorkFlowItemsForCreateTestDatabase(travelModeProgressDetailsInfo);
                    break;

                case TravelModeOperation.OverwriteLocalBaseDataWithTestDatabase:
                    // arguments[0] is the path of the import archive. An empty arguments array
                    // makes this index throw IndexOutOfRangeException before any node of this path
                    // is added. The other operations never read arguments.
                    count += GetWorkFlowItemsForOverwriteLocalBaseDataWithTestDatabase(travelModeProgressDetailsInfo, arguments[0]);
                    break;

                case TravelModeOperation.ChangeToTravelMode:
                    // proposalCandidates is dereferenced by this path and by QuitTravelMode, so it
                    // must not be null for either of them; the other two paths never touch it.
                    count += GetWorkFlowItemsForChangeToTravelmode(travelModeProgressDetailsInfo, proposalCandidates);
                    break;

                case TravelModeOperation.QuitTravelMode:
                    count += GetWorkFlowItemsForQuitTravelMode(travelModeProgressDetailsInfo, proposalCandidates);
                    break;

                default:
                    // Any operation value not handled by the cases above ends here, before EndInit
                    // and before any count is set.
                    throw new NotImplementedException();
            }

            travelModeProgressDetailsInfo.DetailItems.EndInit();

            // Return the number of progress-steps to the client
            // (since progress-bar starts with 0)
            travelModeProgressDetailsInfo.CountOfSteps = count;
            // CountOfSteps holds the sum of the helper return values, not the number of nodes in
            // the tree. Section headers and some children add nodes without adding steps.
            travelModeProgressDetailsInfo.OverallProgress = 0d;

            return travelModeProgressDetailsInfo;
        }


        //======================================
        // Create test database
        //
        private int GetWorkFlowItemsForCreateTestDatabase(TravelModeProgressDetailsInfo progressDetails)
        {
            // Helper, to count all the children items in the process tree
            int count = 0;

            // Read server meta data, database structure and mass data
            count += GetReadMetaDataWorkFlowItems(progressDetails);
            // The CreateTestDatabase total is 2 for meta data plus 3 for structure plus one per
            // base-data table, so 12 base tables give 17 steps.
            count += GetReadDatabaseStructureWorkFlowItems(progressDetails);
            // This is the only section of this path that calls ConnectToMasterDb and reads table
            // names, so building this tree already goes through ProviderToMasterDb.
            count += GetReadMassDataWorkFlowItems(progressDetails);
                       
            // Return the information about the prepared workflow
            return count;
        }


        //=====================================
        // This path overwrites the local base data with the content of an export file
        //
        private int GetWorkFlowItemsForOverwriteLocalBaseDataWithTestDatabase
        (
            TravelModeProgressDetailsInfo progressDetails, 
            string importFileName
        )
        {
            // Helper, to count all the children items in the process tree
            int count = 0;

            // Read meta data from export file
            count += GetReadMetaFromExportFileDataWorkFlowItems(progressDetails);
            // Read server meta data
            count += GetReadMetaDataWorkFlowItems(progressDetails);
            count += GetCheckMetaDataCompatibilityWorkFlowItems(progressDetails);
            count += GetWriteDatabaseStructureFromExportFileWorkFlowItems(progressDetails);
            // The overwrite total is 2 for file meta data, 2 for server meta data, 2 for the
            // compatibility check, 3 for structure, then one step per archive entry. An archive
            // with 8 "BaseData" entries gives 2 + 2 + 2 + 3 + 8 = 17.
            count += GetWriteMassDataFromExportFileWorkFlowItems(progressDetails, importFileName);
           
            // Return the information about the prepared workflow
            return count;
        }


        //=====================================
        // Main path: For travel mode to external partner
        //
        private int GetWorkFlowItemsForChangeToTravelmode
        (
            TravelModeProgressDetailsInfo progressDetails, 
            TravelModeProposalCandidates proposalCandidates
        )
        {
            // Helper, to count all the children items in the process tree
            int count = 0;

            // Client versions
            count += GetClientVersionsWorkFlowItems(progressDetails);

            // Read meta data
            count += GetReadMetaDataWorkFlowItems(progressDetails);
            count += GetReadDatabaseStructureWorkFlowItems(progressDetails);
            // For ChangeToTravelMode the sections appear as versions, meta data, structure,
            // compatibility, preparation, table copy, the optional proposals section and
            // finalizing.
            count += GetCheckMetaDataCompatibilityWorkFlowItems(progressDetails);

            // Migrate master data into local sql database
            count += GetPrepareLocalSqlDatabaseWorkFlowItems(progressDetails);
            // Adds one step per base-data table and one per relevant user table, both listed
            // through the master-database reader.
            count += CopyRelevantTableRowsWorkFlowItems(progressDetails);

            // Copy relevant proposals for travel
            if (proposalCandidates.FullAccess.Any() || 
                proposalCandidates.ViewOnly.Any())
            {
                // Traced with 10 base tables, 5 user tables and at least one candidate: 2 + 2 + 3
                // + 2 + 6 + 15 + 1 + 7 = 38. With both candidate lists empty the proposals section
                // is left out and the total is 37.
                count += GetCopyProposalsWorkFlowItems(progressDetails, proposalCandidates);
            }

            // Finalize travel mode
            count += GetFinalizingWorkFlowItems(progressDetails);

            return count;
        }

        /// <summary>
        /// Adds the client-versions section with two children, binaries versions and SQL scripts,
        /// and returns 2. The literal is not derived from Children, so adding a child here changes
        /// CountOfSteps only if this return value is changed too.
        /// </summary>
        private int GetClientVersionsWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // The value returned by Children.Add becomes the parent for the following children.
            // Fixed nodes pass null as the third constructor argument, while per-table leaves pass
            // the table name there.
            var clientVersionsTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GettingClientVersions,
                    "GettingClientVersions",
                    null
                )
            );

            clientVersionsTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GettingClientBinariesVersions,
                    "GettingClientBinariesVersions",
                    null
                )
            );

            clientVersionsTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GettingSqlScripts,
                    "GettingSqlScripts",
                    null
                )
            );

            return 2;
        }

        /// <summary>
        /// Has the same shape and labels as the server meta-data section but uses the file-specific
        /// TaskIds. In the overwrite path both sections appear with the label "ReadingMetaData", so
        /// only the TaskId tells them apart.
        /// </summary>
        private int GetReadMetaFromExportFileDataWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // Read meta data from export file
            var readMetaTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.ReadingMetaFromExportFile,
                    "ReadingMetaData",
                    null
                )
            );

            readMetaTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.ReadingFileDatabaseMetaData,
                    "ReadingDatabaseMetaData",
                    null
                )
            );

            readMetaTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.ReadingFileSqlServerMetaData,
                    "ReadingSqlServerMetaData",
                    null
                )
            );

            return 2;
        }        

        /// <summary>
        /// Server meta-data section, used by every path except QuitTravelMode. It adds a header
        /// with database and SQL Server meta-data children and returns 2.
        /// </summary>
        private int GetReadMetaDataWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // Read local meta data
            var readMetaTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.ReadingMetaData,
                    "ReadingMetaData",
                    null
                )
            );

            readMetaTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.ReadingDatabaseMetaData,
                    "ReadingDatabaseMetaData",
                    null
                )
            );

            readMetaTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.ReadingSqlServerMetaData,
                    "ReadingSqlServerMetaData",
                    null
                )
            );

            return 2;
        }

        /// <summary>
        /// Compatibility section, whose header uses TaskId.CheckingClientPrerequisits, with
        /// children for the SQL Server and database meta-data checks; it returns 2.
        /// </summary>
        private int GetCheckMetaDataCompatibilityWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // Check meta data compability
            var compatibilityCheckTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.CheckingClientPrerequisits,
                    "CheckingClientPrerequisits",
                    null
                )
            );

            compatibilityCheckTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.CheckingSqlServerMetaData,
                    "CheckingSqlServerMetaData",
                    null
                )
            );

            compatibilityCheckTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.CheckingSqlDatabaseMetaData,
                    "CheckingSqlDatabaseMetaData",
                    null
                )
            );

            return 2;
        }

        /// <summary>
        /// Adds eight children under the preparation header: the trip database, server and client
        /// structure, tables, indexes, default values, foreign keys and the changing-to-travel-mode
        /// event. It returns 6, and CountOfSteps takes that returned number, not the child count.
        /// </summary>
        private int GetPrepareLocalSqlDatabaseWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // Prepare local sql database
            var prepareLocalSqlDatabaseTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.PreparingLocalSqlDatabase,
                    "PreparingLocalSqlDatabase",
                    null
                )
            );

            prepareLocalSqlDatabaseTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.CreatingTripDbIfNecessary,
                    "CreatingTripDbIfNecessary",
                    null
                )
            );

            prepareLocalSqlDatabaseTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GettingServerDataStructure,
                    "GettingServerDataStructure",
                    null
                )
            );

            prepareLocalSqlDatabaseTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GettingClientDataStructure,
                    "GettingClientDataStructure",
                    null
                )
            );

            prepareLocalSqlDatabaseTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.CreatingOrUpdatingTables,
                    "CreatingOrUpdatingTables",
                    null
                )
            );

            prepareLocalSqlDatabaseTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.CreatingOrUpdatingIndexes,
                    "CreatingOrUpdatingIndexes",
                    null
                )
            );

            prepareLocalSqlDatabaseTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.CreatingOrUpdatingDefaultValues,
                    "CreatingOrUpdatingDefaultValues",
                    null
                )
            );

            prepareLocalSqlDatabaseTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.CreatingOrUpdatingForeignKeys,
                    "CreatingOrUpdatingForeignKeys",
                    null
                )
            );

            // The changing-to-travel-mode event node is added last, after all the structural
            // children of this section.
            prepareLocalSqlDatabaseTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.FireOnChangingToTravelModeEvent, "FireOnChangingToTravelModeEvent", null)
            );

            return 6;
        }

        /// <summary>
        /// Builds a two-level copy section: a header with two group nodes, base data and user data,
        /// each of which gets one leaf per table. Only the leaves are counted, so 10 base tables
        /// and 5 user tables return 15.
        /// </summary>
        private int CopyRelevantTableRowsWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // Copy relevant rows
            var copyRelevantTableRowsTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.CopyRelevantTableRows,
                    "CopyRelevantTableRows",
                    null
                )
            );

            var copyBaseDataTreeItem = copyRelevantTableRowsTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.CopyBaseDataTablesRows, "CopyBaseDataTablesRows", null)
            );

            var copyUserDataTreeItem = copyRelevantTableRowsTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.CopyUserDataTablesRows, "CopyUserDataTablesRows", null)
            );

            // Add child-items for base- and user-data tables
            ConnectToMasterDb();

            // ConnectToMasterDb runs just before ProviderToMasterDb is handed to the reader, and
            // the table lists are read through that reader while the tree is built.
            var databaseAdministrationService = new SqlMassDataReader(this, ProviderToMasterDb, null);
            var baseDataTables = databaseAdministrationService.GetAllBaseDataTablesNames();
            // Each table name below is used both as the node text and as the node's third
            // argument. Empty lists leave a group node without children and add 0 steps.
            var userDataTables = databaseAdministrationService.GetRelevantUserTables();

            baseDataTables.ForEach
            (
                item => copyBaseDataTreeItem.Children.Add(
                    new TravelModeProgressDetailItemInfo(TaskId.CopyBaseDataTableRows, item, item)
                )
            );

            userDataTables.ForEach
            (
                item => copyUserDataTreeItem.Children.Add(
                    new TravelModeProgressDetailItemInfo(TaskId.CopyUserDataTableRows, item, item)
                )
            );

            // Return the number of new entries in the workflow-queue
            return baseDataTables.Count + userDataTables.Count;
        }

        /// <summary>
        /// Adds the proposals section with export and import children. It counts as a single step
        /// although it has two children. The callers decide whether to add it at all.
        /// </summary>
        private int GetCopyProposalsWorkFlowItems(TravelModeProgressDetailsInfo progressDetails, TravelModeProposalCandidates proposalCandidates)
        {
            // Copy proposals
            var copyProposalsTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.CopyProposals,
                    "CopyProposals",
                    null
                )
            );

            // Real work is done ("in background") in the client: Export and import .expp-Package files
            copyProposalsTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.ExportProposals, "ExportProposals", null)
            );

            copyProposalsTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.ImportProposals, "ImportProposals", null)
            );

            return 1;
        }

        /// <summary>
        /// Finalizing section for entering travel mode. It runs from switching to the local trip
        /// database to the changed-to-travel-mode event, has six children and returns 7.
        /// </summary>
        private int GetFinalizingWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // Finalizing
            var finalizingTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo(TaskId.Finalizing, "Finalizing", null)
            );
            
            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.SwitchToLocalTripDb, "SwitchToLocalTripDb", null)
            );

            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.CopyLAC, "CopyLAC", null)
            );

            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.DeleteTempFiles, "DeleteTempFiles", null)
            );

            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.SaveMasterDatabaseDetails, "SaveMasterDatabaseDetails", null)
            );

            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.AdaptConfigFiles, "AdaptConfigFiles", null)
            );

            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.FireOnChangedToTravelModeEvent, "FireOnChangedToTravelModeEvent", null)
            );

            return 7;
        }

        /// <summary>
        /// Finalizing section for leaving travel mode. It reuses TaskId.Finalizing, DeleteTempFiles
        /// and AdaptConfigFiles, but deletes dynamic data and switches to the local master database
        /// instead. It has five children and returns 5.
        /// </summary>
        private int GetFinalizingQuitTravelModeWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // Finalizing
            var finalizingTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo(TaskId.Finalizing, "Finalizing", null)
            );

            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.DeleteDynamicData, "DeleteDynamicData", null)
            );

            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.SwitchToLocalMasterDb, "SwitchToLocalMasterDb", null)
            );

            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.DeleteTempFiles, "DeleteTempFiles", null)
            );

            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.AdaptConfigFiles, "AdaptConfigFiles", null)
            );

            finalizingTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.FireOnReturnedFromTravelModeEvent, "FireOnReturnedFromTravelModeEvent", null)
            );

            return 5;
        }

        /// <summary>
        /// Server structure section: a header with children for tables and columns, primary and
        /// foreign keys, and indexes; it returns 3.
        /// </summary>
        private int GetReadDatabaseStructureWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // Read local database structure
            var readDatabaseStructureTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GetServerDataStructureInfo,
                    "GetDataStructureInfo",
                    null
                )
            );

            readDatabaseStructureTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GetServerTabelsAndColumnsStructureInfo,
                    "GetTabelsAndColumnsStructureInfo",
                    null
                )
            );

            readDatabaseStructureTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GetServerPrimaryAndForeignKeysStructureInfo,
                    "GetPrimaryAndForeignKeysStructureInfo",
                    null
                )
            );

            readDatabaseStructureTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GetServerIndexesStructureInfo,
                    "GetIndexesStructureInfo",
                    null
                )
            );

            return 3;
        }

        /// <summary>
        /// Uses the same labels as the server structure section but the export TaskIds, so nodes
        /// from the two sources are told apart only by TaskId.
        /// </summary>
        private int GetWriteDatabaseStructureFromExportFileWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // Write database structure from export file
            var readDatabaseStructureTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GetExportStructureInfo,
                    "GetDataStructureInfo",
                    null
                )
            );

            readDatabaseStructureTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GetExportTabelsAndColumnsStructureInfo,
                    "GetTabelsAndColumnsStructureInfo",
                    null
                )
            );

            readDatabaseStructureTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GetExportPrimaryAndForeignKeysStructureInfo,
                    "GetPrimaryAndForeignKeysStructureInfo",
                    null
                )
            );

            readDatabaseStructureTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo
                (
                    TaskId.GetExportIndexesStructureInfo,
                    "GetIndexesStructureInfo",
                    null
                )
            );

            return 3;
        }

        /// <summary>
        /// Mass-data section for CreateTestDatabase. It adds one TaskId.StoreServerBaseTableData
        /// leaf per base-data table. The header is not counted, so the return value is just the
        /// table count, and no tables give 0.
        /// </summary>
        private int GetReadMassDataWorkFlowItems(TravelModeProgressDetailsInfo progressDetails)
        {
            // Read mass data
            var baseDataTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo(TaskId.StoreServerBaseData, "ReadBaseData", null)
            );

            // Follows the same connect-then-read order as CopyRelevantTableRowsWorkFlowItems
            // before building the reader.
            ConnectToMasterDb();

            var databaseAdministrationService = new SqlMassDataReader(this, ProviderToMasterDb, null);
            var baseDataTables = databaseAdministrationService.GetAllBaseDataTablesNames();

            baseDataTables.ForEach
            (
                item => baseDataTreeItem.Children.Add(
                    new TravelModeProgressDetailItemInfo(TaskId.StoreServerBaseTableData, item, item)
                )
            );
            return baseDataTables.Count;
        }

        /// <summary>
        /// Lists the tables to write by opening the import archive itself rather than querying a
        /// database, adding one leaf per entry returned for "BaseData".
        /// </summary>
        private int GetWriteMassDataFromExportFileWorkFlowItems(TravelModeProgressDetailsInfo progressDetails, string importFileName)
        {
            // Write mass data
            var baseDataTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo(TaskId.WriteServerBaseData, "WriteBaseData", null)
            );

            var result = 0;

            // FileMode.Open needs an existing file. A missing path throws FileNotFoundException
            // after the header node has already been added, but before any leaf.
            using (var stream = new FileStream(importFileName, FileMode.Open))
            {
                var provider = new ArchiveReader(stream);
                // Sorting by FullName gives the leaves a stable alphabetical order whatever order
                // the archive stores them in. OrderBy is deferred, so the sorted sequence is
                // evaluated once by ForEach and again by Count().
                var baseDataEntries = provider.GetEntries("BaseData").OrderBy(item => item.FullName);

                // Each leaf takes its text and its third argument from ExtractTableNameFromEntry
                // applied to that entry.
                baseDataEntries.ForEach
                (
                    item => baseDataTreeItem.Children.Add(
                        new TravelModeProgressDetailItemInfo(TaskId.WriteServerBaseTableData, ExtractTableNameFromEntry(item), ExtractTableNameFromEntry(item))
                    )
                );

                // Both enumerations run inside the using block, while the stream is still open;
                // result equals the number of leaves just added.
                result = baseDataEntries.Count();

                stream.Close();
            }

            return result;
        }

        /// <summary>
        /// Quit path: an initializing section with prerequisites-check and
        /// returning-from-travel-mode event children, then the optional proposals section and
        /// finalizing. The initializing section adds nothing to count, so the total is 5, or 6 with
        /// proposals.
        /// </summary>
        private int GetWorkFlowItemsForQuitTravelMode
        (
            TravelModeProgressDetailsInfo progressDetails, TravelModeProposalCandidates proposalCandidates)
        {
            // Helper, to count all the children items in the process tree
            int count = 0;

            // Quit travelmode
            var quitTravelModeTreeItem = progressDetails.DetailItems.Root.RootTreeItem.Children.Add
            (
                new TravelModeProgressDetailItemInfo(TaskId.TravelModeProcessStepInitializing, "TravelModeProcessStepInitializing", null)
            );

            quitTravelModeTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.TravelModeProcessStepCheckingPrerequisits, "TravelModeProcessStepCheckingPrerequisits", null)
            );

            quitTravelModeTreeItem.Children.Add(
                new TravelModeProgressDetailItemInfo(TaskId.TravelModeProcessStepFireOnReturningFromTravelModeEvent, "TravelModeProcessStepFireOnReturningFromTravelModeEvent", null)
            );

            // Copy new proposals
            if (proposalCandidates.FullAccess.Any())
            {
                // Unlike the change path, only FullAccess candidates trigger this section here.
                // ViewOnly candidates on their own leave it out.
                count += GetCopyProposalsWorkFlowItems(progressDetails, proposalCandidates);
            }

            // Finalize process
            count += GetFinalizingQuitTravelModeWorkFlowItems(progressDetails);

            // Return count to client
            return count;
        }
    }
}
