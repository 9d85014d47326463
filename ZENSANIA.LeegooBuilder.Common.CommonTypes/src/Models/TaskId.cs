using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// Steps of switching to travel mode, the offline database copy, and returning from it. The
    /// comment on each member gives where the step reads from and writes to: local database, temp
    /// file, master database or trip database. Members carry no explicit values, so each number
    /// follows from position, starting at 0 with GetMetaData. Inserting or reordering a member
    /// shifts every later number, which changes any value already stored, logged or compared as a
    /// number; appending just before Undefined leaves earlier numbers unchanged but moves
    /// Undefined. Undefined is last, not 0, so default(TaskId) is GetMetaData, not Undefined. The
    /// FromExportFile steps repeat the database metadata steps with a temp file as the source, and
    /// the Check steps compare that metadata without writing anything. Reading, copying and
    /// switching steps come in source-to-target pairs; the Fire steps raise events before and after
    /// a mode change. The enum is visible to scripts, so script code may depend on member names as
    /// well as numbers.
    /// </summary>
    [IsScriptRelevant]
    public enum TaskId
    {
        /// <summary>
        /// Source: Database - Local DateBase
        /// Target: TempFile
        /// </summary>
        GetMetaData,
        /// <summary>
        /// Source: Database - Local DateBase
        /// Target: TempFile
        /// </summary>
        GetDatabaseMetaData,
        /// <summary>
        /// Source: Database - Local DateBase
        /// Target: TempFile
        /// </summary>
        GetSqlServerMetaData,
        /// <summary>
        /// Source: Database - Local DateBase
        /// Target: TempFile
        /// </summary>
        GetDataStructureInfo,
        /// <summary>
        /// Source: Database - Local DateBase
        /// Target: TempFile
        /// </summary>
        GetTabelsAndColumnsStructureInfo,
        /// <summary>
        /// Source: Database - Local DateBase
        /// Target: TempFile
        /// </summary>
        GetPrimaryAndForeignKeysStructureInfo,
        /// <summary>
        /// Source: Database - Local DateBase
        /// Target: TempFile
        /// </summary>
        GetIndexesStructureInfo,
        /// <summary>
        /// Source: Database - Local DateBase
        /// Target: BaseData instance
        /// </summary>
        ReadBaseData,
        /// <summary>
        /// Source: Database - Local DateBase
        /// Target: BaseData instance
        /// </summary>
        ReadBaseDataTable,
        /// <summary>
        /// Source: TempFile 
        /// Target: TempFile
        /// </summary>
        GetMetaDataFromExportFile,
        /// <summary>
        /// Source: TempFile 
        /// Target: TempFile
        /// </summary>
        GetDatabaseMetaDataFromExportFile,
        /// <summary>
        /// Source: TempFile 
        /// Target: TempFile
        /// </summary>
        GetSqlServerMetaDataFromExportFile,
        /// <summary>
        /// Source: TempFile
        /// Target: -
        /// </summary>
        CheckMetaDataCompatibility,
        /// <summary>
        /// Source: TempFile
        /// Target: -
        /// </summary>
        CheckSqlServerMetaDataCompatibility,
        /// <summary>
        /// Source: TempFile
        /// Target: -
        /// </summary>
        CheckSqlDatabaseMetaDataCompatibility,
        /// <summary>
        /// Source: TempFile 
        /// Target: TempFile
        /// </summary>
        GetDataStructureInfoFromExportFile,
        /// <summary>
        /// Source: TempFile 
        /// Target: TempFile
        /// </summary>
        GetTabelsAndColumnsStructureInfoFromExportFile,
        /// <summary>
        /// Source: TempFile 
        /// Target: TempFile
        /// </summary>
        GetPrimaryAndForeignKeysStructureInfoFromExportFile,
        /// <summary>
        /// Source: TempFile 
        /// Target: TempFile
        /// </summary>
        GetIndexesStructureInfoFromExportFile,
        /// <summary>
        /// Source: TempFile
        /// Target: Database - TripDB
        /// </summary>
        WriteBaseData,
        /// <summary>
        /// Source: TempFile
        /// Target: BaseData intance
        /// </summary>
        WriteBaseDataTable,
        /// <summary>
        /// Source: RevisionLevel.xml
        /// Target: -
        /// </summary>
        GetClientVersions,
        /// <summary>
        /// Source: Binaries folder
        /// Target: -
        /// </summary>
        GetClientBinariesVersions,
        /// <summary>
        /// Source: -
        /// Target: Database - Local Db
        /// </summary>
        GetLanguageTableVersions,
        /// <summary>
        /// Source: Baseline files
        /// Target: -
        /// </summary>
        GetSqlScripts,
        /// <summary>
        /// Source: -
        /// Target: Database - Local Database
        /// </summary>
        PrepareLocalSqlDatabase,
        /// <summary>
        /// Source: Database - Sql Server
        /// Target: Database - Sql Server
        /// </summary>
        CreateTripDbIfNecessarry,
        /// <summary>
        /// Source: Baseline folder
        /// Target: Database - Local DB
        /// </summary>
        GetServerDataStructure,
        /// <summary>
        /// Source: Database - Local DB
        /// Target: -
        /// </summary>
        GetClientDataStructure,
        /// <summary>
        /// Source: -
        /// Target: Database - Local DB
        /// </summary>
        CreateOrUpdateTables,
        /// <summary>
        /// Source: Database - Local DB
        /// Target: Database - Local DB
        /// </summary>
        CreateOrUpdateIndexes,
        /// <summary>
        /// Source: Database - Local DB
        /// Target: Database - Local DB
        /// </summary>
        CreateOrUpdateDefaultValues,
        /// <summary>
        /// Source: Database - Local DB
        /// Target: Database - Local DB
        /// </summary>
        CreateOrUpdateForeignKeys,
        /// <summary>
        /// Source: Master DB
        /// Target: -
        /// </summary>
        CopyRelevantTableRows,
        /// <summary>
        /// Source: Database - Local DB
        /// Target: Database - Trip DB
        /// </summary>
        CopyBaseDataTablesRows,
        /// <summary>
        /// Source: Database - Local DB
        /// Target: Database - Trip DB
        /// </summary>
        CopyUserDataTablesRows,
        /// <summary>
        /// Source: Database - MasterDB
        /// Target: Database - Trip DB
        /// </summary>
        CopyBaseDataTableRows,
        /// <summary>
        /// Source: Database - MasterDB
        /// Target: Database - Trip DB
        /// </summary>
        CopyUserDataTableRows,
        /// <summary>
        /// Source: Database - MasterDB
        /// Target: Database - Trip DB
        /// </summary>
        CopyProposals,
        /// <summary>
        /// Source: Database - ProposalWorkingDB
        /// Target: Database - Trip DB
        /// </summary>
        CopyProposal,
        /// <summary>
        /// Source: Database - Master DB
        /// Target: File
        /// </summary>
        ExportProposal,
        /// <summary>
        /// Source: Database - Master DB
        /// Target: File
        /// </summary>
        ImportProposal,
        /// <summary>
        /// Source: Master folder
        /// Target: Local folder
        /// </summary>
        CopyLocalAssemblyFiles,
        /// <summary>
        /// Source: Master folder
        /// Target: Local folder
        /// </summary>
        CheckIfTravelModeIsInUse,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        FireOnChangingToTravelModeEvent,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        FireOnChangedToTravelModeEvent,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        Finalizing,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        SwitchToLocalTripDb,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        DeleteTempFiles,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        SaveMasterDatabaseDetails,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        AdaptConfigFiles,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        ExportFavorites,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        SwitchToMasterDb,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        Initializing,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        FireOnReturningFromTravelMode,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        FireOnReturnedTravelMode,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        CheckPrerequisitsForReturningFromTravelMode,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        DeleteDynamicData,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        CheckRevisionLevel,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        CheckIncompleteChangeToTravelMode,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        ConnectToLocalSqlServer,
        /// <summary>
        /// Source: -
        /// Target: Database - Local DB
        /// </summary>
        CheckLogInAssignedToDbo,
        /// <summary>
        /// Source: -
        /// Target: -
        /// </summary>
        Undefined,
        // Step names of the travel mode workflow (TravelMode services); after Undefined so earlier numbers stay.
        CheckDatabaseMetaDataCompatibility,
        CheckPrerequisits_4,
        CheckingClientPrerequisits,
        CheckingSqlDatabaseMetaData,
        CheckingSqlServerMetaData,
        CompressMetaData,
        CopyLAC,
        CreatingOrUpdatingDefaultValues,
        CreatingOrUpdatingForeignKeys,
        CreatingOrUpdatingIndexes,
        CreatingOrUpdatingTables,
        CreatingTripDbIfNecessary,
        DataStructureReader,
        DatabaseMetaReader,
        ExportMassData,
        ExportProposals,
        FireOnReturnedFromTravelModeEvent,
        FireOnReturningFromTravelModeEvent,
        GetExportIndexesStructureInfo,
        GetExportPrimaryAndForeignKeysStructureInfo,
        GetExportStructureInfo,
        GetExportTabelsAndColumnsStructureInfo,
        GetServerDataStructureInfo,
        GetServerIndexesStructureInfo,
        GetServerPrimaryAndForeignKeysStructureInfo,
        GetServerTabelsAndColumnsStructureInfo,
        GettingClientBinariesVersions,
        GettingClientDataStructure,
        GettingClientVersions,
        GettingServerDataStructure,
        GettingSqlScripts,
        ImportProposals,
        PreparingLocalSqlDatabase,
        ReadLocalMetaData,
        ReadSqlDatabaseMetaData,
        ReadSqlServerMetaData,
        ReadingDatabaseMetaData,
        ReadingFileDatabaseMetaData,
        ReadingFileSqlServerMetaData,
        ReadingIndexes,
        ReadingMetaData,
        ReadingMetaFromExportFile,
        ReadingPrimaryAndForeignKeys,
        ReadingSqlServerMetaData,
        ReadingTablesAndColumns,
        SaveDatabaseMetaData,
        SaveExport,
        SaveSqlServerMetaData,
        StoreServerBaseData,
        StoreServerBaseTableData,
        SwitchToLocalMasterDb,
        TravelModeCheckConnection,
        TravelModeProcess,
        TravelModeProcessStepCheckingPrerequisits,
        TravelModeProcessStepFireOnReturningFromTravelModeEvent,
        TravelModeProcessStepInitializing,
        Travelling,
        WriteData,
        WriteDataStructure,
        WriteDataTableStructure,
        WriteIndexesStructure,
        WritePrimaryAndForeignKeysStructure,
        WriteServerBaseData,
        WriteServerBaseTableData
    }
}
