/*
 * Reads and writes project, proposal, element and component documents as DocumentInfo, and runs
 * the older chapter generation for a single template. Documents are stored in the text control's
 * internal Unicode format. GetDocument loads the stored bytes, converts them to the requested
 * format with ConvertDocument and zlib-compresses them when asked. AddOrUpdateDocument does the
 * reverse: it decompresses first, then converts back to the internal format before saving. Project
 * and proposal documents are addressed by their own id; element and component documents by owner,
 * text element type and language.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using TXTextControl;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using DocumentType = ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.DocumentType;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    using DocumentFormat = ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentFormat;

    /// <summary>
    /// The old single-template generation, the template list and the documents read and written as DocumentInfo
    /// (kept in the internal text format, handed out in the format asked for).
    /// </summary>
    public partial class DocumentGeneratorService
    {
        public TextModuleInfo GetAllDocumentTemplates() => _documentsDataAccess.GetAllTemplates();

        public ElementDocuments GetReferenceElementDocumentsForOneLanguage(ConfigurationItem configItem, string firstLanguage) =>
            _documentsDataAccess.GetReferenceLongTextDocuments(configItem, firstLanguage);

        /// <summary>
        /// Builds a new ChapterGenerator from the service's dependencies on each call and returns
        /// the file data of its result, or null when the generator returns nothing.
        /// </summary>
        public byte[] GenerateServerDocument(Proposal currentProposal, DocumentSetTreeListHelperClass templateSetItem, string textModulItemDescription, Guid textModulItemTextModuleID, string firstLanguage, string secondLanguage, int ofDetailShowDocmentGeneratorMessages, string cultureProfile, out string errorMessage, int documentBinaryStreamType, ConfigurationItem previewConfigItem, LbWebIdentity webIdentity = null)
        {
            DocumentShowMessages.OfDetailShowDocmentGeneratorMessages = ofDetailShowDocmentGeneratorMessages;
            var textControlTimeSpan = TimeSpan.Zero;
            var chapterGenerator = new ChapterGenerator(_client, _proposalService, _sysSettingsService, _documentsDataAccess, _checkSubstitutionFieldSyntax,
                _documentsDataAccess.CachingService, _documentsDataAccess.IdentityService, _sysCodesService);
            // The time spent in the text control is collected through the ref argument, and a new
            // empty dictionaries list is passed in.
            var result = chapterGenerator.Generate(templateSetItem, textModulItemDescription, textModulItemTextModuleID, currentProposal, firstLanguage, secondLanguage,
                true, cultureProfile, documentBinaryStreamType, new DocumentConfigurationDictionariesList(), ref textControlTimeSpan, null, previewConfigItem, webIdentity);
            // errorMessage is empty on every return, so a caller sees a failure only as null data
            // or as an exception from the generator.
            errorMessage = string.Empty;
            return result?.FileData;
        }

        public DocumentInfo GetDocument(GetDocumentParameters getDocumentParameters)
        {
            var p = getDocumentParameters;
            var id = p.DocumentId;
            // Description and remark from the parameters take precedence. For project and proposal
            // documents, ??= fills them from the stored record only when the caller passed null.
            // Element and component documents keep what the caller passed.
            string description = p.DocumentDescription, remark = p.DocumentRemark;
            byte[] data;
            switch (p.DocumentType)
            {
                case DocumentType.Project:
                    var projectDocument = _documentsDataAccess.GetProjectDocument(p.DocumentId);
                    data = projectDocument?.FileData;
                    description ??= projectDocument?.Description;
                    remark ??= projectDocument?.Remark;
                    break;
                case DocumentType.Proposal:
                    var proposalDocument = _documentsDataAccess.GetProposalDocument(p.DocumentId);
                    data = proposalDocument?.FileData;
                    description ??= proposalDocument?.Description;
                    remark ??= proposalDocument?.Remark;
                    break;
                case DocumentType.Element:
                    var elementDocument = _documentsDataAccess.GetElementDocument(p.OwnerId, p.TextElementTypeLfd, p.Language);
                    data = elementDocument?.FileData;
                    // For element documents the returned id is the stored text id, not the
                    // DocumentId from the parameters.
                    id = elementDocument?.StammTextID ?? id;
                    break;
                // Every DocumentType other than Project, Proposal and Element is read as a
                // component document.
                default:
                    var componentDocument = _documentsDataAccess.GetComponentDocument(p.OwnerId, p.TextElementTypeLfd, p.Language);
                    data = componentDocument?.FileData;
                    id = componentDocument?.ComponentTextID ?? id;
                    break;
            }

            if (data == null)
                return null;

            // Conversion runs before compression, so the compressed bytes already hold the
            // requested format; AddOrUpdateDocument undoes these steps in the reverse order.
            data = ConvertDocument(data, p.DocumentFormat, true);
            if (p.UseCompression)
                data = Compress(data);
            return new DocumentInfo(p.OwnerId, p.DocumentFileName, p.DocumentType, p.DocumentFormat, p.Language, description, remark, id, data,
                p.TextElementTypeLfd, p.UseCompression);
        }

        /// <summary>
        /// Adds the document to its owner when DocumentId is empty, else updates the document with that id.
        /// </summary>
        public Guid AddOrUpdateDocument(DocumentInfo documentInfo)
        {
            // Decompress, then convert: the inverse of GetDocument, so a DocumentInfo obtained
            // there can be sent back as it is.
            var data = documentInfo.DocumentData;
            if (documentInfo.IsCommpressed)
                data = Decompress(data);
            data = ConvertDocument(data, documentInfo.DocumentFormat, false);
            // isNew matters only for project and proposal documents. Element and component
            // documents ignore DocumentId and are found by owner, text element type and language.
            var isNew = documentInfo.DocumentId == Guid.Empty;
            var userID = _documentsDataAccess.IdentityService.LoginUserID;

            switch (documentInfo.DocumentType)
            {
                case DocumentType.Project:
                    // A new project document gets a fresh id, the owner as project, the current
                    // user and the local time. An existing one is loaded by DocumentId and keeps
                    // its creator and creation date.
                    var projectDocument = isNew
                        ? new ProjectDocument { ProjectTextID = Guid.NewGuid(), InternalProjectID = documentInfo.OwnerId, CreateDate = DateTime.Now, Creator = userID }
                        : _documentsDataAccess.GetProjectDocument(documentInfo.DocumentId);
                    projectDocument.Language = documentInfo.Language;
                    projectDocument.Description = documentInfo.DocumentDescription;
                    projectDocument.Remark = documentInfo.DocumentRemark;
                    projectDocument.FileData = data;
                    // SaveProjectDocument throws InvalidOperationException on a repository error,
                    // so a failed save returns no id.
                    return SaveProjectDocument(projectDocument).ProjectTextID;
                case DocumentType.Proposal:
                    var proposalDocument = isNew
                        ? new ProposalDocument { ProposalTextID = Guid.NewGuid(), InternalProposalID = documentInfo.OwnerId, CreateDate = DateTime.Now, Creator = userID }
                        : _documentsDataAccess.GetProposalDocument(documentInfo.DocumentId);
                    proposalDocument.Language = documentInfo.Language;
                    proposalDocument.Description = documentInfo.DocumentDescription;
                    proposalDocument.Remark = documentInfo.DocumentRemark;
                    proposalDocument.FileData = data;
                    return SaveProposalDocument(proposalDocument).ProposalTextID;
                case DocumentType.Element:
                    // Loads the single element document for this owner, type and language, or
                    // creates one with a new id when none exists. Repeated calls for the same key
                    // therefore update one record. No remark is stored for this kind.
                    var elementDocument = _documentsDataAccess.GetElementDocument(documentInfo.OwnerId, documentInfo.TextElementTypeLfd, documentInfo.Language)
                        ?? new ElementDocumentItem { StammTextID = Guid.NewGuid(), InternalElementID = documentInfo.OwnerId, Language = documentInfo.Language,
                            DocumentType = documentInfo.TextElementTypeLfd, CreateDate = DateTime.Now, Creator = userID };
                    elementDocument.Description = documentInfo.DocumentDescription;
                    elementDocument.FileData = data;
                    // A failed save is raised as InvalidOperationException carrying the data
                    // access message.
                    if (!_documentsDataAccess.SaveElementDocument(elementDocument, out var elementError))
                        throw new InvalidOperationException(elementError?.Message);
                    return elementDocument.StammTextID;
                default:
                    // Works the same way as for elements, keyed by component id, text element type
                    // and language.
                    var componentDocument = _documentsDataAccess.GetComponentDocument(documentInfo.OwnerId, documentInfo.TextElementTypeLfd, documentInfo.Language)
                        ?? new ComponentDocument { ComponentTextID = Guid.NewGuid(), ComponentID = documentInfo.OwnerId, Language = documentInfo.Language,
                            DocumentType = documentInfo.TextElementTypeLfd, CreateDate = DateTime.Now, Creator = userID };
                    componentDocument.Description = documentInfo.DocumentDescription;
                    componentDocument.FileData = data;
                    if (!_documentsDataAccess.SaveComponentDocument(componentDocument, out var componentError))
                        throw new InvalidOperationException(componentError?.Message);
                    return componentDocument.ComponentTextID;
            }
        }

        /// <summary>
        /// Converts between the stored internal text format and the given format (fromInternal: stored -> given).
        /// </summary>
        private static byte[] ConvertDocument(byte[] data, DocumentFormat format, bool fromInternal)
        {
            // The internal format needs no conversion, and null data is passed through unchanged.
            if (data == null || format == DocumentFormat.Internal)
                return data;

            // PlainText, PlainAnsiText, Html and Rtf go through a string. Every other format is
            // loaded or saved as bytes in the stream type from BinaryType. The two plain text
            // formats differ only in the encoding chosen below.
            StringStreamType? stringType = format switch
            {
                DocumentFormat.PlainText or DocumentFormat.PlainAnsiText => StringStreamType.PlainText,
                DocumentFormat.Html => StringStreamType.HTMLFormat,
                DocumentFormat.Rtf => StringStreamType.RichTextFormat,
                _ => null
            };
            // PlainAnsiText is read and written as Latin-1, one byte per character; the other
            // string formats use Encoding.Default, which is UTF-8 on .NET 5 and later. Example:
            // 'ä' becomes the single byte 0xE4 as PlainAnsiText and the two bytes 0xC3 0xA4
            // otherwise.
            var encoding = format == DocumentFormat.PlainAnsiText ? Encoding.Latin1 : Encoding.Default;

            // Each conversion gets its own ServerTextControl, disposed at the end of the method;
            // Create must run before Load or Save.
            using var tx = new ServerTextControl();
            tx.Create();
            if (fromInternal)
            {
                tx.Load(data, BinaryStreamType.InternalUnicodeFormat);
                if (stringType.HasValue)
                {
                    tx.Save(out string text, stringType.Value);
                    return encoding.GetBytes(text);
                }
                tx.Save(out byte[] bytes, BinaryType(format));
                return bytes;
            }

            // Reverse direction: the bytes are decoded with the same encoding or loaded as the
            // binary type, then saved as internal Unicode format.
            if (stringType.HasValue)
                tx.Load(encoding.GetString(data), stringType.Value);
            else
                tx.Load(data, BinaryType(format));
            tx.Save(out byte[] internalBytes, BinaryStreamType.InternalUnicodeFormat);
            return internalBytes;
        }

        /// <summary>
        /// Builds a throwaway DocumentInfo with only the format set and reads its
        /// TextControlBinaryStreamType, so the format-to-stream-type mapping is the one
        /// DocumentInfo defines.
        /// </summary>
        private static BinaryStreamType BinaryType(DocumentFormat format) =>
            new DocumentInfo(Guid.Empty, null, default, format, null, null, null, Guid.Empty, null, 0, false).TextControlBinaryStreamType;

        /// <summary>
        /// Produces zlib data (header, deflate stream and checksum), not raw deflate or gzip;
        /// compressed DocumentInfo data from callers must use the same container.
        /// </summary>
        private static byte[] Compress(byte[] data)
        {
            using var output = new MemoryStream();
            // The inner using closes the ZLibStream before ToArray, because the last block and the
            // checksum are written only on dispose; reading the output earlier would give
            // truncated data.
            using (var zlib = new ZLibStream(output, CompressionLevel.Optimal))
                zlib.Write(data, 0, data.Length);
            return output.ToArray();
        }

        private static byte[] Decompress(byte[] data)
        {
            using var output = new MemoryStream();
            // Disposing the ZLibStream also disposes the input MemoryStream; bytes that are not
            // valid zlib make CopyTo throw.
            using (var zlib = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress))
                zlib.CopyTo(output);
            return output.ToArray();
        }
    }
}
