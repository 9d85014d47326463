/*
 * Maps one row of the STAMM_CLASSIFICATION table to a change-tracked object that can be serialized
 * as a data contract. Every mapped scalar setter does the same steps in order: compare with the
 * old value, raise PropertyChanging, pass the old value to ChangeTracker.RecordOriginalValue,
 * assign, then raise PropertyChanged, which also marks the object Modified. Navigation properties
 * skip the original-value step and do not touch the state. Descriptions come from the Dictionary
 * collection, matched by language, unless CurrentDictionaryEntry is set. Serialization hooks trim
 * navigation originals before writing and turn tracking back on after reading, and
 * BeginUpdate/EndUpdate nest to suspend tracking.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses
{
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("STAMM_CLASSIFICATION")]
    public class ElementClassItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields,
                                            IBaseControlFields
    {

        /// <summary>
        ///     Hide current dictionary
        /// </summary>
        ElementClassDictionaryEntry _CurrentDictionaryEntry;


        /// <summary>
        /// Serialization ignores non DC properties
        /// </summary>
        IElementClassesRepository elementClassesRepository;

        /// <summary>
        /// Each public backing field carries the same column mapping as its property, and writing
        /// it directly bypasses the change events and the original-value recording.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_CLASSIFICATION_ID", IsPrimaryKey = true)]
        public Guid _InternalClassificationID;

        [DatabaseFieldMapping(DbField = "POSI")]
        public int? _SequentialNumber;

        [DatabaseFieldMapping(DbField = "PAREN")]
        public Guid? _ParentInternalClassificationID;

        [DatabaseFieldMapping(DbField = "BUSIFIELD")]
        public int? _BusinessField;

        [DatabaseFieldMapping(DbField = "LFDNR")]
        [DatabaseFieldSize(10)]
        public string _LFDNR;

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;

        /// <summary>
        /// The two name fields have no column mapping, although their properties are data members
        /// and are change-tracked like the mapped ones.
        /// </summary>
        public string _CreatorName;

        public string _ModifierName;

        AttributeDefinitions.AttributeDefinitions _AttributeDefinitions;

        Dictionary.ElementClassDictionary _Dictionary;

        Elements.Elements _Elements;

        public ElementClassDictionaryEntry CurrentDictionaryEntry
        {
            get => _CurrentDictionaryEntry;
            // The assignment runs between BeginUpdate and EndUpdate, so change tracking is stopped
            // while it happens and then set back to the saved setting, and it is compared by
            // reference rather than by value.
            set
            {
                if (!ReferenceEquals(_CurrentDictionaryEntry, value))
                {
                    BeginUpdate();
                    SendPropertyChanging(nameof(CurrentDictionaryEntry));
                    _CurrentDictionaryEntry = value;
                    SendPropertyChanged(nameof(CurrentDictionaryEntry));
                    EndUpdate();
                }
            }
        }


        /// <summary>
        /// Returns null when Dictionary is null or when no entry's Language equals the argument;
        /// SingleOrDefault throws InvalidOperationException if two entries share the same language.
        /// </summary>
        public string Description(string language)
        {
            if (Dictionary == null) return null;
            var selectedDesc = Dictionary.SingleOrDefault(x => x.Language == language);

            return selectedDesc?.Description;
        }

        public string CurrentDescription
        {
            get
            {
                // A set CurrentDictionaryEntry wins even when its Description is null; the culture
                // lookup is then not tried.
                if (CurrentDictionaryEntry != null)
                {
                    return CurrentDictionaryEntry.Description;
                }

                // The culture name must equal an entry's Language exactly: with UI culture en-US
                // the lookup asks for "en-US", so an entry stored only as "en" is not found and
                // the result is null.
                var cultureName = Thread.CurrentThread.CurrentUICulture.ToString();
                return Description(cultureName);
            }
        }

        public override string ToString()
        {
            // When no description resolves, this falls back to object.ToString, which gives the
            // type's full name.
            return CurrentDescription ?? base.ToString();
        }

        public ElementClassItem()
        {
        }

        /// <summary>
        /// Constructor with Dependency Injection.
        /// </summary>
        /// <param name="elementClassesRepository"></param>
        public ElementClassItem(IElementClassesRepository elementClassesRepository) : this()
        {
            // This repository reference has no DataMember, so it is lost on serialization and must
            // be set again through ElementClassesRepository afterward.
            this.elementClassesRepository = elementClassesRepository;
        }

        /// <summary>
        /// Serialization ignores non DC properties
        /// </summary>
        public IElementClassesRepository ElementClassesRepository
        {
            get => elementClassesRepository;
            set => elementClassesRepository = value;
        }


        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_CLASSIFICATION_ID", IsPrimaryKey = true)]
        public Guid InternalClassificationID
        {
            get => _InternalClassificationID;
            set
            {
                if (_InternalClassificationID != value)
                {
                    // PropertyChanging is raised before the key check, so listeners are told about
                    // a change even when the check then throws and the value stays as it was.
                    SendPropertyChanging(nameof(InternalClassificationID));
                    // The key may change only while tracking is off or the object is Added; for
                    // example, a tracked object loaded as Unchanged throws here, while a newly
                    // added one accepts the new ID.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException(
                            "The property 'InternalClassificationID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    _InternalClassificationID = value;
                    SendPropertyChanged(nameof(InternalClassificationID));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POSI")]
        public int? SequentialNumber
        {
            get => _SequentialNumber;
            set
            {
                // Nullable comparison is lifted: assigning null when the value is already null
                // counts as equal, so no events fire and no original value is recorded.
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging(nameof(SequentialNumber));
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    SendPropertyChanged(nameof(SequentialNumber));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "PAREN")]
        public Guid? ParentInternalClassificationID
        {
            get => _ParentInternalClassificationID;
            set
            {
                if (_ParentInternalClassificationID != value)
                {
                    SendPropertyChanging(nameof(ParentInternalClassificationID));
                    ChangeTracker.RecordOriginalValue("ParentInternalClassificationID",
                        _ParentInternalClassificationID);

                    _ParentInternalClassificationID = value;
                    SendPropertyChanged(nameof(ParentInternalClassificationID));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "BUSIFIELD")]
        public int? BusinessField
        {
            get => _BusinessField;
            set
            {
                if (_BusinessField != value)
                {
                    SendPropertyChanging(nameof(BusinessField));
                    ChangeTracker.RecordOriginalValue("BusinessField", _BusinessField);
                    _BusinessField = value;
                    SendPropertyChanged(nameof(BusinessField));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "LFDNR")]
        [DatabaseFieldSize(10)]
        public string LFDNR
        {
            get => _LFDNR;
            set
            {
                // String inequality compares content, so assigning an equal string from another
                // instance is a no-op.
                if (_LFDNR != value)
                {
                    SendPropertyChanging(nameof(LFDNR));
                    ChangeTracker.RecordOriginalValue("LFDNR", _LFDNR);
                    _LFDNR = value;
                    SendPropertyChanged(nameof(LFDNR));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get => _CreateDate;
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging(nameof(CreateDate));
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged(nameof(CreateDate));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? ModifyDate
        {
            get => _ModifyDate;
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging(nameof(ModifyDate));
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged(nameof(ModifyDate));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? Creator
        {
            get => _Creator;
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging(nameof(Creator));
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged(nameof(Creator));
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? Modifier
        {
            get => _Modifier;
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging(nameof(Modifier));
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged(nameof(Modifier));
                }
            }
        }

        [DataMember]
        public string CreatorName
        {
            get => _CreatorName;
            set
            {
                if (_CreatorName != value)
                {
                    SendPropertyChanging(nameof(CreatorName));
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    _CreatorName = value;
                    SendPropertyChanged(nameof(CreatorName));
                }
            }
        }

        [DataMember]
        public string ModifierName
        {
            get => _ModifierName;
            set
            {
                if (_ModifierName != value)
                {
                    SendPropertyChanging(nameof(ModifierName));
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    _ModifierName = value;
                    SendPropertyChanged(nameof(ModifierName));
                }
            }
        }

        /// <summary>
        /// AttributeDefinitions and Elements are not data members and are dropped on serialization,
        /// while Dictionary is serialized with the item.
        /// </summary>
        public virtual AttributeDefinitions.AttributeDefinitions AttributeDefinitions
        {
            get => _AttributeDefinitions;
            set
            {
                if (!ReferenceEquals(_AttributeDefinitions, value))
                {
                    SendPropertyChanging(nameof(AttributeDefinitions));
                    _AttributeDefinitions = value;
                    // The navigation notification does not set the state to Modified, so replacing
                    // a related collection alone leaves the item's state as it was.
                    SendNavigationPropertyChanged(nameof(AttributeDefinitions));
                }
            }
        }

        [DataMember]
        public virtual Dictionary.ElementClassDictionary Dictionary
        {
            get => _Dictionary;
            set
            {
                if (!ReferenceEquals(_Dictionary, value))
                {
                    SendPropertyChanging(nameof(Dictionary));
                    _Dictionary = value;
                    SendNavigationPropertyChanged(nameof(Dictionary));
                }
            }
        }

        public virtual Elements.Elements Elements
        {
            get => _Elements;
            set
            {
                if (!ReferenceEquals(_Elements, value))
                {
                    SendPropertyChanging(nameof(Elements));
                    _Elements = value;
                    SendNavigationPropertyChanged(nameof(Elements));
                }
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Added and Deleted are kept as they are, so editing a new item keeps it as an insert
            // and editing a deleted item keeps it as a delete; any other state becomes Modified.
            if ((ChangeTracker.State != ObjectState.Added) && (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }

            // Events fire on every state, including while an update lock is held.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region INotifyPropertyChanging

        public event PropertyChangingEventHandler PropertyChanging;

        protected virtual void SendPropertyChanging(String propertyName)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        #endregion

        #region ChangeTracking

        ObjectChangeTracker _changeTracker;

        /// Allow change tracking in partial classes before loading data but when a change tracker is present.
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // Reading ChangeTracker creates a tracker on first access, so even the first setter
            // call on a fresh object has a tracker to record into.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return _changeTracker;
            }
            set
            {
                // The handler is taken off the replaced tracker before the new one is stored, so a
                // tracker that is swapped out stops calling back into this object.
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

        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Without a tracker there are no original values to trim, and the getter is avoided
            // here so that serializing does not create one.
            if (_changeTracker == null)
            {
                return;
            }

            // Keys are gathered into a list first and removed afterward, so OriginalValues is not
            // changed while it is being enumerated.
            var trackableProperties = new List<string>();
            foreach (var originalItem in ChangeTracker.OriginalValues)
            {
                // Original values that are themselves change-tracked objects belong to navigation
                // properties and are stripped so they are not serialized with this item.
                if (originalItem.Value is IObjectWithChangeTracker)
                {
                    // NavigationProperty
                    trackableProperties.Add(originalItem.Key);
                }
            }

            trackableProperties.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        protected bool IsDeserializing
        {
            get;
            private set;
        }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // IsDeserializing stays true from the start of deserialization until
            // OnDeserializedMethod clears it.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // This uses the field directly and so relies on the ChangeTracker member having been
            // read from the data; the owner is pointed back at this instance before tracking is
            // switched on.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            // Tracking is switched on only after all members are restored, so the setters called
            // during reading do not count as edits here.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion

        #region Update locking

        int lockUpdate;

        bool oldChangeTrackingEnabled;

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves and stops tracking. For example, two BeginUpdate calls
            // take the counter to 2; the first EndUpdate takes it to 1 and changes nothing, and
            // the second takes it to 0 and restores the saved setting.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = ObjectChangeTrackerExtensions.GetChangeTrackingEnabled(this);
                ObjectChangeTrackerExtensions.StopTracking(this);
            }
        }

        public virtual void EndUpdate()
        {
            // EndUpdate must be paired with BeginUpdate; an extra call drives the counter below
            // zero, and the restore then never runs again.
            if (--lockUpdate == 0)
            {
                ObjectChangeTrackerExtensions.SetChangeTrackingEnabled(this, oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate has not yet been matched by EndUpdate.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;

        #endregion
    }
}
