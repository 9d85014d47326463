/*
 * Serializable outcome shaped like the export result: a success flag and an Exception, defaulting
 * to false and null.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ImportCustomisationReturnParameter
    {
        [DataMember]
        public Exception Exception { get; set; }
        [DataMember]
        public bool Successful { get; set; }
    }
}
