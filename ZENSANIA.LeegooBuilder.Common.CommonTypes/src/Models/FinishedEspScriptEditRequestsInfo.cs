/*
 * Serializable summary of one finished edit request: its Guid, creation date, optional request
 * number, description and user. CheckinScriptSettings uses this type for both its list and its
 * selected item.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class FinishedEspScriptEditRequestsInfo
    {
        [DataMember]
        public Guid ScriptEditRequestID { get; set; }
        [DataMember]
        public DateTime CreationDate { get; set; }
        [DataMember]
        public Int32? RequestNumber { get; set; }
        [DataMember]
        public String Description { get; set; }
        [DataMember]
        public String LeegooUser { get; set; }

        public FinishedEspScriptEditRequestsInfo()
        {

        }
    }
}
