/*
 * A Flags enum, so states combine bitwise: Released with Unshare is 3, and Unused is 0.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    public static class ProposalStatusFixedEnums
    {
        [Flags]
        public enum StatusFixed
        {
            Unused = 0,
            Released = 1,
            Unshare = 2
        }
    }

}
