namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Kind of a math parser expression entry.
    /// </summary>
    public enum MathParserExpressionType
    {
        Constant,
        Function,
        Operator
    }
}
