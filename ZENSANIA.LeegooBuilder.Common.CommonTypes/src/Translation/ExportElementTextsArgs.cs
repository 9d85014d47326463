/*
 * Carries the settings and texts of a text export request; data-contract members serialize in
 * ascending Order, so the texts come first, while the progress callback is never serialized and
 * stays with the local caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation
{
    [Serializable]
    [DataContract]
    public class ExportElementTextsArgs
    {
        [DataMember(Order = 20)]
        public Guid TranslatorID { get; set; }

        [DataMember(Order = 30)]
        public bool IncludeEmptyTexts { get; set; }

        [DataMember(Order = 40)]
        public TargetDocumentMode TargetDocumentMode { get; set; }

        /// <summary>
        /// Defaults to true, so the source document is included unless a caller turns it off.
        /// </summary>
        [DataMember(Order = 50)]
        public bool IncludeSourceDocument { get; set; } = true;

        [DataMember(Order = 60)]
        public string? SourceLanguage { get; set; }

        [DataMember(Order = 70)]
        public string TargetLanguage { get; set; }

        /// <summary>
        /// A public field, not a property; DataMember still serializes it.
        /// </summary>
        [DataMember(Order = 10)]
        public List<TextTranslation> TextsToExport = new();

        [IgnoreDataMember]
        public Action<string>? ProgressCallback { get; set; }
    }
}
