/*
 * Serializable result wrapping a list of finished request summaries; a result that nobody filled
 * holds null rather than an empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class LoadFinishedRequestsFromEspReturnParameter
    {
        [DataMember]
        public List<FinishedEspScriptEditRequestsInfo> FinishedRequests { get; set; }

        public LoadFinishedRequestsFromEspReturnParameter()
        {

        }
    }
}
