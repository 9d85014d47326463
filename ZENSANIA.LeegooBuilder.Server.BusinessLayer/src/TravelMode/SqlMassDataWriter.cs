/*
 * Loads serialized table data from a SqlMassData into the database with SqlBulkCopy. Each table
 * becomes one job on a TravelModeThreadManager; all jobs share a single open SqlConnection and
 * report progress to a root item and to a per-table child item through the owning
 * TravelModeService. Jobs are queued first and only started by StartProcessing, after which the
 * method blocks until every job has ended.
 */
using System.Data;
using System.Data.Common;
using Microsoft.Data.SqlClient;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;

public class SqlMassDataWriter
{
    private TravelModeService TravelModeService { get; set; }
    private SqlLeegooBuilderProvider Provider { get; set; }
    private TreeStructureItem<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelModeProgressDetailItemInfo> ProgressDetailItemInfo { get; set; }

    public SqlMassDataWriter(TravelModeService owner, SqlLeegooBuilderProvider provider, TreeStructureItem<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelModeProgressDetailItemInfo> progressDetailItemInfo = null)
    {
        this.TravelModeService = owner;
        Provider = provider;
        this.ProgressDetailItemInfo = progressDetailItemInfo;
    }

    public void WriteBaseData(SqlMassData massData)
    {
        var tablesCount = massData.Tables.Count;
        // Two overall steps plus three per table, matching the three root advances inside each
        // job: 5 tables give 17 steps.
        this.TravelModeService.SetCountOfSteps(ProgressDetailItemInfo, 2 + 3 * tablesCount);
        this.TravelModeService.SetProgress(ProgressDetailItemInfo, "TravelModeProcessStepConnecting");
        using SqlConnection connection = new SqlConnection(Provider.CurrentDatabase.ConnectionString);
        connection.Open();
        this.TravelModeService.SetProgress(ProgressDetailItemInfo, "TravelModeProcessStepWritingTables");
        var queue = new TravelModeThreadManager(60);
        var tasks = new List<Task>();
        foreach (var table in massData.Tables)
        {
            // Each table's job is only queued here; nothing runs before StartProcessing.
            tasks.Add(queue.AddToQueue(() =>
            {
                // The ?. leaves the table item null when no root item was given.
                var tableProgressDetailItemInfo = ProgressDetailItemInfo?.FindInBreadth(item => item.Value.SubItemId.Equals(table.TableName, StringComparison.InvariantCultureIgnoreCase));
                this.TravelModeService.SetCountOfSteps(tableProgressDetailItemInfo, 4);
                this.TravelModeService.SetProgress(tableProgressDetailItemInfo, "TravelModeProcessStepWritingRows");
                Stream tableData = null;
                // Sources are tried in order: an in-memory stream, then compressed bytes inflated
                // into a new MemoryStream, then a file on disk.
                if (table.TableData?.Length > 0)
                {
                    tableData = table.TableData;
                }
                else if (table.CompressedTableData?.Length > 0)
                {
                    var compressor = new TravelModeCompressor();
                    tableData = new MemoryStream();
                    compressor.DeCompressStream(table.CompressedTableData, tableData);
                }
                else if (!string.IsNullOrEmpty(table.FileName))
                {
                    tableData = File.OpenRead(table.FileName);
                }
                this.TravelModeService.SetProgress(tableProgressDetailItemInfo, "TravelModeProcessStepReadingRowData");
                this.TravelModeService.SetProgress(ProgressDetailItemInfo, null);
                // Rewound so deserialization starts at the beginning wherever the stream was left,
                // for example after decompressing into it.
                tableData.Position = 0;
                DataSet dataSet = SqlChangeTrackingHandler.DeserializeToDataSet(tableData);
                this.TravelModeService.SetProgress(tableProgressDetailItemInfo, "TravelModeProcessStepWritingRows");
                this.TravelModeService.SetProgress(ProgressDetailItemInfo, null);
                using (SqlBulkCopy bulkCopy = new SqlBulkCopy(connection))
                {
                    // Rows of the first DataTable go into dbo.<TableName>, which must already
                    // exist with matching columns.
                    bulkCopy.DestinationTableName = "dbo." + table.TableName;
                    try
                    {
                        // A failed table is written to the console and fails the load; the
                        // remaining tables are still loaded.
                        bulkCopy.WriteToServer(dataSet.Tables[0]);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                        throw;
                    }
                }
                // Closed after the bulk copy, which also releases a file opened above.
                if (tableData != null)
                {
                    tableData.Close();
                }
                //Important to call garbage collector to remove the loaded memory streams. Otherwise the virtual memory is too small on x64!
                GC.Collect();
                this.TravelModeService.SetProgress(tableProgressDetailItemInfo, "TravelModeProcessStepWritingRowsDone");
                this.TravelModeService.SetProgress(ProgressDetailItemInfo, null);
            }));
        }
        // Started only after every table has been queued.
        queue.StartProcessing();
        // The thread manager does not observe failed jobs, so a failed table is raised here.
        Task.WaitAll(tasks.ToArray());
    }
}
