/*
 * Holds one favorite record that points to a proposal, mapped to the KONFIG_FAVORITEBELEG table,
 * and tracks its own changes. Each mapped setter raises PropertyChanging, hands the old value to
 * ChangeTracker, assigns, then raises PropertyChanged, which moves the tracker to Modified.
 * InternalProposalID and the Proposal navigation property keep each other consistent, except while
 * IsDeserializing is set. The serialization callbacks drop navigation originals before sending and
 * turn tracking back on after receipt. BeginUpdate and EndUpdate form a nestable pair that pauses
 * tracking for bulk edits.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.EntityObjects;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    /// <summary>
    /// The explicit IFavoriteProposal members below forward to the public properties, so callers
    /// using the interface go through the same notification and key rules.
    /// </summary>
    [DataContract]
    [DatabaseTableMappingAttribute("KONFIG_FAVORITEBELEG")]
    public class FavoriteProposal : IFavoriteProposal, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Repositories
        private IFavoriteProposalsRepository favoriteProposalsRepository;
        #endregion

        public FavoriteProposal()
        {
        }

        public FavoriteProposal(IFavoriteProposalsRepository favoriteProposalsRepository)
            : this()
        {
            this.favoriteProposalsRepository = favoriteProposalsRepository;
        }

        public IFavoriteProposalsRepository FavoriteProposalsRepository
        {
            get { return this.favoriteProposalsRepository; }
            set { this.favoriteProposalsRepository = value; }
        }

        #region Primitive Properties
        /// <summary>
        /// The backing fields are public, so writing to them directly skips the key check, the
        /// notifications and the original-value recording that the properties perform.
        /// </summary>
        [DatabaseFieldMappingAttribute(DbField = "KONFIG_FAVORITEBELEG_ID", IsPrimaryKey = true)]
        public Guid _ProposalFavoriteID;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "KONFIG_FAVORITEBELEG_ID", IsPrimaryKey = true)]
        public Guid ProposalFavoriteID
        {
            get
            {
                return _ProposalFavoriteID;
            }
            set
            {
                // This is the only mapped setter that records no original value, since it is the
                // key. With tracking on, a change is allowed only in the Added state. For example,
                // a Modified object throws here after PropertyChanging has already been raised,
                // while an untracked object accepts any new Guid.
                if (_ProposalFavoriteID != value)
                {
                    SendPropertyChanging("ProposalFavoriteID");
                    if (ChangeTracker.ChangeTrackingEnabled)
                    {
                        if (ChangeTracker.State != ObjectState.Added)
                        {
                            throw new InvalidOperationException("The property 'ProposalFavoriteID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                        }
                    }
                    this._ProposalFavoriteID = value;
                    SendPropertyChanged("ProposalFavoriteID");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "SYS_BENUTZER_ID")]
        public Nullable<Guid> _UserID;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "SYS_BENUTZER_ID")]
        public Nullable<Guid> UserID
        {
            get
            {
                return this._UserID;
            }
            set
            {
                if (this._UserID != value)
                {
                    this.SendPropertyChanging("UserID");
                    // The value is recorded before the assignment, so the tracker receives the
                    // pre-change value rather than the new one.
                    this.ChangeTracker.RecordOriginalValue("UserID", this._UserID);
                    this._UserID = value;
                    this.SendPropertyChanged("UserID");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "KONFIG_BELEG_ID")]
        public Nullable<Guid> _InternalProposalID;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "KONFIG_BELEG_ID")]
        public Nullable<Guid> InternalProposalID
        {
            get
            {
                return this._InternalProposalID;
            }
            set
            {
                if (this._InternalProposalID != value)
                {
                    this.SendPropertyChanging("InternalProposalID");
                    this.ChangeTracker.RecordOriginalValue("InternalProposalID", this._InternalProposalID);
                    // Outside deserialization, an attached Proposal whose id differs from the new
                    // value is detached so the id and the navigation cannot disagree. Trace:
                    // Proposal has id Y and this is set to X; Proposal = null runs, and its setter
                    // sets this property to null through a nested call; then _InternalProposalID
                    // becomes X. The result is X with no Proposal, and PropertyChanged for
                    // InternalProposalID fires twice. During deserialization the check is skipped
                    // so that restoring the id does not clear a Proposal restored alongside it.
                    if (!IsDeserializing)
                    {
                        if (this.Proposal != null && this.Proposal.InternalProposalID != value)
                        {
                            this.Proposal = null;
                        }
                    }
                    this._InternalProposalID = value;
                    this.SendPropertyChanged("InternalProposalID");
                }
            }
        }

        [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
        public Nullable<DateTime> _CreateDate;
        /// <summary>
        /// CreateDate, ModifyDate, Creator and Modifier follow the same changing, record, assign,
        /// changed sequence as UserID, and each one also marks the tracker Modified.
        /// </summary>
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "REC_DATE")]
        public Nullable<DateTime> CreateDate
        {
            get
            {
                return this._CreateDate;
            }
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

        [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
        public Nullable<DateTime> _ModifyDate;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "CHG_DATE")]
        public Nullable<DateTime> ModifyDate
        {
            get
            {
                return this._ModifyDate;
            }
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

        [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
        public Nullable<Guid> _Creator;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "REC_USER")]
        public Nullable<Guid> Creator
        {
            get
            {
                return this._Creator;
            }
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

        [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
        public Nullable<Guid> _Modifier;
        [DataMember]
        [DatabaseFieldMappingAttribute(DbField = "CHG_USER")]
        public Nullable<Guid> Modifier
        {
            get
            {
                return this._Modifier;
            }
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
        /// CreatorName and ModifierName carry no DatabaseFieldMapping, unlike the fields above.
        /// They are serialized as data members and change-tracked like the others, but they are not
        /// tied to a column here.
        /// </summary>
        public string _CreatorName;
        [DataMember]
        public string CreatorName
        {
            get
            {
                return this._CreatorName;
            }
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
            get
            {
                return this._ModifierName;
            }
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
        #endregion

        #region Navigation Properties

        /// <summary>
        /// This is an auto-property with no DataMember, separate from the Guid Creator above, so
        /// the two never share a value and this one is not serialized.
        /// </summary>
        [Obsolete("This property will be used in future versions and is not used in the current version.")]
        ILBUser IFavoriteProposal.Creator { get; set; }

        /// <summary>
        /// This routes through the ProposalFavoriteID setter, so the key-change rule also applies
        /// when the key is written through the interface.
        /// </summary>
        [IgnoreDataMember]
        [NotMapped]
        Guid IFavoriteProposal.InternalFavoriteProposalID
        {
            get { return this.ProposalFavoriteID; }
            set { this.ProposalFavoriteID= value; }
        }
        [Obsolete("This property will be used in future versions and is not used in the current version.")]
        ILBUser IFavoriteProposal.Modifier { get; set; }

        [IgnoreDataMember]
        [NotMapped]
        IProposal IFavoriteProposal.Proposal
        {
            get { return this.Proposal as IProposal; }
            // The cast uses as, so an IProposal implementation that is not a Proposal arrives as
            // null, which detaches any current Proposal and clears InternalProposalID.
            set { this.Proposal = value as Proposal; }
        }

        private Proposal _Proposal;
        public virtual Proposal Proposal
        {
            get
            {
                return _Proposal;
            }
            set
            {
                // The check uses reference comparison, so assigning the same instance again does
                // nothing, while an equal but distinct instance still runs the whole sync.
                if (!ReferenceEquals(_Proposal, value))
                {
                    SendPropertyChanging("Proposal");
                    var previousValue = _Proposal;
                    _Proposal = value;
                    if (!IsDeserializing)
                    {
                        // This copies the id from the new Proposal, or clears it on null. The
                        // InternalProposalID setter then finds the ids equal and does not null the
                        // Proposal again, so the two setters do not loop.
                        if (this.Proposal != null)
                        {
                            this.InternalProposalID = _Proposal.InternalProposalID;
                        }
                        else
                        {
                            this.InternalProposalID = default(global::System.Nullable<global::System.Guid>);
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Assigning back the value that was recorded as original removes the
                            // entry, which reverts the navigation. Trace: A to B records A; B back
                            // to A finds A stored and removes the key; B to C passes B to
                            // RecordOriginalValue.
                            if (ChangeTracker.OriginalValues.ContainsKey("Proposal") && (ChangeTracker.OriginalValues["Proposal"] == this.Proposal))
                            {
                                ChangeTracker.OriginalValues.Remove("Proposal");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("Proposal", previousValue);
                            }
                            // A newly attached Proposal is made to track its own changes if it was
                            // not doing so already.
                            if (this.Proposal != null && !this.Proposal.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.Proposal.StartTracking();
                            }
                        }
                    }
                    // This skips SendPropertyChanged on purpose, so the navigation change itself
                    // does not alter State. The InternalProposalID assignment above has already
                    // marked the object Modified when the id actually changed.
                    SendNavigationPropertyChanged("Proposal");
                }
            }
        }
        #endregion
        #region ChangeTracking
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Added and Deleted are left alone so a new or removed object keeps its pending operation.
        /// Every other state becomes Modified whether or not ChangeTrackingEnabled is set. Reading
        /// ChangeTracker here creates a tracker on the first notification.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region INotifyPropertyChanging
        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }
        private event PropertyChangingEventHandler _propertyChanging;

        protected virtual void SendPropertyChanging(String propertyName)
        {
            if (_propertyChanging != null)
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion
        private ObjectChangeTracker _changeTracker;
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created lazily with this object as its owner, so ChangeTracker never
            // returns null from a fresh instance.
            get
            {
                if (_changeTracker == null)
                {
                    this._changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is unhooked from the old tracker before the new one is assigned, so
                // a replaced tracker no longer calls into this object.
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
            // Without a tracker there are no original values to strip, and returning early avoids
            // creating a tracker just to serialize.
            if (_changeTracker == null)
            {
                return;
            }

            // Entries whose original value is itself a change-tracked object are removed before
            // sending. The keys are collected first because removing them from OriginalValues
            // while enumerating it would break the loop. The removal changes the live tracker, so
            // these originals are gone after serialization too.
            var originalNavigationValues = new global::System.Collections.Generic.List<global::System.String>();
            foreach (var kvp in ChangeTracker.OriginalValues)
            {
                // original values that are change-tracked objects are navigation values
                if (kvp.Value is IObjectWithChangeTracker)
                {
                    originalNavigationValues.Add(kvp.Key);
                }
            }

            originalNavigationValues.ForEach((x) => ChangeTracker.OriginalValues.Remove(x));
        }

        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // While this flag is set, the InternalProposalID and Proposal setters skip their
            // cross-sync and change-tracking steps.
            IsDeserializing = true;
        }

        [OnDeserialized()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The tracker is pointed back at this instance before the flag is cleared and tracking
            // is re-enabled, so later setter calls sync and record again.
            _changeTracker.Owner = this;
            IsDeserializing = false;

            ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion
        #region EntityStore integration

        virtual public void BeginUpdate()
        {

            // Only the outermost call saves the current tracking setting and stops tracking;
            // nested calls just increase the count. Trace: Begin, Begin, End, End saves the
            // setting at the first Begin and restores it at the second End.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        virtual public void EndUpdate()
        {
            // The saved setting is restored only when the count returns to zero, so every
            // BeginUpdate needs exactly one matching EndUpdate.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        int lockUpdate = 0;
        bool oldChangeTrackingEnabled = false;
        public bool IsLockUpdate
        {
            get { return lockUpdate!=0; }
        }

        #endregion


    }
}
