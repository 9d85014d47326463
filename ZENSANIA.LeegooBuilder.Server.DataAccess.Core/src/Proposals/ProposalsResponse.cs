/*
 * Wraps Proposals in the shared CoreResponse type, and defines a serializable tag that carries a
 * record count and a filter's maximum row number.
 */
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    [DataContract]
    public class ProposalsResponse : CoreResponse<Proposals>
    {
        public ProposalsResponse()
        {
        }
    }

    [DataContract]
    public class ProposalsErrorInfoTag
    {
        [DataMember]
        public int NumberOfRecords { get; set; }

        [DataMember]
        public long FilterMaxRowNumber { get; set; }
    }
}
