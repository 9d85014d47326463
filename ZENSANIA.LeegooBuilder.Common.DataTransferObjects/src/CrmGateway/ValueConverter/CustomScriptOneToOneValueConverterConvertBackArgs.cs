/*
 * Argument type for the convert-back direction; it adds nothing to its base, so only its type
 * marks the direction.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{


    public class CustomScriptOneToOneValueConverterConvertBackArgs : CustomScriptOneToOneValueConverterConvertArgsBase
    {
        public CustomScriptOneToOneValueConverterConvertBackArgs()
        {
        }
    }
}
