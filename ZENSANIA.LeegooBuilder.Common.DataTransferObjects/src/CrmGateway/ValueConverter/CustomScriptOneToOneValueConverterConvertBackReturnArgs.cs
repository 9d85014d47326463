/*
 * Return types for script-based one-to-one conversions. The base holds the converted OutputValue,
 * which the constructor sets and a public setter can replace. The two subclasses add nothing but a
 * distinct type that tells a convert result from a convert-back result.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{
    public class CustomScriptOneToOneValueConverterConvertReturnArgsBase
    {
        public CustomScriptOneToOneValueConverterConvertReturnArgsBase(string outputValue)
        {
            OutputValue = outputValue;
        }

        public string OutputValue { get; set; }

    }

    public class CustomScriptOneToOneValueConverterConvertReturnArgs : CustomScriptOneToOneValueConverterConvertReturnArgsBase
    {
        public CustomScriptOneToOneValueConverterConvertReturnArgs(string outputValue) : base(outputValue)
        {
        }
    }

    public class CustomScriptOneToOneValueConverterConvertBackReturnArgs : CustomScriptOneToOneValueConverterConvertReturnArgsBase
    {
        public CustomScriptOneToOneValueConverterConvertBackReturnArgs(string outputValue) : base(outputValue)
        {
        }
    }

}
