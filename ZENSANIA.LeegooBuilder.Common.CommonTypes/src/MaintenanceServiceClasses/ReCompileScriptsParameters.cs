/*
 * Recompile options: a force flag and the script types to cover; ScriptTypes starts null.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses
{
	public class ReCompileScriptsParameters
	{
		public bool ForceRecompile { get; set; }
		public CustomScriptType[] ScriptTypes { get; set; }
	}
}
