using System.IO.Compression;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
    /// <summary>
    /// Unpacks the gzip-compressed table data of a travel mode transfer.
    /// </summary>
    public class TravelModeCompressor
    {
        public void DeCompressStream(Stream compressedStream, Stream targetStream)
        {
            compressedStream.Position = 0;
            using (var gzipStream = new GZipStream(compressedStream, CompressionMode.Decompress, leaveOpen: true))
            {
                gzipStream.CopyTo(targetStream);
            }
        }
    }
}
