/*
 * Serializable outcome holding a success flag and an Exception, which default to false and null.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ExportCustomisationReturnParameter
    {
        [DataMember]
        public Exception Exception { get; set; }
        [DataMember]
        public bool Successful { get; set; }
    }
}
