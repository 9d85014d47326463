namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// What a client has to refresh after configurator data changed.
    /// </summary>
    public enum ClientConfiguratorLogicRefreshMode
    {
        RefreshGui,
        RefreshConfiguratorLogicAndGui,
        RefreshConfiguratorCaches,
        LogoutOnLanguageChange,
        Activate,
        OverrideData,
        AllVersionsDeleted,
        AttributesChanged,
        AttributeGroupsOrdersChanged,
        DependenciesOnAttributeLogicChanged,
        GuiDefinitionsChanged,
        ScriptChanged
    }
}
