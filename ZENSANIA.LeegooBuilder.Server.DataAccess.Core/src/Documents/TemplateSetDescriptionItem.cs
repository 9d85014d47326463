/*
 * Represents one change-tracked record of the table named in the mapping attribute, with each
 * scalar mapped to a column and stored in a public underscore field. Most scalar setters follow
 * the same path: compare, raise PropertyChanging, record the old value in the ObjectChangeTracker,
 * store, then raise PropertyChanged, which also marks the object Modified. CommentID skips the
 * recording and instead refuses key changes. TemplateSetHeaderItem, TextModulItem and
 * RegionProfile are kept in step with their ID properties in both directions, except while the
 * serialization callbacks have IsDeserializing set. BeginUpdate and EndUpdate suspend tracking for
 * batched edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    [DataContract]
#pragma warning disable CS0618 // Typ oder Element ist veraltet
    [DatabaseTableMapping("STAMM_DGCOMMENT")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
    public class TemplateSetDescriptionItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        private ITemplateSetDescriptionsRepository templateSetDescriptionsRepository;

        public TemplateSetDescriptionItem()
        {
        }
        /// <summary>
        /// Stores the given repository; the parameterless constructor leaves the field null.
        /// </summary>
        public TemplateSetDescriptionItem(ITemplateSetDescriptionsRepository templateSetDescriptionsRepository) : this()
        {
            this.templateSetDescriptionsRepository = templateSetDescriptionsRepository;
        }
        public ITemplateSetDescriptionsRepository TemplateSetDescriptionsRepository
        {
            get { return templateSetDescriptionsRepository; }
            set { templateSetDescriptionsRepository = value; }
        }

#pragma warning disable CS0618 // Typ oder Element ist veraltet
        /// <summary>
        /// Writing this public field directly skips the key check, notifications and tracking done
        /// by the CommentID property, and the same holds for every underscore field below.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_DGCOMMENT_ID", IsPrimaryKey = true)]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        public Guid _CommentID;
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        /// <summary>
        /// Key property: once tracking is on, a change is allowed only in the Added state, and
        /// otherwise InvalidOperationException is thrown. PropertyChanging is raised before that
        /// check, so a rejected change still notifies PropertyChanging listeners but never
        /// PropertyChanged.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_DGCOMMENT_ID", IsPrimaryKey = true)]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        [DataMember]
        public Guid CommentID
        {
            get { return this._CommentID; }
            set
            {
                if (this._CommentID != value)
                {
                    this.SendPropertyChanging("CommentID");
                    if (this.ChangeTracker.ChangeTrackingEnabled &&
                        this.ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'CommentID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    this._CommentID = value;
                    this.SendPropertyChanged("CommentID");
                }
            }
        }

#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "STAMM_DGTEXTMODULE_ID")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        public Guid? _TextModuleID;
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        /// <summary>
        /// Foreign key for TextModulItem. Setting an ID that differs from the loaded
        /// TextModulItem's own ID drops that object, so the two cannot disagree and the ID wins.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_DGTEXTMODULE_ID")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        [DataMember]
        public Guid? TextModuleID
        {
            get { return this._TextModuleID; }
            set
            {
                if (this._TextModuleID != value)
                {
                    this.SendPropertyChanging("TextModuleID");
                    this.ChangeTracker.RecordOriginalValue("TextModuleID", this._TextModuleID);
                    // Skipped while deserializing, so values restored by the serializer are taken
                    // as they come and do not clear each other.
                    if (!IsDeserializing)
                    {
                        // Example: TextModulItem has ID A and the new value is B. Clearing the
                        // navigation runs its setter, which sets TextModuleID to null through this
                        // same setter and raises its events for null; control then returns here
                        // and stores B. If the new value equals the loaded object's ID, the object
                        // is kept.
                        if (this.TextModulItem != null &&
                            this.TextModulItem.TextModuleID != value)
                        {
                            this.TextModulItem = null;
                        }
                    }
                    this._TextModuleID = value;
                    this.SendPropertyChanged("TextModuleID");
                }
            }
        }
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "LANGUAGE")]
        [DatabaseFieldSize(15)]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        public string _Language;
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        /// <summary>
        /// Language and Comment use the plain tracked-scalar pattern: there is no key check and no
        /// related object to keep in step.
        /// </summary>
        [DatabaseFieldMapping(DbField = "LANGUAGE")]
        [DatabaseFieldSize(15)]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        [DataMember]
        public string Language
        {
            get { return this._Language; }
            set
            {
                if (this._Language != value)
                {
                    this.SendPropertyChanging("Language");
                    this.ChangeTracker.RecordOriginalValue("Language", this._Language);
                    this._Language = value;
                    this.SendPropertyChanged("Language");
                }
            }
        }
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "TCOMMENT")]
        [DatabaseFieldSize(100)]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        public string _Comment;
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "TCOMMENT")]
        [DatabaseFieldSize(100)]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        [DataMember]
        public string Comment
        {
            get { return this._Comment; }
            set
            {
                if (this._Comment != value)
                {
                    this.SendPropertyChanging("Comment");
                    this.ChangeTracker.RecordOriginalValue("Comment", this._Comment);
                    this._Comment = value;
                    this.SendPropertyChanged("Comment");
                }
            }
        }
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "STAMM_DGTEMPLATEKP_ID")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        public Guid? _TemplateHeaderID;
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        /// <summary>
        /// Foreign key for TemplateSetHeaderItem, under the same rule as TextModuleID: a differing
        /// value clears a loaded header item whose TemplateHeaderID does not match.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_DGTEMPLATEKP_ID")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        [DataMember]
        public Guid? TemplateHeaderID
        {
            get { return this._TemplateHeaderID; }
            set
            {
                if (this._TemplateHeaderID != value)
                {
                    this.SendPropertyChanging("TemplateHeaderID");
                    this.ChangeTracker.RecordOriginalValue("TemplateHeaderID", this._TemplateHeaderID);
                    if (!IsDeserializing)
                    {
                        if (this.TemplateSetHeaderItem != null &&
                            this.TemplateSetHeaderItem.TemplateHeaderID != value)
                        {
                            this.TemplateSetHeaderItem = null;
                        }
                    }
                    this._TemplateHeaderID = value;
                    this.SendPropertyChanged("TemplateHeaderID");
                }
            }
        }
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        public Guid? _ProfileID;
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        /// <summary>
        /// Foreign key for RegionProfile. A value different from the loaded profile's ProfileID
        /// clears RegionProfile, and that step briefly sets this property to null before the new
        /// value is stored.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        [DataMember]
        public Guid? ProfileID
        {
            get { return this._ProfileID; }
            set
            {
                if (this._ProfileID != value)
                {
                    this.SendPropertyChanging("ProfileID");
                    this.ChangeTracker.RecordOriginalValue("ProfileID", this._ProfileID);
                    if (!IsDeserializing)
                    {
                        if (this.RegionProfile != null &&
                            this.RegionProfile.ProfileID != value)
                        {
                            this.RegionProfile = null;
                        }
                    }
                    this._ProfileID = value;
                    this.SendPropertyChanged("ProfileID");
                }
            }
        }
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        /// <summary>
        /// The four audit values that follow (create and modify date, creator and modifier) use the
        /// plain tracked-scalar pattern, and nothing in this class fills them in automatically.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_DATE")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        public DateTime? _CreateDate;
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "REC_DATE")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        [DataMember]
        public DateTime? CreateDate
        {
            get { return this._CreateDate; }
            set
            {
                if (this._CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");
                    this.ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        public DateTime? _ModifyDate;
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        [DataMember]
        public DateTime? ModifyDate
        {
            get { return this._ModifyDate; }
            set
            {
                if (this._ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "REC_USER")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        public Guid? _Creator;
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "REC_USER")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        [DataMember]
        public Guid? Creator
        {
            get { return this._Creator; }
            set
            {
                if (this._Creator != value)
                {
                    this.SendPropertyChanging("Creator");
                    this.ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "CHG_USER")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        public Guid? _Modifier;
#pragma warning disable CS0618 // Typ oder Element ist veraltet
        [DatabaseFieldMapping(DbField = "CHG_USER")]
#pragma warning restore CS0618 // Typ oder Element ist veraltet
        [DataMember]
        public Guid? Modifier
        {
            get { return this._Modifier; }
            set
            {
                if (this._Modifier != value)
                {
                    this.SendPropertyChanging("Modifier");
                    this.ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }
        /// <summary>
        /// CreatorName and ModifierName have no column mapping, yet they are data members and go
        /// through the same tracking. Setting either one therefore marks the object Modified unless
        /// it is Added or Deleted.
        /// </summary>
        public string _CreatorName;
        [DataMember]
        public string CreatorName
        {
            get { return this._CreatorName; }
            set
            {
                if (this._CreatorName != value)
                {
                    this.SendPropertyChanging("CreatorName");
                    this.ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    this._CreatorName = value;
                    this.SendPropertyChanged("CreatorName");
                }
            }
        }
        public string _ModifierName;
        [DataMember]
        public string ModifierName
        {
            get { return this._ModifierName; }
            set
            {
                if (this._ModifierName != value)
                {
                    this.SendPropertyChanging("ModifierName");
                    this.ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    this._ModifierName = value;
                    this.SendPropertyChanged("ModifierName");
                }
            }
        }

        private TemplateSetHeaderItem _TemplateSetHeaderItem;
        /// <summary>
        /// Navigation to the header item. The setter stores the object, copies its TemplateHeaderID
        /// (or null) into the foreign key, updates the tracker's original value and finally raises
        /// a notification that leaves the object's state alone.
        /// </summary>
        public virtual TemplateSetHeaderItem TemplateSetHeaderItem
        {
            get { return this._TemplateSetHeaderItem; }
            set
            {
                if (this._TemplateSetHeaderItem != value)
                {
                    this.SendPropertyChanging("TemplateSetHeaderItem");
                    var previousValue = this._TemplateSetHeaderItem;
                    // The new object is stored before the ID is synced, so the TemplateHeaderID
                    // setter compares against this same object, finds matching IDs and leaves the
                    // navigation in place.
                    this._TemplateSetHeaderItem = value;
                    if (!IsDeserializing)
                    {
                        if (this.TemplateSetHeaderItem != null)
                        {
                            this.TemplateHeaderID = this._TemplateSetHeaderItem.TemplateHeaderID;
                        }
                        else
                        {
                            this.TemplateHeaderID = null;
                        }
                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the new value equals the recorded original, the entry is removed,
                            // so switching back undoes the change in the tracker; otherwise the
                            // previous object is recorded. Example: original H1, setting H2
                            // records H1, and setting H1 again removes the entry.
                            if (this.ChangeTracker.OriginalValues.ContainsKey("TemplateSetHeaderItem")
                                && (this.ChangeTracker.OriginalValues["TemplateSetHeaderItem"] == this.TemplateSetHeaderItem))
                            {
                                this.ChangeTracker.OriginalValues.Remove("TemplateSetHeaderItem");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("TemplateSetHeaderItem", previousValue);
                            }
                            // A newly assigned related object that is not yet tracking is started,
                            // so its own later edits are recorded too.
                            if (this.TemplateSetHeaderItem != null &&
                                !this.TemplateSetHeaderItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.TemplateSetHeaderItem.StartTracking();
                            }
                        }
                    }
                    // Uses the navigation variant, which raises PropertyChanged without marking
                    // this object Modified; the foreign key setter already did that if the ID
                    // actually changed.
                    this.SendNavigationPropertyChanged("TemplateSetHeaderItem");
                }
            }
        }
        private TextModulItem _TextModulItem;
        /// <summary>
        /// Navigation to the text module, built the same way as TemplateSetHeaderItem: store the
        /// object, copy TextModuleID or null into the key, update the tracker's original value, and
        /// start tracking on the new object.
        /// </summary>
        public virtual TextModulItem TextModulItem
        {
            get { return this._TextModulItem; }
            set
            {
                if (this._TextModulItem != value)
                {
                    this.SendPropertyChanging("TextModulItem");
                    var previousValue = this._TextModulItem;
                    this._TextModulItem = value;
                    if (!IsDeserializing)
                    {
                        if (this.TextModulItem != null)
                        {
                            this.TextModuleID = this._TextModulItem.TextModuleID;
                        }
                        else
                        {
                            this.TextModuleID = null;
                        }
                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (this.ChangeTracker.OriginalValues.ContainsKey("TextModulItem")
                                && (this.ChangeTracker.OriginalValues["TextModulItem"] == this.TextModulItem))
                            {
                                this.ChangeTracker.OriginalValues.Remove("TextModulItem");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("TextModulItem", previousValue);
                            }
                            if (this.TextModulItem != null &&
                                !this.TextModulItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.TextModulItem.StartTracking();
                            }
                        }
                    }
                    this.SendNavigationPropertyChanged("TextModulItem");
                }
            }
        }
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.RegionProfile _RegionProfile;
        /// <summary>
        /// Navigation to the region profile, keyed by ProfileID, with the same store-then-sync
        /// order and tracker bookkeeping as the other two navigations.
        /// </summary>
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.RegionProfile RegionProfile
        {
            get { return this._RegionProfile; }
            set
            {
                if (this._RegionProfile != value)
                {
                    this.SendPropertyChanging("RegionProfile");
                    var previousValue = this._RegionProfile;
                    this._RegionProfile = value;
                    if (!IsDeserializing)
                    {
                        if (this.RegionProfile != null)
                        {
                            this.ProfileID = this._RegionProfile.ProfileID;
                        }
                        else
                        {
                            this.ProfileID = null;
                        }
                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (this.ChangeTracker.OriginalValues.ContainsKey("RegionProfile")
                                && (this.ChangeTracker.OriginalValues["RegionProfile"] == this.RegionProfile))
                            {
                                this.ChangeTracker.OriginalValues.Remove("RegionProfile");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("RegionProfile", previousValue);
                            }
                            if (this.RegionProfile != null &&
                                !this.RegionProfile.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.RegionProfile.StartTracking();
                            }
                        }
                    }
                    this.SendNavigationPropertyChanged("RegionProfile");
                }
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Handlers are combined into the private _propertyChanged delegate, which
        /// SendPropertyChanged and SendNavigationPropertyChanged invoke.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(this._propertyChanged, value);
            }
            remove
            {
                this._propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(this._propertyChanged, value);
            }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Marks the object Modified unless it is Added or Deleted, then notifies listeners.
        /// Example: an Unchanged item whose Comment changes becomes Modified, while an Added or
        /// Deleted item keeps its state. Reading ChangeTracker here creates a tracker if none
        /// exists yet.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.ChangeTracker.State != DataAccess.Core.ObjectState.Added) && (this.ChangeTracker.State != DataAccess.Core.ObjectState.Deleted))
            {
                this.ChangeTracker.State = DataAccess.Core.ObjectState.Modified;
            }

            if ((this._propertyChanged != null))
            {
                var e = new PropertyChangedEventArgs(propertyName);
                this._propertyChanged(this, e);
            }
        }
        /// <summary>
        /// Notifies only and leaves the tracker state unchanged.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if ((this._propertyChanged != null))
            {
                var e = new PropertyChangedEventArgs(propertyName);
                this._propertyChanged(this, e);
            }
        }

        #endregion
        #region INotifyPropertyChanging Members
        /// <summary>
        /// Same pattern as PropertyChanged: handlers go into the private _propertyChanging
        /// delegate, which SendPropertyChanging invokes before each value is replaced.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                this._propertyChanging = (PropertyChangingEventHandler)Delegate.Combine(this._propertyChanging, value);
            }
            remove
            {
                this._propertyChanging = (PropertyChangingEventHandler)Delegate.Remove(this._propertyChanging, value);
            }
        }

        private event PropertyChangingEventHandler _propertyChanging;
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((this._propertyChanging != null))
            {
                var e = new PropertyChangingEventArgs(propertyName);
                this._propertyChanging(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Created on first read and bound to this instance, while the setter moves the
        /// state-changing subscription from the old tracker to the new one. Order 1000 places it
        /// after the unordered data members when serialized.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (this._changeTracker == null)
                {
                    this._changeTracker = new ObjectChangeTracker(this);
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return this._changeTracker;
            }
            set
            {
                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }

                this._changeTracker = value;

                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #region Serialization/deserialization
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Reads the field rather than the property, so serializing an object that was never
            // tracked does not create a tracker just to scan it.
            if (_changeTracker == null) return;

            // don't serialize any original values of objects, because
            // they may not be serializable, so just don't serialize any
            // original values - we will have to deal with concurrency another way
            List<string> origValueKeysToRemove = new List<string>();
            foreach (var kvp in this.ChangeTracker.OriginalValues)
            {
                if (kvp.Value is IObjectWithChangeTracker)
                {
                    // add to list of keys to remove - we can't remove them from the original
                    // values during enumeration
                    origValueKeysToRemove.Add(kvp.Key);
                }
            }

            // The entries are removed from the live tracker, so after serialization this instance
            // no longer holds those original related objects either.
            origValueKeysToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True between OnDeserializing and OnDeserialized. The ID and navigation setters check it
        /// to skip their cross-updates and navigation bookkeeping while the serializer restores
        /// values.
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
            // The tracker restored with the data is pointed back at this instance. Then, with
            // IsDeserializing cleared, tracking is switched on for later edits.
            this._changeTracker.Owner = this;

            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion
        #region Update Locking
        /// <summary>
        /// Nesting depth of BeginUpdate calls; only the outermost pair saves and restores the
        /// tracking flag held in oldChangeTrackingEnabled.
        /// </summary>
        int lockUpdate;
        bool oldChangeTrackingEnabled;
        public virtual void BeginUpdate()
        {
            // Example: Begin, Begin, End, End moves the depth from 0 to 1 to 2 to 1 to 0. Tracking
            // stops at the first call and its saved setting comes back at the last, so a caller
            // that had tracking off keeps it off.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }
        /// <summary>
        /// True from the outermost BeginUpdate until its matching EndUpdate.
        /// </summary>
        public bool IsLockUpdate { get { return lockUpdate != 0; } }
        #endregion
    }
}
