/*
 * Lists the events the script engine logs, from compiling and cache hits through precompile waits
 * to the start and end of execution. Each event has an explicit number.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    /// <summary>
    /// Ereignisse des Skript-Loggings.
    /// </summary>
    public enum ScriptLogEvent
    {
        StartExecutingScript = 0,
        EndExecutingScript = 1,
        StartCompilingScript = 2,
        UsedCachedScriptInRam = 3,
        UsedCachedScriptInLocalAssemblyCache = 4,
        PrejittingScript = 5,
        EndCompilingScript = 6,
        CompileError = 7,
        EnsurePrecompileHasFinishedWaitsForPrecompile = 8,
        EnsurePrecompileHasFinishedWaitsForPrecompileDone = 9,
        PreCompileScriptWaitsForDynamicEntities = 10,
        PreCompileScriptWaitsForDynamicEntitiesDone = 11,
        PreCompileScriptWaitsForEnsurePrecompileHasFinished = 12,
        PreCompileScriptWaitsForEnsurePrecompileHasFinishedDone = 13,
        SaveScriptWaitsForPreCompileScripts = 14,
        SaveScriptWaitsForPreCompileScriptsDone = 15,
        PreCompileScriptDone = 16,
        UsedCachedScriptInSysScriptsCompilations = 17,
        PreCompileScript = 18,
        /// <summary>
        /// ExecuteStart is an alias with the same value 0 as StartExecutingScript, so a switch
        /// cannot list both as case labels.
        /// </summary>
        ExecuteStart = StartExecutingScript
    }
}
