/*
 * Wraps the K4os LZ4Pickler so that blobs stored with a compressed flag can be packed and
 * unpacked. The extension overloads pass data through unchanged when there is nothing to do.
 * GetFileData reads the FILEDATA and COMPRESSED columns of a record, or the fields of an
 * ICompressedFileData item, and decompresses according to that flag; on failure it traces the
 * error and falls back to the raw bytes. The two bool overloads use their return value to report
 * whether the out array was actually transformed.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using K4os.Compression.LZ4;
using System;
using System.Data;
using System.Diagnostics;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    /// <summary>
    /// Methods for LZ4-Compression support
    /// </summary>
    public static class CoreCompressionUtils
    {
        /// <summary>
        /// Decompress only if compressed flag is set
        /// </summary>
        /// <param name="data">file data (Blob)</param>
        /// <param name="compressed">0 or 1</param>
        /// <returns></returns>
        public static byte[] LZ4Pickler_Decompress(this byte[] data, int? compressed)
        {
            // A null flag compares false with > 0, so null and 0 both return the bytes as stored;
            // any positive value, not only 1, triggers unpickling.
            if (data != null && compressed > 0)
            {
                return LZ4Pickler_Decompress(data);
            }
            return data;
        }

        /// <summary>
        /// Decompress the data
        /// </summary>
        /// <param name="data">file data (Blob)</param>
        /// <returns></returns>
        public static byte[] LZ4Pickler_Decompress(this byte[] data)
        {
            if (data != null)
            {
                var result = K4os.Compression.LZ4.LZ4Pickler.Unpickle(data, 0, data.Length);
                // A null result falls back to returning the input array.
                if (result != null)
                {
                    return result;
                }
            }
            return data;
        }

        /// <summary>
        /// Compress always at level 11
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] LZ4Pickler_Compress(this byte[] data)
        {
            if (data != null)
            {
                // L11_OPT is the fixed level for every compression here; the output is in the
                // pickle format that Unpickle reads back.
                var result = K4os.Compression.LZ4.LZ4Pickler.Pickle(data, 0, data.Length, LZ4Level.L11_OPT);
                if (result != null)
                {
                    return result;
                }
            }
            return data;
        }

        /// <summary>
        /// Decompress according to compressed flag in DB
        /// </summary>
        /// <param name="row">the current record</param>
        /// <returns>FileData uncompressed</returns>
        public static byte[] GetFileData(IDataRecord row)
        {
            byte[] fileData = null;
            if (row["FILEDATA"] != DBNull.Value)
            {
                try
                {
                    fileData = (byte[])row["FILEDATA"];
                    // DBNull in COMPRESSED becomes a null flag, which leaves the blob
                    // undecompressed.
                    var compressed = (row["COMPRESSED"] != DBNull.Value ? (int?)Convert.ToInt32(row["COMPRESSED"]) : (int?)null);
                    fileData = LZ4Pickler_Decompress(fileData, compressed);
                }
                catch (Exception ex)
                {
                    // When decompression fails, the raw column bytes are returned instead of null,
                    // so callers still get the stored blob.
                    fileData = (byte[])row["FILEDATA"];
                    Trace.TraceError(ex.GetType().Name + ": " + ex.Message);
                }
            }
            return fileData;
        }

        public static byte[] GetFileData(this ICompressedFileData item)
        {
            if (item == null)
            {
                return null;
            }

            try
            {
                // Exceptions are traced, and item.FileData is returned as is.
                return LZ4Pickler_Decompress(item.FileData, item.Compressed);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.GetType().Name + ": " + ex.Message);
            }
            return item.FileData;
        }

        /// <summary>
        /// Unlike the extension overload, only a flag of exactly 1 unpickles. The out array starts
        /// as the input, so a false return (skipped, failed or null result) leaves the caller with
        /// the original bytes; for example, flag 2 returns false with the document untouched.
        /// </summary>
        public static bool LZ4Pickler_Decompress(int? compressed, byte[] document, out byte[] decompressedDocument)
        {
            decompressedDocument = document;
            if (document != null && compressed.HasValue && compressed.Value == 1)
            {
                try
                {
                    decompressedDocument = K4os.Compression.LZ4.LZ4Pickler.Unpickle(document, 0, document.Length);
                    if (decompressedDocument != null)
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }

        public static bool LZ4Pickler_Compress(int? compressed, byte[] document, out byte[] compressedDocument)
        {
            compressedDocument = document;
            // Compresses only when the flag says the data is not yet compressed (null or 0); flag
            // 1 returns false with the input unchanged, so already pickled data is not pickled
            // again.
            if (document != null && (!compressed.HasValue || compressed.Value == 0))
            {
                try
                {
                    compressedDocument = K4os.Compression.LZ4.LZ4Pickler.Pickle(document, 0, document.Length, LZ4Level.L11_OPT);
                    if (compressedDocument != null)
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }
    }
}
