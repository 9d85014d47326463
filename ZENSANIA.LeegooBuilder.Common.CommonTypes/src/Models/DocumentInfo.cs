/*
 * Describes a stored document: owner, file name, type, format, raw bytes, language, description,
 * remark and id. Most properties have private setters and are filled only by the constructor or by
 * data contract deserialization. Language, description, remark and owner remain writable. Three
 * computed properties map DocumentFormat to a file extension and to the TX Text Control binary and
 * string stream types. Each throws NotSupportedException for a format it does not map, so callers
 * must choose the mapping that fits the format.
 */
using System;
using System.Runtime.Serialization;
using TXTextControl;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class DocumentInfo
    {
        [DataMember]
        public string DocumentFileName { get; private set; }

        [DataMember]
        public byte[] DocumentData { get; private set; }

        [DataMember]
        public DocumentType DocumentType { get; private set; }

        [DataMember]
        public DocumentFormat DocumentFormat { get; private set; }

        /// <summary>
        /// Several formats share an extension (Pdf and Pdfa give .pdf, both plain text formats give
        /// .txt, both internal formats give .tx), so the extension alone cannot identify the
        /// format.
        /// </summary>
        public string FileExtension
        {
            get
            {
                switch (DocumentFormat)
                {
                    case DocumentFormat.Rtf:
                        return ".rtf";
                    case DocumentFormat.Pdf:
                    case DocumentFormat.Pdfa:
                        return ".pdf";
                    case DocumentFormat.MSWord:
                        return ".docx";
                    case DocumentFormat.Html:
                        return ".html";
                    case DocumentFormat.PlainText:
                    case DocumentFormat.PlainAnsiText:
                        return ".txt";
                    case DocumentFormat.InternalAnsi:
                    case DocumentFormat.Internal:
                        return ".tx";
                    case DocumentFormat.MSWordDoc:
                        return ".doc";


                }
                // Reached only for a DocumentFormat value not named in the cases above.
                throw new NotSupportedException("unknown file format");
            }
        }

        /// <summary>
        /// Maps only six formats: Pdf, Pdfa, InternalAnsi, Internal, MSWord and MSWordDoc. Rtf,
        /// Html, PlainText and PlainAnsiText throw here and are covered only by
        /// TextControlStreamType.
        /// </summary>
        public BinaryStreamType TextControlBinaryStreamType
        {
            get
            {
                switch (DocumentFormat)
                {
                    case DocumentFormat.Pdf:
                        return BinaryStreamType.AdobePDF;
                    case DocumentFormat.Pdfa:
                        return BinaryStreamType.AdobePDFA;
                    case DocumentFormat.InternalAnsi:
                        return BinaryStreamType.InternalAnsi;
                    case DocumentFormat.Internal:
                        return BinaryStreamType.InternalUnicode;
                    case DocumentFormat.MSWord:
                        return BinaryStreamType.MSWord;
                    case DocumentFormat.MSWordDoc:
                        return BinaryStreamType.MSWordDoc;
 
                }
                throw new NotSupportedException("unknown file format");
            }
        }

        /// <summary>
        /// Maps all ten formats named in FileExtension, including the text-based ones that
        /// TextControlBinaryStreamType rejects; for example Html gives HTMLFormat and PlainAnsiText
        /// gives AnsiText.
        /// </summary>
        public StreamType TextControlStreamType
        {
            get
            {
                switch (DocumentFormat)
                {
                    case DocumentFormat.Pdf:
                        return TXTextControl.StreamType.AdobePDF;
                    case DocumentFormat.Pdfa:
                        return TXTextControl.StreamType.AdobePDFA;
                    case DocumentFormat.InternalAnsi:
                        return TXTextControl.StreamType.InternalAnsi;
                    case DocumentFormat.Internal:
                        return TXTextControl.StreamType.InternalUnicode;
                    case DocumentFormat.MSWord:
                        return TXTextControl.StreamType.MSWord;
                    case DocumentFormat.MSWordDoc:
                        return TXTextControl.StreamType.MSWordDoc;
                    case DocumentFormat.Html:
                        return TXTextControl.StreamType.HTMLFormat;
                    case DocumentFormat.PlainAnsiText:
                        return TXTextControl.StreamType.AnsiText;
                    case DocumentFormat.PlainText:
                        return TXTextControl.StreamType.PlainText;
                    case DocumentFormat.Rtf:
                        return TXTextControl.StreamType.RichTextFormat;

 
                }
                throw new NotSupportedException("unknown file format");
            }
        }

        [DataMember]
        public string Language { get; set; }

        /// <summary>
        /// Set only through the constructor or deserialization, so the id does not change once an
        /// instance exists.
        /// </summary>
        [DataMember]
        public Guid DocumentId { get; private set; }

        /// <summary>
        /// Only a stored flag describing DocumentData; nothing in this type compresses or
        /// decompresses the bytes.
        /// </summary>
        [DataMember]
        public bool IsCommpressed { get; private set; }

        [DataMember]
        public string DocumentDescription { get; set; }

        [DataMember]
        public string DocumentRemark { get; set; }

        [DataMember]
        public Guid OwnerId { get; set; }

        [DataMember]
        public int TextElementTypeLfd { get; private set; }

        /// <summary>
        /// Assigns every property. It is the only way, apart from deserialization, to set the
        /// private-setter properties.
        /// </summary>
        public DocumentInfo(Guid ownerId, string documentFileName, DocumentType documentType, DocumentFormat documentFormat, string language, string documentDescription, string documentRemark, Guid documentId, byte[] documentData, int textElementTypeLfd, bool isCommpressed)
        {
            OwnerId = ownerId;
            DocumentFileName = documentFileName;
            DocumentType = documentType;
            DocumentFormat = documentFormat;
            DocumentId = documentId;
            DocumentData = documentData;
            IsCommpressed = isCommpressed;
            Language = language;
            DocumentDescription = documentDescription;
            DocumentRemark = documentRemark;
            TextElementTypeLfd = textElementTypeLfd;
        }

    }
}
