/*
 * Carries one index's fragmentation figure and advice text; ToString shows table, index and value,
 * e.g. "Orders.IX_Date: 42.5", and leaves out the schema.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class IndexFragmentationInfo
    {
        public String TableName { get; set; }
        public String SchemaName { get; set; }
        public String IndexName { get; set; }
        public Double Fragmentation { get; set; }

        public String Advice { get; set; }

        public override string ToString()
        {
            return string.Format("{0}.{1}: {2}", TableName, IndexName, Fragmentation);
        }
    }
}
