/*
 * Holds an attribute name and its raw text value and offers typed readings of that text. Each
 * failed conversion yields a sentinel instead of an exception.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
    public class ConfigurationAttribute
    {
        public string Name { get; internal set; }
        internal string Value { get; set; }

        public string ValueAsString
        {
            get { return Value; }
        }

        public double ValueAsDouble
        {
            get
            {
                // A null result means the text could not be read as a number in US format.
                double? value = AttributeValueConverter.ConvertTextToNumberUSFormat(Value);

                if (!value.HasValue)
                {
                    // Callers must test with double.IsNaN, because NaN never compares equal to
                    // itself.
                    return double.NaN;
                }

                return value.Value;
            }
        }

        public int ValueAsInt
        {
            get
            {
                int value;

                if (int.TryParse(Value, out value))
                {
                    return value;
                }

                // Sentinel for null or non-integer text such as "3.5" or "abc", which int.TryParse
                // rejects.
                return int.MinValue;
            }
        }
    }
}
