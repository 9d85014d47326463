using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

/// <summary>
/// Knows which unknown instruction indexes correspond to which original type names and migration/help URLs.
/// Extend the dictionary to support more types in the future.
/// </summary>
public static class UnknownInstructionRegistry
{
	/// <summary>
	/// The instruction type index of <c>IsUniqueInstruction</c>.
	/// </summary>
	public const int IsUniqueTypeIndex = 22;

	public static bool TryGetKnown(int index, out KnownUnknownInstructionInfo info)
	{
		// When the index is not registered, info is left at its default.
		return Known.TryGetValue(index, out info);
	}

	// The help URL the builder suggests when the type is a known unknown.
	private static readonly Dictionary<int, KnownUnknownInstructionInfo> Known = new()
	{
		[IsUniqueTypeIndex] = new(
			OriginalTypeName: "IsUniqueInstruction",
			MigrationUrl: EspPermaLinks.IsUniqueInstructionMigrationHelpUrl),
	};
}
