/*
 * Serializable result holding the exported scripts as raw bytes together with a suggested file
 * name; both stay null until the producer fills them.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class ExportScriptsReturnParameter
    {
        [DataMember]
        public byte[] ExportedScripts { get; set; }
        [DataMember]
        public String SuggestedFilename { get; set; }

        #region Constructor
        public ExportScriptsReturnParameter()
        {

        }
        #endregion
    }
}
