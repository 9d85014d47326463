namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Type of a configurator attribute: the value is the first character of its stored type text
    /// (S selection, T text, R real, I integer). Several names stand for the same type.
    /// </summary>
    public enum LogicAttributeType
    {
        None = 0,

        String = 'S',
        Range = 'S',
        Checkbox = 'S',

        Text = 'T',

        Real = 'R',
        Numeric = 'R',
        Number = 'R',

        Integer = 'I',
        Integernumber = 'I',
        NUMERIC_ONLY_ROUND_CHECK = 'I',

        Char = 'C',
        Logic = 'L',
        PowerCombobox = 'P',
        PowerNumeric = 'N',

        UnknownTypesContent = 'U'
    }
}
