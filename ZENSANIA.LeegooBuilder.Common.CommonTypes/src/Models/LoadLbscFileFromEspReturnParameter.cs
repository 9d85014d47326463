/*
 * Serializable result carrying one file as a byte array, which is null until filled.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class LoadLbscFileFromEspReturnParameter
    {

        [DataMember]
        public Byte[] LbscFile { get; set; }

    }
}
