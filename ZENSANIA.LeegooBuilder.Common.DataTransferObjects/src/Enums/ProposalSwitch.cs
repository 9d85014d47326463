namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;

	[IsScriptRelevant]
	[Flags]
	public enum ProposalSwitch
	{
		None = 0,
		/// <summary>
		/// All (-1) sets every bit.
		/// </summary>
		All = -1,

		/// <summary>
		/// Sorgt dafür dass die ChangeHistory-Funktionalität abgeschaltet ist.
		/// </summary>
		DisableRevisionTracking = 1
	}
}
