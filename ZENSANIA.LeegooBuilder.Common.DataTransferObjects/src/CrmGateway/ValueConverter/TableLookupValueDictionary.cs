/*
 * Serializable list of CrmValuePair items that TableLookupOneToOneValueConverter fills from a
 * loaded table.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{

    [Serializable]
    public class TableLookupValueDictionary : List<CrmValuePair>
    {
        public TableLookupValueDictionary()
        {

        }
    }
}
