using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using PrismCompatibility;


namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation
{
    /// <summary>
    /// Pairs the source text of an element with its translation in one target language and derives
    /// the translation state from the two texts.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TextTranslation : BindableBase
    {
        #region Fields
        private ElementText _sourceElementText;
        private ElementText _targetElementText;
        #endregion


        #region Properties

        [DataMember(Order = 10)]
        public required Guid InternalElementID { get; set; }

        [DataMember(Order = 20)]
        public string? Description { get; set; }

        [DataMember(Order = 30)]
        public string? ElementID { get; set; }

        [DataMember(Order = 40)]
        public string? CatalogueID { get; set; }

        [DataMember(Order = 50)]
        public required ElementText SourceElementText { get => _sourceElementText; set => SetProperty(ref _sourceElementText, value); }

        [DataMember(Order = 60)]
        public required ElementText TargetElementText { get => _targetElementText; set => SetProperty(ref _targetElementText, value); }

        /// <summary>
        /// Computed on every read and not serialized, so a receiver derives the state again from
        /// the transferred texts.
        /// </summary>
        [IgnoreDataMember]
        public TranslationState TranslationState
        {
            get
            {
                // An empty target ID means no target text has been stored yet, so this check comes
                // first and wins over the export flag and the index comparison.
                if (TargetElementText.ElementTextID == Guid.Empty)
                {
                    return TranslationState.New;
                }
                // An exported text counts as exported even if its index already matches or lags
                // behind the source, because this check runs before the index checks.
                if (TargetElementText.IsExportedForTranslation)
                {
                    return TranslationState.Exported;
                }
                // Outdated needs both indexes set and the source index higher, e.g. source 3 and
                // target 2. If either index is null, the comparison is false, so such pairs are
                // never outdated.
                if (SourceElementText.Index > TargetElementText.Index && SourceElementText.Index is not null && TargetElementText.Index is not null)
                {
                    return TranslationState.Outdated;
                }
                // Two null indexes compare equal in C#, so a pair with no index on either side
                // counts as Ok. If only one index is null, or the target index is higher, the
                // state is Unknown.
                if (SourceElementText.Index == TargetElementText.Index)
                {
                    return TranslationState.Ok;
                }
                return TranslationState.Unknown;
            }
        }

        #endregion

        /// <summary>
        /// The texts start as empty instances so that the state getter never dereferences null
        /// before the required members are set.
        /// </summary>
        public TextTranslation()
        {
            _sourceElementText = new ElementText();
            _targetElementText = new ElementText();

            // Replacing either text raises a change of the derived state. Only the Index of the
            // current texts is watched, because a change of the ID or the export flag does not
            // raise it.
            PropertyChanged += (_, args) =>
            {
                if (args.PropertyName == nameof(SourceElementText) || args.PropertyName == nameof(TargetElementText))
                {
                    OnPropertyChanged(nameof(TranslationState));
                }
                // This runs on every property change of this object, including the state change
                // raised above. Each run attaches the handler to both texts at most once, and a
                // replaced text keeps its single handler.
                if (SourceElementText is not null)
                {
                    SourceElementText.PropertyChanged -= OnTextPropertyChanged;
                    SourceElementText.PropertyChanged += OnTextPropertyChanged;
                }
                if (TargetElementText is not null)
                {
                    TargetElementText.PropertyChanged -= OnTextPropertyChanged;
                    TargetElementText.PropertyChanged += OnTextPropertyChanged;
                }
            };
        }

        private void OnTextPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementText.Index))
            {
                OnPropertyChanged(nameof(TranslationState));
            }
        }
    }

    /// <summary>
    /// Criteria for selecting texts for translation. Every member raises a change notification so
    /// that bound views refresh.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TextTranslationFilter : BindableBase
    {
        public TextTranslationFilter() { }

        #region Fields

        private string? _languageSource;
        private string? _languageTarget;
        private int? _textElementType;
        private Guid? _translatorID;
        /// <summary>
        /// Defaults to ignoring missing texts, so an unset filter does not restrict on them.
        /// </summary>
        private MissingTextsFilter _missingTexts = MissingTextsFilter.Ignore;
        private List<Guid> _elementIDs = new List<Guid>();
        private ElementTextStatus? _textStatus;
        private bool _lowerTextIndexOnly;

        #endregion

        #region Properties

        [DataMember(Order = 10)]
        public string? LanguageSource
        {
            get => _languageSource;
            set => SetProperty(ref _languageSource, value);
        }

        [DataMember(Order = 20)]
        public string? LanguageTarget
        {
            get => _languageTarget;
            set => SetProperty(ref _languageTarget, value);
        }

        [DataMember(Order = 30)]
        public int? TextElementType
        {
            get => _textElementType;
            set => SetProperty(ref _textElementType, value);
        }

        [DataMember(Order = 40)]
        public Guid? TranslatorID
        {
            get => _translatorID;
            set => SetProperty(ref _translatorID, value);
        }

        [DataMember(Order = 50)]
        public MissingTextsFilter MissingTexts
        {
            get => _missingTexts;
            set => SetProperty(ref _missingTexts, value);
        }
        /// <summary>
        /// The orders jump from 50 to 90. Data contract ordering only sorts the members, so the gap
        /// has no effect on the wire format.
        /// </summary>
        [DataMember(Order = 90)]
        public ElementTextStatus? TextStatus
        {
            get => _textStatus;
            set => SetProperty(ref _textStatus, value);
        }

        [DataMember(Order = 100)]
        public bool LowerTextIndexOnly
        {
            get => _lowerTextIndexOnly;
            set => SetProperty(ref _lowerTextIndexOnly, value);
        }

        [DataMember(Order = 110)]
        public List<Guid> ElementIDs
        {
            get => _elementIDs;
            set => SetProperty(ref _elementIDs, value);
        }

        #endregion
    }

    /// <summary>
    /// <para>Represents the metadata of the exported texts.</para>
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExportedTextMetadata
    {
        /// <summary>
        /// <para>The internal ID of the element text, if an existing element text was exported.</para>
        /// </summary>
        [DataMember(Order = 10)]
        public Guid? ElementTextID { get; set; }

        /// <summary>
        /// <para>The internal ID of the element the text belongs to.</para>
        /// </summary>
        [DataMember(Order = 20)]
        public Guid InternalElementID { get; set; }

        /// <summary>
        /// <para>The language of the exported element text.</para>
        /// </summary>
        [DataMember(Order = 30)]
        public string Language { get; set; } = string.Empty;

        /// <summary>
        /// <para>The text element type of the element text to export.</para>
        /// </summary>
        [DataMember(Order = 40)]
        public int TextElementType { get; set; }

        /// <summary>
        /// <para>The unique ID of the element the text belongs to.</para>
        /// </summary>
        [DataMember(Order = 50)]
        public string? ElementID { get; set; }

        /// <summary>
        /// <para>The catalogue ID the element belongs to.</para>
        /// </summary>
        [DataMember(Order = 60)]
        public string? CatalogueID { get; set; }

        /// <summary>
        /// <para>The element description.</para>
        /// </summary>
        [DataMember(Order = 70)]
        public string? Description { get; set; }

        /// <summary>
        /// <para>The name of the file that stores the text.</para>
        /// </summary>
        [DataMember(Order = 80)]
        public string DocumentFileName { get; set; } = string.Empty;

        /// <summary>
        /// <para>The name of this element text in its source language if this element text is a translation of another element text.</para>
        /// </summary>
        [DataMember(Order = 85)]
        public string? SourceDocumentFileName { get; set; }

        /// <summary>
        /// <para>The element text ID of the element text this element text is a translation of.</para>
        /// </summary>
        [DataMember(Order = 90)]
        public Guid? SourceTextID { get; set; }

        /// <summary>
        /// <para>The language of the element text this element text is a translation of.</para>
        /// </summary>
        [DataMember(Order = 100)]
        public string? SourceLanguage { get; set; }
    }


    /// <summary>
    /// <para>Represents the manifest of an export file.</para>
    /// </summary>
    [Serializable]
    [DataContract]
    public class TranslationExportManifest
    {
        /// <summary>
        /// <para>The format version of this export manifest.</para>
        /// </summary>
        [DataMember(Order = 10)]
        public int FormatVersion { get; set; } = 1;

        /// <summary>
        /// The default is taken in UTC when the manifest is created, so a deserialized manifest
        /// carries the time of the export and not the time of the import.
        /// </summary>
        [DataMember(Order = 20)]
        public DateTime ExportDate { get; set; } = DateTime.UtcNow;

        [DataMember(Order = 30)]
        public Guid TranslatorID { get; set; }

        [DataMember(Order = 40)]
        public List<ExportedTextMetadata> Entries { get; set; } = new List<ExportedTextMetadata>();
    }
}
