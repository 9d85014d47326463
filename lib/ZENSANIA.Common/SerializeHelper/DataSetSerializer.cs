/*
 * Writes a DataSet as XML with its inline schema and reads it back, so column types survive the
 * round trip. Exceptions come back as Error results.
 */
using System.Data;
using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.SerializeHelper.Serializers;

/// <summary>Writes a DataSet with its schema as XML, and reads it back.</summary>
public static class DataSetSerializer
{
    public static Result SerializeToStream(DataSet dataSet, Stream stream)
    {
        try
        {
            dataSet.WriteXml(stream, XmlWriteMode.WriteSchema);
            return new Ok();
        }
        catch (Exception ex)
        {
            return new Error(ex);
        }
    }

    public static Result<DataSet> DeserializeFromStream(Stream stream)
    {
        try
        {
            var dataSet = new DataSet();
            // ReadSchema builds the tables from the inline schema that SerializeToStream writes,
            // so the new DataSet takes its column types from the stream.
            dataSet.ReadXml(stream, XmlReadMode.ReadSchema);
            return new Ok<DataSet>(dataSet);
        }
        catch (Exception ex)
        {
            return new Error<DataSet>(ex);
        }
    }
}
