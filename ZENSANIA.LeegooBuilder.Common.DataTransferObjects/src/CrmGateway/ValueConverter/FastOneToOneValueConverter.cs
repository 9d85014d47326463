/*
 * Translates values through a list of external/internal pairs: Convert maps external to internal,
 * and ConvertBack maps internal to external.
 */
using System;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{

    [Serializable]
    public class FastOneToOneValueConverter : OneToOneValueConverterBase
    {
        public OneToOneValueDictionary ConvertDictionary { get; set; }

        public FastOneToOneValueConverter(
            string description,
            OneToOneValueDictionary dictionary):base(description)
        {
            ConverterType = AvailableCrmDataValueConverterTypes.OneToOneValueConverter;
            ConvertDictionary = new OneToOneValueDictionary();
            // The passed pairs are copied one by one into a new list, so later changes to the
            // caller's list don't reach the converter; a null dictionary leaves the list empty.
            dictionary?.ForEach(
                item =>
                    {
                        ConvertDictionary.Add(new CrmValuePair(item.External, item.Internal));
                    });
        }

        public FastOneToOneValueConverter() : base(null)
        {
            ConverterType = AvailableCrmDataValueConverterTypes.OneToOneValueConverter;
            ConvertDictionary = new OneToOneValueDictionary();
        }

        public override string Convert(string inputValue)
        {
            // The first pair whose External matches wins, and with no match the input comes back
            // unchanged: pairs ("1","A") turn "1" into "A" and leave "2" as "2". A match whose
            // Internal is null also returns the input.
            return ConvertDictionary.FirstOrDefault(item => item.External == inputValue)?.Internal?? inputValue;
        }

        public override string ConvertBack(string inputValue)
        {
            return ConvertDictionary.FirstOrDefault(item => item.Internal == inputValue)?.External ?? inputValue;
        }
    }
}
