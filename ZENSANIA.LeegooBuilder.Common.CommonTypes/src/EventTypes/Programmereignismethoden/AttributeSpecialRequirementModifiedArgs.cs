/*
 * Carries the ConfiguratorAttributeInfo whose special requirement was modified, as a settable
 * property with no checks.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class AttributeSpecialRequirementModifiedArgs
{
    public ConfiguratorAttributeInfo Attribute { get; set; }
}
