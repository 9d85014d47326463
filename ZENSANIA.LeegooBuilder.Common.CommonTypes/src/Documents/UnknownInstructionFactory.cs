using System.Text.Json;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

/// <summary>
/// Creates <see cref="UnknownInstruction"/> values, enriching them from the registry when the index is a known unknown.
/// </summary>
public static class UnknownInstructionFactory
{
	/// <summary>The fallback type name for any unrecognized instruction index.</summary>
	public const string GenericTypeName = "Unknown instruction";

	public static UnknownInstruction Create(int originalIndex, JsonElement root)
	{
		// The raw JSON is kept in both cases, so the instruction can be written back unchanged.
		var originalJson = root.GetRawText();

		// A registered index gets its stored name and help link.
		if (UnknownInstructionRegistry.TryGetKnown(originalIndex, out var info))
		{
			return new UnknownInstruction
			{
				OriginalIndex = originalIndex,
				OriginalTypeName = info.OriginalTypeName,
				MigrationUrl = info.MigrationUrl,
				OriginalJson = originalJson,
			};
		}

		// Any other index gets the generic name and no help link.
		return new UnknownInstruction
		{
			OriginalIndex = originalIndex,
			OriginalTypeName = GenericTypeName,
			MigrationUrl = null,
			OriginalJson = originalJson,
		};
	}
}
