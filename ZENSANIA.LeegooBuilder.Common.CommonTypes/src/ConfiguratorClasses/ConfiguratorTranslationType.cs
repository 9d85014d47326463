namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Kind of configurator text a translation row belongs to.
    /// </summary>
    public enum ConfiguratorTranslationType
    {
        Attribute,
        AttributeValue,
        AttributeGroup,
        Group,
        AttributeDictionary,
        TextAttribute,
        TextAttributeDictionary,
        TextAttributeDictionaryRule,
        GuiDefinition,
        DataCard,
        CfgAttributeDBName,
        CfgVersionItemComponentCode,
        DTFTranslationBuilder
    }
}
