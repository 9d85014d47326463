using System.Data;
using ZENSANIA.SerializeHelper.Serializers;

namespace ZENSANIA.SerializeHelper.Extensions;

public static class DataTableExtensions
{
    /// <summary>The table with its schema as XML text (the form DataTableSerializer writes), for serializers that cannot take a DataTable.</summary>
    public static string ToSerializableDataTable(this DataTable table)
    {
        var bytes = DataTableSerializer.SerializeToByteArray(table);
        bytes.ThrowIfNotSuccessful();
        return System.Text.Encoding.UTF8.GetString(bytes.Value);
    }
}
