/*
 * Serial-print options as single-bit flags that combine by OR, e.g. Trim | EachElementOnce is 80;
 * the last two names alias existing bits.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	[Flags]
	public enum SerialPrintSwitch
	{
		None = 0,

		OutputConditionByScript = 1,
		ComponentFilterByScript = 2,
		UsesScopeOfServiceIndex = 4,
		UsesChangeHistory = 8,
		Trim = 16,
		ExcludeEntryComponent = 32,
		EachElementOnce = 64,
		UniqueComponents = 128,
		AllComponentsUnique = 256,
		CheckStartByScript = OutputConditionByScript, RemoveDuplicateElements = EachElementOnce
	}
}
