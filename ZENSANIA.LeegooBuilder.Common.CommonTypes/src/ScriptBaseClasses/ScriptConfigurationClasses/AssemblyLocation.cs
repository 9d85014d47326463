/*
 * Assembly locations: LocalFolder is 0 and the default, GlobalAssemblyCache is 1.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses.ScriptConfigurationClasses
{
    public enum AssemblyLocation
    {
        LocalFolder = 0,
        GlobalAssemblyCache = 1,
    }
}
