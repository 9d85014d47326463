using System;
using System.Data;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.SerializeHelper.Model;
using ZENSANIA.SerializeHelper.Serializers;
using Microsoft.Data.SqlClient;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions;

/// <summary>
/// Class that can be used to conveniently load and store information in <see cref="DataTable"/>s.
/// </summary>
/// <param name="context">The current script context.</param>
/// <param name="args">The event's arguments.</param>
[IsScriptRelevant]
public class DataTableHelper(ScriptContext context, CustomScriptArgs args = default) : HelperBase(context, args)
{
    /// <summary>
    /// Deserializes the DataTable from the byte array
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="dataTable"></param>
    /// <returns></returns>
    public OperationResult DeserializeFromBytes(byte[] bytes, out DataTable dataTable)
    {
        // Every failure, thrown or reported, comes back as an OperationResult rather than an
        // exception, so scripts only need to check the result.
        try
        {
            var operationResult = DataTableSerializer.DeserializeFromByteArray(bytes);
            dataTable = operationResult.Value;
            return operationResult;
        }
        catch (Exception ex)
        {
            // The out parameter must be assigned on every path, so the catch resets it to null.
            dataTable = default;
            return new OperationResult(ex);
        }
    }

    /// <summary>
    /// Deserializes the DataTable from the serialized xml string
    /// </summary>
    /// <param name="xml"></param>
    /// <param name="dataTable"></param>
    /// <returns></returns>
    public OperationResult DeserializeFromXml(string xml, out DataTable dataTable)
    {
        // It is set before the try block so the early returns and the catch all leave it null.
        dataTable = null;

        try
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return new OperationResult(false, "XML cannot be empty");
            }

            // A new DataTable is passed as the target instance, and the deserializer reports
            // failure through returnValue instead of throwing.
            var operationResult = new ZENSANIA.SerializeHelper.Deserializer().OpenFromXmlString<DataTable>(xml, out SerializeHelperReturnParameter returnValue, new DataTable());
            if (returnValue.Successful == false)
            {
                return new OperationResult(false, returnValue.Error);
            }

            dataTable = operationResult;
            return new OperationResult();
        }
        catch (Exception ex)
        {
            return new OperationResult(ex);
        }
    }

    /// <summary>
    /// Executes a SELECT statement on connectionString
    /// </summary>
    /// <param name="sqlSelect"></param>
    /// <param name="connectionString">Uses this connection string. If empty or not supply the LeegooBuilder server connection string is used.</param>
    /// <param name="dataTable"></param>
    /// <returns></returns>
    public OperationResult ExecuteSelect(string sqlSelect, out DataTable dataTable, string connectionString = default)
    {
        try
        {
            dataTable = null;

            if (string.IsNullOrWhiteSpace(sqlSelect))
            {
                return new OperationResult("SQL command cannot be empty");
            }

            // The trim matters: without it a query with leading whitespace would fail the prefix
            // check below.
            sqlSelect = sqlSelect.Trim();
            // This only checks the first word, so anything after the keyword still goes to the
            // server unchanged.
            if (!sqlSelect.StartsWith("select", StringComparison.InvariantCultureIgnoreCase))
            {
                return new OperationResult("Only SELECT operations are allowed in this method");
            }

            // An explicitly empty string is rejected, while null or whitespace falls back to the
            // server connection below; the two cases are handled differently on purpose.
            if (connectionString == string.Empty)
            {
                return new OperationResult("Connection string cannot be empty");
            }

            if (string.IsNullOrWhiteSpace(connectionString))
            {
                connectionString = DataRepository.Provider.ConnectionString;
            }

            // The table is named "select" because the result set has no source table name.
            dataTable = new DataTable("select");

            // The command runs inside a transaction that is always rolled back, so statements
            // that follow the select in the same batch leave no changes behind.
            using (var sqlConnection = new SqlConnection(connectionString))
            {
                sqlConnection.Open();
                using (var sqlTransaction = sqlConnection.BeginTransaction())
                using (var sqlDataAdapter = new SqlDataAdapter(new SqlCommand(sqlSelect, sqlConnection, sqlTransaction)))
                {
                    sqlDataAdapter.Fill(dataTable);
                    sqlTransaction.Rollback();
                }
            }

            return new OperationResult();
        }
        catch (Exception ex)
        {
            dataTable = null;
            return new OperationResult(ex);
        }
    }

    /// <summary>
    /// Reads the complete contents of a table to a <see cref="DataTable"/>
    /// </summary>
    /// <param name="tableName">The name of the table to read.</param>
    /// <param name="dataTable"></param>
    /// <param name="connectionString">Uses this connection string. If empty or not supply the LeegooBuilder server connection string is used.</param>
    public OperationResult ReadFromDatabase(string tableName, out DataTable dataTable, string connectionString = default)
    {
        try
        {
            dataTable = null;

            if (string.IsNullOrWhiteSpace(tableName))
            {
                return new OperationResult("Table name cannot be empty");
            }

            // The using disposes the returned table when the block exits. Callers get an instance
            // that has already been disposed, although the rows that were filled are still in it.
            using (dataTable = new DataTable(tableName))
            {
                if (connectionString == string.Empty)
                {
                    return new OperationResult("Connection string cannot be empty");
                }

                if (string.IsNullOrWhiteSpace(connectionString))
                {
                    connectionString = DataRepository.Provider.ConnectionString;
                }

                // Define the SQL query or stored procedure to retrieve the data
                var commandBuilder = new SqlCommandBuilder();
                // Each dot-separated part is stripped of any brackets and quoted again. For
                // example, "dbo.[Items]" becomes "[dbo].[Items]", so a name cannot break out of
                // the identifier.
                string quotedTableName = string.Join(".", tableName.Split('.').Select(part => commandBuilder.QuoteIdentifier(part.Trim().Trim('[', ']'))));
                string query = $"SELECT * FROM {quotedTableName}";
                using (var adapter = new SqlDataAdapter(query, connectionString))
                {
                    adapter.Fill(dataTable);
                }
            }

            return new OperationResult();
        }
        catch (Exception ex)
        {
            dataTable = null;
            return new OperationResult(ex);
        }
    }

    /// <summary>
    /// Serializes the DataTable into a byte array.
    /// </summary>
    /// <param name="dataTable"></param>
    /// <param name="bytes"></param>
    /// <returns></returns>
    public OperationResult SerializeToBytes(DataTable dataTable, out byte[] bytes)
    {
        // Bytes start as an empty array, not null, so the validation failures below also return an
        // empty array.
        bytes = [];
        try
        {
            if (dataTable == null)
            {
                return new OperationResult("DataTable cannot be null");
            }

            // The table name is required here; the deserializer relies on it when rebuilding the
            // table.
            if (string.IsNullOrWhiteSpace(dataTable.TableName))
            {
                return new OperationResult("TableName must be set");
            }

            var operationResult = DataTableSerializer.SerializeToByteArray(dataTable);
            bytes = operationResult.Value;
            return operationResult;
        }
        catch (Exception ex)
        {
            return new OperationResult(ex);
        }
    }

    /// <summary>
    /// Serializes the DataTable into a serialized xml string
    /// </summary>
    /// <param name="dataTable"></param>
    /// <param name="xml"></param>
    /// <returns></returns>
    public OperationResult SerializeToXml(DataTable dataTable, out string xml)
    {
        try
        {
            // A null table is not checked here, so whatever the serializer does with null is what
            // the caller gets.
            new ZENSANIA.SerializeHelper.Serializer().SerializeObjectToXml(dataTable, out xml);
            return new OperationResult();
        }
        catch (Exception ex)
        {
            xml = null;
            return new OperationResult(ex);
        }
    }

    /// <summary>
    /// Writes the complete contents of a <see cref="DataTable"/> to a table in the database. The table is identified by the data table's <see cref="DataTable.TableName"/>.
    /// </summary>
    /// <param name="dataTable">The data table to write.</param>
    /// <param name="connectionString">Uses this connection string. If empty or not supply the LeegooBuilder server connection string is used.</param>
    public OperationResult WriteToDatabase(DataTable dataTable, string connectionString = default)
    {
        try
        {
            // This check runs before the table validation, so an empty connection string is
            // reported even when the table is also invalid.
            if (connectionString == string.Empty)
            {
                return new OperationResult("Connection string cannot be empty");
            }

            if (!CheckDataTable(dataTable, out OperationResult operationResult))
            {
                return operationResult;
            }

            if (string.IsNullOrWhiteSpace(connectionString))
            {
                connectionString = DataRepository.Provider.ConnectionString;
            }

            // SqlBulkCopy maps columns by position unless mappings are set. The DataTable's
            // columns must therefore match the target table's column order.
            using (var sqlBulkCopy = new SqlBulkCopy(connectionString))
            {
                // TableName is used as the destination as it stands, without the quoting that
                // ReadFromDatabase applies.
                sqlBulkCopy.DestinationTableName = dataTable.TableName;
                sqlBulkCopy.WriteToServer(dataTable);
            }

            return new OperationResult();
        }
        catch (Exception ex)
        {
            return new OperationResult(ex);
        }
    }

    #region .  Internal methods  .

    /// <summary>
    /// Checks if the given dataTable contains a valid dataTable (it's not null, a tablename is set, and minimal one column)
    /// </summary>
    /// <param name="dataTable"></param>
    /// <param name="operationResult"></param>
    /// <param name="canBeEmpty"></param>
    /// <returns></returns>
    private bool CheckDataTable(DataTable dataTable, out OperationResult operationResult, bool canBeEmpty = false)
    {
        // The result defaults to success, so callers only look at it when the method returns
        // false.
        operationResult = new OperationResult();

        if (dataTable == null)
        {
            operationResult = new OperationResult("DataTable cannot be null");
            return false;
        }

        if (string.IsNullOrWhiteSpace(dataTable.TableName))
        {
            operationResult = new OperationResult("TableName must be set");
            return false;
        }

        if (dataTable.Columns.Count < 1)
        {
            operationResult = new OperationResult("No columns specified");
            return false;
        }

        // canBeEmpty defaults to false, so a table with columns but no rows is rejected when
        // writing.
        if (canBeEmpty == false && dataTable.Rows.Count < 1) // when writing no data means an error
        {
            operationResult = new OperationResult("DataTable doesn't contain any data");
            return false;
        }

        return true;
    }

    #endregion
}
