/*
 * Kinds of value converter that converters record in ValueConverterBase.ConverterType;
 * OneToOneValueConverter is zero.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{
    public enum AvailableCrmDataValueConverterTypes
    {
        OneToOneValueConverter=0,
        SysCodesValueConverter =1,
        TableLookupValueConverter=2,
        ScriptValueConverter =3,
        EmptyValueConverter =4
    }
}
