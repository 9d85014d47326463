/*
 * Flags telling whether a document comes from a proposal or a project.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public static class ProjectAndProposalDocumentEnum
    {
        [Flags]
        [IsScriptRelevant]
        public enum DocumentSourceModeEnumsClass
        {
            /// <summary>
            /// ORing both flags gives 0x03, which marks both sources at once.
            /// </summary>
            ProposalDocument = 0x01,
            ProjectDocument = 0x02,
        }
    }
}
