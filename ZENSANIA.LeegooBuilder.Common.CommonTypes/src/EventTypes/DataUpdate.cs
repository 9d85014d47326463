namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;

/// <summary>
/// Base data that was updated.
/// </summary>
[Flags]
public enum BaseDataUpdate
{
    /// <summary>
    /// Sys codes
    /// </summary>
    SysCodes = 1,

    /// <summary>
    /// Attributes
    /// </summary>
    Attributes = 2,

    /// <summary>
    /// Custom definitions
    /// </summary>
    CustomDefinitions = 4,

    /// <summary>
    /// Document defaults
    /// </summary>
    DocumentDefaults = 8,

    /// <summary>
    /// Element texts
    /// </summary>
    ElementTexts = 16,

    /// <summary>
    /// Custom value
    /// </summary>
    CustomValue = 32,
    ElementTextUpdated = ElementTexts,
    StyleTemplateUpdated = DocumentDefaults,
    // names CustomDefinitionsService publishes
    CustomDefinitionsUpdate = CustomDefinitions,
    CustomDefinitionValuesUpdate = CustomValue,
    ConfiguratorAttributesUpdated = Attributes
}

/// <summary>
/// Dynamic data that was updated.
/// </summary>
[Flags]
public enum DynamicDataUpdate
{
    /// <summary>
    /// Documents
    /// </summary>
    Documents = 1,

    /// <summary>
    /// Component texts
    /// </summary>
    ComponentTexts = 2,

    /// <summary>
    /// Custom value
    /// </summary>
    CustomValue = 4,
    ComponentTextUpdated = ComponentTexts,
    // name CustomDefinitionsService publishes
    CustomDefinitionValuesUpdate = CustomValue
}
