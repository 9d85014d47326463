using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Images
{
	/// <summary>
	/// this class compresses or handles compressing and decompressing of binary data.
	/// </summary>
	public static class BytearrayCompressor
	{ 
		/// <summary>
		/// Decompress the specified byte array with zipped data.
		/// </summary>
		/// <param name="zippedData">Zipped data.</param>
		public static byte[] Decompress(byte[] zippedData)
		{
			// GZip framing is expected; input that is not GZip fails when read.
			byte[] decompressedData = null;
			using (MemoryStream memoryStreamOutput = new MemoryStream())
			{
				using (var memoryStreamInput = new MemoryStream(zippedData))
				{
					using (var gZipStream = new GZipStream(memoryStreamInput, CompressionMode.Decompress, false))
					{
						// Fix große Bilder
						gZipStream.CopyTo(memoryStreamOutput);
					}
				}
				// ToArray is taken after the GZip stream is disposed, so all its output has been
				// written.
				decompressedData = memoryStreamOutput.ToArray();
			}
			return decompressedData;
		}

	/// <summary>
	/// Compress the specified array of plain data.
	/// </summary>
	/// <param name="plainData">Plain data.</param>
	public static byte[] Compress(byte[] plainData)
	{
		byte[] compressedData = null;
		using (MemoryStream memoryStreamOutput = new MemoryStream())
			{
				// The GZip stream must be disposed before ToArray, because the trailer is written
				// only when it closes; reading earlier gives a truncated archive.
				using (GZipStream gZipStream = new GZipStream(memoryStreamOutput, CompressionMode.Compress))
				{
					gZipStream.Write(plainData, 0, plainData.Length);
				}
				compressedData = memoryStreamOutput.ToArray();
			}



		return compressedData;
	}

	}
}
