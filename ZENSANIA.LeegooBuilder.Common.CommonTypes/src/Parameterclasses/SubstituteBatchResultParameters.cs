/*
 * Collects batch substitution results as a string-to-string dictionary. The constructor creates it
 * empty, so results can be added to a new instance without a null check.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{

    [DataContract]
    public class SubstituteBatchResultParameters
    {
        public SubstituteBatchResultParameters()
        {
            SubstitutionResults = new Dictionary<string, string>();
        }

        
        [DataMember]
        public Dictionary<string, string> SubstitutionResults
        {
            get;
            set;
        }

    }
}
