using System.Security.Cryptography;
using System.Text;

using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;

/// <summary>
/// Models the object/data model of a database.
/// An instance of tis class is parte of the DatabaseExport class witch will be serialized
/// to an instance of the DatabaseExport and may ends up in a ZIP file for a TravelMode backup.
/// </summary>
[Serializable]
[DataContract]
[KnownType(typeof(SqlTables))]
public class DataStructureInfo
{
    #region ToString

    /// <inheritdoc />
    public override string ToString()
    {
        // This text is the input to CalculateHashCode, so any change to its wording, order or
        // fields changes the stored hash of every structure.
        var comma = ",";
        StringBuilder sb = new StringBuilder();
        // Tables, and each table's Columns, PrimaryKeys, ForeignKeys and Indexes, must be non-null
        // here; a table built with the parameterless SqlTable constructor has none of these lists
        // set.
        Tables.ForEach(table =>
        {
            sb.AppendLine($"Name: {table.Name}");
            // No line break follows "Columns:", so the first column's line is joined to this
            // label.
            sb.Append("Columns:");
            table.Columns.ForEach(column =>
            {
                sb.AppendLine(
                    $"Name: {column.Name}, Length: {column.CharacterMaximumLength}, DataType: {column.DataType}, Default: {column.Default}, IsNullable: {BoolToString(column.IsNullable)}");
            });
            sb.AppendLine($"PrimaryKeys: {string.Join(comma, table.PrimaryKeys.Select(primaryKey => primaryKey.Name).ToList())}");
            sb.AppendLine($"ForeignKeys: {string.Join(comma, table.ForeignKeys.Select(foreignKey => foreignKey.Name).ToList())}");
            var indexes = new List<string>();
            table.Indexes.ForEach(index =>
            {
                var keys = new List<string>();
                index.Keys.ForEach((key) =>
                {
                    keys.Add($"Name: {key.Name}, IsDescending: {key.IsDescending}");
                });
                indexes.Add($"Name: {index.Name}, Type: {index.IndexType}, Keys: {string.Join(comma, keys)}, IsUnique: {index.IsUnique}");
            });
            sb.AppendLine($"Indexes: {string.Join(comma, indexes)}");
        });

        return sb.ToString();
    }

    #endregion
    #region methods

    /// <summary>
    /// Calculates the MD5 hash code of the <see cref="ToString"/> function result.
    /// The hash is stored to disk, so we return a lower-case hex string which contains no "-" symbol.
    /// </summary>
    /// <returns>Hex string of the computed hash value</returns>
    public string CalculateHashCode()
    {
        // MD5 yields 16 bytes; BitConverter gives "AB-01-..." and dropping the dashes and lowering
        // case leaves 32 hex characters.
        return BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(ToString()))).Replace("-", "").ToLower();
    }

    /// <summary>
    /// Converts a boolean value to "1" (true) or "0" (false).
    /// </summary>
    internal static string BoolToString(bool value)
    {
        // Used in the hashed text, so nullability renders as "1"/"0" and not as culture-dependent
        // "True"/"False".
        return value ? "1" : "0";
    }

    #endregion

    #region DataStructureInfo

    /// <summary>Creates a new instance of the <see cref="DataStructureInfo" /> class.</summary>
    public DataStructureInfo()
    {
        Tables = new SqlTables();
    }

    #endregion

    #region Tables

    /// <summary>
    /// Gets or sets the collection of tables.
    /// </summary>
    /// <value>
    /// List of tables.
    /// </value>
    [DataMember]
    public SqlTables Tables { get; set; }

    #endregion

    /// <summary>
    /// Matches the table name ignoring case; an unknown name is silently ignored, and with
    /// duplicate names only the first match is marked.
    /// </summary>
    public void MarkTableObjectsAsIgnored(string tableName, bool ignore)
    {
        var table = Tables.FirstOrDefault(item => item.Name.Equals(tableName, StringComparison.InvariantCultureIgnoreCase));
        if (table != null)
        {
            table.Ignore = ignore;
        }
    }
}
