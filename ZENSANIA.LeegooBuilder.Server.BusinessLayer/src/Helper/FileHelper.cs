using System.IO;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;

/// <summary>
/// File reads and copies that tolerate other processes holding the file (compiled script
/// assemblies and their symbols).
/// </summary>
public static class FileHelper
{
    /// <summary>
    /// Reads the whole file while letting others keep it open for reading, writing or deleting.
    /// </summary>
    public static byte[] ReadAllBytes(string path)
    {
        using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        using var memory = new MemoryStream();
        stream.CopyTo(memory);
        return memory.ToArray();
    }

    /// <summary>
    /// Copies to a temporary file beside the destination and then moves it into place, so no
    /// reader sees a half-written destination.
    /// </summary>
    public static void CopyFileAtomic(string sourcePath, string destinationPath)
    {
        var tempPath = destinationPath + "." + Guid.NewGuid().ToString("N") + ".tmp";
        try
        {
            File.Copy(sourcePath, tempPath, true);
            File.Move(tempPath, destinationPath, true);
        }
        finally
        {
            if (File.Exists(tempPath))
            {
                File.Delete(tempPath);
            }
        }
    }
}
