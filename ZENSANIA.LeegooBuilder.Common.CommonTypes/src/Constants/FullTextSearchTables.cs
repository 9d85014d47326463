using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;

/// <summary>
/// Definitions of FTS tables and columns.
/// </summary>
[SuppressMessage(
    "StyleCop.CSharp.OrderingRules",
    "SA1201:Elements should appear in the correct order",
    Justification =
        "The mapping should be defined as early as possible because it's the only piece of information needed to consume"
        + " the rest of this interface.")]
public static class FullTextSearchTables
{
    /// <summary>
    /// Gets map of <see cref="BuiltInFullTextTable"/> to table metadata.
    /// </summary>
    public static IReadOnlyDictionary<BuiltInFullTextTable, TableMetadata> Mapping { get; } =
        new Dictionary<BuiltInFullTextTable, TableMetadata>
        {
            [BuiltInFullTextTable.ElementText] = new("STAMM_DOC_BASE", "DOCUMENT_DATA", "EXT"),
            [BuiltInFullTextTable.ComponentText] = new("KONFIG_DOC_BASE", "DOCUMENT_DATA", "EXT"),
            [BuiltInFullTextTable.ProposalDocument] = new("KONFIG_DOC_BELEG", "DOCUMENT_DATA", "EXT"),
            [BuiltInFullTextTable.ProjectDocument] = new("KONFIG_DOC_PROJECT", "DOCUMENT_DATA", "EXT"),
            [BuiltInFullTextTable.StoredFile] = new("SYS_FILES", "FILEDATA", "EXTENSION"),
        };

    /// <summary>
    /// Table and column metadata suitable for accessing file/document data from FTS tables.
    /// </summary>
    /// <param name="SqlTableName">Gets raw SQL table name (without schema).</param>
    /// <param name="BinaryColumn">Gets column name of binary data (<c>image</c> column).</param>
    /// <param name="ExtensionColumn">Gets column name of file extension.</param>
    public record TableMetadata(string SqlTableName, string BinaryColumn, string ExtensionColumn);
}
