/*
 * Reports whether a customisation export succeeded, with an exception carried as a data member
 * beside the flag.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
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
