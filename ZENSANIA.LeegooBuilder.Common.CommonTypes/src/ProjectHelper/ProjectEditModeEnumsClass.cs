/*
 * Edit mode for a project: create, edit or view only.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper
{
    public static class ProjectEditModeEnumsClass
    {
        [Flags]
        [IsScriptRelevant]
        public enum ProjectEditModeEnum
        {
            Create = 0x01,
            Edit = 0x02,
            /// <summary>
            /// ViewOnly (0x03) has the same bits as Create | Edit.
            /// </summary>
            ViewOnly = 0x03
        }
    }
}
