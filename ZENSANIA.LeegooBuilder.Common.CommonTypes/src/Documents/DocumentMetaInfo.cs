/*
 * Describes a generated document as a JSON record whose field names are fixed by JsonPropertyName,
 * and checks whether it holds enough data to regenerate the document. ValidateForRegeneration
 * tests origin, template ID and proposal ID in that order and returns an Error for the first one
 * missing. It returns null only when all three are set.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using System;
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents
{
    public record DocumentMetaInfo
    {
        [JsonPropertyName("template")]
        public string TemplateName { get; set; }

        [JsonPropertyName("template-id")]
        public Guid? TemplateID { get; set; }

        /// <summary>
        /// Starts as Unknown, so a record deserialized without an "origin" field fails validation.
        /// </summary>
        [JsonPropertyName("origin")]
        public DocumentOrigin Origin { get; set; } = DocumentOrigin.Unknown;

        [JsonPropertyName("language")]
        public LanguageOptions LanguageOptions { get; set; }

        [JsonPropertyName("date")]
        public DateTime Created { get; set; }

        [JsonPropertyName("leegoo-version")]
        public string LeegooVersion { get; set; }

        [JsonPropertyName("user")]
        public string LeegooUser { get; set; }

        [JsonPropertyName("proposal")]
        public Guid ProposalID { get; set; }
    }

    public static class DocumentMetaInfoExtensions
    {
        public static ZENSANIA.DataTransfer.DTO.Common.Error ValidateForRegeneration(this DocumentMetaInfo meta)
        {
            if (meta.Origin == DocumentOrigin.Unknown)
                return new DataTransfer.DTO.Common.Error($"Orign of the document is unknown");
            if (!meta.TemplateID.HasValue)
                return new DataTransfer.DTO.Common.Error($"Template ID for the document is unknown");
            // Guid.Empty is the default of a non-nullable Guid, so a proposal ID that was never
            // set lands here.
            if (meta.ProposalID == Guid.Empty)
                return new DataTransfer.DTO.Common.Error($"Proposal ID for the document is unknown");
            return null;
        }
    }
}
