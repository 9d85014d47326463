/*
 * Converts a DataTable to and from XML with inline schema, over streams or byte arrays. The
 * byte-array and async forms wrap the stream methods, and exceptions become Error results.
 */
using System.Data;
using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.SerializeHelper.Serializers;

/// <summary>Writes a DataTable with its schema as XML, and reads it back.</summary>
public static class DataTableSerializer
{
    public static Result SerializeToStream(DataTable table, Stream stream)
    {
        try
        {
            // DataTable.WriteXml throws for a table with no name, so an unnamed table is named
            // "Table" first. The caller's table keeps that name afterwards.
            if (string.IsNullOrEmpty(table.TableName))
                table.TableName = "Table";
            table.WriteXml(stream, XmlWriteMode.WriteSchema);
            return new Ok();
        }
        catch (Exception ex)
        {
            return new Error(ex);
        }
    }

    public static Task<Result> SerializeToStreamAsync(DataTable table, Stream stream)
    {
        // Runs synchronously, so the returned task is already complete.
        return Task.FromResult(SerializeToStream(table, stream));
    }

    public static Result<byte[]> SerializeToByteArray(DataTable table)
    {
        using var memory = new MemoryStream();
        var result = SerializeToStream(table, memory);
        // ToArray copies the whole buffer whatever the position, giving exactly the bytes written.
        return result.Successful ? new Ok<byte[]>(memory.ToArray()) : new Error<byte[]>(result);
    }

    /// <summary>Reads a table; <paramref name="name"/> only names the source in an error.</summary>
    public static Result<DataTable> DeserializeFromStream(Stream stream, string name = null)
    {
        try
        {
            var table = new DataTable();
            // No read mode is passed, so ReadXml needs the inline schema that SerializeToStream
            // writes. XML without a schema throws and lands in the catch.
            table.ReadXml(stream);
            return new Ok<DataTable>(table);
        }
        catch (Exception ex)
        {
            // With a name, the error carries only a message naming the table, not the exception
            // itself.
            return name == null ? new Error<DataTable>(ex) : new Error<DataTable>($"Table {name} could not be read: {ex.Message}");
        }
    }

    public static Task<Result<DataTable>> DeserializeFromStreamAsync(Stream stream, string name = null)
    {
        return Task.FromResult(DeserializeFromStream(stream, name));
    }

    public static Result<DataTable> DeserializeFromByteArray(byte[] data)
    {
        using var memory = new MemoryStream(data ?? Array.Empty<byte>());
        // A null array reads as empty, fails in ReadXml and returns an Error rather than throwing.
        return DeserializeFromStream(memory);
    }
}
