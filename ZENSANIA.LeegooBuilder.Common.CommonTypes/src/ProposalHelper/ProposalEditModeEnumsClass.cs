/*
 * Edit mode for a proposal. ViewOnly (0x03) has the same bits as Create | Edit, so HasFlag(Create)
 * is true for it.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    public static class ProposalEditModeEnumsClass
    {
        [Flags]
        [IsScriptRelevant]
        public enum ProposalEditModeEnum
        {
            Create = 0x01,
            Edit = 0x02,
            ViewOnly = 0x03
        }
    }
}
