/*
 * Persists one row of the KONFIG_ENTRY table and carries it across data-contract serialization
 * while recording edits in an ObjectChangeTracker. Each tracked property setter follows the same
 * order: raise PropertyChanging, record the old value, assign, then raise PropertyChanged, which
 * also marks the entity Modified. The ConfigurationItem and Lbuser navigations are kept in step
 * with their foreign keys ComponentID and CheckoutUserID. During deserialization, IsDeserializing
 * suspends that syncing until the tracker is reattached. BeginUpdate and EndUpdate pause tracking
 * for batches of changes and can be nested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Purchase;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration {
	[DatabaseTableMapping("KONFIG_ENTRY")]
	[DataContract()]
	public class ConfigEntry :  IConfigEntry, global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields {
	
		#region private member fields
	
		/// <summary>
		/// Set through the constructor or the ConfigEntriesRepository property; no other member of
		/// this class reads it.
		/// </summary>
		private IConfigEntriesRepository configEntriesRepository;
		/// <summary>
		/// The public backing fields repeat the column mappings of their properties. Assigning a
		/// field directly skips notification and change tracking.
		/// </summary>
		[DatabaseFieldMapping(DbField = "KONFIG_ENTRY_ID", IsPrimaryKey = true)] public Guid _EntryID;

		[DatabaseFieldMapping(DbField="KONFIG_BASE_ID")] public Guid? _ComponentID;

		[DatabaseFieldMapping(DbField = "DATST")] public DateTime? _CheckoutDate;

		[DatabaseFieldMapping(DbField="SYS_BENUTZER_ID")] public Guid? _CheckoutUserID;

		[DatabaseFieldMapping(DbField = "STATUS")] public int? _Status;

 		[DatabaseFieldMapping(DbField="DESCRIPTION")]	[DatabaseFieldSize(500)] public string _Description;

		[DatabaseFieldMapping(DbField="REC_DATE")] public DateTime? _CreateDate;

		[DatabaseFieldMapping(DbField="CHG_DATE")] public DateTime? _ModifyDate;

		[DatabaseFieldMapping(DbField="REC_USER")] public Guid? _Creator;

		[DatabaseFieldMapping(DbField="CHG_USER")] public Guid? _Modifier;
		/// <summary>
		/// These two name fields have no column mapping, unlike the Guid fields above them.
		/// </summary>
		public string _CreatorName;
		public string _ModifierName;
		private ConfigurationItem _ConfigurationItem;
		private LBUser _Lbuser;
		/// <summary>
		/// Created lazily by the ChangeTracker getter. lockUpdate counts nested BeginUpdate calls,
		/// and oldChangeTrackingEnabled keeps the tracking flag from before the outermost one.
		/// </summary>
		ObjectChangeTracker _changeTracker;
		int lockUpdate;
		bool oldChangeTrackingEnabled;
		#endregion

		#region public properties
		
		/// <summary>
		/// Alias that goes through the Creator setter, so it raises events and records original
		/// values under the name "Creator".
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
		
		/// <summary>
		/// True only when Status is 1. A null or any other value gives false, and Status 2 is
		/// reported by IsCheckedOutViewOnly instead.
		/// </summary>
		public bool IsCheckedOut
		{
			get { return Status == 1; }
		}

		public bool IsCheckedOutViewOnly
		{
			get { return Status == 2; }
		}

		public bool IsCheckedOutForEditing => IsCheckedOut;

		#region constructors
		
		public ConfigEntry()
		{ 
		}

		public ConfigEntry(IConfigEntriesRepository configEntriesRepository) : this()
		{
			this.configEntriesRepository = configEntriesRepository;
		}

		public IConfigEntriesRepository ConfigEntriesRepository
		{
			get { return configEntriesRepository; }
			set { configEntriesRepository = value; }
		}
		#endregion
		[DataMember()]
		[DatabaseFieldMapping(DbField = "KONFIG_ENTRY_ID", IsPrimaryKey = true)]

		public Guid EntryID
		{
			get
			{ 
				return _EntryID;
			}
			set
			{
				// PropertyChanging is raised before the key check, so listeners can get a Changing
				// event for a change that then throws. The key's old value is not recorded as an
				// original value.
				if(this._EntryID != value)
				{
					this.SendPropertyChanging("EntryID");
					if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
						throw new InvalidOperationException("The property 'EntryID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					this._EntryID = value;
					this.SendPropertyChanged("EntryID");
				}
			}
		}		

		[DataMember()]
		[DatabaseFieldMapping(DbField="KONFIG_BASE_ID")]

		public Guid? ComponentID
		{
			get
			{
				return _ComponentID;
			}
			set
			{ 
				if (_ComponentID != value)
				{	
					this.SendPropertyChanging("ComponentID");
					// The old value must be recorded before it is overwritten.
					this.ChangeTracker.RecordOriginalValue("ComponentID", _ComponentID);
					// Drops a loaded ConfigurationItem whose key no longer matches, so the
					// navigation and the foreign key never disagree. The check is skipped while
					// deserializing, because members arrive in an arbitrary order.
					if (!IsDeserializing && ConfigurationItem != null && ConfigurationItem.ComponentID != value)
						ConfigurationItem = null;
					this._ComponentID = value;
					this.SendPropertyChanged("ComponentID");
				}
			}
		}
		[DataMember()]
		[DatabaseFieldMapping(DbField="DATST")]

		public DateTime? CheckoutDate
		{
			get
			{
				return _CheckoutDate;
			}
			set
			{ 
				if (_CheckoutDate != value)
				{	
					this.SendPropertyChanging("CheckoutDate");
					this.ChangeTracker.RecordOriginalValue("CheckoutDate", _CheckoutDate);
					this._CheckoutDate = value;
					this.SendPropertyChanged("CheckoutDate");
				}
			}
		}
		[DataMember()]
		[DatabaseFieldMapping(DbField="SYS_BENUTZER_ID")]

		public Guid? CheckoutUserID
		{
			get
			{
				return _CheckoutUserID;
			}
			set
			{ 
				if (_CheckoutUserID != value)
				{	
					this.SendPropertyChanging("CheckoutUserID");
					this.ChangeTracker.RecordOriginalValue("CheckoutUserID", _CheckoutUserID);
					// Same syncing as for ComponentID: a loaded Lbuser with a different UserID is
					// cleared.
					if (!IsDeserializing && Lbuser != null && Lbuser.UserID != value)
						Lbuser = null;
					this._CheckoutUserID = value;
					this.SendPropertyChanged("CheckoutUserID");
				}
			}
		}
		[DataMember()]
		[DatabaseFieldMapping(DbField="STATUS")]

		public int? Status
		{
			get
			{
				return _Status;
			}
			set
			{ 
				if (_Status != value)
				{	
					this.SendPropertyChanging("Status");
					this.ChangeTracker.RecordOriginalValue("Status", _Status);
					this._Status = value;
					this.SendPropertyChanged("Status");
				}
			}
		}
		[DataMember()]
		[DatabaseFieldMapping(DbField="DESCRIPTION")]
		[DatabaseFieldSize(500)]

		public string Description
		{
			get
			{
				return _Description;
			}
			set
			{
				if(_Description != value)
				{
					this.SendPropertyChanging("Description");
					this.ChangeTracker.RecordOriginalValue("Description", _Description);
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
		[DataMember()]
		[DatabaseFieldMapping(DbField="REC_DATE")]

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
					this.SendPropertyChanging("CreateDate");
					this.ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
					this._CreateDate = value;
					this.SendPropertyChanged("CreateDate");
				}
			}
		}
		[DataMember()]
		[DatabaseFieldMapping(DbField="CHG_DATE")]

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
					this.SendPropertyChanging("ModifyDate");
					this.ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
					this._ModifyDate = value;
					this.SendPropertyChanged("ModifyDate");
				}
			}
		}
		[DataMember()]
		[DatabaseFieldMapping(DbField="REC_USER")]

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
					this.SendPropertyChanging("Creator");
					this.ChangeTracker.RecordOriginalValue("Creator", _Creator);
					this._Creator = value;
					this.SendPropertyChanged("Creator");
				}
			}
		}
		[DataMember()]
		[DatabaseFieldMapping(DbField="CHG_USER")]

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
					this.SendPropertyChanging("Modifier");
					this.ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
					this._Modifier = value;
					this.SendPropertyChanged("Modifier");
				}
			}
		}

		/// <summary>
		/// Tracked like the mapped properties even though no column mapping is declared here.
		/// </summary>
		[DataMember]
 		public string CreatorName { get { return _CreatorName; } set { if(_CreatorName != value) { this.SendPropertyChanging("CreatorName"); this.ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName); this._CreatorName = value; this.SendPropertyChanged("CreatorName"); } } }
		[DataMember]
 		public string ModifierName { get { return _ModifierName; } set { if(_ModifierName != value) { this.SendPropertyChanging("ModifierName"); this.ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName); this._ModifierName = value; this.SendPropertyChanged("ModifierName"); } } }
		#endregion
		#region associations
		
		/// <summary>
		/// Setting the navigation also rewrites ComponentID. Because the IDs then match, the
		/// ComponentID setter does not clear the navigation again. Assigning null resets
		/// ComponentID to null.
		/// </summary>
		public virtual ConfigurationItem ConfigurationItem
		{
			get { return _ConfigurationItem; }
			set
			{
				if (_ConfigurationItem != value)
				{
					this.SendPropertyChanging("ConfigurationItem");
					var oldValue = _ConfigurationItem;
					this._ConfigurationItem = value;
					if (!IsDeserializing)
					{
						if (this.ConfigurationItem != null)
						{
							ComponentID = this._ConfigurationItem.ComponentID;
						}
						else
						{
							ComponentID = default(Guid?);
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// If the new item is the recorded original, the change is treated as
							// undone and the entry is removed. Otherwise the previous item is
							// recorded.
							if (ChangeTracker.OriginalValues.ContainsKey("ConfigurationItem")
								&& (ChangeTracker.OriginalValues["ConfigurationItem"] == this.ConfigurationItem))
								ChangeTracker.OriginalValues.Remove("ConfigurationItem");
							else
								ChangeTracker.RecordOriginalValue("ConfigurationItem", oldValue);
							// The newly attached item starts tracking too, so edits made to it are
							// also captured.
							if (this.ConfigurationItem != null && !this.ConfigurationItem.ChangeTracker.ChangeTrackingEnabled)
								this.ConfigurationItem.StartTracking();
						}
					}
					// Navigation changes notify listeners without setting the Modified state; the
					// foreign key setter above already did that.
					this.SendNavigationPropertyChanged("ConfigurationItem");
				}
			}
		}

		/// <summary>
		/// Mirrors ConfigurationItem, keeping CheckoutUserID equal to Lbuser.UserID, or null when
		/// Lbuser is null.
		/// </summary>
		public virtual LBUser Lbuser
		{
			get { return _Lbuser; }
			set
			{
				if (_Lbuser != value)
				{
					this.SendPropertyChanging("Lbuser");
					var oldValue = _Lbuser;
					this._Lbuser = value;
					if (!IsDeserializing)
					{
						if (this.Lbuser != null)
						{
							CheckoutUserID = this._Lbuser.UserID;
						}
						else
						{
							CheckoutUserID = default(Guid?);
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							if (ChangeTracker.OriginalValues.ContainsKey("Lbuser")
								&& (ChangeTracker.OriginalValues["Lbuser"] == this.Lbuser))
								ChangeTracker.OriginalValues.Remove("Lbuser");
							else
								ChangeTracker.RecordOriginalValue("Lbuser", oldValue);
							if (this.Lbuser != null && !this.Lbuser.ChangeTracker.ChangeTrackingEnabled)
								this.Lbuser.StartTracking();
						}
					}
					this.SendNavigationPropertyChanged("Lbuser");
				}
			}
		}
		#endregion
		#region INotifyPropertyChanged implementation

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Any state other than Added or Deleted becomes Modified. For example, an Unchanged entity
		/// turns Modified on its first property change, while an Added one stays Added so it is
		/// still inserted.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if (ChangeTracker.State != ObjectState.Added &&
				ChangeTracker.State != ObjectState.Deleted)
			{
				ChangeTracker.State = ObjectState.Modified;
			}

			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));				
			}
		}
		#endregion

		#region INotifyPropertyChanging implementation

		public event PropertyChangingEventHandler PropertyChanging;
		protected virtual void SendPropertyChanging(String propertyName)
		{ 
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		#endregion
		#region IObjectWithChangeTracker implementation
		/// <summary>
		/// Order 1000 places the tracker after the entity's data members in the serialized
		/// contract.
		/// </summary>
		[DataMember(Order=1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Lazy creation also subscribes the state-change handler. The setter moves that
				// subscription from the old tracker to the new one.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			set
			{
				if (_changeTracker != null)
					_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
				_changeTracker = value;
				if (_changeTracker != null)
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
			}
		}

		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
			var newState = e.NewState;
		}
		#endregion
		
		/// <summary>
		/// Removes original values that are themselves tracked entities, so related object graphs
		/// are not serialized inside the tracker. Keys are collected first and removed afterwards
		/// to avoid changing the collection while it is being enumerated.
		/// </summary>
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			if (_changeTracker == null)
				return;
			var list = new List<string>();
			foreach (var item in ChangeTracker.OriginalValues)
			{
				if (item.Value is IObjectWithChangeTracker)
				{
					list.Add(item.Key);
				}
			}
			list.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}
		
		/// <summary>
		/// Set from the start to the end of deserialization. While it is true, the key and
		/// navigation setters only assign and skip syncing.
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
			// Reattaches the deserialized tracker to this instance before clearing the flag.
			// Tracking is then switched on, so later edits are recorded.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			ChangeTracker.ChangeTrackingEnabled = true;
		}
		/// <summary>
		/// Only the outermost call saves the current tracking flag and stops tracking. For example,
		/// with Begin, Begin, End, End, only the second End restores the saved flag. Every call
		/// must be paired with EndUpdate.
		/// </summary>
		public virtual void BeginUpdate()
		{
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
		/// True while at least one BeginUpdate has not yet been matched by EndUpdate.
		/// </summary>
		public bool IsLockUpdate
		{
			get { return (lockUpdate != 0); }
		}
	}

}
