/*
 * Outcome of a readiness run: scripts that failed, scripts that were prepared, and elapsed time.
 * The constructor creates both lists, so callers can add to them at once.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses
{
	public class EnsureScriptsAreReadyToUseResults
	{
		public double ProcessingTime { get; set; }

		public List<CustomScriptDto> ScriptsWithErrors { get; set; }

		public List<CustomScriptDto> SuccessfullyPreparedScripts { get; set; }

		public EnsureScriptsAreReadyToUseResults()
		{
			SuccessfullyPreparedScripts = new List<CustomScriptDto>();
			ScriptsWithErrors = new List<CustomScriptDto>();
		}
	}
}
