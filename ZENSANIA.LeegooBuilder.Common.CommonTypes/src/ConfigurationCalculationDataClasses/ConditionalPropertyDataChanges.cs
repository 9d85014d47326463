/*
 * Defines a list of property updates, each naming a property, a configuration item by its Guid,
 * and a new value. It locates the item by id, whereas CalculationDataUpdate locates it by a tree
 * node.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;

public class ConditionalPropertyDataChanges : List<PropertyDataUpdate>
{
    public ConditionalPropertyDataChanges()
    {
    }
}

public class PropertyDataUpdate(string propertyName, Guid configurationItemId, object value)
{
    public string PropertyName { get; set; } = propertyName;

    public Guid ConfigurationItemId { get; set; } = configurationItemId;

    public object Value { get; set; } = value;
}
