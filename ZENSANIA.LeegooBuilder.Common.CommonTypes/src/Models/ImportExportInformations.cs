/*
 * Serializable metadata about an exported proposal: its name and Guid, the exporter's Guid and
 * display name, and whether base data is included. No constructor sets defaults.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ImportExportInformations
    {
        [DataMember]
        public String ProposalName { get; set; }
        [DataMember]
        public Guid ProposalID { get; set; }
        [DataMember]
        public Guid ExportedBy { get; set; }
        [DataMember]
        public String ExportedByName { get; set; }
        [DataMember]
        public Boolean ProposalWithBaseData { get; set; }
        
    }
}
