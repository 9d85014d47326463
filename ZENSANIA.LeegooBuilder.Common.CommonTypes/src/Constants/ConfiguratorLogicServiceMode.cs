namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// The mode a configurator logic service runs in.
    /// </summary>
    public enum ConfiguratorLogicServiceMode
    {
        Normal,
        TestMode,
        Composition,
        Plugins,
        DefaultProposalMode
    }
}
