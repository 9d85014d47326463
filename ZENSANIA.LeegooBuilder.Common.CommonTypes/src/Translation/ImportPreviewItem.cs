/*
 * Describes one entry of an import preview: a translation with its source and target document
 * bytes, plus a selection flag and a key, neither of which is serialized.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation
{
    [Serializable]
    [DataContract]
    public class ImportPreviewItem
    {
        /// <summary>
        /// Defaults to true, so a new item counts as selected.
        /// </summary>
        [IgnoreDataMember]
        public bool IsSelected { get; set; } = true;

        /// <summary>
        /// Joins element ID, text type and language with underscores, e.g. ID 42, type 1, language
        /// de gives 42_1_de; a null translation yields an empty string.
        /// </summary>
        [IgnoreDataMember]
        public string Key => this.Translation is null
            ? string.Empty
            : $"{this.Translation.TargetElementText.ElementID}_{this.Translation.TargetElementText.TextType}_{this.Translation.TargetElementText.Language}";

        [DataMember(Order = 30)]
        public byte[]? SourceDocumentData { get; set; }

        [DataMember(Order = 20)]
        public byte[]? TargetDocumentData { get; set; }

        [DataMember(Order = 10)]
        public TextTranslation? Translation { get; set; }
    }
}
