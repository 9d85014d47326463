namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities
{
    /// <summary>
    /// Definiert die Benachrichtigungen RE_ZENSANIA_003_DynamicEntities-Logging
    /// </summary>
    public enum DynamicEntitiesLogEvent
    {
        /// <summary>
        /// RE_ZENSANIA_003_DynamicEntities-LOG_VR05 Initialisierung
        /// </summary>
        Initialization,

        /// <summary>
        /// RE_ZENSANIA_003_DynamicEntities-LOG_VR05 
        /// </summary>
        ReadStructureInfo,

        /// <summary>
        /// RE_ZENSANIA_003_DynamicEntities-LOG_VR05 
        /// </summary>
        Check,

        /// <summary>
        /// RE_ZENSANIA_003_DynamicEntities-LOG_VR05 
        /// </summary>
        CreateInstance,

        /// <summary>
        /// RE_ZENSANIA_003_DynamicEntities-LOG_VR05 
        /// </summary>
        Compile,

        /// <summary>
        /// RE_ZENSANIA_003_DynamicEntities-LOG_VR05 
        /// </summary>
        GenerateSource
    }
}
