namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

/// <summary>
/// Reads the documentation entries that script exports write as "TYPE/Name/docs/FileName".
/// </summary>
public static class ScriptDocumentationArchiveHelper
{
  private const string DocsFolder = "docs";

  /// <summary>
  /// Splits a documentation entry path into script type, script name and file name; false for any
  /// other entry (a script's own "TYPE/Name.cs" among them).
  /// </summary>
  public static bool TryParseScriptDocsEntry(string fullName, out string scriptType, out string scriptName, out string fileName)
  {
    scriptType = scriptName = fileName = string.Empty;
    var parts = (fullName ?? string.Empty).Replace('\\', '/').Split('/');
    if (parts.Length < 4 || !string.Equals(parts[2], DocsFolder, StringComparison.OrdinalIgnoreCase)
        || string.IsNullOrEmpty(parts[0]) || string.IsNullOrEmpty(parts[1]))
      return false;

    // The file name keeps any sub folders below docs/.
    fileName = string.Join("/", parts.Skip(3));
    if (string.IsNullOrEmpty(fileName))
      return false;

    scriptType = parts[0];
    scriptName = parts[1];
    return true;
  }
}
