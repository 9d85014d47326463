/*
 * Kind of module: internal, external, script or plug-in.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [IsScriptRelevant]
    public enum ModuleType
    {
        Internal,
        External,
        Script,
        PlugIn,
        /// <summary>
        /// The two aliases at the end share the values of Internal (0) and External (1).
        /// </summary>
        ZensaniaApplicationModule = Internal,
        CustomerModule = External
    }
}
