/*
 * Maps one row of table STAMM_DGTEMPLATEKP to TemplateSetHeaderItem, an entity that records its
 * own edits, and declares TemplateSetHeaders as a container of such items. Each column setter
 * raises PropertyChanging, stores the old value in the ChangeTracker, assigns the field and raises
 * PropertyChanged, and that last step moves the tracker state to Modified. The TextModulItem and
 * RegionProfile navigation setters keep TextModuleID and ProfileID in step with them, and the ID
 * setters in turn drop a navigation object whose ID no longer matches. Data-contract hooks set
 * IsDeserializing so this syncing is skipped while members are read, enable tracking afterwards,
 * and remove tracked-object originals before writing. BeginUpdate and EndUpdate nest to suspend
 * tracking around batch edits.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Runtime.Serialization;
    using global::System.ComponentModel.DataAnnotations;
    using global::System.Data;
    using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using global::System.Linq;
    

    /// <summary>
    /// Text templates
    /// MDCATSERVICE: TemplateSetHeaders
    /// MDCAT: STAMM_DGTEMPLATEKP
    /// </summary>
    #pragma warning disable 1591

    /// <summary>
    /// There are no comments for ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetHeaderItem
    /// MDCATSERVICE: TemplateSetHeaders
    /// </summary>
    [global::System.Runtime.Serialization.DataContract]
    [DatabaseTableMapping("STAMM_DGTEMPLATEKP")]
    public class TemplateSetHeaderItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {

        /// <summary>
        /// Held only so callers can read it back through TemplateSetHeadersRepository; it is set by
        /// the second constructor or by the property setter.
        /// </summary>
        private ITemplateSetHeadersRepository templateSetHeadersRepository;

        /// <summary>
        /// No tracker exists after construction; the ChangeTracker getter creates one on first
        /// access, which the first property setter triggers.
        /// </summary>
        public TemplateSetHeaderItem()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, then keeps the given repository reference,
        /// which may be null.
        /// </summary>
        public TemplateSetHeaderItem(ITemplateSetHeadersRepository templateSetHeadersRepository)
            : this()
        {
            this.templateSetHeadersRepository = templateSetHeadersRepository;
        }

        public ITemplateSetHeadersRepository TemplateSetHeadersRepository
        {
            get { return this.templateSetHeadersRepository; }
            set { this.templateSetHeadersRepository = value; }
        }

        /// <summary>
        /// The backing fields are public and carry the same column mapping as their properties;
        /// assigning a field directly skips the events, the original-value recording and the state
        /// change that the setter performs.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_DGTEMPLATEKP_ID", IsPrimaryKey = true)]
        public global::System.Guid _TemplateHeaderID;
        
        /// <summary>
        /// Template Header ID
        /// MDCAT: STAMM_DGTEMPLATEKP_ID
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: STAMM_DGTEMPLATEKP_ID
        /// MDCAT CODE:
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_DGTEMPLATEKP_ID", IsPrimaryKey = true)]
        public global::System.Guid TemplateHeaderID
        {
            get
            {
                return _TemplateHeaderID;
            }
            set
            {
                // Assigning the value already held does nothing: no events fire and the tracker
                // state stays as it is.
                if (_TemplateHeaderID != value)
                {
                    // PropertyChanging is raised before the key check, so when the check below
                    // throws, listeners have seen PropertyChanging with no matching
                    // PropertyChanged.
                    this.SendPropertyChanging(nameof(TemplateHeaderID));
                    // The key may change only while tracking is off or the entity is new. For
                    // example, a loaded item with tracking enabled and state Unchanged throws
                    // here, while an item in state Added accepts the new ID. Unlike the other
                    // columns, no original value is recorded for the key.
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                    {
                        throw new global::System.InvalidOperationException("The property '" + nameof(TemplateHeaderID) + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _TemplateHeaderID = value;
                    this.SendPropertyChanged(nameof(TemplateHeaderID));
                }
            }
        }

        /// <summary>
        /// DatabaseFieldSize(15) declares the column width as mapping metadata next to the column
        /// name.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SPRACHE")]
        [DatabaseFieldSize(15)]
        public string _Language;
        
        /// <summary>
        /// Language
        /// MDCAT: SPRACHE
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: SPRACHE
        /// MDCAT CODE: T3300
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "SPRACHE")]
        [DatabaseFieldSize(15)]
        public string Language
        {
            get
            {
                return _Language;
            }
            set
            {
                // Every scalar setter follows the same order. The old value is recorded before the
                // field is overwritten, because recording afterwards would store the new value as
                // the original. SendPropertyChanged comes last so that handlers read the updated
                // value.
                if (_Language != value)
                {
                    this.SendPropertyChanging(nameof(Language));
                    this.ChangeTracker.RecordOriginalValue(nameof(Language), _Language);
                    _Language = value;
                    this.SendPropertyChanged(nameof(Language));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "NAME")]
        [DatabaseFieldSize(50)]
        public string _Name;
        
        /// <summary>
        /// Template Name
        /// MDCAT: NAME
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: NAME
        /// MDCAT CODE: T1660
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "NAME")]
        [DatabaseFieldSize(50)]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name != value)
                {
                    this.SendPropertyChanging(nameof(Name));
                    this.ChangeTracker.RecordOriginalValue(nameof(Name), _Name);
                    _Name = value;
                    this.SendPropertyChanged(nameof(Name));
                }
            }
        }

        /// <summary>
        /// Foreign key that is kept consistent with the TextModulItem navigation property.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_DGTEXTMODULE_ID")]
        
        public global::System.Nullable<global::System.Guid> _TextModuleID;
        
        /// <summary>
        /// Text Module ID
        /// MDCAT: STAMM_DGTEXTMODULE_ID
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: STAMM_DGTEXTMODULE_ID
        /// MDCAT CODE:
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_DGTEXTMODULE_ID")]
        public global::System.Nullable<global::System.Guid> TextModuleID
        {
            get
            {
                return _TextModuleID;
            }
            set
            {
                // Lifted Guid? comparison: two nulls count as equal, and null against a Guid
                // counts as different, so clearing a set ID still runs the body.
                if (_TextModuleID != value)
                {
                    this.SendPropertyChanging(nameof(TextModuleID));
                    this.ChangeTracker.RecordOriginalValue(nameof(TextModuleID), _TextModuleID);
                    // Drops a loaded text module whose ID no longer matches. Trace: if the ID
                    // changes from X to Y while TextModulItem has ID X, TextModulItem is set to
                    // null, and that setter re-enters this one with null. Listeners therefore see
                    // an intermediate null before the outer call stores Y. During deserialization
                    // both members arrive through their setters, so the check is skipped and
                    // whichever was read is kept.
                    if (!IsDeserializing && this.TextModulItem != null && this.TextModulItem.TextModuleID != value)
                    {
                        this.TextModulItem = null;
                    }
                    _TextModuleID = value;
                    this.SendPropertyChanged(nameof(TextModuleID));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "BENENNUNG")]
        [DatabaseFieldSize(255)]
        public string _Description;
        
        /// <summary>
        /// Description
        /// MDCAT: BENENNUNG
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: BENENNUNG
        /// MDCAT CODE:
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "BENENNUNG")]
        [DatabaseFieldSize(255)]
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
                    this.SendPropertyChanging(nameof(Description));
                    this.ChangeTracker.RecordOriginalValue(nameof(Description), _Description);
                    _Description = value;
                    this.SendPropertyChanged(nameof(Description));
                }
            }
        }

        /// <summary>
        /// Foreign key that is kept consistent with the RegionProfile navigation property.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
        
        public global::System.Nullable<global::System.Guid> _ProfileID;
        
        /// <summary>
        /// Profile ID
        /// MDCAT: SYS_PROFILE_ID
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: SYS_PROFILE_ID
        /// MDCAT CODE:
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
        public global::System.Nullable<global::System.Guid> ProfileID
        {
            get
            {
                return _ProfileID;
            }
            set
            {
                if (_ProfileID != value)
                {
                    this.SendPropertyChanging(nameof(ProfileID));
                    this.ChangeTracker.RecordOriginalValue(nameof(ProfileID), _ProfileID);
                    // Same rule as TextModuleID: a RegionProfile whose ProfileID differs from the
                    // new value is detached, which routes a null ProfileID through this setter
                    // before the new value is stored. The check is skipped while deserializing.
                    if (!IsDeserializing && this.RegionProfile != null && this.RegionProfile.ProfileID != value)
                    {
                        this.RegionProfile = null;
                    }
                    _ProfileID = value;
                    this.SendPropertyChanged(nameof(ProfileID));
                }
            }
        }

        /// <summary>
        /// The flag columns are stored as nullable int rather than bool, so null, 0 and any other
        /// number are all distinct values here.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SUBSEQUENT")]
        
        public global::System.Nullable<int> _IsSubsequent;
        
        /// <summary>
        /// Flag subsequent updates
        /// MDCAT: SUBSEQUENT
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: SUBSEQUENT
        /// MDCAT CODE: T3270
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "SUBSEQUENT")]
        public global::System.Nullable<int> IsSubsequent
        {
            get
            {
                return _IsSubsequent;
            }
            set
            {
                if (_IsSubsequent != value)
                {
                    this.SendPropertyChanging(nameof(IsSubsequent));
                    this.ChangeTracker.RecordOriginalValue(nameof(IsSubsequent), _IsSubsequent);
                    _IsSubsequent = value;
                    this.SendPropertyChanged(nameof(IsSubsequent));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "SECTION")]
        
        public global::System.Nullable<int> _IsMultipleHeaderAllowed;
        
        /// <summary>
        /// Is Multiple Header Allowed
        /// MDCAT: SECTION
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: SECTION
        /// MDCAT CODE: T3311
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "SECTION")]
        public global::System.Nullable<int> IsMultipleHeaderAllowed
        {
            get
            {
                return _IsMultipleHeaderAllowed;
            }
            set
            {
                if (_IsMultipleHeaderAllowed != value)
                {
                    this.SendPropertyChanging(nameof(IsMultipleHeaderAllowed));
                    this.ChangeTracker.RecordOriginalValue(nameof(IsMultipleHeaderAllowed), _IsMultipleHeaderAllowed);
                    _IsMultipleHeaderAllowed = value;
                    this.SendPropertyChanged(nameof(IsMultipleHeaderAllowed));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "LOCKING")]
        
        public global::System.Nullable<int> _IsLocked;
        
        /// <summary>
        /// Is Row Locked
        /// MDCAT: LOCKING
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: LOCKING
        /// MDCAT CODE: T3310
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "LOCKING")]
        public global::System.Nullable<int> IsLocked
        {
            get
            {
                return _IsLocked;
            }
            set
            {
                if (_IsLocked != value)
                {
                    this.SendPropertyChanging(nameof(IsLocked));
                    this.ChangeTracker.RecordOriginalValue(nameof(IsLocked), _IsLocked);
                    _IsLocked = value;
                    this.SendPropertyChanged(nameof(IsLocked));
                }
            }
        }

        /// <summary>
        /// The audit columns (dates and user Guids) are plain tracked properties; nothing in this
        /// class fills them in.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        
        public global::System.Nullable<global::System.DateTime> _CreateDate;
        
        /// <summary>
        /// Creation Date
        /// MDCAT: REC_DATE
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: REC_DATE
        /// MDCAT CODE:
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> CreateDate
        {
            get
            {
                return _CreateDate;
            }
            set
            {
                if (_CreateDate != value)
                {
                    this.SendPropertyChanging(nameof(CreateDate));
                    this.ChangeTracker.RecordOriginalValue(nameof(CreateDate), _CreateDate);
                    _CreateDate = value;
                    this.SendPropertyChanged(nameof(CreateDate));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        
        public global::System.Nullable<global::System.DateTime> _ModifyDate;
        
        /// <summary>
        /// Modification Date
        /// MDCAT: CHG_DATE
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: CHG_DATE
        /// MDCAT CODE:
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> ModifyDate
        {
            get
            {
                return _ModifyDate;
            }
            set
            {
                if (_ModifyDate != value)
                {
                    this.SendPropertyChanging(nameof(ModifyDate));
                    this.ChangeTracker.RecordOriginalValue(nameof(ModifyDate), _ModifyDate);
                    _ModifyDate = value;
                    this.SendPropertyChanged(nameof(ModifyDate));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "REC_USER")]
        
        public global::System.Nullable<global::System.Guid> _Creator;
        
        /// <summary>
        /// Created By
        /// MDCAT: REC_USER
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: REC_USER
        /// MDCAT CODE:
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Nullable<global::System.Guid> Creator
        {
            get
            {
                return _Creator;
            }
            set
            {
                if (_Creator != value)
                {
                    this.SendPropertyChanging(nameof(Creator));
                    this.ChangeTracker.RecordOriginalValue(nameof(Creator), _Creator);
                    _Creator = value;
                    this.SendPropertyChanged(nameof(Creator));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        
        public global::System.Nullable<global::System.Guid> _Modifier;
        
        /// <summary>
        /// Modified By
        /// MDCAT: CHG_USER
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: CHG_USER
        /// MDCAT CODE:
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Nullable<global::System.Guid> Modifier
        {
            get
            {
                return _Modifier;
            }
            set
            {
                if (_Modifier != value)
                {
                    this.SendPropertyChanging(nameof(Modifier));
                    this.ChangeTracker.RecordOriginalValue(nameof(Modifier), _Modifier);
                    _Modifier = value;
                    this.SendPropertyChanged(nameof(Modifier));
                }
            }
        }

        [DatabaseFieldMapping(DbField = "STRID")]
        [DatabaseFieldSize(10)]
        public string _STRID;
        
        /// <summary>
        /// STRID
        /// MDCAT: STRID
        /// TABLE: STAMM_DGTEMPLATEKP
        /// COLUMN: STRID
        /// MDCAT CODE: ZP007
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        [DatabaseFieldMapping(DbField = "STRID")]
        [DatabaseFieldSize(10)]
        public string STRID
        {
            get
            {
                return _STRID;
            }
            set
            {
                if (_STRID != value)
                {
                    this.SendPropertyChanging(nameof(STRID));
                    this.ChangeTracker.RecordOriginalValue(nameof(STRID), _STRID);
                    _STRID = value;
                    this.SendPropertyChanged(nameof(STRID));
                }
            }
        }

        /// <summary>
        /// CreatorName and ModifierName have no column mapping, but they are serialized data
        /// members and go through the same tracked setter. Assigning one therefore records an
        /// original value and marks a loaded item Modified.
        /// </summary>
        public string _CreatorName;
        
        /// <summary>
        /// Created By
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        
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
                    this.SendPropertyChanging(nameof(CreatorName));
                    this.ChangeTracker.RecordOriginalValue(nameof(CreatorName), _CreatorName);
                    _CreatorName = value;
                    this.SendPropertyChanged(nameof(CreatorName));
                }
            }
        }

        public string _ModifierName;
        
        /// <summary>
        /// Modified By
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]
        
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
                    this.SendPropertyChanging(nameof(ModifierName));
                    this.ChangeTracker.RecordOriginalValue(nameof(ModifierName), _ModifierName);
                    _ModifierName = value;
                    this.SendPropertyChanged(nameof(ModifierName));
                }
            }
        }

        /// <summary>
        /// The collection-typed navigation properties compare by reference only and raise
        /// SendNavigationPropertyChanged, which does not touch the tracker state. Replacing a
        /// collection never marks the item Modified or records an original value.
        /// </summary>
        private TemplateSetDescriptions _TemplateSetDescriptions;

        public virtual TemplateSetDescriptions TemplateSetDescriptions
        {
            get
            {
                return _TemplateSetDescriptions;
            }
            set
            {
                if (!ReferenceEquals(_TemplateSetDescriptions, value))
                {
                    this.SendPropertyChanging(nameof(TemplateSetDescriptions));
                    _TemplateSetDescriptions = value;
                    this.SendNavigationPropertyChanged(nameof(TemplateSetDescriptions));
                }
            }
        }

        private TemplateSetEntries _TemplateSetEntries;

        public virtual TemplateSetEntries TemplateSetEntries
        {
            get
            {
                return _TemplateSetEntries;
            }
            set
            {
                if (!ReferenceEquals(_TemplateSetEntries, value))
                {
                    this.SendPropertyChanging(nameof(TemplateSetEntries));
                    _TemplateSetEntries = value;
                    this.SendNavigationPropertyChanged(nameof(TemplateSetEntries));
                }
            }
        }

        private TextModulItem _TextModulItem;

        public virtual TextModulItem TextModulItem
        {
            get
            {
                return _TextModulItem;
            }
            set
            {
                if (!ReferenceEquals(_TextModulItem, value))
                {
                    this.SendPropertyChanging(nameof(TextModulItem));
                    // The old reference is kept so it can be stored as the original value once the
                    // new one is in place.
                    var previousValue = _TextModulItem;
                    _TextModulItem = value;
                    if (!IsDeserializing)
                    {
                        // Writes the foreign key through its setter. Because _TextModulItem
                        // already holds the new item, the mismatch check in TextModuleID finds
                        // equal IDs and does not clear it. For example, assigning an item with ID
                        // X sets TextModuleID to X and keeps the item, while assigning null sets
                        // TextModuleID to null.
                        if (TextModulItem != null)
                        {
                            TextModuleID = (global::System.Guid?)_TextModulItem.TextModuleID;
                        }
                        else
                        {
                            TextModuleID = default(global::System.Guid?);
                        }

                        // Navigation originals are recorded only while tracking is on, unlike the
                        // scalar setters, which always call RecordOriginalValue.
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Setting the navigation back to its recorded original cancels the
                            // pending change. For example, going from A to B records A; going from
                            // B back to A finds A and removes the entry rather than recording B.
                            if (ChangeTracker.OriginalValues.ContainsKey(nameof(TextModulItem)) && ChangeTracker.OriginalValues[nameof(TextModulItem)] == TextModulItem)
                            {
                                ChangeTracker.OriginalValues.Remove(nameof(TextModulItem));
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue(nameof(TextModulItem), previousValue);
                            }
                            // A newly attached text module is switched into tracking mode so that
                            // edits made to it through this item are recorded as well.
                            if (TextModulItem != null && !TextModulItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                TextModulItem.StartTracking();
                            }
                        }
                    }
                    this.SendNavigationPropertyChanged(nameof(TextModulItem));
                }
            }
        }

        /// <summary>
        /// The type lives in the System sub-namespace of this assembly, so the full name is written
        /// out to avoid the clash with the global System namespace.
        /// </summary>
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.RegionProfile _RegionProfile;

        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.RegionProfile RegionProfile
        {
            get
            {
                return _RegionProfile;
            }
            set
            {
                if (!ReferenceEquals(_RegionProfile, value))
                {
                    this.SendPropertyChanging(nameof(RegionProfile));
                    var previousValue = _RegionProfile;
                    _RegionProfile = value;
                    if (!IsDeserializing)
                    {
                        if (RegionProfile != null)
                        {
                            // Mirrors the TextModulItem setter: ProfileID follows the assigned
                            // profile, and the ProfileID setter keeps the profile because the IDs
                            // now match.
                            ProfileID = (global::System.Guid?)_RegionProfile.ProfileID;
                        }
                        else
                        {
                            ProfileID = default(global::System.Guid?);
                        }

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Assigning the originally recorded profile again removes the recorded
                            // entry, so no pending navigation change remains.
                            if (ChangeTracker.OriginalValues.ContainsKey(nameof(RegionProfile)) && ChangeTracker.OriginalValues[nameof(RegionProfile)] == RegionProfile)
                            {
                                ChangeTracker.OriginalValues.Remove(nameof(RegionProfile));
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue(nameof(RegionProfile), previousValue);
                            }
                            // A newly attached profile is switched into tracking mode so that
                            // edits made to it are recorded as well.
                            if (RegionProfile != null && !RegionProfile.ChangeTracker.ChangeTrackingEnabled)
                            {
                                RegionProfile.StartTracking();
                            }
                        }
                    }
                    this.SendNavigationPropertyChanged(nameof(RegionProfile));
                }
            }
        }

        /// <summary>
        /// Like the other collection navigations, this only swaps the reference and notifies; the
        /// tracker state is not changed.
        /// </summary>
        private TemplateSetMatrix _TemplateSetMatrix;

        public virtual TemplateSetMatrix TemplateSetMatrix
        {
            get
            {
                return _TemplateSetMatrix;
            }
            set
            {
                if (!ReferenceEquals(_TemplateSetMatrix, value))
                {
                    this.SendPropertyChanging(nameof(TemplateSetMatrix));
                    _TemplateSetMatrix = value;
                    this.SendNavigationPropertyChanged(nameof(TemplateSetMatrix));
                }
            }
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// The public event forwards subscriptions to the private backing event, which the Send
        /// methods raise.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;
        #endregion
        #region INotifyPropertyChanging Members
        /// <summary>
        /// Any property change moves the state to Modified, except that Added and Deleted are kept,
        /// so a new row stays an insert and a removed row stays a delete. The state is set whether
        /// or not tracking is enabled.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region Changed Events Support Additition

        /// <summary>
        /// Raises the same PropertyChanged event as SendPropertyChanged, but leaves the tracker
        /// state alone, so navigation changes alone never mark the item Modified.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        /// <summary>
        /// The public PropertyChanging event also forwards to a private backing event, which
        /// SendPropertyChanging raises.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                _propertyChanging += value;
            }
            remove
            {
                _propertyChanging -= value;
            }
        }

        private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;
        #region INotifyPropertyChanging Members
        /// <summary>
        /// Raised before a value is replaced, including just before the key setter may throw.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion
        #region Change Tracking
        
        /// <summary>
        /// Null until the ChangeTracker getter or setter fills it; OnSerializingMethod reads the
        /// field directly so that it does not force one into existence.
        /// </summary>
        ObjectChangeTracker _changeTracker;
        
        /// <summary>
        /// Order 1000 places the tracker after the column members in the serialized data. When it
        /// is read, the setter therefore replaces any tracker that the column setters created
        /// lazily while they were being filled.
        /// </summary>
        [global::System.Runtime.Serialization.DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // The first read creates a tracker owned by this item and subscribes to its state
            // events, so setters can use ChangeTracker without a null check.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
	            return _changeTracker;
            }
	        // The handler is removed from the outgoing tracker before the swap, so a replaced
	        // tracker no longer calls into this item. Assigning null is accepted, and the next
	        // read creates a fresh tracker.
	        set 
            { 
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

        /// <summary>
        /// Empty: state changes reported by the tracker cause no action in this class.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }
        
        /// <summary>
        /// True only between OnDeserializingMethod and OnDeserializedMethod; the foreign-key and
        /// navigation setters read it to skip syncing.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Before writing, removes original values that are themselves change-tracked objects, such
        /// as a previous TextModulItem or RegionProfile, so that only scalar originals are
        /// serialized with the tracker. The keys are gathered first and removed afterwards, so the
        /// collection is not modified while it is being enumerated.
        /// </summary>
        [global::System.Runtime.Serialization.OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // No tracker yet means nothing has been recorded, so the method returns without
            // creating one.
            if (_changeTracker == null) return;
            var objectsWithChangeTracker = new List<string>();
            foreach (var pair in _changeTracker.OriginalValues)
            {
                if (pair.Value is IObjectWithChangeTracker)
                {
                    objectsWithChangeTracker.Add(pair.Key);
                }
            }
            objectsWithChangeTracker.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// Runs before any member is read, so every setter invoked during deserialization sees
        /// IsDeserializing as true.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }
        
        /// <summary>
        /// Rebinds the deserialized tracker to this instance, clears the flag so later edits sync
        /// foreign keys again, and then enables tracking. Every deserialized item therefore starts
        /// tracking, whatever its settings were when it was written.
        /// </summary>
        [global::System.Runtime.Serialization.OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// lockUpdate counts nested BeginUpdate calls, and oldChangeTrackingEnabled holds the
        /// tracking setting captured by the outermost call.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Only the outermost call saves the tracking setting and stops tracking. For example,
        /// Begin, Begin, End, End moves the counter 1, 2, 1, 0, and only the final EndUpdate
        /// restores the setting.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
				oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
        }

        /// <summary>
        /// Restores the saved setting only when the counter returns to exactly zero; an EndUpdate
        /// without a matching BeginUpdate drives it below zero, and nothing is restored.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
				this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
			}
        }

        /// <summary>
        /// True while any BeginUpdate is still unmatched.
        /// </summary>
        public bool IsLockUpdate { get { return lockUpdate != 0; } }


        #endregion
    }

    /// <summary>
    /// There are no comments for Model.TemplateSetHeaders in the schema.
    /// </summary>
    public class TemplateSetHeaders: LeegooBuilderContainer<TemplateSetHeaderItem> 
    {
        /// <summary>
        /// The three constructors forward to LeegooBuilderContainer: an empty container, one built
        /// from a List, or one built from any sequence of header items.
        /// </summary>
        public TemplateSetHeaders() { }
        public TemplateSetHeaders(global::System.Collections.Generic.List<TemplateSetHeaderItem> list) : base(list) { }
        public TemplateSetHeaders(global::System.Collections.Generic.IEnumerable<TemplateSetHeaderItem> collection) : base(collection) { }
    }
}
