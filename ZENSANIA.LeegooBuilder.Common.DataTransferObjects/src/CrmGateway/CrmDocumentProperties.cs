using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Describes a Crm Document
    /// </summary>
    [IsScriptRelevant]
    [Serializable]
    [DataContract]
    public class CrmDocumentProperties
    {
        /// <summary>
        /// Binary data
        /// </summary>
        [DataMember]
        public byte[] BinaryData { get; set; }

        /// <summary>
        /// DocumentId
        /// </summary>
        [DataMember]
        public Guid DocumentId { get; set; }

        /// <summary>
        /// External Id
        /// </summary>
        [DataMember]
        public string ExternalId { get; set; }

        /// <summary>
        /// File name
        /// </summary>
        [DataMember]
        public string FileName { get; set; }

        /// <summary>
        /// Document format
        /// </summary>
        [DataMember]
        public CrmDocumentFormat Format { get; set; }

        /// <summary>
        /// Language (e.g. DE-de, FR-fr)
        /// </summary>
        [DataMember]
        public string Language { get; set; }

        /// <summary>
        /// Document origin (e.g. Mail, Email...)
        /// </summary>
        [DataMember]
        public CrmDocumentOrigin Origin { get; set; }

        /// <summary>
        /// Title
        /// </summary>
        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Initializes a new instance of the CrmDocumentProperties class
        /// </summary>
        public CrmDocumentProperties(string title, CrmDocumentOrigin origin, string language, Guid documentId, CrmDocumentFormat format, string fileName
            , byte[] binaryData)
        {
            // ExternalId is not a constructor parameter and stays null until set. No argument is
            // validated.
            Title = title;
            Origin = origin;
            Language = language;
            DocumentId = documentId;
            Format = format;
            FileName = fileName;
            BinaryData = binaryData;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Size is the byte count, not the content, e.g. "Size: 2048" for a 2048-byte file.
            // BinaryData must be non-null here, or a NullReferenceException is thrown.
            return $"CrmDocumentProperties [{Title}, Format: {Format}, Size: {BinaryData.Length}]";
        }
    }
}
