/*
 * Holds one stored document row: the file bytes, extension, description, a string of flag
 * characters and audit fields, each mirrored by a public field and a property. Every property
 * setter raises PropertyChanging, records the old value in the ObjectChangeTracker, assigns, then
 * raises PropertyChanged, which also marks the object Modified. The Element navigation and
 * InternalElementID keep each other in step. Serialization hooks strip tracked objects from the
 * recorded originals and re-enable tracking after deserialization. BeginUpdate and EndUpdate
 * suspend tracking and can be nested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using K4os.Compression.LZ4;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    /// <summary>
    /// The public underscore fields carry the column mappings, and the properties repeat them;
    /// writing a field directly skips change tracking and both events.
    /// </summary>
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("STAMM_BASE_DOCUMENT")]
    public class ElementExternalDocument : ICompressedFileData, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Fields

        [DatabaseFieldMapping(DbField = "STAMM_BASE_DOCUMENT_ID", IsPrimaryKey = true)]
        public Guid _ElementExternalDocumentID;

        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
        public Guid? _InternalElementID;

        [DatabaseFieldMapping(DbField = "FILEDATA")]
        [DatabaseFieldSize(-1)]
        public byte[] _ExternalDocument;

        /// <summary>
        /// Each character position stands for one boolean: '1' means true and anything else,
        /// including a missing position, means false.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FLAGS")]
        [DatabaseFieldSize(10)]
        public string _Flags;

        [DatabaseFieldMapping(DbField = "EXTENSION")]
        [DatabaseFieldSize(5)]
        public string _Extension;

        [DatabaseFieldMapping(DbField = "DESCRIPTION")]
        [DatabaseFieldSize(250)]
        public string _Description;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        [DatabaseFieldMapping(DbField = "COMPRESSED")]
        public int? _Compressed;

        [DatabaseFieldMapping(DbField = "LFD")]
        public int? _SequentialNumber;

        /// <summary>
        /// Has no column mapping, unlike the audit fields above, yet its property is a DataMember
        /// and is change tracked.
        /// </summary>
        public string _CreatorName;

        public string _ModifierName;

        /// <summary>
        /// Not a DataMember, so it is not serialized; after deserialization only InternalElementID
        /// links the document to its element.
        /// </summary>
        private Element _Element;

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Nesting depth of BeginUpdate calls; tracking is restored only when it drops back to
        /// zero.
        /// </summary>
        private int lockUpdate;

        /// <summary>
        /// Tracking state captured by the outermost BeginUpdate and put back by the matching
        /// EndUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        #endregion Fields

        #region Relations

        private IElementExternalDocumentsRepository elementExternalDocumentsRepository;

        public ElementExternalDocument()
        {
        }

        public ElementExternalDocument(IElementExternalDocumentsRepository elementExternalDocumentsRepository) : this()
        {
            // Only stores the reference; this constructor does not touch the change tracker.
            this.elementExternalDocumentsRepository = elementExternalDocumentsRepository;
        }

        public IElementExternalDocumentsRepository ElementExternalDocumentsRepository { get => elementExternalDocumentsRepository; set => elementExternalDocumentsRepository = value; }

        /// <summary>
        /// Compares the lower-cased extension including its leading dot, so ".JPG" is true while
        /// "jpg" without a dot is false; a null Extension gives false.
        /// </summary>
        public bool ExtensionIsImage
        {
            get
            {
                return Extension?.ToLowerInvariant() == ".png" ||
                    Extension?.ToLowerInvariant() == ".jpg" ||
                    Extension?.ToLowerInvariant() == ".jpeg" ||
                    Extension?.ToLowerInvariant() == ".gif";
            }
        }

        /// <summary>
        /// Same rule as ExtensionIsImage: ".URL" is true, and a null Extension is false.
        /// </summary>
        public bool ExtensionIsLink
        {
            get
            {
                return Extension?.ToLowerInvariant() == ".lnk" ||
                    Extension?.ToLowerInvariant() == ".url";
            }
        }

        public bool ExtensionIsMarkdownDocument
        {
            get
            {
                return Extension?.ToLowerInvariant() == ".md";
            }
        }

        public bool ExtensionIsInfoDocument
        {
            get
            {
                return Extension?.ToLowerInvariant() == ".pdf";
            }
        }

        /// <summary>
        /// Stored at position 3 of Flags; for example, setting it true on "1" gives "1  1".
        /// </summary>
        public bool IsInfoDocument
        {
            get => this[3];
            set
            {
                this[3] = value;
                SendPropertyChanged("IsImageForProductSelection");
            }
        }

        /// <summary>
        /// Stored at position 2 of Flags.
        /// </summary>
        public bool Is3DExplainationLink
        {
            get => this[2];
            set
            {
                this[2] = value;
                SendPropertyChanged("IsImageForProductSelection");
            }
        }

        /// <summary>
        /// Stored at position 0 of Flags.
        /// </summary>
        public bool IsImageForProductSelection
        {
            get => this[0];
            set
            {
                this[0] = value;
                SendPropertyChanged("IsImageForProductSelection");
            }
        }

        /// <summary>
        /// Stored at position 1 of Flags.
        /// </summary>
        public bool IsMarkdownDescription
        {
            get => this[1];
            set
            {
                this[1] = value;
                SendPropertyChanged("IsImageForProductSelection");
            }
        }

        /// <summary>
        /// Reads and writes one character of Flags by position; every flag property above goes
        /// through here.
        /// </summary>
        private bool this[int flagsIndex]
        {
            get
            {
                // ElementAtOrDefault yields '\0' past the end, so a short or null Flags reads as
                // false instead of throwing.
                return Flags != null &&
                    Flags.ElementAtOrDefault(flagsIndex) == '1';
            }

            set
            {
                string tmpFlags = string.Empty;
                if (Flags != null)
                {
                    tmpFlags = Flags;
                }

                // Pads with spaces to exactly flagsIndex + 1 characters; for example, null Flags
                // with index 2 becomes "   " and then "  1". Clearing a flag writes a space and
                // never shortens the string.
                if (tmpFlags.Length <= flagsIndex)
                {
                    tmpFlags = tmpFlags.PadRight(flagsIndex + 1);
                }

                char[] tmp = tmpFlags.ToCharArray();
                tmp[flagsIndex] = value ? '1' : ' ';

                // Assigning through the Flags property records the original value and raises
                // events; if the new string equals the old one, as when re-setting a flag that is
                // already set, nothing fires.
                Flags = new string(tmp);
            }
        }

        #endregion Relations

        #region Functions

        /// <summary>
        /// Exposes the document bytes under the ICompressedFileData name; reads and writes go
        /// through ExternalDocument and its tracking.
        /// </summary>
        public byte[] FileData
        {
            get => ExternalDocument;
            set => ExternalDocument = value;
        }

        /// <summary>
        /// Gives "ExternalDocument", the property that really holds the bytes behind FileData.
        /// </summary>
        public string FileDataPropertyName => nameof(ExternalDocument);

        #endregion Functions

        #region Properties

        /// <summary>
        /// Unlike the other properties, this key does not record an original value; it can change
        /// only while tracking is off or the state is Added.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BASE_DOCUMENT_ID", IsPrimaryKey = true)]
        public Guid ElementExternalDocumentID
        {
            get
            {
                return _ElementExternalDocumentID;
            }
            set
            {
                if (_ElementExternalDocumentID != value)
                {
                    SendPropertyChanging("ElementExternalDocumentID");
                    // PropertyChanging has already been raised for the key when this throws, so
                    // listeners may see a change that never happens.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ElementExternalDocumentID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _ElementExternalDocumentID = value;
                    SendPropertyChanged("ElementExternalDocumentID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
        public Guid? InternalElementID
        {
            get
            {
                return _InternalElementID;
            }
            set
            {
                if (_InternalElementID != value)
                {
                    SendPropertyChanging("InternalElementID");
                    // The old value is recorded before the assignment so the tracker keeps the
                    // pre-change ID.
                    ChangeTracker.RecordOriginalValue("InternalElementID", _InternalElementID);
                    // Clearing Element re-enters this setter with null through the Element setter,
                    // which writes null and records the old ID; the assignment below then stores
                    // the requested value. It is skipped while deserializing, when the element
                    // link is left as it is.
                    if (!IsDeserializing && Element != null)
                    {
                        if (Element.InternalElementID != value)
                        {
                            Element = null;
                        }
                    }
                    _InternalElementID = value;
                    SendPropertyChanged("InternalElementID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FILEDATA")]
        [DatabaseFieldSize(-1)]
        public byte[] ExternalDocument
        {
            get
            {
                return _ExternalDocument;
            }
            set
            {
                // Arrays compare by reference, so a new array with identical contents still counts
                // as a change and is recorded.
                if (_ExternalDocument != value)
                {
                    SendPropertyChanging("ExternalDocument");
                    ChangeTracker.RecordOriginalValue("ExternalDocument", _ExternalDocument);
                    _ExternalDocument = value;
                    SendPropertyChanged("ExternalDocument");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FLAGS")]
        [DatabaseFieldSize(10)]
        public string Flags
        {
            get
            {
                return _Flags;
            }
            set
            {
                // Strings compare by value here, so assigning an equal string raises no events.
                if (_Flags != value)
                {
                    SendPropertyChanging("Flags");
                    ChangeTracker.RecordOriginalValue("Flags", _Flags);
                    _Flags = value;
                    SendPropertyChanged("Flags");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "EXTENSION")]
        [DatabaseFieldSize(5)]
        public string Extension
        {
            get
            {
                return _Extension;
            }
            set
            {
                if (_Extension != value)
                {
                    SendPropertyChanging("Extension");
                    ChangeTracker.RecordOriginalValue("Extension", _Extension);
                    _Extension = value;
                    SendPropertyChanged("Extension");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "DESCRIPTION")]
        [DatabaseFieldSize(250)]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (_Description != value)
                {
                    SendPropertyChanging("Description");
                    ChangeTracker.RecordOriginalValue("Description", _Description);
                    _Description = value;
                    SendPropertyChanged("Description");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get
            {
                return _ModifyDate;
            }
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get
            {
                return _Creator;
            }
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging("Creator");
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get
            {
                return _Modifier;
            }
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging("Modifier");
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "COMPRESSED")]
        public int? Compressed
        {
            get
            {
                return _Compressed;
            }
            set
            {
                if (_Compressed != value)
                {
                    SendPropertyChanging("Compressed");
                    ChangeTracker.RecordOriginalValue("Compressed", _Compressed);
                    _Compressed = value;
                    SendPropertyChanged("Compressed");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "LFD")]
        public int? SequentialNumber
        {
            get
            {
                return _SequentialNumber;
            }
            set
            {
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [DataMember]
        public string CreatorName
        {
            get
            {
                return _CreatorName;
            }
            set
            {
                if (_CreatorName != value)
                {
                    SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }

        [DataMember]
        public string ModifierName
        {
            get
            {
                return _ModifierName;
            }
            set
            {
                if (_ModifierName != value)
                {
                    SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }

        #endregion Properties

        #region Navigation Properties

        /// <summary>
        /// Changing the reference also copies the new element's ID into InternalElementID through
        /// its property, so that setter records its own original value and marks this object
        /// Modified.
        /// </summary>
        public virtual Element Element
        {
            get
            {
                return _Element;
            }
            set
            {
                if (!ReferenceEquals(_Element, value))
                {
                    SendPropertyChanging("Element");
                    Element previousValue = _Element;
                    _Element = value;
                    // While deserializing, only the reference is stored; the ID, original values
                    // and the element's tracking are left untouched.
                    if (!IsDeserializing)
                    {
                        if (Element != null)
                        {
                            InternalElementID = _Element.InternalElementID;
                        }
                        else
                        {
                            InternalElementID = null;
                        }

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Setting the reference back to the recorded original removes the
                            // entry, so a change that was undone leaves no original value behind.
                            if (ChangeTracker.OriginalValues.ContainsKey("Element") && ReferenceEquals(ChangeTracker.OriginalValues["Element"], Element))
                            {
                                ChangeTracker.OriginalValues.Remove("Element");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("Element", previousValue);
                            }

                            // A newly attached element that is not yet tracked starts tracking
                            // here, but only while this document is tracked itself.
                            if (Element != null && !Element.ChangeTracker.ChangeTrackingEnabled)
                            {
                                ObjectChangeTrackerExtensions.StartTracking(Element);
                            }
                        }
                    }
                    // Raises PropertyChanged without touching the state; Modified is set only
                    // through the InternalElementID change above.
                    SendNavigationPropertyChanged("Element");
                }
            }
        }

        #endregion Navigation Properties

        #region ChangeTracking

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Moves any state except Added or Deleted to Modified; this does not check
        /// ChangeTrackingEnabled, and the event is raised afterwards.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }

            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged only and leaves the tracker state unchanged.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        private event PropertyChangingEventHandler _propertyChanging;

        protected virtual void SendPropertyChanging(string propertyName)
        {
            _propertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// Order 1000 places the tracker after the other data members when serialized.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access, so merely reading a property's ChangeTracker builds one
                // for this object.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved from the old tracker to the new one so only the current
                // tracker is subscribed.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        /// <summary>
        /// Removes original values that are themselves change-tracked objects, such as a recorded
        /// previous Element, so they are not serialized with this document.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // With no tracker yet there is nothing recorded; returning avoids creating one through
            // the ChangeTracker getter.
            if (_changeTracker == null)
            {
                return;
            }

            // Keys are gathered first and removed afterwards, so OriginalValues is not modified
            // while being enumerated.
            List<string> keysToRemove = new List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    keysToRemove.Add(originalValue.Key);
                }
            }
            keysToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks; the InternalElementID and
        /// Element setters skip their linking while it is set.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The owner is set before tracking is switched on, so the deserialized tracker points
            // at this instance.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Only the outermost call saves the current tracking state and stops tracking; nested
        /// calls just increase the count.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = ObjectChangeTrackerExtensions.GetChangeTrackingEnabled(this);
                ObjectChangeTrackerExtensions.StopTracking(this);
            }
        }

        /// <summary>
        /// Every BeginUpdate needs one matching EndUpdate; with Begin, Begin, End, End the saved
        /// state is restored at the second End.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                ObjectChangeTrackerExtensions.SetChangeTrackingEnabled(this, oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;

        #endregion ChangeTracking
    }
}
