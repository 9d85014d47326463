/*
 * Telemetry context flags; BackEnd takes bit 8 after DynamicEntitiesInitialization's 4, and None,
 * Script and ExecuteScript alias earlier values.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	using System;

	[Flags]
	public enum TelemetryContext
	{
		Undefined = 0,
		All = -1,
		ScriptPreparation = 1,
		ScriptExecution = 2,
		DynamicEntitiesInitialization = 4,
		// name TelemetryService uses for "no context"
		None = Undefined,
		Script = ScriptPreparation,
		ExecuteScript = ScriptExecution,
		BackEnd = 8,
	}
}
