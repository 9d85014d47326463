/*
 * Distinguishes whether a copy process covered a proposal or its configuration items.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	[IsScriptRelevant]
	public enum CopyProcessKind
	{
		Proposal = 0,
		ConfigurationItems = 1
	}
}
