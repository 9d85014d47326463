/*
 * Carries the bytes of an import file together with its outcome (error message, log text and
 * number of processed items) as a data contract.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ConfiguratorMaintenanceImportInfo
    {
        [DataMember]
        public byte[] FileData { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public string Log { get; set; }
        [DataMember]
        public int ProcessedItems { get; set; }
    }
}
