/*
 * Serializable result holding one boolean, NoAbortSendToEsp, which stays false unless the producer
 * sets it.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
     [DataContract]
    public class AbortCheckoutScriptReturnParameter
    {

        [DataMember]
        public Boolean NoAbortSendToEsp { get; set; }

        public AbortCheckoutScriptReturnParameter()
        {

        }

    }
}
