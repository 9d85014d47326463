/*
 * Sources of a logic attribute value, with explicit numbers that leave gaps between them.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    public enum LogicAttributeValueSource
    {
        None = 0,
        Default = 1,
        RuleAssignment = 3,
        OnlyOneValueValid = 4,
        ManuallyInput = 9,
        Inheritance = 10,
        Script = 11
    }
}
