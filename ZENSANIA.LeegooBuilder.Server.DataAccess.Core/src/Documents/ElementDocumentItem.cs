/*
 * Holds one document row of the STAMM_TEXT table: a language, type, description and status fields,
 * creator and translator references, audit columns and the file bytes. Every persistent value sits
 * in a public underscore field, with a property wrapping it that carries the same column mapping.
 * Each setter follows one sequence: raise PropertyChanging, pass the old value to
 * ChangeTracker.RecordOriginalValue, store the new value, then raise PropertyChanged, which marks
 * the object Modified. The key properties and the navigation properties Element, CreateUser and
 * TranslateUser keep each other in step, except while IsDeserializing is set. Serialization
 * callbacks and the nestable BeginUpdate/EndUpdate pair control when tracking runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
	[IsScriptRelevant]
	[DataContract]
	[DatabaseTableMapping("STAMM_TEXT")]
	public class ElementDocumentItem : ICompressedFileData, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{
		#region Confidential

		/// <summary>
		/// Evaluates to the string "FileData"; because it is built with nameof, it follows any
		/// rename of the FileData property.
		/// </summary>
		public string FileDataPropertyName => nameof(FileData);

		#endregion Confidential

		private IElementDocumentsRepository elementDocumentsRepository;

		public ElementDocumentItem()
		{
		}

		/// <summary>
		/// The parameterless constructor leaves the repository null; the ElementDocumentsRepository
		/// property can attach one later.
		/// </summary>
		public ElementDocumentItem(IElementDocumentsRepository elementDocumentsRepository) : this()
		{
			this.elementDocumentsRepository = elementDocumentsRepository;
		}

		public IElementDocumentsRepository ElementDocumentsRepository
		{
			get => this.elementDocumentsRepository;
			set => this.elementDocumentsRepository = value;
		}

		#region Primitive Properties


		/// <summary>
		/// Primary key. A change is refused only when tracking is enabled and the object is not in
		/// the Added state, so a key can be assigned to new or untracked objects.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "STAMM_TEXT_ID", IsPrimaryKey = true)]
		public Guid StammTextID
		{
			get => _StammTextID;
			set
			{
				if (_StammTextID != value)
				{
					// PropertyChanging is raised before the state check, so listeners see Changing
					// even when the assignment then throws.
					SendPropertyChanging(nameof(StammTextID));
					if (ChangeTracker.ChangeTrackingEnabled)
					{
						if (ChangeTracker.State != ObjectState.Added)
						{
							throw new InvalidOperationException(
								"The property 'StammTextID' is part of the object's key and cannot be changed. Changes to key " +
								"properties can only be made when the object is not being tracked or is in the Added state.");
						}
					}
					_StammTextID = value;
					SendPropertyChanged(nameof(StammTextID));
				}
			}
		}
		/// <summary>
		/// The backing fields are public and repeat the property's column mapping; writing one
		/// directly bypasses the events, original-value recording and key/navigation syncing.
		/// </summary>
		[DatabaseFieldMapping(DbField = "STAMM_TEXT_ID", IsPrimaryKey = true)]
		public global::System.Guid _StammTextID;


		[DataMember]
		[DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
		public Guid? InternalElementID
		{
			get => _InternalElementID;
			set
			{
				if (_InternalElementID != value)
				{
					SendPropertyChanging(nameof(InternalElementID));
					ChangeTracker.RecordOriginalValue(nameof(InternalElementID), (Guid?)_InternalElementID);
					if (!IsDeserializing)
					{
						// Drops a loaded Element that no longer matches the new key. Trace:
						// Element has ID Y and X is assigned. Setting Element to null re-enters
						// this setter with null, which briefly stores null. The outer call then
						// stores X, so X is the final value.
						if (Element != null && Element.InternalElementID != value)
						{
							Element = null;
						}
					}
					_InternalElementID = value;
					SendPropertyChanged(nameof(InternalElementID));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
		public global::System.Nullable<global::System.Guid> _InternalElementID;


		/// <summary>
		/// The setter does not check the 15-character size, so longer strings are stored as given.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DatabaseFieldSize(15)]
		public string Language
		{
			get => _Language;
			set
			{
				if (_Language != value)
				{
					SendPropertyChanging(nameof(Language));
					ChangeTracker.RecordOriginalValue(nameof(Language), _Language);
					_Language = value;
					SendPropertyChanged(nameof(Language));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DatabaseFieldSize(15)]
		public string _Language;


		[DataMember]
		[DatabaseFieldMapping(DbField = "TBSART")]
		public Int32? DocumentType
		{
			get => _DocumentType;
			set
			{
				if (_DocumentType != value)
				{
					SendPropertyChanging(nameof(DocumentType));
					ChangeTracker.RecordOriginalValue(nameof(DocumentType), (int?)_DocumentType);
					_DocumentType = value;
					SendPropertyChanged(nameof(DocumentType));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "TBSART")]
		public global::System.Nullable<global::System.Int32> _DocumentType;


		[DataMember]
		[DatabaseFieldMapping(DbField = "BENENNUNG")]
		[DatabaseFieldSize(60)]
		public string Description
		{
			get => _Description;
			set
			{
				if (_Description != value)
				{
					SendPropertyChanging(nameof(Description));
					ChangeTracker.RecordOriginalValue(nameof(Description), _Description);
					_Description = value;
					SendPropertyChanged(nameof(Description));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "BENENNUNG")]
		[DatabaseFieldSize(60)]
		public string _Description;


		[DataMember]
		[DatabaseFieldMapping(DbField = "TXTAUS")]
		public Int32? IsCheckedOut
		{
			get => _IsCheckedOut;
			set
			{
				if (_IsCheckedOut != value)
				{
					SendPropertyChanging(nameof(IsCheckedOut));
					ChangeTracker.RecordOriginalValue(nameof(IsCheckedOut), (int?)_IsCheckedOut);
					_IsCheckedOut = value;
					SendPropertyChanged(nameof(IsCheckedOut));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "TXTAUS")]
		public global::System.Nullable<global::System.Int32> _IsCheckedOut;


		[DataMember]
		[DatabaseFieldMapping(DbField = "TXTSTAT")]
		public Int32? TextStatus
		{
			get => _TextStatus;
			set
			{
				if (_TextStatus != value)
				{
					SendPropertyChanging(nameof(TextStatus));
					ChangeTracker.RecordOriginalValue(nameof(TextStatus), (int?)_TextStatus);
					_TextStatus = value;
					SendPropertyChanged(nameof(TextStatus));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "TXTSTAT")]
		public global::System.Nullable<global::System.Int32> _TextStatus;


		[DataMember]
		[DatabaseFieldMapping(DbField = "TXTIDX")]
		[DatabaseFieldSize(2)]
		public string TextIndex
		{
			get => _TextIndex;
			set
			{
				if (_TextIndex != value)
				{
					SendPropertyChanging(nameof(TextIndex));
					ChangeTracker.RecordOriginalValue(nameof(TextIndex), _TextIndex);
					_TextIndex = value;
					SendPropertyChanged(nameof(TextIndex));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "TXTIDX")]
		[DatabaseFieldSize(2)]
		public string _TextIndex;


		[DataMember]
		[DatabaseFieldMapping(DbField = "DATE_TRANSLATOR")]
		public DateTime? TranslationDate
		{
			get => _TranslationDate;
			set
			{
				if (_TranslationDate != value)
				{
					SendPropertyChanging(nameof(TranslationDate));
					ChangeTracker.RecordOriginalValue(nameof(TranslationDate), (DateTime?)_TranslationDate);
					_TranslationDate = value;
					SendPropertyChanged(nameof(TranslationDate));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "DATE_TRANSLATOR")]
		public global::System.Nullable<global::System.DateTime> _TranslationDate;


		[DataMember]
		[DatabaseFieldMapping(DbField = "TRANSLATOR")]
		public Guid? TranslatorID
		{
			get => _TranslatorID;
			set
			{
				if (_TranslatorID != value)
				{
					SendPropertyChanging(nameof(TranslatorID));
					ChangeTracker.RecordOriginalValue(nameof(TranslatorID), (Guid?)_TranslatorID);
					// Same pattern as InternalElementID: a TranslateUser whose UserID differs from
					// the new ID is cleared, and that nested write of null is then overwritten by
					// the new value.
					if (!IsDeserializing)
					{
						if (TranslateUser != null && TranslateUser.UserID != value)
						{
							TranslateUser = null;
						}
					}
					_TranslatorID = value;
					SendPropertyChanged(nameof(TranslatorID));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "TRANSLATOR")]
		public global::System.Nullable<global::System.Guid> _TranslatorID;


		[DataMember]
		[DatabaseFieldMapping(DbField = "DATE_CREATOR")]
		public DateTime? CreatingDate
		{
			get => _CreatingDate;
			set
			{
				if (_CreatingDate != value)
				{
					SendPropertyChanging(nameof(CreatingDate));
					ChangeTracker.RecordOriginalValue(nameof(CreatingDate), (DateTime?)_CreatingDate);
					_CreatingDate = value;
					SendPropertyChanged(nameof(CreatingDate));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "DATE_CREATOR")]
		public global::System.Nullable<global::System.DateTime> _CreatingDate;


		[DataMember]
		[DatabaseFieldMapping(DbField = "CREATOR")]
		public Guid? CreatorID
		{
			get => _CreatorID;
			set
			{
				if (_CreatorID != value)
				{
					SendPropertyChanging(nameof(CreatorID));
					ChangeTracker.RecordOriginalValue(nameof(CreatorID), (Guid?)_CreatorID);
					// A CreateUser whose UserID differs from the new ID is cleared. Clearing it
					// re-enters this setter with null, and the outer assignment then stores the
					// new value.
					if (!IsDeserializing)
					{
						if (CreateUser != null && CreateUser.UserID != value)
						{
							CreateUser = null;
						}
					}
					_CreatorID = value;
					SendPropertyChanged(nameof(CreatorID));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "CREATOR")]
		public global::System.Nullable<global::System.Guid> _CreatorID;


		[DataMember]
		[DatabaseFieldMapping(DbField = "FILEDATA")]
		[DatabaseFieldSize(-1)]
		public byte[] FileData
		{
			get => _FileData;
			set
			{
				// Arrays are compared by reference. A new array with identical bytes still counts
				// as a change and marks the object Modified, while edits made inside the current
				// array raise nothing.
				if (_FileData != value)
				{
					SendPropertyChanging(nameof(FileData));
					ChangeTracker.RecordOriginalValue(nameof(FileData), (byte[])_FileData);
					_FileData = value;
					SendPropertyChanged(nameof(FileData));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "FILEDATA")]
		[DatabaseFieldSize(-1)]
		public global::System.Byte[] _FileData;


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
					ChangeTracker.RecordOriginalValue(nameof(CreateDate), (DateTime?)_CreateDate);
					_CreateDate = value;
					SendPropertyChanged(nameof(CreateDate));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public global::System.Nullable<global::System.DateTime> _CreateDate;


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
					ChangeTracker.RecordOriginalValue(nameof(ModifyDate), (DateTime?)_ModifyDate);
					_ModifyDate = value;
					SendPropertyChanged(nameof(ModifyDate));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public global::System.Nullable<global::System.DateTime> _ModifyDate;


		/// <summary>
		/// Maps REC_USER and is separate from CreatorID (CREATOR); the CreateUser navigation
		/// property updates only CreatorID.
		/// </summary>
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
					ChangeTracker.RecordOriginalValue(nameof(Creator), (Guid?)_Creator);
					_Creator = value;
					SendPropertyChanged(nameof(Creator));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public global::System.Nullable<global::System.Guid> _Creator;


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
					ChangeTracker.RecordOriginalValue(nameof(Modifier), (Guid?)_Modifier);
					_Modifier = value;
					SendPropertyChanged(nameof(Modifier));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public global::System.Nullable<global::System.Guid> _Modifier;


		[DataMember]
		[DatabaseFieldMapping(DbField = "COMPRESSED")]
		public Int32? Compressed
		{
			get => _Compressed;
			set
			{
				if (_Compressed != value)
				{
					SendPropertyChanging(nameof(Compressed));
					ChangeTracker.RecordOriginalValue(nameof(Compressed), (int?)_Compressed);
					_Compressed = value;
					SendPropertyChanged(nameof(Compressed));
				}
			}
		}
		[DatabaseFieldMapping(DbField = "COMPRESSED")]
		public global::System.Nullable<global::System.Int32> _Compressed;


		#endregion Primitive Properties


		#region Non-Persistent Properties


		/// <summary>
		/// Has no column mapping but is a DataMember, so it travels with the object. Its setter
		/// still goes through SendPropertyChanged and therefore marks the object Modified.
		/// </summary>
		[DataMember]
		public string CreatorName
		{
			get => _CreatorName;
			set
			{
				if (_CreatorName != value)
				{
					SendPropertyChanging(nameof(CreatorName));
					ChangeTracker.RecordOriginalValue(nameof(CreatorName), _CreatorName);
					_CreatorName = value;
					SendPropertyChanged(nameof(CreatorName));
				}
			}
		}
		public string _CreatorName;


		[DataMember]
		public string ModifierName
		{
			get => _ModifierName;
			set
			{
				if (_ModifierName != value)
				{
					SendPropertyChanging(nameof(ModifierName));
					ChangeTracker.RecordOriginalValue(nameof(ModifierName), _ModifierName);
					_ModifierName = value;
					SendPropertyChanged(nameof(ModifierName));
				}
			}
		}
		public string _ModifierName;



		#endregion Non-Persistent Properties


		#region Navigation Properties


		/// <summary>
		/// Setting the user copies its UserID into CreatorID, or null when the user is cleared.
		/// That write goes through the CreatorID setter, so CreatorID's original value is recorded
		/// as well.
		/// </summary>
		public virtual LBUser CreateUser
		{
			get => _CreateUser;
			set
			{
				if (!ReferenceEquals(_CreateUser, value))
				{
					SendPropertyChanging(nameof(CreateUser));
					LBUser oldValue = _CreateUser;
					_CreateUser = value;
					if (!IsDeserializing)
					{
						if (CreateUser == null)
						{
							CreatorID = null;
						}
						else
						{
							CreatorID = CreateUser.UserID;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// If the new user is the one recorded as the original, the entry is
							// removed, so assigning back to the original cancels the recorded
							// change. Otherwise the replaced user is recorded.
							if (ChangeTracker.OriginalValues.ContainsKey(nameof(CreateUser))
								&& ChangeTracker.OriginalValues[nameof(CreateUser)] == CreateUser)
							{
								ChangeTracker.OriginalValues.Remove(nameof(CreateUser));
							}
							else
							{
								ChangeTracker.RecordOriginalValue(nameof(CreateUser), oldValue);
							}
							// A newly attached user is put under tracking so that its own edits
							// are recorded as well.
							if (CreateUser != null && !CreateUser.ChangeTracker.ChangeTrackingEnabled)
							{
								CreateUser.StartTracking();
							}
						}
					}
					SendNavigationPropertyChanged(nameof(CreateUser));
				}
			}
		}
		private global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser _CreateUser;


		/// <summary>
		/// Mirrors CreateUser, but keeps TranslatorID in step.
		/// </summary>
		public virtual LBUser TranslateUser
		{
			get => _TranslateUser;
			set
			{
				if (!ReferenceEquals(_TranslateUser, value))
				{
					SendPropertyChanging(nameof(TranslateUser));
					LBUser oldValue = _TranslateUser;
					_TranslateUser = value;
					if (!IsDeserializing)
					{
						if (TranslateUser == null)
						{
							TranslatorID = null;
						}
						else
						{
							TranslatorID = TranslateUser.UserID;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							if (ChangeTracker.OriginalValues.ContainsKey(nameof(TranslateUser))
								&& ChangeTracker.OriginalValues[nameof(TranslateUser)] == TranslateUser)
							{
								ChangeTracker.OriginalValues.Remove(nameof(TranslateUser));
							}
							else
							{
								ChangeTracker.RecordOriginalValue(nameof(TranslateUser), oldValue);
							}
							if (TranslateUser != null && !TranslateUser.ChangeTracker.ChangeTrackingEnabled)
							{
								TranslateUser.StartTracking();
							}
						}
					}
					SendNavigationPropertyChanged(nameof(TranslateUser));
				}
			}
		}
		private global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser _TranslateUser;


        /// <summary>
        /// Mirrors CreateUser, but takes the key from the attached Element's InternalElementID and
        /// writes it to InternalElementID.
        /// </summary>
        public virtual Element Element
        {
            get => _Element;
            set
            {
                if (!ReferenceEquals(_Element, value))
                {
                    SendPropertyChanging(nameof(Element));
                    Element oldValue = _Element;
                    _Element = value;
                    if (!IsDeserializing)
                    {
                        if (Element == null)
                        {
                            InternalElementID = null;
                        }
                        else
                        {
                            InternalElementID = Element.InternalElementID;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey(nameof(Element))
                                && ChangeTracker.OriginalValues[nameof(Element)] == Element)
                            {
                                ChangeTracker.OriginalValues.Remove(nameof(Element));
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue(nameof(Element), oldValue);
                            }
                            if (Element != null && !Element.ChangeTracker.ChangeTrackingEnabled)
                            {
                                Element.StartTracking();
                            }
                        }
                    }
                    SendNavigationPropertyChanged(nameof(Element));
                }
            }
        }
        private global::ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements.Element _Element;


        #endregion Navigation Properties


        #region ChangeTracking


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     This method is called by the Set accessor of each property. 
        ///     The Set accessor of each property passes the name of the property to this method.
        /// </summary>
        /// <remarks>
        ///     This allows us to track who this changed the state of the attributes and the state of the object.
        /// </remarks>
        /// <param name="propertyName">Property name of the property being updated</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Unchanged or Modified objects become Modified, while Added and Deleted keep their
            // state so that an insert or delete is not downgraded. This method itself does not
            // consult ChangeTrackingEnabled.
            if ((ChangeTracker.State != ObjectState.Added)
                && (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises only the event and leaves the state alone; a navigation change affects state only
        /// through the key setter it calls.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged Members


        #region IObjectWithChangeTracker Members

        /// <summary>
        ///     ObjectChangeTracker object which tracks all changes made to this object.
        /// </summary>
        /// <remarks>
        ///     It is marked as DataMember so that when the object graph is sent over the wire,
        ///     the client gets the ObjectChnageTracker object along with the entity object.
        /// </remarks>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // The tracker is created on first access and subscribed once, so every setter can
                // use ChangeTracker without a null check.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the subscription from the old tracker to the new one, so the handler stays
                // attached to the current tracker only.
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
        private ObjectChangeTracker _changeTracker;



        #endregion IObjectWithChangeTracker Members


        #region Change Tracking Methods


        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #endregion Change Tracking Methods


        #region Serialization Handlers

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Checks the field rather than the property, so serializing does not create a tracker.
            if (_changeTracker != null)
            {
                // Original values that are themselves tracked objects (replaced navigation
                // targets) are dropped before serialization. Keys are collected first because
                // removing entries inside the foreach would break the enumeration.
                List<string> keysRemove = new List<string>();
                foreach (var o in ChangeTracker.OriginalValues)
                {
                    if (o.Value is IObjectWithChangeTracker)
                    {
                        keysRemove.Add(o.Key);
                    }
                }

                keysRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }

        /// <summary>
        /// True between OnDeserializing and OnDeserialized. While it is set, the key and navigation
        /// setters skip their cross-updates, so members can arrive in any order without one
        /// clearing another.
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
            // The deserialized tracker is re-pointed to this instance. The flag is then cleared
            // before tracking is enabled, so later setter calls are recorded and kept in sync.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        #endregion Serialization Handlers


        #region ForAllPertner


        /// <summary>
        /// Nesting depth of BeginUpdate calls. oldChangeTrackingEnabled holds the tracking setting
        /// captured by the outermost BeginUpdate.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled;


        /// <summary>
        /// Begins the update.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the setting and stops tracking. Begin, Begin, End, End
            // stops tracking once and restores the first captured value after the last End.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Ends the update.
        /// </summary>
        public virtual void EndUpdate()
        {
            // Only the End that returns the depth to zero restores the setting captured by the
            // outermost BeginUpdate.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }



        /// <summary>
        /// Gets a value indicating whether this instance is lock update.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is lock update; otherwise, <c>false</c>.
        /// </value>
        public bool IsLockUpdate
        {
            // True from the outermost BeginUpdate until its matching EndUpdate.
            get { return lockUpdate != 0; }
        }

        #endregion ForAllPertner


        #endregion ChangeTracking
	}
}
