/*
 * Returns an exported proposal document with an export path and a force flag, as an ordered,
 * serializable data contract.
 */
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [Serializable]
    [DataContract]
    public class ExportDocumentResult
    {
        [DataMember(Order = 10)]
        public ProposalDocument ProposalDocument { get; set; } = new ProposalDocument();

        [DataMember(Order = 20)]
        public string ExportPath { get; set; }

        /// <summary>
        /// No constructor sets this, so it stays false unless assigned.
        /// </summary>
        [DataMember(Order = 30)]
        public bool ForceExportPath { get; set; }


        public ExportDocumentResult()
        {
        }

        public ExportDocumentResult(ProposalDocument proposalDocument)
        {
            ProposalDocument = proposalDocument;
        }

        public ExportDocumentResult(ProposalDocument proposalDocument, string exportPath)
        {
            ProposalDocument = proposalDocument;
            ExportPath = exportPath;
        }
    }
}
