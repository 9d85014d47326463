/*
 * Describes a currency import from a worksheet file. It holds the file path, the selected
 * worksheets and worksheet names, the first row to read, the column names for base and target
 * currency and value, and a start and end date.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class ImportCurrencyParameter
    {
        [DataMember]
        public string BaseCurrencyCollumn { get; set; }

        [DataMember]
        public string BaseValueCollumn { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }


        [DataMember]
        public string FilePath { get; set; }

        [DataMember]
        public List<object> SelectedWorksheets { get; set; }

        [DataMember]
        public DateTime StartDate { get; set; }

        [DataMember]
        public int StartRow { get; set; }

        [DataMember]
        public string TargetCurrencyCollumn { get; set; }

        [DataMember]
        public string TargetValueCollumn { get; set; }

        [DataMember]
        public List<string> WorksheetNames { get; set; }
    }
}
