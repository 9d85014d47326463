/*
 * Kind of update to apply to a project grid.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper
{
    public static class ProjectGridUpdateTypeEnumsClass
    {
        [Flags]
        [IsScriptRelevant]
        public enum ProjectGridUpdateType
        {
            LoadAll = 0x01,
            Insert = 0x02,
            /// <summary>
            /// Update (0x03) equals LoadAll | Insert, and Delete is the next single bit, 0x04.
            /// </summary>
            Update = 0x03,
            Delete = 0x04,
        }
    }
}
