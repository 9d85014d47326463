/*
 * Serializable request carrying one file's raw bytes in LbscFile, which is null until set.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class PhaseLbscFileParameter
    {
        [DataMember]
        public Byte[] LbscFile { get; set; }

        public PhaseLbscFileParameter()
        {

        }
    }
}
