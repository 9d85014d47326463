/*
 * Kind of update for a proposal grid. ClearAll is 0, so HasFlag(ClearAll) returns true for every
 * value.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    public static class ProposalGridUpdateTypeEnumsClass
    {
        [Flags]
        public enum ProposalGridUpdateType
        {
            ClearAll = 0x0,
            LoadAll = 0x01,
            Insert = 0x02,
            Update = 0x03,
            Delete = 0x04,
        }
    }
}
