/*
 * Serializable list of CrmValuePair items for SysCodesOneToOneValueConverter; lookups take the
 * first match.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{

    [Serializable]
    public class SysCodesValueDictionary : List<CrmValuePair>
    {
        public SysCodesValueDictionary()
        {

        }
    }
}
