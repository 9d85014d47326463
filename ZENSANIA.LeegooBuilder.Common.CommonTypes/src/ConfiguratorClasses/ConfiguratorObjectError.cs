/*
 * Defines the error types for configurator objects and the usage types an object can have. In
 * ConfiguratorObjectUsageType the last three members are aliases: Assignment equals ElementRule
 * (1), QueryStatement equals Query (3), and ConfiguratorAttribute equals Attribute (5).
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    public enum ConfiguratorObjectErrorType
    {
        InvalidAttributeValueAssignment,
        AssignedAttributeValueNotInRange,  
        InvalidEditStyle,
        DuplicateTabIndexes,
        ValidityRangeMismatch,
        AttributeValueWithSurroundingBlanks,
        AttributeRuleAssignmentQueryWithBlanks,
        InvalidConditionOperatorForNotMultiselect,
        InvalidConditionOperatorForMultiselect,
        InvalidExpressionForConditionAttribute,
        InvalidFormulaExpression,
        NumericAttributeHasStringValues,
        NumericAttributeUsesStringValueInRule,
    }

    public enum ConfiguratorObjectUsageType
    {
        AttributeRule,
        ElementRule,
        Formula,
        Query,
        GuiDefinition,
        Attribute,
        AttributeValue,
        Assignment = ElementRule,
        QueryStatement = Query,
        ConfiguratorAttribute = Attribute
    }
}
