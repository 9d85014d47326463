/*
 * Describes a document as a data contract: owner ID, file name, type, format, document ID,
 * TextElementTypeLfd, compression flag, description, remark, language and culture profile.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    [DataContract]
    public class GetDocumentParameters
    {
        [DataMember]
        public string DocumentFileName { get; set; }

        [DataMember]
        public DocumentType DocumentType { get; set; }

        [DataMember]
        public DocumentFormat DocumentFormat { get; set; }

        [DataMember]
        public int TextElementTypeLfd { get; set; }

        [DataMember]
        public Guid DocumentId { get; set; }

        [DataMember]
        public bool UseCompression { get; set; }

        [DataMember]
        public Guid OwnerId { get; set; }

        [DataMember]
        public string DocumentDescription { get; set; }

        [DataMember]
        public string DocumentRemark { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string CultureProfile { get; set; }

        /// <summary>
        /// Assigns every member except CultureProfile, which stays null. Positional callers must
        /// match the parameter order, where documentId and textElementTypeLfd come after language
        /// rather than next to ownerId; useCompression defaults to true here.
        /// </summary>
        public GetDocumentParameters(Guid ownerId, string documentFileName, DocumentType documentType, DocumentFormat documentFormat, string documentDescription, string documentRemark, string language, Guid documentId, int textElementTypeLfd, bool useCompression = true)
        {
            OwnerId = ownerId;
            DocumentFileName = documentFileName;
            DocumentType = documentType;
            DocumentFormat = documentFormat;
            DocumentId = documentId;
            UseCompression = useCompression;
            DocumentDescription = documentDescription;
            DocumentRemark = documentRemark;
            Language = language;
            TextElementTypeLfd = textElementTypeLfd;
        }

        /// <summary>
        /// Leaves UseCompression false, unlike the other constructor's default of true, and both
        /// Guid members at Guid.Empty.
        /// </summary>
        public GetDocumentParameters()
        {
        }
    }
}
