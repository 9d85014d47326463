/*
 * Applies the same pair-list translation as the fast one-to-one converter, tagged with a DataGroup
 * string that the converter itself never reads.
 */
using System;
using System.Linq;
using ZENSANIA.BasicHelpers;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{

    [Serializable]
    public class SysCodesOneToOneValueConverter : OneToOneValueConverterBase
    {
        public SysCodesValueDictionary ConvertDictionary { get; set; }

        public SysCodesOneToOneValueConverter(string description, string dataGroup,
            SysCodesValueDictionary dictionary)
            : base(description)
        {
            ConvertDictionary = new SysCodesValueDictionary();
            ConverterType = AvailableCrmDataValueConverterTypes.SysCodesValueConverter;
            DataGroup = dataGroup;
            // Pairs are copied into a fresh list, so the caller's list stays separate; a null
            // dictionary leaves the list empty.
            dictionary?.ForEach(
                item =>
                    {
                        ConvertDictionary.Add(new CrmValuePair(item.External, item.Internal));
                    });
        }

        /// <summary>
        /// This path leaves DataGroup null.
        /// </summary>
        public SysCodesOneToOneValueConverter() : base(null)
        {
            ConvertDictionary = new SysCodesValueDictionary();
            ConverterType = AvailableCrmDataValueConverterTypes.SysCodesValueConverter;
        }

        public string DataGroup { get; set; }

        public override string Convert(string inputValue)
        {
            // Returns the Internal of the first pair whose External matches, or the unchanged
            // input when nothing matches or that Internal is null.
            var returnValue =
                ConvertDictionary.FirstOrDefault(item => item.External == inputValue)?.Internal ?? inputValue;

            return returnValue;
        }

        public override string ConvertBack(string inputValue)
        {
            // Searches by Internal instead: with pairs ("1","A"), "A" gives "1" and "B" comes back
            // as "B".
            var returnValue =
                ConvertDictionary.FirstOrDefault(item => item.Internal == inputValue)?.External ?? inputValue;

            return returnValue;
        }
    }
}
