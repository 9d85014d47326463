/*
 * Data contract that carries a list of custom script descriptors in Scripts, its only serialized
 * member, which starts null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
     [DataContract]
    public class AbortCheckoutScriptParameter
    {
        [DataMember]
        public List<CustomScriptInfo> Scripts { get; set; }

        public AbortCheckoutScriptParameter()
        {

        }

    }
}
