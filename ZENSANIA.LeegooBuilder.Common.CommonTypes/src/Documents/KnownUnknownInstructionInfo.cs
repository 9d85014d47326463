namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

/// <summary>
/// Metadata for a known "unknown" instruction: the original type name the store used and the help page the builder suggests.
/// </summary>
public readonly record struct KnownUnknownInstructionInfo(string OriginalTypeName, string MigrationUrl);
