/*
 * Carries the outcome of generating one proposal document: the source ProposalDocument, the
 * produced bytes, nullable error info and error message, a text ID and a stream type held as a
 * plain integer code.
 */
using System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public class DocumentGeneratingResultClass
    {
        public ProposalDocument ProposalDocument { get; set; }
        public byte[]? GeneratedDocument { get; set; }
        public CoreErrorInfo? GeneratedDocumentCoreErrorInfo { get; set; }
        public string? GeneratedDocumentErrorMessage { get; set; }
        public Guid ProposalTextID { get; set; }
        public int DocumentBinaryStreamType { get; set; }
    }
}
