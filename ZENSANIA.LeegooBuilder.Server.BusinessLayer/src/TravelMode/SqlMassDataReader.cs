/*
 * Reads the base-data tables of a database for export: it lists table names from sys.tables by
 * name prefix, selects every row of each through SqlChangeTrackingHandler, keeps the serialized
 * data in a SqlMassData and queues it as an archive entry. Progress is reported on a tree of
 * progress items through the owning TravelModeService, with one child item per table found by
 * name. The archive writes entries in the background, so ReadBaseData waits for those jobs before
 * it returns. The remaining public methods list table groups by prefix and turn a DataTable into
 * JSON text.
 */
using System.Data;
using System.Text;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode;

public class SqlMassDataReader
{
    private TravelModeService TravelModeService { get; set; }
    private LeegooBuilderProvider Provider { get; set; }
    /// <summary>
    /// Root progress item; per-table children are looked up below it by SubItemId.
    /// </summary>
    private TreeStructureItem<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelModeProgressDetailItemInfo> ProgressDetailItemInfo { get; set; }

    public SqlMassDataReader(TravelModeService owner, LeegooBuilderProvider provider, TreeStructureItem<ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelModeProgressDetailItemInfo> progressDetailItemInfo = null)
    {
        this.TravelModeService = owner;
        Provider = provider;
        this.ProgressDetailItemInfo = progressDetailItemInfo;
    }

    public SqlMassData ReadBaseData(global::TravelModeCompressor.Archive archive, bool useCompression, TravelModeCompressor compressor = null, OperationMode operationMode = OperationMode.UseFiles)
    {
        SqlMassData sqlMassData = new SqlMassData();
        var tableNames = GetAllBaseDataTablesNames();
        // Four overall steps plus one per table, so 10 tables give 14 steps; each table advances
        // the root once, either when it is skipped as empty or when its archive entry has been
        // written.
        this.TravelModeService.SetCountOfSteps(ProgressDetailItemInfo, 4 + tableNames.Count);
        this.TravelModeService.SetProgress(ProgressDetailItemInfo, "TravelModeProcessStepConnecting");

        this.TravelModeService.SetProgress(ProgressDetailItemInfo, "TravelModeProcessStepFetchingTables");
        foreach (var tableName in tableNames)
        {
            // The child item is matched case-insensitively on the table name and gets its own
            // count of four steps.
            var tableProgressDetailItemInfo = ProgressDetailItemInfo.FindInBreadth(item => item.Value.SubItemId.Equals(tableName, StringComparison.InvariantCultureIgnoreCase));
            this.TravelModeService.SetCountOfSteps(tableProgressDetailItemInfo, 4);
            this.TravelModeService.SetProgress(tableProgressDetailItemInfo, "TravelModeProcessStepSelectingRows");
            var sql = "select * from dbo." + tableName;
            var tableData = SqlChangeTrackingHandler.ReadAndSerialize(Provider, tableName, sql);
            // A table with no rows is neither added to the mass data nor written to the archive.
            if (tableData.RowCount == 0)
            {
                this.TravelModeService.SetProgressFinished(tableProgressDetailItemInfo, "TravelModeProcessStepExportingSkippedDueToNoRowsExisting");
                this.TravelModeService.SetProgress(ProgressDetailItemInfo, null);
            }
            else
            {
                this.TravelModeService.SetProgress(tableProgressDetailItemInfo, "TravelModeProcessStepReadingRows");
                sqlMassData.AddTable(tableName, tableData.TableData);
                this.TravelModeService.SetProgress(tableProgressDetailItemInfo, "TravelModeProcessStepCompressing");
                // The entry BaseData/<table>.bin is written in the background; the callback runs
                // when it is done and moves both the table item and the root item forward. The
                // same TableData stream is also held in sqlMassData.
                archive.AddEntryAsync("BaseData/" + tableName + ".bin", tableData.TableData, (entryName) => {
                    this.TravelModeService.SetProgress(tableProgressDetailItemInfo, "TravelModeProcessStepExportingRowsDone");
                    this.TravelModeService.SetProgress(ProgressDetailItemInfo, null);
                });
            }
            //Important to call garbage collector to remove the loaded memory streams. Otherwise the virtual memory is too small on x64!
            GC.Collect();
        }
        // Polls every 5 ms until the archive has no running background job, so every entry is
        // finished before the mass data is returned.
        if (archive.IsAsyncJobRunning())
        {
            this.TravelModeService.SetProgress(ProgressDetailItemInfo, "TravelModeProcessStepCompressingMassData");

            while (archive.IsAsyncJobRunning())
            {
                Thread.Sleep(5);
            }
        }
        this.TravelModeService.SetProgress(ProgressDetailItemInfo, "TravelModeProcessStepReadingMassDataDone");
        return sqlMassData;
    }

    #region DataTableJson
    /// <summary>
    /// Uses Newtonsoft's built-in DataTable support, which writes an array of objects keyed by
    /// column name.
    /// </summary>
    public string DataTableToJsonUsingNewtonSoft(DataTable dt)
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(dt);
    }

    /// <summary>
    /// Copies the table into a new DataSet and writes each row as braces around its cell values,
    /// each converted with ToString and wrapped in quotes; rows are comma-separated inside square
    /// brackets and column names are not written. Two rows (1, a) and (2, b) give
    /// [{"1","a"},{"2","b"}]. A table without rows returns null.
    /// </summary>
    public string DataTableToJsonObj(DataTable dt)
    {
        DataSet ds = new DataSet();
        ds.Merge(dt);
        StringBuilder JsonString = new StringBuilder();
        if (ds != null && ds.Tables[0].Rows.Count > 0)
        {
            JsonString.Append("[");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                JsonString.Append("{");
                for (int j = 0; j < ds.Tables[0].Columns.Count; j++)
                {
                    if (j < ds.Tables[0].Columns.Count - 1)
                    {
                        JsonString.Append("\"" + ds.Tables[0].Rows[i][j].ToString() + "\",");
                    }
                    else if (j == ds.Tables[0].Columns.Count - 1)
                    {
                        JsonString.Append("\"" + ds.Tables[0].Rows[i][j].ToString() + "\"");
                    }
                }
                if (i == ds.Tables[0].Rows.Count - 1)
                {
                    JsonString.Append("}");
                }
                else
                {
                    JsonString.Append("},");
                }
            }
            JsonString.Append("]");
            return JsonString.ToString();
        }
        else
        {
            return null;
        }
    }

    #endregion DataTableJson

    /// <summary>
    /// Collects column 0 of every returned row as a string; the reader is disposed when the loop
    /// ends.
    /// </summary>
    private List<string> ReadTableNames(string sql)
    {
        var result = new List<string>();
        using (IDataReader reader = Provider.ExecuteReader(CommandType.Text, sql))
        {
            while (reader.Read())
            {
                var tableName = reader.GetString(0);
                result.Add(tableName);
            }
        }
        return result;
    }

    /// <summary>
    /// Base tables come first, then dynamic ones.
    /// </summary>
    private List<string> GetAllLeegooBuilderDataTablesNames()
    {
        var result = new List<string>();
        result.AddRange(GetAllBaseDataTablesNames());
        result.AddRange(GetAllDynamicDataTablesNames());
        return result;
    }

    /// <summary>
    /// Base data is the FO_, STAMM_ and SYS_ tables in that order, with the three
    /// KONFIG_*_CUSTOMDEFINITION tables that GetBaseDataTables appends by name placed after the
    /// STAMM_ tables.
    /// </summary>
    public List<string> GetAllBaseDataTablesNames()
    {
        var result = new List<string>();
        result.AddRange(GetConfiguratorTables());
        result.AddRange(GetBaseDataTables());
        result.AddRange(GetSystemTables());
        return result;
    }

    /// <summary>
    /// Dynamic data is the KONFIG_ tables without the three custom-definition tables, so together
    /// with the base list each of those three appears only once.
    /// </summary>
    public List<string> GetAllDynamicDataTablesNames()
    {
        var result = new List<string>();
        result.AddRange(GetConfigTables());
        return result;
    }

    public List<string> GetUserTables()
    {
        // In LIKE, [_] matches a literal underscore, so 'Z[_]%' finds dbo user tables whose names
        // start with Z_ and not names such as ZX.
        return ReadTableNames("select [name] from sys.tables where [type]='U' and schema_id = (select schema_id from sys.schemas where name='dbo') and [name] like 'Z[_]%'");
    }

    public List<string> GetRelevantUserTables()
    {
        // Same Z_ filter, narrowed by the join to tables that have change tracking enabled.
        return ReadTableNames("select [name] from sys.tables a inner join sys.change_tracking_tables b on a.object_id = b.object_id where[type] = 'U' and schema_id = (select schema_id from sys.schemas where name='dbo') and[name] like 'Z[_]%'");
    }

    private List<string> GetConfiguratorTables()
    {
        return ReadTableNames("select [name] from sys.tables where [type]='U' and schema_id = (select schema_id from sys.schemas where name='dbo') and [name] like 'FO[_]%'");
    }

    private List<string> GetBaseDataTables()
    {
        var result = ReadTableNames("select [name] from sys.tables where [type]='U' and schema_id = (select schema_id from sys.schemas where name='dbo') and [name] like 'STAMM[_]%'");
        // These three names are added whether or not the tables exist in the database.
        result.Add("KONFIG_BASE_CUSTOMDEFINITION");
        result.Add("KONFIG_BELEG_CUSTOMDEFINITION");
        result.Add("KONFIG_PROJEKT_CUSTOMDEFINITION");
        return result;
    }

    private List<string> GetSystemTables()
    {
        return ReadTableNames("select [name] from sys.tables where [type]='U' and schema_id = (select schema_id from sys.schemas where name='dbo') and [name] like 'SYS[_]%'");
    }

    private List<string> GetConfigTables()
    {
        var result = ReadTableNames("select [name] from sys.tables where [type]='U' and schema_id = (select schema_id from sys.schemas where name='dbo') and [name] like 'KONFIG[_]%'");
        // Removed here because GetBaseDataTables already counts them as base data.
        result.Remove("KONFIG_BASE_CUSTOMDEFINITION");
        result.Remove("KONFIG_BELEG_CUSTOMDEFINITION");
        result.Remove("KONFIG_PROJEKT_CUSTOMDEFINITION");
        return result;
    }
}
