/*
 * Serializable list that can hold converters of any ValueConverterBase subtype side by side.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{

    [Serializable]
    public class CrmDataValueConverters : List<ValueConverterBase>
    {
    }
}
