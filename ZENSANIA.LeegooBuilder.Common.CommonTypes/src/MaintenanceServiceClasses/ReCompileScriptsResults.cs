/*
 * Counts of recompiled and failed scripts from one recompile run, with its processing time.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses
{
	public class ReCompileScriptsResults
	{
		public int NumberOfRecompiledScripts { get; set; }
		public int NumberOfScriptsWithErrors { get; set; }

		public double ProcessingTime { get; set; }
	}
}
