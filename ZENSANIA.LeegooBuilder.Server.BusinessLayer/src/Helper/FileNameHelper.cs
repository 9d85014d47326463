using System.IO;
using Microsoft.Data.SqlClient;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;

/// <summary>
/// Folder and name helpers for the server's local folders.
/// </summary>
public static class FileNameHelper
{
    /// <summary>
    /// The catalog of the current connection string, used to keep folders of different databases apart.
    /// </summary>
    public static string DatabaseName => new SqlConnectionStringBuilder(StaticData.ConnectionString ?? "").InitialCatalog;

    /// <summary>
    /// Creates the folder when it does not exist yet and returns its path; a leading "~" stands for
    /// the user's home folder.
    /// </summary>
    public static string CreateFolderIfNeccessary(string path)
    {
        if (path == "~" || path.StartsWith("~/"))
        {
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), path.TrimStart('~', '/'));
        }

        Directory.CreateDirectory(path);
        return path;
    }
}
