/*
 * Describes one custom script file during import: its naming, raw content, an untyped related
 * object, and its orphan and documentation state.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

public class CustomScriptImportItem
{
	public override string ToString()
	{
		// Null parts become empty text, so a missing extension yields "Name.".
		return $"{Name}.{Extension}";
	}

	public string? Name { get; set; }

	public string? RelativePath { get; set; }

	public string? Extension { get; set; }

	public byte[]? Content { get; set; }

	public object? RelatedObject { get; set; }

	public bool IsOrphan { get; set; }

	public CheckResultStatus DocumentationStatus { get; set; } = CheckResultStatus.Changed;
}
