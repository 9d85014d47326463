using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    /// <summary>
    /// Writes the data contracts of a travel mode export (metadata, data structure, tables) to
    /// streams and reads them back.
    /// </summary>
    public class TravelModeObjectSerializer
    {
        public MemoryStream SerializeObjectToStream<T>(T value)
        {
            var stream = new MemoryStream();
            new DataContractSerializer(typeof(T)).WriteObject(stream, value);
            stream.Position = 0;
            return stream;
        }

        public T DeserializeFromStream<T>(Stream stream)
        {
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }
            return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
        }
    }
}
