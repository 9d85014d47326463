namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects
{
    /// <summary>
    /// Which base data a client is told to reload.
    /// </summary>
    public enum NofifyBaseDataUpdatedType
    {
        ElementsBaseData,
        ConfiguratorBaseData,
        ConstructionKitBaseData,
        SystemViewBaseData
    }
}
