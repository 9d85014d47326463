/*
 * Serializable list of CrmValuePair items; duplicates are allowed, and lookups take the first
 * match.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{

    [Serializable]
    public class OneToOneValueDictionary : List<CrmValuePair>
    {
        public OneToOneValueDictionary()
        {

        }
    }
}
