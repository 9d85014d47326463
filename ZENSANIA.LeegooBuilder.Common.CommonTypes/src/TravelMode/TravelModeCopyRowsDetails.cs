using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;

/// <summary>
/// Contains the details of copied rows after copying the database down.
/// </summary>
public class TravelModeCopyRowsDetails
{
    /// <summary>
    /// Counts are long, since large tables can exceed the int range.
    /// </summary>
    public TravelModeCopyRowsDetails(string tableName, long insertedRowsCount, long updatedRowsCount, long deletedRowsCount)
    {
        TableName = tableName;
        InsertedRowsCount = insertedRowsCount;
        UpdatedRowsCount = updatedRowsCount;
        DeletedRowsCount = deletedRowsCount;
    }

    /// <summary>
    /// The name of the table to which these changes apply.
    /// </summary>
    public string TableName { get; private set; }

    /// <summary>
    /// The number of rows inserted into the local database.
    /// </summary>
    public long InsertedRowsCount { get; private set; }

    /// <summary>
    /// The number of rows updated within the local database.
    /// </summary>
    public long UpdatedRowsCount { get; private set; }

    /// <summary>
    /// The number of rows deleted from the local database.
    /// </summary>
    public long DeletedRowsCount { get; private set; }
}
