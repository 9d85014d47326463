/*
 * Serializable request carrying a single RequestId Guid that identifies what to load.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class LoadLbscFileFromEspParameter
    {

        [DataMember]
        public Guid RequestId { get; set; }
    }
}
