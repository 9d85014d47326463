/*
 * Filters scripts by id, name and type; none of the three collections is initialized, so each
 * starts null.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses
{
	public class EnsureScriptsAreReadyToUseParameters
	{
		public List<Guid> ScriptIds { get; set; }
		public List<string> ScriptNames { get; set; }
		public CustomScriptType[] ScriptTypes { get; set; }
	}
}
