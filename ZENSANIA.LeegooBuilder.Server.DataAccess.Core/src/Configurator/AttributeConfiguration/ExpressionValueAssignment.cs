namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.AttributeConfiguration
{
    /// <summary>
    /// Result of evaluating a special expression of an attribute rule assignment (e.g. an inherited value by alias):
    /// the value to set, an optional special requirement, the value source and whether the else value or the default applies.
    /// </summary>
    public class ExpressionValueAssignment
    {
        public string Value { get; set; }

        public string SpecialRequirement { get; set; }

        public LogicAttributeValueSource ValueSource { get; set; }

        public bool IsElseValueUsed { get; set; }

        public bool MustSetFromDefault { get; set; }
    }
}
