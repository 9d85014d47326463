/*
 * Deserializes XML from a string, a byte array or a file into T. Each entry point wraps its source
 * in a TextReader and hands it to the shared Read. A new SerializeHelperReturnParameter signals
 * success, FileDoesNotExist a missing file, and a failed parameter any exception, with
 * defaultValue returned. When defaultValue implements IXmlSerializable it also serves as the
 * target, so a caller can pass an empty object that fills itself.
 */
using System.Xml;
using System.Xml.Serialization;
using ZENSANIA.SerializeHelper.Model;

namespace ZENSANIA.SerializeHelper;

/// <summary>
/// Reads objects back from the XML that <see cref="Serializer"/> writes. Failures come back
/// through the return parameter, with <c>defaultValue</c> as the result.
/// </summary>
public class Deserializer
{
    public T OpenFromXmlString<T>(string xml, out SerializeHelperReturnParameter result, T defaultValue = default)
    {
        try
        {
            // A null string is read as empty XML; the reader then fails and reports a failure
            // instead of throwing.
            using var reader = new StringReader(xml ?? string.Empty);
            return Read(reader, out result, defaultValue);
        }
        catch (Exception ex)
        {
            result = SerializeHelperReturnParameter.Failed(ex);
            return defaultValue;
        }
    }

    public T OpenFromXmlByteArray<T>(byte[] data, out SerializeHelperReturnParameter result, T defaultValue = default)
    {
        try
        {
            // Byte order marks pick the encoding, and without one the reader falls back to UTF-8.
            using var reader = new StreamReader(new MemoryStream(data ?? Array.Empty<byte>()), detectEncodingFromByteOrderMarks: true);
            return Read(reader, out result, defaultValue);
        }
        catch (Exception ex)
        {
            result = SerializeHelperReturnParameter.Failed(ex);
            return defaultValue;
        }
    }

    /// <summary>Reads folder/fileName; a missing file gives the default value and FileDoesNotExist.</summary>
    public T OpenFromXml<T>(string folder, string fileName, out SerializeHelperReturnParameter result, T defaultValue = default)
    {
        string path = Path.Combine(folder ?? string.Empty, fileName);
        // The existence check sits before the try, so a missing file is no failure: Successful
        // stays true and only FileDoesNotExist is set.
        if (!File.Exists(path))
        {
            result = new SerializeHelperReturnParameter { FileDoesNotExist = true };
            return defaultValue;
        }

        try
        {
            using var reader = new StreamReader(path, detectEncodingFromByteOrderMarks: true);
            return Read(reader, out result, defaultValue);
        }
        catch (Exception ex)
        {
            result = SerializeHelperReturnParameter.Failed(ex);
            return defaultValue;
        }
    }

    private static T Read<T>(TextReader textReader, out SerializeHelperReturnParameter result, T target)
    {
        using var reader = XmlReader.Create(textReader);
        T value;
        // A given IXmlSerializable target (e.g. a DataTable) reads the XML itself.
        if (target is IXmlSerializable serializable)
        {
            // MoveToContent skips the XML declaration and whitespace so ReadXml starts on the root
            // element.
            reader.MoveToContent();
            serializable.ReadXml(reader);
            // The filled target itself is returned, so the object the caller passed and the result
            // are the same instance.
            value = target;
        }
        else
        {
            // Otherwise a new instance is built from the XML, and defaultValue is used only on
            // failure.
            value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
        result = new SerializeHelperReturnParameter();
        return value;
    }
}
