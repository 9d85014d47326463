/*
 * Serializes an object with XmlSerializer by its runtime type, either to an XML string or to a
 * UTF-8 file in a folder it creates. Exceptions become a failed SerializeHelperReturnParameter,
 * the form Deserializer reports in.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using ZENSANIA.SerializeHelper.Model;

namespace ZENSANIA.SerializeHelper;

/// <summary>Writes objects as XML (XmlSerializer), to a string or a file.</summary>
public class Serializer
{
    public SerializeHelperReturnParameter SerializeObjectToXml(object value, out string xml)
    {
        // xml stays null on any failure, so callers check the returned parameter before using it.
        xml = null;
        try
        {
            var serializer = new XmlSerializer(value.GetType());
            // A plain StringWriter reports UTF-16, which the XML declaration would then name; this
            // writer makes the declaration say UTF-8.
            using var writer = new Utf8StringWriter();
            serializer.Serialize(writer, value);
            xml = writer.ToString();
            return new SerializeHelperReturnParameter();
        }
        catch (Exception ex)
        {
            return SerializeHelperReturnParameter.Failed(ex);
        }
    }

    /// <summary>Writes the object to folder/fileName, creating the folder when needed.</summary>
    public SerializeHelperReturnParameter SaveObjectToXml(object value, string folder, string fileName)
    {
        try
        {
            // CreateDirectory does nothing for an existing folder and also creates missing parent
            // folders.
            Directory.CreateDirectory(folder);
            var serializer = new XmlSerializer(value.GetType());
            using var stream = File.Create(Path.Combine(folder, fileName));
            // UTF8Encoding(false) writes no byte order mark. The writer is disposed before the
            // file stream, which flushes the XML into the file.
            using var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) });
            serializer.Serialize(writer, value);
            return new SerializeHelperReturnParameter();
        }
        catch (Exception ex)
        {
            return SerializeHelperReturnParameter.Failed(ex);
        }
    }

    private sealed class Utf8StringWriter : StringWriter
    {
        public override Encoding Encoding => Encoding.UTF8;
    }
}
