/*
 * Maps one row of the SYS_BENUTZERGRP table, which links a user to a group through two nullable
 * Guid keys and also holds audit fields and a checksum. Each scalar setter raises
 * PropertyChanging, records the old value in the lazily created ObjectChangeTracker, stores the
 * new value and raises PropertyChanged. Raising PropertyChanged marks the object Modified unless
 * it is Added or Deleted. The Lbuser and LbuserGroup navigations are kept in step with UserID and
 * GroupID in both directions, except while IsDeserializing is set. Serialization hooks strip
 * object-valued originals before writing and re-enable tracking after reading, and
 * BeginUpdate/EndUpdate pause tracking in nestable pairs.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{

	
    /// <summary>
    /// Verknüpfung von Benutzer und Gruppe
    /// </summary>
	[DataContract]
	[IsScriptRelevant]
	[DatabaseTableMapping("SYS_BENUTZERGRP")]
    public class LBUsergroupAssignment : IChecksumProtected, ILBUsergroupAssignment, ICreatorModifier, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
		
		/// <summary>
		/// Backing fields are public and carry the same column mappings as their properties;
		/// assigning them directly skips the events, the original-value recording and the
		/// key/navigation syncing.
		/// </summary>
		[DatabaseFieldMapping(DbField = "SYS_BENUTZERGRP_ID", IsPrimaryKey = true)]
		public Guid _LBUsergroupAssignmentID;
			
		[DatabaseFieldMapping(DbField = "SYS_USERGROUP_ID")]
		public Guid? _GroupID;
			
		[DatabaseFieldMapping(DbField = "SYS_BENUTZER_ID")]
		public Guid? _UserID;
			
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;
			
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;
			
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
			
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
			
		[DatabaseFieldMapping(DbField = "CHECKSUM")]
		[DatabaseFieldSize(32)]
		public string _Checksum;
		
		/// <summary>
		/// _CreatorName and _ModifierName have no column mapping; their values travel only through
		/// the DataMember properties.
		/// </summary>
		public string _CreatorName;

		public string _ModifierName;
		/// <summary>
		/// Identifiziert vollständig einen Eintrag der Benutzergruppe
		/// 
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "SYS_BENUTZERGRP_ID", IsPrimaryKey = true)]
		public Guid LBUsergroupAssignmentID	{ 
			get { return _LBUsergroupAssignmentID; } 
			set 
			{ 
				// The key setter records no original value, unlike the scalar setters below; once
				// tracking is on, a change is rejected unless the state is Added, and
				// PropertyChanging has already been raised by then.
				if (_LBUsergroupAssignmentID != value) 
				{ 
					
                    SendPropertyChanging("LBUsergroupAssignmentID");  
					if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added) 
					{ 
						throw new InvalidOperationException("The property 'LBUsergroupAssignmentID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); 
					} 
					 _LBUsergroupAssignmentID = value;
					 SendPropertyChanged("LBUsergroupAssignmentID");
				} 
			} 
		}

		/// <summary>
		/// Primärschlüssel Systembenutzergruppe. Referenz auf Tabelle "LBUsergroup".
		/// 
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "SYS_USERGROUP_ID")]
		public Guid? GroupID	{ 
			get { return _GroupID; } 
			set 
			{ 
				// Lifted Guid? comparison: assigning null over null, or the same Guid again,
				// raises no events.
				if (_GroupID != value) 
				{ 
					
                    SendPropertyChanging("GroupID");  
					ChangeTracker.RecordOriginalValue("GroupID", _GroupID); 
					if (!IsDeserializing)
					{
						// A loaded group whose GroupID no longer matches is dropped. Its setter
						// re-enters this one with null, so changing A to X briefly stores null and
						// raises GroupID Changing and Changed twice before X is stored below.
						if (LbuserGroup != null)
						{
							if (LbuserGroup.GroupID != value)
							{
								LbuserGroup = null;
							}
						}
					} 
					 _GroupID = value;
					 SendPropertyChanged("GroupID");
				} 
			} 
		}

		/// <summary>
		/// Primärschlüssel Benutzer. Referenz auf Tabelle "LBUser".
		/// 
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "SYS_BENUTZER_ID")]
		public Guid? UserID	{ 
			get { return _UserID; } 
			set 
			{ 
				if (_UserID != value) 
				{ 
					
                    SendPropertyChanging("UserID");  
					ChangeTracker.RecordOriginalValue("UserID", _UserID); 
					if (!IsDeserializing)
					{
						// Same rule for the user navigation: a mismatched Lbuser is cleared, and
						// the navigation setter sets UserID to null before value is stored.
						if (Lbuser != null)
						{
							if (Lbuser.UserID != value)
							{
								Lbuser = null;
							}
						}
					} 
					 _UserID = value;
					 SendPropertyChanged("UserID");
				} 
			} 
		}

		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? CreateDate	{ 
			get { return _CreateDate; } 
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
		public DateTime? ModifyDate	{ 
			get { return _ModifyDate; } 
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

		/// <summary>
		/// Primärschlüssel des erzeugenden Anwenders. Referenz auf Tabelle "LBUser".
		/// 
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? Creator	{ 
			get { return _Creator; } 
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

		/// <summary>
		/// Primärschlüssel des Änderung-tätigenden Anwenders. Referenz auf Tabelle "LBUser".
		/// 
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? Modifier	{ 
			get { return _Modifier; } 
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

		/// <summary>
		/// Prüfsumme über Stammdaten-relevante Felder.
		/// 
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "CHECKSUM")]
		[DatabaseFieldSize(32)]
		public string Checksum	{ 
			get { return _Checksum; } 
			set 
			{ 
				if (_Checksum != value) 
				{ 
					
                    SendPropertyChanging("Checksum");  
					ChangeTracker.RecordOriginalValue("Checksum", _Checksum); 
					 _Checksum = value;
					 SendPropertyChanged("Checksum");
				} 
			} 
		}

		/// <summary>
		/// Name des erzeugenden Anwenders.
		/// 
		/// </summary>
		[DataMember]
		public string CreatorName	{ 
			get { return _CreatorName; } 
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

		/// <summary>
		/// Name des Änderung-tätigenden Anwenders.
		/// 
		/// </summary>
		[DataMember]
		public string ModifierName	{ 
			get { return _ModifierName; } 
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

		/// <summary>
		/// A new empty list is built on every read, so items added to the returned list are not
		/// kept.
		/// </summary>
		public List<string> AdditionalChecksums => new List<string>();
		

        /// <summary>
        /// Only GroupID and UserID, in that order, are returned as protected fields; audit fields
        /// and names are left out, so changing only those leaves this array unchanged.
        /// </summary>
        public object[] GetProtectedFields()
        {
            return new object[] { GroupID, UserID };
        }


		/// <summary>
		/// CreatorID and ModifierID go through the Creator and Modifier setters, so events and
		/// original values are recorded under the names Creator and Modifier.
		/// </summary>
		public Guid? CreatorID
		{
			get { return Creator; }
			set { Creator = value; }
		}
		public Guid? ModifierID
		{
			get { return Modifier; }
			set { Modifier = value; }
		}

        public LBUsergroupAssignment()
        {
        }
		/// <summary>
		/// LBUsergroupAssignment
		/// </summary>
		/// <param name="lBUsergroupAssignmentsRepository"></param>
		public LBUsergroupAssignment(ILBUsergroupAssignmentsRepository lBUsergroupAssignmentsRepository) : this()
		{
			// The repository is only held here; it has no DataMember, so it is not part of the
			// serialized contract.
			this.lBUsergroupAssignmentsRepository = lBUsergroupAssignmentsRepository;
		}
		
		private ILBUsergroupAssignmentsRepository lBUsergroupAssignmentsRepository;

		public ILBUsergroupAssignmentsRepository LBUsergroupAssignmentsRepository
		{
		    get { return lBUsergroupAssignmentsRepository;}
		    set { lBUsergroupAssignmentsRepository = value; }
		}
 
		/// <summary>
		/// Unlike LbuserGroup, this navigation has no DataMember, so a serialized assignment
		/// carries the user only as UserID.
		/// </summary>
		private LBUser _Lbuser;		/// <summary>
        /// Benutzer. Referenzierter Parent über FK (LBUsergroupAssignment.UserID) - LBUser.UserID.
        /// </summary>
		#pragma warning disable 612, 618 
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser Lbuser
		{
			get
			{
				return _Lbuser;
			}
			set 
			{
				// Casting to object forces a reference comparison, so any equality operator on
				// LBUser is not used.
				if((object)_Lbuser != (object)value)
				{
					SendPropertyChanging("Lbuser");
					ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser oldValue = _Lbuser;
					// The field is assigned before UserID is updated, so the UserID setter finds a
					// navigation whose UserID already matches and does not clear it again.
					_Lbuser = value;
					if(!this.IsDeserializing)
					{
						if(Lbuser != null)
						{
							UserID = _Lbuser.UserID;
						}
						else
						{
							// Clearing the navigation also clears the foreign key.
							UserID = default(Guid?);
						}
						if(this.ChangeTracker.ChangeTrackingEnabled)
						{
							// Original values are compared by reference. Setting the navigation
							// back to its recorded original removes the entry; any other change
							// records the previous parent.
							if (this.ChangeTracker.OriginalValues.ContainsKey("Lbuser")
								&& (this.ChangeTracker.OriginalValues["Lbuser"] == Lbuser))
							{
								// don't need to do anythign as we're just changing the value back to the original value
								// we have a record of for updating the database - remove it
								this.ChangeTracker.OriginalValues.Remove("Lbuser");
							}
							else
							{
								this.ChangeTracker.RecordOriginalValue("Lbuser", oldValue); 
							}
							// A newly attached parent that is not yet tracked starts tracking, so
							// its own changes are recorded too.
							if (Lbuser != null && !Lbuser.ChangeTracker.ChangeTrackingEnabled)
							{
								Lbuser.StartTracking();
							}
						}
					}
			 		// This raises only PropertyChanged; the Modified state comes from the UserID
			 		// setter, and only when the key actually changes.
			 		SendNavigationPropertyChanged("Lbuser");
				}
			}
		}
		#pragma warning restore 612, 618 
		private LBUsergroup _LbuserGroup;		/// <summary>
        /// Gruppe. Referenzierter Parent über FK (LBUsergroupAssignment.GroupID) - LBUsergroup.GroupID.
        /// </summary>
        [DataMember]
		#pragma warning disable 612, 618 
		public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsergroup LbuserGroup
		{
			get
			{
				return _LbuserGroup;
			}
			set 
			{
				// Same pattern as Lbuser: a reference check, the field assigned before GroupID is
				// synced, originals compared by reference, and an untracked parent started.
				if((object)_LbuserGroup != (object)value)
				{
					SendPropertyChanging("LbuserGroup");
					ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUsergroup oldValue = _LbuserGroup;
					_LbuserGroup = value;
					// During deserialization GroupID arrives as its own DataMember, so only the
					// field is set here.
					if(!this.IsDeserializing)
					{
						if(LbuserGroup != null)
						{
							GroupID = _LbuserGroup.GroupID;
						}
						else
						{
							GroupID = default(Guid?);
						}
						if(this.ChangeTracker.ChangeTrackingEnabled)
						{
							if (this.ChangeTracker.OriginalValues.ContainsKey("LbuserGroup")
								&& (this.ChangeTracker.OriginalValues["LbuserGroup"] == LbuserGroup))
							{
								// don't need to do anythign as we're just changing the value back to the original value
								// we have a record of for updating the database - remove it
								this.ChangeTracker.OriginalValues.Remove("LbuserGroup");
							}
							else
							{
								this.ChangeTracker.RecordOriginalValue("LbuserGroup", oldValue); 
							}
							if (LbuserGroup != null && !LbuserGroup.ChangeTracker.ChangeTrackingEnabled)
							{
								LbuserGroup.StartTracking();
							}
						}
					}
			 		SendNavigationPropertyChanged("LbuserGroup");
				}
			}
		}
		#pragma warning restore 612, 618 
		#region INotifyPropertyChanged implementation

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// This method sends a PropertyChanged event. It is called for all normal properties.
        /// You can override this method if you have a Model base class with its own INotifyPropertyChanged implementation.
        /// In this case, you can send the events through this instead of firing two events.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Any state other than Added or Deleted becomes Modified on a scalar change; a new or
            // deleted object keeps its state.
            if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }
            
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

		/// <summary>
		/// This sends a PropertyChanged event for navigation properties.
		/// </summary>
		/// <param name="propertyName"></param>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			// Navigation changes only notify listeners and never change ChangeTracker.State.
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
        
        #endregion

        #region INotifyPropertyChanging implementation

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        private event PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// This method sends a PropertyChanging event. It is called for all normal properties.
        /// You can override this method if you have a Model base class with its own INotifyPropertyChanging implementation.
        /// In this case, you can send the events through this instead of firing two events. 
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this._propertyChanging != null))
            {
                this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        
        #endregion
		
		#region Changetracking

		private ObjectChangeTracker _changeTracker;

		/// <summary>
		/// Order 1000 puts the tracker after the unordered members, so it is read after the scalar
		/// values, whose setters may already have created a tracker; the setter below then swaps
		/// that tracker out.
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Created on first access with the state-changing handler attached, so reading
				// ChangeTracker never returns null.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
				    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			set
			{
			    // The handler is moved from the old tracker to the new one, so only the current
			    // tracker is wired to this object.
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
        /// The handler is attached to every tracker but does nothing with the event.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

	    /// <summary>
		/// Called during serialization to remove original values that are themselves
		/// change-tracked objects from the change tracker.
		/// </summary>
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// Returns early, so serialization does not create a tracker that was never used.
			if (_changeTracker == null)
				return;

			var removeList = new List<String>();
			foreach (var originalValue in this.ChangeTracker.OriginalValues)
			{
				// Original values that are themselves IObjectWithChangeTracker objects are
				// dropped; other originals are written as recorded.
				var dataContractSerializable = originalValue.Value as IObjectWithChangeTracker;
				if (dataContractSerializable != null)
				{
					removeList.Add(originalValue.Key);
					continue;
				}
			}

			// Keys are collected first and removed afterwards because the collection is not
			// modified while it is being enumerated.
			removeList.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}

		protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Runs before any member is read, so the key and navigation setters skip their syncing
            // while values arrive in stream order.
            this.IsDeserializing = true;
        }
        
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
			// The deserialized tracker is bound back to this instance, and tracking is switched on
			// whatever its serialized flag was.
			_changeTracker.Owner = this;

            this.IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
		private int lockUpdate;

		private bool oldChangeTrackingEnabled;

		public virtual void BeginUpdate()
		{
			// Only the outermost BeginUpdate saves the current tracking flag and stops tracking.
			// For example, Begin, Begin, End, End keeps tracking off until the last End restores
			// the saved flag.
			if (this.lockUpdate++ == 0)
			{
				// stop change tracking if necessary
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
			}
		}
		public virtual void EndUpdate()
		{
			if (--this.lockUpdate == 0)
			{
				// re-enable the change tracking if necessary
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
		}
		public bool IsLockUpdate
		{
			get
			{
				return lockUpdate!=0;
			}
		}	
		#endregion		 
    }
}
