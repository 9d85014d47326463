/*
 * Adds zip entries from byte arrays and copies entry contents into streams. Each call opens and
 * disposes its own entry stream.
 */
using System.IO.Compression;

namespace ZENSANIA.FileManagementHelper.Helper;

/// <summary>Writes byte arrays into zip archives and copies entries out.</summary>
public static class ZipArchiveExtensions
{
    public static void PutNextEntry(this ZipArchive archive, string entryName, byte[] content)
    {
        // The short overload uses Optimal compression.
        archive.PutNextEntry(CompressionLevel.Optimal, entryName, content);
    }

    public static void PutNextEntry(this ZipArchive archive, CompressionLevel compressionLevel, string entryName, byte[] content)
    {
        var entry = archive.CreateEntry(entryName, compressionLevel);
        using var entryStream = entry.Open();
        // A null content still creates the entry, left empty.
        entryStream.Write(content ?? Array.Empty<byte>());
    }

    public static void Extract(this ZipArchiveEntry entry, Stream target)
    {
        using var entryStream = entry.Open();
        // Copies from the target's current position on, and leaves the target open for the caller.
        entryStream.CopyTo(target);
    }
}
