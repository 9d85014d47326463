/*
 * Holds start object ids and breadcrumb strings for a batch substitution. The constructor creates
 * both as empty instances, so a new object has no null members, though the setters can still
 * replace them with null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class SubstituteBatchParameters
    {
        public SubstituteBatchParameters()
        {
            StartObjectIds = new SubstitutionStartObjectIds();
            BreadCrumbs = new List<string>();
        }

        [DataMember]
        public SubstitutionStartObjectIds StartObjectIds
        {
            get;
            set;
        }


        [DataMember]
        public List<string> BreadCrumbs
        {
            get;
            set;
        }
    }
    
}
