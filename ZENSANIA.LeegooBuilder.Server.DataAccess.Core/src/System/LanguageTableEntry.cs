/*
 * Defines an entity that maps one row of SYS_LOCALISATION, holding a language and a term linked to
 * a header row, plus a container type for lists of it. Setters raise PropertyChanging, save the
 * old value in a lazily created ObjectChangeTracker, assign the value, and raise PropertyChanged,
 * which marks the tracker Modified. The foreign key LocalisationHeaderID and the
 * LanguageTableHeaderItem navigation keep each other in step. Assigning a header copies its key,
 * and changing the key to one the current header lacks clears the header. Serialization hooks and
 * the nestable BeginUpdate/EndUpdate pair manage tracking around those edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Resources;
using ZENSANIA.LeegooBuilder.Server.DataAccess;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	#region LanguageTableEntry

	/// <summary>
	/// Row entity for the localisation table; besides its own key, it carries the foreign key of
	/// its header.
	/// </summary>
	[global::System.Runtime.Serialization.DataContract]
	[DatabaseTableMapping("SYS_LOCALISATION")]
	public class LanguageTableEntry : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
	{

		#region Private fields

		/// <summary>
		/// Repository supplied through the constructor or the property; no member in this class
		/// uses it.
		/// </summary>
		private ILanguageTableEntriesRepository languageTableEntriesRepository;
		/// <summary>
		/// Public backing fields with mapping attributes; writing them directly skips
		/// notifications, tracking and the key/navigation sync.
		/// </summary>
		[DatabaseFieldMapping(DbField = "SYS_LOCALISATION_ID", IsPrimaryKey = true)]
		public Guid _LocalisationID;
		[DatabaseFieldMapping(DbField = "SYS_LOCALISATIONKP_ID")]
		public Guid _LocalisationHeaderID;
		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DatabaseFieldSize(15)]
		public string _Language;
		[DatabaseFieldMapping(DbField = "TERM")]
		[DatabaseFieldSize(2000)]
		public string _Term;
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
		[DatabaseFieldMapping(DbField = "STATUS")]
		public int? _Status;
		public string _CreatorName;
		public string _ModifierName;
		/// <summary>
		/// Navigation to the header; it has no DataMember, so the data contract serializer does not
		/// write it.
		/// </summary>
		private LanguageTableHeaderItem _LanguageTableHeaderItem;
		/// <summary>
		/// Created on first read of ChangeTracker, or set through its setter or by deserialization.
		/// </summary>
		private ObjectChangeTracker _changeTracker;

		#endregion
		
		#region Construction and Initialization

		public LanguageTableEntry()
		{
		}

		public LanguageTableEntry(ILanguageTableEntriesRepository languageTableEntriesRepository) : this()
		{
			LanguageTableEntriesRepository = languageTableEntriesRepository;
		}

		public ILanguageTableEntriesRepository LanguageTableEntriesRepository
		{
		  get {return languageTableEntriesRepository;}
		  set {languageTableEntriesRepository = value;}
		}
		
		#endregion
		#region Public Properties

		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "SYS_LOCALISATION_ID", IsPrimaryKey = true)]
		public Guid LocalisationID
		{
			get { return _LocalisationID; }
			set
			{
				if (_LocalisationID != value)
				{
					SendPropertyChanging("LocalisationID");
					
					// The key may change only while the object is untracked or Added; otherwise
					// this throws after PropertyChanging was raised and the field keeps its old
					// value.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) 
					{
						throw new InvalidOperationException("The property 'LocalisationID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					}
					
					_LocalisationID = value;
					SendPropertyChanged("LocalisationID");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "SYS_LOCALISATIONKP_ID")]
		public Guid LocalisationHeaderID
		{
			get { return _LocalisationHeaderID; }
			set
			{
				if (_LocalisationHeaderID != value)
				{
					SendPropertyChanging("LocalisationHeaderID");
					// The old key is recorded before any navigation change, so the tracker holds
					// the key from before this assignment.
					ChangeTracker.RecordOriginalValue("LocalisationHeaderID", _LocalisationHeaderID);
					// Skipped while deserializing, so restoring the key from the stream never
					// clears a navigation.
					if (!IsDeserializing)
					{
						if (LanguageTableHeaderItem != null)
						{
							// A header whose key differs from the new value no longer matches. For
							// example, with a header of key A attached, assigning B clears the
							// navigation, while assigning A again keeps it.
							if (LanguageTableHeaderItem.LocalisationHeaderID != value)
							{
								// Goes through the navigation setter, which records the dropped
								// header as an original value when tracking is on; because the new
								// value is null, that setter does not write the key back.
								LanguageTableHeaderItem = null;
							}
						}
					}
					_LocalisationHeaderID = value;
					SendPropertyChanged("LocalisationHeaderID");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "SPRACHE")]
		[DatabaseFieldSize(15)]
		public string Language
		{
			get { return _Language; }
			set
			{
				if (_Language != value)
				{
					SendPropertyChanging("Language");
					// Captured before overwriting, so the tracker receives the previous language;
					// the remaining scalar setters follow the same order.
					ChangeTracker.RecordOriginalValue("Language", _Language);
					_Language = value;
					SendPropertyChanged("Language");
				}
			}
		}
		
		[global::System.Runtime.Serialization.DataMember]
		[DatabaseFieldMapping(DbField = "TERM")]
		[DatabaseFieldSize(2000)]
		public string Term
		{
			get { return _Term; }
			set
			{
				if (_Term != value)
				{
					SendPropertyChanging("Term");
					ChangeTracker.RecordOriginalValue("Term", _Term);
					_Term = value;
					SendPropertyChanged("Term");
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
		[DatabaseFieldMapping(DbField = "STATUS")]
		public int? Status
		{
			get { return _Status; }
			set
			{
				if (_Status != value)
				{
					SendPropertyChanging("Status");
					ChangeTracker.RecordOriginalValue("Status", _Status);
					_Status = value;
					SendPropertyChanged("Status");
				}
			}
		}
		
		/// <summary>
		/// CreatorName and ModifierName have no column mapping but still mark the object Modified
		/// when changed.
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
		
		public virtual LanguageTableHeaderItem LanguageTableHeaderItem
		{
		   get { return _LanguageTableHeaderItem; }
		   set
		   {
				// Compared by reference, so only a different instance, or a change to or from
				// null, runs the sync below.
				if (!ReferenceEquals(_LanguageTableHeaderItem, value))
				{
					var previousValue = _LanguageTableHeaderItem;
					SendPropertyChanging("LanguageTableHeaderItem");
					// Assigned before the key is copied, so when the key setter below checks the
					// navigation, it sees the new header and does not clear it.
					_LanguageTableHeaderItem = value;
					if (!IsDeserializing)
					{
						if (LanguageTableHeaderItem != null)
						{
							// Trace: the entry has key Y and is given a header with key X. The
							// field now holds the header; the key setter records Y, finds that the
							// header's key equals X, keeps it, and stores X.
							LocalisationHeaderID = _LanguageTableHeaderItem.LocalisationHeaderID;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// If the value being assigned equals the recorded original, the change
							// is undone and the record is removed; otherwise the previous header
							// is recorded.
							if (ChangeTracker.OriginalValues.ContainsKey("LanguageTableHeaderItem") && ChangeTracker.OriginalValues["LanguageTableHeaderItem"] == LanguageTableHeaderItem)
							{
								ChangeTracker.OriginalValues.Remove("LanguageTableHeaderItem");
							}
							else
							{
								ChangeTracker.RecordOriginalValue("LanguageTableHeaderItem", previousValue);
							}
							// A newly attached header that is not yet being tracked starts
							// tracking, so later edits to it are recorded too.
							if (LanguageTableHeaderItem != null && !LanguageTableHeaderItem.ChangeTracker.ChangeTrackingEnabled)
							{
								LanguageTableHeaderItem.StartTracking();
							}
						}
					}
					// Navigation notifier only, so the state is changed only by the key setter
					// when it runs.
					SendNavigationPropertyChanged("LanguageTableHeaderItem");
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
			// Unchanged becomes Modified, while Added and Deleted stay as they are, so a new entry
			// is still inserted and a deleted one is still deleted.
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
		/// Called immediately after the value of a navigation property has been changed.
		/// </summary>
		/// <param name="propertyName">The name of the changed property.</param>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			// Raises the event without touching the tracker state.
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
			// Raised before the field changes, so handlers can still read the old value.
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
				// First read creates a tracker owned by this object and subscribes to its state
				// events.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			set
			{
				// Unsubscribes from the outgoing tracker before adopting the new one, so only the
				// current tracker calls back.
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
		/// Attached to each tracker this object holds, but it takes no action.
		/// </summary>
		private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		}
		#endregion
		
		#region Serialization
		
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{                        
			// Returns early when no tracker exists, so serialization does not create one.
			if (_changeTracker == null) return;
			
			var removeList = new List<String>();
			foreach (var pair in ChangeTracker.OriginalValues)
			{
				// Removes originals that are tracked entities, such as a previous header recorded
				// by the navigation setter when it implements that interface, so only scalar
				// originals are written.
				if (pair.Value is IObjectWithChangeTracker)
				{
					removeList.Add(pair.Key);
				}
			}
			
			// Removal runs after the loop because changing the dictionary during enumeration
			// throws.
			removeList.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}
		
		/// <summary>
		/// Gets the flag indicating whether the object changes should be tracked.
		/// </summary>
		protected bool IsDeserializing { get; private set; }
		
		[OnDeserializing()]
		public void OnDeserializingMethod(StreamingContext context)
		{
			// Set before members are read, which makes the key setter skip its navigation check
			// during restore.
			IsDeserializing = true;
		}
		
		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Uses the field directly, so it depends on the tracker having been read from the
			// stream; the owner is set again to link the restored tracker to this object.
			_changeTracker.Owner = this;
			IsDeserializing = false;
			// Tracking is switched on after every deserialization, whatever its state was before.
			this.ChangeTracker.ChangeTrackingEnabled = true;
		}
		
		/// <summary>
		/// Depth of nested BeginUpdate calls; tracking is paused while it is above zero.
		/// </summary>
		int lockUpdate = 0;
		bool oldChangeTrackingEnabled;

		/// <summary>
		/// Locks in any operation except for reading a property.
		/// </summary>
		public virtual void BeginUpdate()
		{
			// Only the first call saves the tracking flag and stops tracking; inner calls only
			// raise the depth.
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
			// Only the call that returns the depth to zero restores the flag saved by the
			// outermost BeginUpdate.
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
			// True while at least one BeginUpdate is still open, or when the counter has gone
			// negative.
			get {return lockUpdate != 0; }
		}
		
			
		
		#endregion

		#endregion

	}

	#endregion

}
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	#region LanguageTableEntries
	#region Collections

	/// <summary>
	/// Typed container for localisation entries; its constructors only pass their arguments to the
	/// base container.
	/// </summary>
	public class LanguageTableEntries : LeegooBuilderContainer<LanguageTableEntry>
	{
		#region Constructors
		
		public LanguageTableEntries()
		{
		}
		
		public LanguageTableEntries(List<LanguageTableEntry> list)
			: base(list)
		{
		}

		public LanguageTableEntries(IEnumerable<LanguageTableEntry> collection)
			: base(collection)
		{
		}


		#endregion
	}
	#endregion

	#endregion
}
