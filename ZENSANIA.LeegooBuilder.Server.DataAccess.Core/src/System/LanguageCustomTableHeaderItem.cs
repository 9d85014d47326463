/*
 * Defines an entity that maps one row of SYS_CUSTOMLOCALISATIONKP, plus a container type for lists
 * of it. Each mapped value sits in a public field that its property wraps. Property setters raise
 * PropertyChanging, save the old value in a lazily created ObjectChangeTracker, assign the new
 * value, and then raise PropertyChanged, which also moves the tracker to Modified. Serialization
 * hooks strip entity-valued original values before writing and switch tracking on after reading.
 * BeginUpdate and EndUpdate form a nestable pair that pauses tracking until the outermost
 * EndUpdate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Resources;
using ZENSANIA.LeegooBuilder.Server.DataAccess;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	#region LanguageCustomTableHeaderItem

	/// <summary>
	/// Row entity for the custom header table; the interfaces it lists come from its notification
	/// events, its ChangeTracker property and the shared tracking and control-field contracts.
	/// </summary>
	[global::System.Runtime.Serialization.DataContract]
	[DatabaseTableMapping("SYS_CUSTOMLOCALISATIONKP")]
	public class LanguageCustomTableHeaderItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{

		#region Private fields

		/// <summary>
		/// Repository handed in through the constructor or the property; no member in this class
		/// reads it.
		/// </summary>
		private ILanguageCustomTableHeadersRepository languageCustomTableHeadersRepository;
		/// <summary>
		/// The backing fields are public and carry the same mapping attributes as their properties,
		/// so code that writes a field directly skips the notifications and the change tracking
		/// that the setters perform.
		/// </summary>
		[DatabaseFieldMapping(DbField = "SYS_CUSTOMLOCALISATIONKP_ID", IsPrimaryKey = true)]
		public Guid _LocalisationHeaderID;
		[DatabaseFieldMapping(DbField = "TERM_ID")]
		[DatabaseFieldSize(500)]
		public string _Description;
		[DatabaseFieldMapping(DbField = "OBJ_TYP")]
		[DatabaseFieldSize(20)]
		public string _ObjectType;
		[DatabaseFieldMapping(DbField = "PROPERTY")]
		[DatabaseFieldSize(10)]
		public string _Property;
		[DatabaseFieldMapping(DbField = "TRANSLATE_NOT")]
		public int? _DoNotTranslate;
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
		[DatabaseFieldMapping(DbField = "FUNCTION_NO")]
		public int? _FunctionNumber;
		/// <summary>
		/// Unlike the fields above, this one and the next have no database mapping, yet their
		/// properties still take part in change tracking.
		/// </summary>
		public string _CreatorName;
		public string _ModifierName;
		/// <summary>
		/// Navigation target; its setter compares by reference and records no original value.
		/// </summary>
		private LanguageCustomTableEntries _LanguageCustomTableEntries;
		/// <summary>
		/// Created on first read of ChangeTracker, or replaced through its setter or by
		/// deserialization.
		/// </summary>
		private ObjectChangeTracker _changeTracker;

		#endregion
		
		#region Construction and Initialization

		public LanguageCustomTableHeaderItem()
		{
		}

		/// <summary>
		/// Chains to the parameterless constructor and then only stores the repository.
		/// </summary>
		public LanguageCustomTableHeaderItem(ILanguageCustomTableHeadersRepository languageCustomTableHeadersRepository) : this()
		{
			LanguageCustomTableHeadersRepository = languageCustomTableHeadersRepository;
		}

		public ILanguageCustomTableHeadersRepository LanguageCustomTableHeadersRepository
		{
		  get {return languageCustomTableHeadersRepository;}
		  set {languageCustomTableHeadersRepository = value;}
		}
		
		#endregion
		#region Public Properties

		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "SYS_CUSTOMLOCALISATIONKP_ID", IsPrimaryKey = true)]
		public Guid LocalisationHeaderID
		{
			get { return _LocalisationHeaderID; }
			// Key setter: once the object is tracked, the key may change only while the state is
			// Added. For example, a tracked object in the Unchanged or Modified state throws here
			// after PropertyChanging has already been raised, and the field keeps its old value.
			set
			{
				if (_LocalisationHeaderID != value)
				{
					SendPropertyChanging("LocalisationHeaderID");
					
					// No original value is recorded for the key, because a change is only allowed
					// before the row exists in a tracked, non-Added state.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) 
					{
						throw new InvalidOperationException("The property 'LocalisationHeaderID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					
					_LocalisationHeaderID = value;
					SendPropertyChanged("LocalisationHeaderID");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "TERM_ID")]
		[DatabaseFieldSize(500)]
		public string Description
		{
			get { return _Description; }
			set
			{
				// Plain string inequality, so assigning an equal value raises no events and leaves
				// the tracker state as it is.
				if (_Description != value)
				{
					SendPropertyChanging("Description");
					// The original is captured before the field is overwritten, so the tracker
					// receives the old value; the same order is used by every setter below.
					ChangeTracker.RecordOriginalValue("Description", _Description);
					_Description = value;
					SendPropertyChanged("Description");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "OBJ_TYP")]
		[DatabaseFieldSize(20)]
		public string ObjectType
		{
			get { return _ObjectType; }
			set
			{
				if (_ObjectType != value)
				{
					SendPropertyChanging("ObjectType");
					ChangeTracker.RecordOriginalValue("ObjectType", _ObjectType);
					_ObjectType = value;
					SendPropertyChanged("ObjectType");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "PROPERTY")]
		[DatabaseFieldSize(10)]
		public string Property
		{
			get { return _Property; }
			set
			{
				if (_Property != value)
				{
					SendPropertyChanging("Property");
					ChangeTracker.RecordOriginalValue("Property", _Property);
					_Property = value;
					SendPropertyChanged("Property");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "TRANSLATE_NOT")]
		public int? DoNotTranslate
		{
			get { return _DoNotTranslate; }
			set
			{
				if (_DoNotTranslate != value)
				{
					SendPropertyChanging("DoNotTranslate");
					ChangeTracker.RecordOriginalValue("DoNotTranslate", _DoNotTranslate);
					_DoNotTranslate = value;
					SendPropertyChanged("DoNotTranslate");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? CreateDate
		{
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
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? ModifyDate
		{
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
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? Creator
		{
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
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? Modifier
		{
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
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "FUNCTION_NO")]
		public int? FunctionNumber
		{
			get { return _FunctionNumber; }
			set
			{
				if (_FunctionNumber != value)
				{
					SendPropertyChanging("FunctionNumber");
					ChangeTracker.RecordOriginalValue("FunctionNumber", _FunctionNumber);
					_FunctionNumber = value;
					SendPropertyChanged("FunctionNumber");
				}
			}
		}
		
		/// <summary>
		/// CreatorName and ModifierName are serialized but not mapped to a column, so tracking
		/// marks the object Modified even though no column changes.
		/// </summary>
		[global::System.Runtime.Serialization.DataMember]
		public string CreatorName
		{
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
		
		[global::System.Runtime.Serialization.DataMember]
		public string ModifierName
		{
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
		
		[global::System.Runtime.Serialization.DataMember]
		public virtual LanguageCustomTableEntries LanguageCustomTableEntries
		{
		   get { return _LanguageCustomTableEntries; }
		   set
		   {
				// Compared by reference, so an equal but distinct collection instance still counts
				// as a change.
				if (!ReferenceEquals(_LanguageCustomTableEntries, value))
				{
					SendPropertyChanging("LanguageCustomTableEntries");
					_LanguageCustomTableEntries = value;
					// Uses the navigation notifier, so replacing the collection does not move the
					// tracker to Modified.
					SendNavigationPropertyChanged("LanguageCustomTableEntries");
				}
			}
		}
			

		#endregion
		#region ChangeTracking
	
		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when a change is made to the value of a property of this object.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}
		private event PropertyChangedEventHandler _propertyChanged;
		
		/// <summary>
		/// Called immediately after the value of a property has been changed.
		/// </summary>
		/// <param name="propertyName">The name of the changed property.</param>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			// Only a state other than Added or Deleted is promoted to Modified. For example,
			// Unchanged becomes Modified, while a new (Added) object stays Added, so it is still
			// inserted rather than updated.
			if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
			{
				this.ChangeTracker.State = ObjectState.Modified;
			}				
		
			// Handlers are optional; without subscribers only the state change above happens.
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Called immediately after the value of a navigation property has been changed.
		/// </summary>
		/// <param name="propertyName">The name of the changed property.</param>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			// Unlike SendPropertyChanged, this leaves the tracker state untouched.
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
		
		#region INotifyPropertyChanging Members
		
		/// <summary>
		/// Occurs when a change is made to the value of a property of this object.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}
		private event PropertyChangingEventHandler _propertyChanging;
		
		/// <summary>
		/// Called when the value of a property is about to change.
		/// </summary>
		/// <remarks>Must be called before changing any property, including FK properties when changing the associated entity object.</remarks>
		/// <param name="propertyName">The name of the property that is about to change.</param>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			// Raised before the value changes, so handlers still see the old value.
			if (_propertyChanging != null)
			{
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));				
			}			
		}
		#endregion
	
		#region IObjectWithChangeTracker Members
		
		/// <summary>
		/// Gets the <see cref="ObjectChangeTracker"/> for this object.
		/// </summary>
		/// <value>Returns the <see cref="ObjectChangeTracker"/>.</value>
		/// <returns>The <see cref="ObjectChangeTracker"/> for this object.</returns>
		[global::System.Runtime.Serialization.DataMember(Order=1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Lazy creation means that reading ChangeTracker always yields a tracker, and that
				// the first read allocates one owned by this object.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			set
			{
				// Detaching from the old tracker before attaching to the new one prevents a
				// replaced tracker from still calling back into this object.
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
		/// Subscribed to every tracker this object holds, but it takes no action on a state change.
		/// </summary>
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		}
		#endregion
		
		#region Serialization
		
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{                        
			// Nothing to strip if no tracker was ever created; this also avoids creating one
			// during serialization.
			if (_changeTracker == null) return;
			
			var removeList = new List<String>();
			foreach (var pair in ChangeTracker.OriginalValues)
			{
				// Original values that are themselves tracked entities are dropped, so only scalar
				// originals are written with the tracker.
				if (pair.Value is IObjectWithChangeTracker)
				{
					removeList.Add(pair.Key);
				}
			}
			
			// Keys are collected first and removed afterwards, because removing entries from a
			// dictionary while enumerating it throws.
			removeList.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}
		
		/// <summary>
		/// Gets the flag indicating whether the object changes should be tracked.
		/// </summary>
		protected bool IsDeserializing { get; private set; }
		
		[OnDeserializing()]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// Raised before members are read, so setters that check IsDeserializing can tell
			// restored values apart from user edits.
			IsDeserializing = true;
		}
		
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Reads the field directly, so it relies on the tracker having been restored from the
			// stream as a data member; the owner link is set again because the tracker was read
			// separately from this object.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			// After a round trip, tracking is switched on regardless of its state before
			// serialization.
			this.ChangeTracker.ChangeTrackingEnabled = true;
		}
		
		/// <summary>
		/// Nesting depth of BeginUpdate calls; zero means not locked.
		/// </summary>
		int lockUpdate = 0;
		bool oldChangeTrackingEnabled;

		/// <summary>
		/// Locks in any operation except for reading a property.
		/// </summary>
		public virtual void BeginUpdate()
		{
			// Post-increment, so only the outermost call saves the tracking flag and stops
			// tracking. For example, Begin, Begin, End, End saves the flag once and restores it on
			// the final End.
			if (lockUpdate++ == 0)
			{
				oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
		}

		/// <summary>
		/// Unlocks all locked operation.
		/// </summary>
		public virtual void EndUpdate()
		{
			// Pre-decrement, so only the call that brings the depth back to zero restores the
			// saved flag; an EndUpdate without a matching BeginUpdate makes the counter negative.
			if (--lockUpdate == 0)
			{
				this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
			}
		}
		
		/// <summary>
		/// Returns true if an <see cref="BeginUpdate"/> method has been run without following <see cref="EndUpdate"/> method.
		/// </summary>
		public bool IsLockUpdate
		{
			// True for any nonzero depth.
			get {return lockUpdate != 0; }
		}
		
			
		
		#endregion

		#endregion

	}

	#endregion

}

#region Collections

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	/// <summary>
	/// Typed container for header items; each constructor only forwards to the base container.
	/// </summary>
	public class LanguageCustomTableHeaders : LeegooBuilderContainer<LanguageCustomTableHeaderItem>
	{
		#region Constructors
		
		public LanguageCustomTableHeaders()
		{
		}
		
		public LanguageCustomTableHeaders(List<LanguageCustomTableHeaderItem> list)
			: base(list)
		{
		}

		public LanguageCustomTableHeaders(IEnumerable<LanguageCustomTableHeaderItem> collection)
			: base(collection)
		{
		}


		#endregion
	}
}

#endregion
