/*
 * Holds string constants that name server events. Each value is the same text as its constant's
 * identifier, so the constant and its literal can be used interchangeably.
 */
namespace ZENSANIA.LeegooBuilder.Business.Contracts.Definitions
{
    /// <summary>
    /// Constants for server events.
    /// </summary> 
    public static class ServerEvents
    {
        public const string ConfiguratorLogicChanged = "ConfiguratorLogicChanged";
        public const string ConstructionKitChanged = "ConstructionKitChanged";
        public const string SystemViewChanged = "SystemViewChanged";
        public const string ScriptListChanged = "ScriptListChanged";
        public const string BaseDataUpdated = "BaseDataUpdated";
        public const string DynamicDataUpdated = "DynamicDataUpdated";
    }
}
