/*
 * Records one travel-mode problem as a term ID with its parameters and a Fixed flag.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode
{
    [Serializable]
    [DataContract]
    public class TravelModeProblem
    {
        [DataMember(Order = 30)]
        public bool Fixed { get; set; }

        [DataMember(Order = 10)]
        public string TermId { get; set; }

        [DataMember(Order = 20)]
        public string[] TermParameters { get; set; }

        /// <summary>
        /// With no parameters passed, params gives an empty array, so TermParameters is not null.
        /// </summary>
        public TravelModeProblem(string termId, params string[] termParameter)
        {
            TermId = termId;
            TermParameters = termParameter;
        }
    }
}
