/*
 * Holds a change-tracked entity for one text module row, with each property mapped to a column,
 * and a lighter serializable summary of the same module for listings. In the entity, each mapped
 * setter compares the new value with the old one, raises PropertyChanging, passes the previous
 * value to the change tracker, stores the new value and raises PropertyChanged, which also moves
 * an Unchanged object to Modified. The ProfileID key and the RegionProfile navigation property
 * keep each other in step, except while deserialization runs, which the serialization callbacks
 * signal through IsDeserializing. Before serialization, originals that are themselves tracked
 * objects are pruned, and after deserialization the tracker is reattached and tracking is switched
 * on. BeginUpdate and EndUpdate suspend tracking across nested batches of changes, while the
 * summary type only assigns values and notifies listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.DataTransfer;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
	/// <summary>
	/// Entity for a stored text module. FileData holds the content, with Compressed as its flag.
	/// Property changes are recorded in the change tracker and announced through PropertyChanging
	/// and PropertyChanged.
	/// </summary>
	[DataContract, DatabaseTableMapping("STAMM_DGTEXTMODULE")]
	public class TextModulItem : ICompressedFileData, global::System.ComponentModel.INotifyPropertyChanged, global::System.ComponentModel.INotifyPropertyChanging, IObjectWithChangeTracker, IControlFields, IBaseControlFields
	{
		#region Properties

		/// <summary>
		/// Backing field for IsActive. It carries no DataMember attribute, so a data-contract round
		/// trip does not carry it and the flag comes back false.
		/// </summary>
		private bool isActive;

		/// <summary>
		/// Gets or sets whether the object is in an active state.
		/// </summary>		
		public bool IsActive
		{
			get { return isActive; }
			// IsActive has no field mapping and is not marked as a DataMember. It raises
			// PropertyChanged and therefore marks the object Modified, but it records no original
			// value.
			set
			{
				isActive = value;
				SendPropertyChanged("IsActive");
			}
		}

		/// <summary>
		/// Names the property that holds the file bytes, presumably for ICompressedFileData
		/// consumers. It must match the property name FileData.
		/// </summary>
		public string FileDataPropertyName => "FileData";

		#endregion

		/// <summary>
		/// The parameterless constructor sets up no change tracker and no repository. The tracker
		/// appears on the first read of ChangeTracker, which every mapped setter performs.
		/// </summary>
		public TextModulItem():base()
		{
		}

		/// <summary>
		/// The repository is held only for callers and is not serialized.
		/// </summary>
		public TextModulItem(ITextModuleRepository textModuleRepository):this()
		{
			this.textModuleRepository = textModuleRepository;

		}

		/// <summary>
		/// Not a DataMember, so after a data-contract round trip the field is null until a caller
		/// assigns it again. Replacing it through the property raises no notification and does not
		/// involve the change tracker.
		/// </summary>
		private ITextModuleRepository textModuleRepository=null;
		public ITextModuleRepository TextModuleRepository
		{
			get { return this.textModuleRepository; }
			set { this.textModuleRepository = value; }
		}

                /// <summary>
                /// Each public backing field repeats the column mapping of its property. Assigning
                /// a field directly skips the comparison, the key check, both notifications and the
                /// tracker, so only assignment through the property marks the object Modified or
                /// records an original.
                /// </summary>
                [DatabaseFieldMapping(DbField = "STAMM_DGTEXTMODULE_ID", IsPrimaryKey = true)]
                public global::System.Guid _TextModuleID;
                [DataMember, DatabaseFieldMapping(DbField = "STAMM_DGTEXTMODULE_ID", IsPrimaryKey = true)]
                public global::System.Guid TextModuleID
                {
                        get { return _TextModuleID; }
                        set
                        {
                                // Guids compare by value, so assigning the current key raises no
                                // events. Unlike the other mapped setters, this one passes no
                                // original value to the tracker.
                                if (_TextModuleID != value) {                                        
					SendPropertyChanging("TextModuleID");
                                            // The key may only change while tracking is off or
                                            // while the object is still in the Added state.
                                            // PropertyChanging has already been raised before the
                                            // exception, so listeners can see a changing event
                                            // with no matching changed event.
                                            if (this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added))
                                            { throw new InvalidOperationException("The property 'TextModuleID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); }
					// With tracking off on an Unchanged object, a key change passes the guard, and
					// SendPropertyChanged then moves the state to Modified. In the Added state the
					// state stays Added.
					_TextModuleID = value;
					SendPropertyChanged("TextModuleID");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "SPRACHE")]
                [DatabaseFieldSize(15)]
                public global::System.String _Language;
                [DataMember, DatabaseFieldMapping(DbField = "SPRACHE")]
                [DatabaseFieldSize(15)]
                public global::System.String Language
                {
                        get { return _Language; }
                        set
                        {
                                // String inequality compares content, so assigning an equal string
                                // held in a different instance is a no-op. The declared field size
                                // of 15 is not checked here, and a longer value is stored as
                                // given.
                                if (_Language != value) {
                                        SendPropertyChanging("Language");
                					ChangeTracker.RecordOriginalValue("Language", _Language);
						_Language = value;
						SendPropertyChanged("Language");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "DOKART")]
                public Nullable<global::System.Int32> _DocType;
                [DataMember, DatabaseFieldMapping(DbField = "DOKART")]
                public Nullable<global::System.Int32> DocType
                {
                        get { return _DocType; }
                        set
                        {
                                // The comparison uses lifted nullable operators: null equals null,
                                // but null and 0 differ. Changing DocType from null to 0 therefore
                                // records null as the original and raises both events.
                                if (_DocType != value) {
                                        SendPropertyChanging("DocType");
                					ChangeTracker.RecordOriginalValue("DocType", _DocType);
						_DocType = value;
						SendPropertyChanged("DocType");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "BENENNUNG")]
                [DatabaseFieldSize(50)]
                public global::System.String _Description;
                [DataMember, DatabaseFieldMapping(DbField = "BENENNUNG")]
                [DatabaseFieldSize(50)]
                public global::System.String Description
                {
                        get { return _Description; }
                        set
                        {
                                // The size of 50 declared on the mapping is not enforced by this
                                // setter. Whatever length is assigned is stored and tracked.
                                if (_Description != value) {
                                        SendPropertyChanging("Description");
                					ChangeTracker.RecordOriginalValue("Description", _Description);
						_Description = value;
						SendPropertyChanged("Description");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "BEMERKUNG")]
                [DatabaseFieldSize(200)]
                public global::System.String _Remark;
                [DataMember, DatabaseFieldMapping(DbField = "BEMERKUNG")]
                [DatabaseFieldSize(200)]
                public global::System.String Remark
                {
                        get { return _Remark; }
                        set
                        {
                                if (_Remark != value) {
                                        SendPropertyChanging("Remark");
                					ChangeTracker.RecordOriginalValue("Remark", _Remark);
						_Remark = value;
						SendPropertyChanged("Remark");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "FILEDATA")]
                [DatabaseFieldSize(-1)]
                public global::System.Byte[] _FileData;
                [DataMember, DatabaseFieldMapping(DbField = "FILEDATA")]
                [DatabaseFieldSize(-1)]
                public global::System.Byte[] FileData
                {
                        // The getter hands out the stored array itself. Writing into that array
                        // changes the content without calling the setter, so no notification is
                        // raised and no original is recorded.
                        get { return _FileData; }
                        set
                        {
                                // Byte arrays are compared by reference, so assigning a new array
                                // with the same content still counts as a change.
                                if (_FileData != value) {
                                        SendPropertyChanging("FileData");
                					// The original recorded here is the previous array reference.
                					// That is the same array a caller may still be mutating, not a
                					// copy taken by this setter.
                					ChangeTracker.RecordOriginalValue("FileData", _FileData);
						_FileData = value;
						SendPropertyChanged("FileData");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
                public Nullable<global::System.Guid> _ProfileID;
                [DataMember, DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
                public Nullable<global::System.Guid> ProfileID
                {
                        get { return _ProfileID; }
                        set
                        {
                                // Nullable Guid comparison treats two nulls as equal, so clearing
                                // an already empty key does nothing, including leaving
                                // RegionProfile as it is.
                                if (_ProfileID != value) {
                                        SendPropertyChanging("ProfileID");
                					ChangeTracker.RecordOriginalValue("ProfileID", _ProfileID);
					               // Outside deserialization, a RegionProfile whose ProfileID no
					               // longer matches the new key is detached, so the key and the
					               // navigation property never point at different profiles.
					               // RegionProfile is cleared before _ProfileID is assigned. Its
					               // setter then writes ProfileID back to null, and the assignment
					               // that follows overwrites it with the requested value.
					               if (!IsDeserializing)
					               {
					                    if (this.RegionProfile != null)
					                    {
					                        if (this.RegionProfile.ProfileID != value)
					                        {
					                            // Traced with profile P attached for key A and
					                            // ProfileID set to B, listeners see ProfileID
					                            // changing, RegionProfile changing, ProfileID
					                            // changing and then changed to null, RegionProfile
					                            // changed, and finally ProfileID changed to B.
					                            // RecordOriginalValue receives A in both the outer
					                            // and the nested ProfileID call.
					                            RegionProfile = null;
					                        }
					                    }
					               }
						// When RegionProfile is null, or its ProfileID already equals the new
						// value, the navigation property is left untouched and only the key
						// changes.
						_ProfileID = value;
						SendPropertyChanged("ProfileID");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "SUBSEQUENT")]
                public Nullable<global::System.Int32> _IsSubsequent;
                [DataMember, DatabaseFieldMapping(DbField = "SUBSEQUENT")]
                public Nullable<global::System.Int32> IsSubsequent
                {
                        get { return _IsSubsequent; }
                        set
                        {
                                if (_IsSubsequent != value) {
                                        SendPropertyChanging("IsSubsequent");
                					ChangeTracker.RecordOriginalValue("IsSubsequent", _IsSubsequent);
						_IsSubsequent = value;
						SendPropertyChanged("IsSubsequent");
			           }
		         }
                }


                /// <summary>
                /// The audit dates and users are tracked like any other column. Nothing in this
                /// class fills them in, so they change only when a caller assigns them.
                /// </summary>
                [DatabaseFieldMapping(DbField = "REC_DATE")]
                public Nullable<global::System.DateTime> _CreateDate;
                [DataMember, DatabaseFieldMapping(DbField = "REC_DATE")]
                public Nullable<global::System.DateTime> CreateDate
                {
                        get { return _CreateDate; }
                        set
                        {
                                if (_CreateDate != value) {
                                        SendPropertyChanging("CreateDate");
                					ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
						_CreateDate = value;
						SendPropertyChanged("CreateDate");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "CHG_DATE")]
                public Nullable<global::System.DateTime> _ModifyDate;
                [DataMember, DatabaseFieldMapping(DbField = "CHG_DATE")]
                public Nullable<global::System.DateTime> ModifyDate
                {
                        get { return _ModifyDate; }
                        set
                        {
                                if (_ModifyDate != value) {
                                        SendPropertyChanging("ModifyDate");
                					ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
						_ModifyDate = value;
						SendPropertyChanged("ModifyDate");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "REC_USER")]
                public Nullable<global::System.Guid> _Creator;
                [DataMember, DatabaseFieldMapping(DbField = "REC_USER")]
                public Nullable<global::System.Guid> Creator
                {
                        get { return _Creator; }
                        set
                        {
                                if (_Creator != value) {
                                        SendPropertyChanging("Creator");
                					ChangeTracker.RecordOriginalValue("Creator", _Creator);
						_Creator = value;
						SendPropertyChanged("Creator");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "CHG_USER")]
                public Nullable<global::System.Guid> _Modifier;
                [DataMember, DatabaseFieldMapping(DbField = "CHG_USER")]
                public Nullable<global::System.Guid> Modifier
                {
                        get { return _Modifier; }
                        set
                        {
                                if (_Modifier != value) {
                                        SendPropertyChanging("Modifier");
                					ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
						_Modifier = value;
						SendPropertyChanged("Modifier");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "FILEEXT")]
                [DatabaseFieldSize(6)]
                public global::System.String _FileExtension;
                [DataMember, DatabaseFieldMapping(DbField = "FILEEXT")]
                [DatabaseFieldSize(6)]
                public global::System.String FileExtension
                {
                        get { return _FileExtension; }
                        set
                        {
                                if (_FileExtension != value) {
                                        SendPropertyChanging("FileExtension");
                					ChangeTracker.RecordOriginalValue("FileExtension", _FileExtension);
						_FileExtension = value;
						SendPropertyChanged("FileExtension");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "LFDNR")]
                [DatabaseFieldSize(10)]
                public global::System.String _LFDNR;
                [DataMember, DatabaseFieldMapping(DbField = "LFDNR")]
                [DatabaseFieldSize(10)]
                public global::System.String LFDNR
                {
                        get { return _LFDNR; }
                        set
                        {
                                if (_LFDNR != value) {
                                        SendPropertyChanging("LFDNR");
                					ChangeTracker.RecordOriginalValue("LFDNR", _LFDNR);
						_LFDNR = value;
						SendPropertyChanged("LFDNR");
			           }
		         }
                }


                [DatabaseFieldMapping(DbField = "MULTIPLECALLABLEFLAG")]
                [DatabaseFieldSize(1)]
                public global::System.String _MultipleCallableFlag;
                [DataMember, DatabaseFieldMapping(DbField = "MULTIPLECALLABLEFLAG")]
                [DatabaseFieldSize(1)]
                public global::System.String MultipleCallableFlag
                {
                        get { return _MultipleCallableFlag; }
                        set
                        {
                                if (_MultipleCallableFlag != value) {
                                        SendPropertyChanging("MultipleCallableFlag");
                					ChangeTracker.RecordOriginalValue("MultipleCallableFlag", _MultipleCallableFlag);
						_MultipleCallableFlag = value;
						SendPropertyChanged("MultipleCallableFlag");
			           }
		         }
                }


                /// <summary>
                /// FileData and Compressed are independent properties. Setting one neither changes
                /// nor checks the other, so keeping them consistent is up to the caller.
                /// </summary>
                [DatabaseFieldMapping(DbField = "COMPRESSED")]
                public Nullable<global::System.Int32> _Compressed;
                [DataMember, DatabaseFieldMapping(DbField = "COMPRESSED")]
                public Nullable<global::System.Int32> Compressed
                {
                        get { return _Compressed; }
                        set
                        {
                                if (_Compressed != value) {
                                        SendPropertyChanging("Compressed");
                					ChangeTracker.RecordOriginalValue("Compressed", _Compressed);
						_Compressed = value;
						SendPropertyChanged("Compressed");
			           }
		         }
                }


                /// <summary>
                /// CreatorName and ModifierName have no database mapping. They are tracked and
                /// serialized like the mapped fields.
                /// </summary>
                public global::System.String _CreatorName;
                /// <summary>
                /// Although no column backs CreatorName, a change to it still goes through
                /// SendPropertyChanged, so an Unchanged object becomes Modified.
                /// </summary>
                [DataMember]
                public global::System.String CreatorName
                {
                        get { return _CreatorName; }
                        set
                        {
                                if (_CreatorName != value) {
                                        SendPropertyChanging("CreatorName");
                					ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
						_CreatorName = value;
						SendPropertyChanged("CreatorName");
			           }
		         }
                }


                /// <summary>
                /// Same pattern as CreatorName: the value is tracked, serialized and able to mark
                /// the object Modified, but it is mapped to no column.
                /// </summary>
                public global::System.String _ModifierName;
                [DataMember]
                public global::System.String ModifierName
                {
                        get { return _ModifierName; }
                        set
                        {
                                if (_ModifierName != value) {
                                        SendPropertyChanging("ModifierName");
                					ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
						_ModifierName = value;
						SendPropertyChanged("ModifierName");
			           }
		         }
                }


                /// <summary>
                /// The three template set navigation properties compare by reference and record no
                /// original. They leave ObjectState alone and touch no key, and because they carry
                /// no DataMember attribute they are not serialized with the entity.
                /// </summary>
                private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetDescriptions _TemplateSetDescriptions;
                public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetDescriptions TemplateSetDescriptions
                {
                        get { return _TemplateSetDescriptions; }
                        set
                        {
                                // Reference comparison means two distinct instances with identical
                                // data still count as a change and raise both events.
                                if (!object.ReferenceEquals(_TemplateSetDescriptions, value))
                                {
                                        SendPropertyChanging("TemplateSetDescriptions");
						_TemplateSetDescriptions = value;
						SendNavigationPropertyChanged("TemplateSetDescriptions");
		         }
                       }
                 }


                private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetEntries _TemplateSetEntries;
                public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetEntries TemplateSetEntries
                {
                        get { return _TemplateSetEntries; }
                        set
                        {
                                if (!object.ReferenceEquals(_TemplateSetEntries, value))
                                {
                                        SendPropertyChanging("TemplateSetEntries");
						_TemplateSetEntries = value;
						SendNavigationPropertyChanged("TemplateSetEntries");
		         }
                       }
                 }


                private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetHeaders _TemplateSetHeaders;
                public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetHeaders TemplateSetHeaders
                {
                        get { return _TemplateSetHeaders; }
                        set
                        {
                                if (!object.ReferenceEquals(_TemplateSetHeaders, value))
                                {
                                        SendPropertyChanging("TemplateSetHeaders");
						_TemplateSetHeaders = value;
						SendNavigationPropertyChanged("TemplateSetHeaders");
		         }
                       }
                 }


                /// <summary>
                /// RegionProfile carries no DataMember attribute, so only the ProfileID key travels
                /// with a serialized entity. After deserialization RegionProfile is null until it
                /// is assigned again.
                /// </summary>
                private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.RegionProfile _RegionProfile;
                public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.RegionProfile RegionProfile
                {
                        get { return _RegionProfile; }
                        set
                        {
                                // Reference equality decides whether anything happens. Assigning
                                // the profile already held is a no-op, even during
                                // deserialization.
                                if (!object.ReferenceEquals(_RegionProfile, value))
                                {
                                        SendPropertyChanging("RegionProfile");
// The previous reference is captured before assignment so it can be recorded as the original value
// further down.
var oldValue_RegionProfile = _RegionProfile;						
						_RegionProfile = value;
						if (!IsDeserializing) 
                        {
                            if (this.RegionProfile != null)
                            {
                                        // Setting ProfileID through its property means the key
                                        // change is itself recorded and raises notifications.
                                        // Because the profile's ProfileID equals the new key, the
                                        // ProfileID setter does not clear RegionProfile again.
                                        this.ProfileID = this._RegionProfile.ProfileID;
                            }
                            else
                            {
                                        // Clearing the profile also clears the key through the
                                        // ProfileID property, which records the old key as
                                        // original, raises notifications and marks an Unchanged
                                        // object Modified.
                                        this.ProfileID = default(Nullable<global::System.Guid>);
                            }
                            // With tracking disabled, the key is still kept in sync, but no
                            // original is recorded or removed and the new profile is not started.
                            if (ChangeTracker.ChangeTrackingEnabled)
                            {
                                        // If the profile is set back to the value recorded as
                                        // original, the entry is removed instead of being
                                        // overwritten, so a change made and then undone no longer
                                        // appears as a pending original. Otherwise the value from
                                        // before this assignment is recorded.
                                        if (ChangeTracker.OriginalValues.ContainsKey("RegionProfile")
                                            && (ChangeTracker.OriginalValues["RegionProfile"] == (object)this.RegionProfile))
                                        {
                                            ChangeTracker.OriginalValues.Remove("RegionProfile");
                                        }
                                        else
                                        {
                                            // The value passed here is the reference held before
                                            // this assignment, captured above. It is not the one
                                            // read through the property, which already returns the
                                            // new profile.
                                            ChangeTracker.RecordOriginalValue("RegionProfile", oldValue_RegionProfile);
                                        }
                                        // A newly assigned profile that is not tracking yet is
                                        // started, so changes to it are tracked along with this
                                        // object.
                                        if ((this.RegionProfile != null) && !this.RegionProfile.ChangeTracker.ChangeTrackingEnabled)
                                        {
                                        this.RegionProfile.StartTracking();
                                        }
                                    }
                        }
						// This notification runs last, after the key has been synced and the
						// originals updated, so a handler sees ProfileID and the tracker already
						// in their final state.
						SendNavigationPropertyChanged("RegionProfile");
		         }
                       }
                 }

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Subscriptions are stored in the private event field so that both send methods can invoke
		/// it. That field is no DataMember, so handlers are not carried through a data-contract
		/// round trip.
		/// </summary>
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

		private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

		protected virtual void SendPropertyChanged(String propertyName)
		{
            // Any property change moves an Unchanged object to Modified. Added and Deleted are
            // left as they are, so a new object stays an insert and a deleted one stays a delete.
            if ((this.ChangeTracker.State != ObjectState.Added) && (this.ChangeTracker.State != ObjectState.Deleted))
            {
                            this.ChangeTracker.State = ObjectState.Modified;
            }
			// ChangeTracker.State is updated before any listener runs, so a handler that reads the
			// state already sees Modified. With no subscribers, the state change still happens.
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Navigation changes only notify listeners and never alter ObjectState. Only the key that
		/// RegionProfile writes into ProfileID marks the object as modified.
		/// </summary>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region INotifyPropertyChanging Members

		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}

		private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

		/// <summary>
		/// This method only notifies and never touches ObjectState. Setters call it before storing
		/// the new value, so a handler still reads the old value from the property.
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((this._propertyChanging != null))
			{
				this._propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		#endregion

		#region Change Tracking
		/// <summary>
		/// Backing field for the lazily created tracker. It stays null until ChangeTracker is read
		/// or assigned, which OnSerializingMethod relies on to detect that no tracking ever
		/// happened.
		/// </summary>
		private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Order 1000 places the tracker after the other data members during serialization.
        /// </summary>
        [DataMember(Order=1000)]
		public ObjectChangeTracker ChangeTracker
        {
            get
            { 
                // The tracker is created lazily on first access. Reading ChangeTracker, which
                // every property setter does, therefore always yields a tracker.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // The handler is moved from the old tracker to the new one so that a replaced
                // tracker no longer calls back into this object.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                // Assigning null detaches the tracker. The next read of ChangeTracker then creates
                // a fresh one, so the recorded state and originals held by the previous tracker
                // are no longer reachable from this object.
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
		#endregion

		#region ---- Serialization / Deserialization ----

		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// When no tracker was ever created there is nothing to prune. Going through the
			// ChangeTracker property here would create one as a side effect.
			if(_changeTracker == null)
				return;

			// Keys are collected first and removed afterwards because removing entries from
			// OriginalValues while enumerating it would invalidate the enumerator.
			var result = new List<global::System.String>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                // For example, with originals holding Language as a string and RegionProfile as a
                // tracked profile, only the RegionProfile entry is removed. A null original fails
                // the type test and stays. The removal changes the live tracker, so those entries
                // are also gone from the in-memory object afterwards.
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    result.Add(originalValue.Key);
                }
            }
            // Tracker-valued originals are dropped before serialization so that related tracked
            // objects are never written out as part of this object's change state. Entries holding
            // plain values such as strings, numbers or byte arrays stay and travel with the
            // object.
            result.ForEach(x => ChangeTracker.OriginalValues.Remove(x));

		}

		/// <summary>
		/// False for objects built by a constructor. It is true only between the two
		/// deserialization callbacks, and the private setter keeps derived classes from changing
		/// it.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// While this flag is set, the ProfileID and RegionProfile setters skip keeping the two
			// in sync. Members are restored in arbitrary order, so syncing here could clear a
			// navigation value or overwrite a key that was just restored.
			this.IsDeserializing = true;
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// OnDeserialized assumes the tracker was deserialized together with the object, since
			// _changeTracker is dereferenced directly. The Owner is reset to this instance, and
			// tracking is always switched on afterwards, even if it was off before serialization.
			this._changeTracker.Owner = this;
			// IsDeserializing is cleared before tracking is switched on, so any property
			// assignment made by a later caller syncs the key and the navigation property again.
			this.IsDeserializing = false;
			this.ChangeTracker.ChangeTrackingEnabled = true;
		}

		#endregion
		#region ---- Micro updates ----

		/// <summary>
		/// Nesting depth of BeginUpdate calls, along with the tracking flag saved by the outermost
		/// call so that the matching EndUpdate can restore it.
		/// </summary>
		private int lockUpdate;
		private bool oldChangeTrackingEnabled;
        public virtual void BeginUpdate()
        {
            // Calls nest. Only the outermost BeginUpdate saves the tracking flag and stops
            // tracking, and only the matching outermost EndUpdate restores it. For example, Begin,
            // Begin, End, End restores tracking once, on the last End.
            if ((lockUpdate++) == 0)
            {
                // The flag is read before StopTracking so that EndUpdate restores whatever was in
                // effect. If tracking was off before Begin, it is still off after End.
                this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Every EndUpdate must pair with a BeginUpdate. An extra call drives lockUpdate below
            // zero, and the saved flag is then not restored until the counter returns to zero.
            if ((--this.lockUpdate) == 0)
            {
                this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// Any nonzero count reports true. Begin then End gives 0 and false, while a lone End gives
        /// -1 and true.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return (this.lockUpdate != 0); }
        }

        #endregion

    }



	/// <summary>
	/// Serializable summary of a text module for listings. Setters assign and notify without
	/// comparing values or recording originals, so assigning the same value still raises
	/// PropertyChanged.
	/// </summary>
	[DataContract]
	public class TextModulItemInfo : global::System.ComponentModel.INotifyPropertyChanged, IObjectWithChangeTracker
	{
		#region Properties

		/// <summary>
		/// Unlike the entity, the summary marks IsActive as a DataMember, so the flag does travel
		/// when a summary is serialized.
		/// </summary>
		private bool isActive;

		/// <summary>
		/// Gets or sets whether the object is in an active state.
		/// </summary>		
		[DataMember]		
		public bool IsActive
		{
			get { return isActive; }
			set
			{
				isActive = value;
				OnPropertyChanged("IsActive");
			}
		}

		#endregion

                /// <summary>
                /// The summary's fields carry no column mappings. Its key can be reassigned at any
                /// time, without the Added-state check the entity applies.
                /// </summary>
                public global::System.Guid _TextModuleID;
                [DataMember]
                public global::System.Guid TextModuleID
                {
                        get { return _TextModuleID; }
                        set
                        {
                                // Every summary setter assigns unconditionally and then raises
                                // PropertyChanged through OnPropertyChanged. Nothing is compared,
                                // nothing is recorded in the tracker and no ObjectState changes.
                                _TextModuleID = value;
                                OnPropertyChanged("TextModuleID");
		         }
                }


                public Nullable<global::System.DateTime> _CreateDate;
                [DataMember]
                public Nullable<global::System.DateTime> CreateDate
                {
                        get { return _CreateDate; }
                        set
                        {
                                _CreateDate = value;
                                OnPropertyChanged("CreateDate");
		         }
                }


                public Nullable<global::System.Guid> _Creator;
                [DataMember]
                public Nullable<global::System.Guid> Creator
                {
                        get { return _Creator; }
                        set
                        {
                                _Creator = value;
                                OnPropertyChanged("Creator");
		         }
                }


                public global::System.String _CreatorName;
                [DataMember]
                public global::System.String CreatorName
                {
                        get { return _CreatorName; }
                        set
                        {
                                _CreatorName = value;
                                OnPropertyChanged("CreatorName");
		         }
                }


                public global::System.String _Description;
                [DataMember]
                public global::System.String Description
                {
                        get { return _Description; }
                        set
                        {
                                _Description = value;
                                OnPropertyChanged("Description");
		         }
                }


                public Nullable<global::System.Int32> _DocType;
                [DataMember]
                public Nullable<global::System.Int32> DocType
                {
                        get { return _DocType; }
                        set
                        {
                                _DocType = value;
                                OnPropertyChanged("DocType");
		         }
                }


                public global::System.String _FileExtension;
                [DataMember]
                public global::System.String FileExtension
                {
                        get { return _FileExtension; }
                        set
                        {
                                _FileExtension = value;
                                OnPropertyChanged("FileExtension");
		         }
                }


                public Nullable<global::System.Int32> _IsSubsequent;
                [DataMember]
                public Nullable<global::System.Int32> IsSubsequent
                {
                        get { return _IsSubsequent; }
                        set
                        {
                                _IsSubsequent = value;
                                OnPropertyChanged("IsSubsequent");
		         }
                }


                public global::System.String _Language;
                /// <summary>
                /// Language carries no DataMember attribute, so it is not included when this
                /// summary is serialized.
                /// </summary>
                public global::System.String Language
                {
                        get { return _Language; }
                        set
                        {
                                _Language = value;
                                OnPropertyChanged("Language");
		         }
                }


                public Nullable<global::System.DateTime> _ModifyDate;
                [DataMember]
                public Nullable<global::System.DateTime> ModifyDate
                {
                        get { return _ModifyDate; }
                        set
                        {
                                _ModifyDate = value;
                                OnPropertyChanged("ModifyDate");
		         }
                }


                public Nullable<global::System.Guid> _Modifier;
                [DataMember]
                public Nullable<global::System.Guid> Modifier
                {
                        get { return _Modifier; }
                        set
                        {
                                _Modifier = value;
                                OnPropertyChanged("Modifier");
		         }
                }


                public global::System.String _ModifierName;
                [DataMember]
                public global::System.String ModifierName
                {
                        get { return _ModifierName; }
                        set
                        {
                                _ModifierName = value;
                                OnPropertyChanged("ModifierName");
		         }
                }


                /// <summary>
                /// TemplateName, TemplateSet, TemplateType, Profile and DocumentLength have no
                /// counterpart among the entity's properties, so a summary holds them only when a
                /// caller sets them.
                /// </summary>
                public global::System.String _TemplateName;
                [DataMember]
                public global::System.String TemplateName
                {
                        get { return _TemplateName; }
                        set
                        {
                                _TemplateName = value;
                                OnPropertyChanged("TemplateName");
		         }
                }


                public global::System.String _TemplateSet;
                [DataMember]
                public global::System.String TemplateSet
                {
                        get { return _TemplateSet; }
                        set
                        {
                                _TemplateSet = value;
                                OnPropertyChanged("TemplateSet");
		         }
                }


                // Profile of the text module (TextModulItem.ProfileID); set by ConvertToInfoClass.
                public Nullable<global::System.Guid> ProfilID { get; set; }

                public global::System.String _TemplateType;
                [DataMember]
                public global::System.String TemplateType
                {
                        get { return _TemplateType; }
                        set
                        {
                                _TemplateType = value;
                                OnPropertyChanged("TemplateType");
		         }
                }


                public global::System.String _Remark;
                [DataMember]
                public global::System.String Remark
                {
                        get { return _Remark; }
                        set
                        {
                                _Remark = value;
                                OnPropertyChanged("Remark");
		         }
                }


                /// <summary>
                /// ProfileID is the serialized, notifying property, while the auto-property
                /// ProfilID above is separate. Setting one does not set the other, and ProfilID
                /// raises no notification and is not serialized.
                /// </summary>
                public Nullable<global::System.Guid> _ProfileID;
                [DataMember]
                public Nullable<global::System.Guid> ProfileID
                {
                        get { return _ProfileID; }
                        set
                        {
                                _ProfileID = value;
                                OnPropertyChanged("ProfileID");
		         }
                }


                public global::System.String _Profile;
                [DataMember]
                public global::System.String Profile
                {
                        get { return _Profile; }
                        set
                        {
                                _Profile = value;
                                OnPropertyChanged("Profile");
		         }
                }


                /// <summary>
                /// DocumentLength is a plain string. Nothing here derives it from FileData or
                /// checks its format.
                /// </summary>
                public global::System.String _DocumentLength;
                [DataMember]
                public global::System.String DocumentLength
                {
                        get { return _DocumentLength; }
                        set
                        {
                                _DocumentLength = value;
                                OnPropertyChanged("DocumentLength");
		         }
                }


                /// <summary>
                /// Here the related profile is a DataMember, so the whole RegionProfile object is
                /// serialized with the summary. No key is synced when it is assigned.
                /// </summary>
                public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.RegionProfile _RegionProfile;
                [DataMember]
                public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.RegionProfile RegionProfile
                {
                        get { return _RegionProfile; }
                        set
                        {
                                _RegionProfile = value;
                                OnPropertyChanged("RegionProfile");
		         }
                }


                /// <summary>
                /// The template set objects are DataMembers too and travel with the summary, unlike
                /// on the entity, where the same navigation properties are not serialized.
                /// </summary>
                public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetDescriptions _TemplateSetDescriptions;
                [DataMember]
                public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetDescriptions TemplateSetDescriptions
                {
                        get { return _TemplateSetDescriptions; }
                        set
                        {
                                _TemplateSetDescriptions = value;
                                OnPropertyChanged("TemplateSetDescriptions");
		         }
                }


                public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetEntries _TemplateSetEntries;
                [DataMember]
                public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetEntries TemplateSetEntries
                {
                        get { return _TemplateSetEntries; }
                        set
                        {
                                _TemplateSetEntries = value;
                                OnPropertyChanged("TemplateSetEntries");
		         }
                }


                public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetHeaders _TemplateSetHeaders;
                [DataMember]
                public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetHeaders TemplateSetHeaders
                {
                        get { return _TemplateSetHeaders; }
                        set
                        {
                                _TemplateSetHeaders = value;
                                OnPropertyChanged("TemplateSetHeaders");
		         }
                }


                public global::System.String _MultipleCallableFlag;
                [DataMember]
                public global::System.String MultipleCallableFlag
                {
                        get { return _MultipleCallableFlag; }
                        set
                        {
                                _MultipleCallableFlag = value;
                                OnPropertyChanged("MultipleCallableFlag");
		         }
                }


                /// <summary>
                /// Compressed is copied as a plain value. The summary holds no file bytes for it to
                /// describe.
                /// </summary>
                public Nullable<global::System.Int32> _Compressed;
                [DataMember]
                public Nullable<global::System.Int32> Compressed
                {
                        get { return _Compressed; }
                        set
                        {
                                _Compressed = value;
                                OnPropertyChanged("Compressed");
		         }
                }

		/// <summary>
		/// Returns null when Description is unset.
		/// </summary>
		public override string ToString()
		{
			return this.Description;
		}

		#region Change Tracking

        /// <summary>
        /// Summary setters never read ChangeTracker, so no tracker exists until something reads or
        /// assigns it. Serializing the ChangeTracker member reads the getter and therefore creates
        /// one.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        [DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get { 
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			set {
				if(_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
				}
				_changeTracker = value;
				if(_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
			}
		}

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event handlers are excluded from field serialization so that subscribers are not carried
        /// along with the object.
        /// </summary>
        [field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Convenience overload that wraps the name in event arguments and forwards to the virtual
		/// overload, which a derived class can override.
		/// </summary>
		protected void OnPropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Only subscribers are invoked here. Unlike the entity's SendPropertyChanged, no
			// ObjectState is changed.
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, e);
		}

		#endregion
	}
}
