/*
 * Maps one row of the SYS_CUSTOMIZEAVAILABLE table onto a self-tracking object that data-contract
 * serialization can carry. Each mapped property setter does four things in order: it raises
 * PropertyChanging, records the old value in an ObjectChangeTracker that is created on first use,
 * stores the new value, and raises PropertyChanged. Raising PropertyChanged also moves the tracker
 * to Modified unless it is Added or Deleted. Before serializing, the callbacks remove tracked
 * original values that are themselves tracked objects; after deserializing, they reattach the
 * tracker and enable it. Nested BeginUpdate/EndUpdate calls switch tracking off for the span of a
 * bulk edit and then restore it, and the data-type members convert between the stored integer
 * code, the FieldDataType enum and its name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Timers;
using ZENSANIA.BasicHelpers;
using ZENSANIA.DataTransfer;
using Z.ExtensionMethods;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    /// <summary>
    /// Only members marked DataMember take part in data-contract serialization. The public
    /// underscore fields and the unmarked helper properties are therefore left out of it.
    /// </summary>
    [DataContract]
	[DatabaseTableMapping("SYS_CUSTOMIZEAVAILABLE")]
	public class SystemViewColumnTemplateItem
		: IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields


    {
        /// <summary>
        /// Cache behind FieldDataTypeAsString; null means the text has not been computed yet.
        /// </summary>
        private string _fieldDataTypeAsString;

        private ISystemViewColumnTemplateItemsRepository systemViewColumnTemplateItemsRepository;

        #region Declarations

			/// <summary>
			/// These public backing fields carry the same column mappings as their properties.
			/// Writing a field directly raises no events and records no original value.
			/// </summary>
			[DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEAVAILABLE_ID", IsPrimaryKey = true)]
			public Guid _SystemViewColumnTemplateItemID ;

			[DatabaseFieldMapping(DbField = "MODNAME")]
			[DatabaseFieldSize(50)]
			public string _ModuleName;

			[DatabaseFieldMapping(DbField = "CLASSNAME")]
			[DatabaseFieldSize(500)]
			public string _ClassName;

			[DatabaseFieldMapping(DbField = "PROPERTYNAME")]
			[DatabaseFieldSize(500)]
			public string _PropertyPath;

			[DatabaseFieldMapping(DbField = "TABNAME")]
			[DatabaseFieldSize(50)]
			public string _TableName;

			[DatabaseFieldMapping(DbField = "FIELDNAME")]
			[DatabaseFieldSize(50)]
			public string _FieldName;

		[DatabaseFieldMapping(DbField = "POSI")]
		public int? _SequentialNumber;

			[DatabaseFieldMapping(DbField = "RULE")]
			[DatabaseFieldSize(500)]
			public string _Rule;

			[DatabaseFieldMapping(DbField = "COMMENT")]
			[DatabaseFieldSize(500)]
			public string _Comment;

		[DatabaseFieldMapping(DbField = "DATATYP")]
		public int? _FieldDataTypeCode;

		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? _CreateDate;

		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? _ModifyDate;

		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? _Creator;

		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? _Modifier;
		
		[DatabaseFieldMapping(DbField = "VIEWONLY")]
		public int? _IsViewOnly;
		
		[DatabaseFieldMapping(DbField = "NACHKOMMASTELLEN")]
		public int? _Digits;
		
		[DatabaseFieldMapping(DbField = "FIXED")]
		public int? _Fixed;

			[DatabaseFieldMapping(DbField = "STATUS")]
			[DatabaseFieldSize(5)]
			public string _Status;
		[DatabaseFieldMapping(DbField = "FIELDCATEGORY")]
		public int? _FieldCategory;
		[DatabaseFieldMapping(DbField = "SYSCODE_FUNC_TYPE")]
		public int? _SysCodeFunctionType;

		/// <summary>
		/// These two have no column mapping, but their properties are DataMember and are tracked
		/// like the mapped ones.
		/// </summary>
		public string _CreatorName;

		public string _ModifierName;

		#endregion




		#region additional fields

		/// <summary>
		/// The getter returns null for Unknown, which covers a null code or an undefined one, and
		/// otherwise returns the enum member's name. The setter accepts either a number or a name.
		/// </summary>
		public string FieldDataTypeName
		{
			get
			{
				return FieldDataType == ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType.Unknown ? null : FieldDataType.ToString();
			}
			set
			{
				// Null, empty or whitespace input clears the stored code.
				if (string.IsNullOrWhiteSpace(value))
				{
					FieldDataTypeCode = null;
					return;
				}

				int asInteger;

				// A digit string is tried first and kept only when it names a defined enum value.
				// Otherwise the text goes to the case-insensitive name parse below, and a failed
				// parse also clears the code.
				if (int.TryParse(value, out asInteger) && Enum.IsDefined(typeof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType), asInteger))
					FieldDataTypeCode = asInteger;
				else
				{
					ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType dataType;

					// Trim() is needed because we replaced the "/" with a "_" but there are some
					// that still have a space afterwards
					if (Enum.TryParse(value.Trim(), true, out dataType))
						FieldDataTypeCode = (int)dataType;
					else
						FieldDataTypeCode = null;
				}
			}
		}

		/// <summary>
		/// Derived only from FieldDataTypeCode, with no field of its own. A null code or one the
		/// enum does not define reads as Unknown.
		/// </summary>
		public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType FieldDataType
		{
			get
			{
				if (FieldDataTypeCode.HasValue && Enum.IsDefined(typeof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType), FieldDataTypeCode.Value))
					return (ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType)FieldDataTypeCode.Value;

				return ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType.Unknown;
			}
		}

		/// <summary>
		/// Maps the enum to a .NET type through FieldDataTypeHelper, so an Unknown data type goes
		/// through that helper as well.
		/// </summary>
		public Type FieldType => FieldDataTypeHelper.GetFieldDataType(FieldDataType);

        /// <summary>
        /// Null parts become empty in the concatenation, so TableName "T" with a null FieldName
        /// gives "T.".
        /// </summary>
        public override string ToString()
        {
            return TableName + "." + FieldName;
        }

		/// <summary>
		/// The term wins when it is non-null, then PropertyPath. If both are null the result is "",
		/// so callers never get null.
		/// </summary>
		public string GetTermID(string term = null)
		{
			return (term ?? PropertyPath) ?? string.Empty;
		}

        /// <summary>
        /// These two are neither mapped nor serialized, and setting them does not touch the change
        /// tracker.
        /// </summary>
        public string FormattedAndCheckedPropertyName { get; set; }
        public string CurrentDescription { get; set; }

        public string FieldDataTypeAsString
        {
            get
            {
                // Computed once on first read. Later reads return the cached text, even after
                // FieldDataTypeCode changes.
                if (_fieldDataTypeAsString == null)
                {
                    _fieldDataTypeAsString = FieldDataType.ToString();
                    // Every occurrence of "Nullable" is removed from the enum name.
                    _fieldDataTypeAsString = _fieldDataTypeAsString.Replace("Nullable", string.Empty);
                }
                return _fieldDataTypeAsString;
            }
        }
		#endregion

		/// <summary>
		/// The change tracker stays null until ChangeTracker is first read.
		/// </summary>
		public SystemViewColumnTemplateItem()
		{
		}

        /// <summary>
        /// Runs the parameterless constructor first, then keeps the given repository for the
        /// property below.
        /// </summary>
        public SystemViewColumnTemplateItem(ISystemViewColumnTemplateItemsRepository systemViewColumnTemplateItemsRepository) : this()
        {
            this.systemViewColumnTemplateItemsRepository = systemViewColumnTemplateItemsRepository;
        }


        public ISystemViewColumnTemplateItemsRepository SystemViewColumnTemplateItemsRepository
        {
            get { return systemViewColumnTemplateItemsRepository; }
            set { systemViewColumnTemplateItemsRepository = value; }
        }

		#region Primitive Properties


		/// <summary>
		/// A key change is allowed only while tracking is off or the object is Added. Otherwise
		/// PropertyChanging has already fired when InvalidOperationException is thrown, and the
		/// field keeps its old value. Unlike the other setters, this one records no original value.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEAVAILABLE_ID", IsPrimaryKey = true)]
		public Guid SystemViewColumnTemplateItemID{ get { return _SystemViewColumnTemplateItemID; } set { if (_SystemViewColumnTemplateItemID != value) { SendPropertyChanging("SystemViewColumnTemplateItemID"); if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added) { throw new InvalidOperationException("The property '" + "SystemViewColumnTemplateItemID" + "' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state."); } _SystemViewColumnTemplateItemID = value; SendPropertyChanged("SystemViewColumnTemplateItemID"); } } }

		/// <summary>
		/// This setter pattern repeats for every property below. It does nothing when the value is
		/// equal (strings compare by content, nullables by value). Otherwise the original value is
		/// recorded before assignment, so the tracker holds the pre-edit value.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "MODNAME")]
		[DatabaseFieldSize(50)]
		public string ModuleName
		{ get { return _ModuleName; } set { if (_ModuleName != value) { SendPropertyChanging("ModuleName"); ChangeTracker.RecordOriginalValue("ModuleName", _ModuleName); _ModuleName = value; SendPropertyChanged("ModuleName"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "CLASSNAME")]
		[DatabaseFieldSize(500)]
		public string ClassName
		{ get { return _ClassName; } set { if (_ClassName != value) { SendPropertyChanging("ClassName"); ChangeTracker.RecordOriginalValue("ClassName", _ClassName); _ClassName = value; SendPropertyChanged("ClassName"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "PROPERTYNAME")]
		[DatabaseFieldSize(500)]
		public string PropertyPath
		{ get { return _PropertyPath; } set { if (_PropertyPath != value) { SendPropertyChanging("PropertyPath"); ChangeTracker.RecordOriginalValue("PropertyPath", _PropertyPath); _PropertyPath = value; SendPropertyChanged("PropertyPath"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "TABNAME")]
		[DatabaseFieldSize(50)]
		public string TableName
		{ get { return _TableName; } set { if (_TableName != value) { SendPropertyChanging("TableName"); ChangeTracker.RecordOriginalValue("TableName", _TableName); _TableName = value; SendPropertyChanged("TableName"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "FIELDNAME")]
		[DatabaseFieldSize(50)]
		public string FieldName
		{ get { return _FieldName; } set { if (_FieldName != value) { SendPropertyChanging("FieldName"); ChangeTracker.RecordOriginalValue("FieldName", _FieldName); _FieldName = value; SendPropertyChanged("FieldName"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "POSI")]
		public int? SequentialNumber
		{ get { return _SequentialNumber; } set { if (_SequentialNumber != value) { SendPropertyChanging("SequentialNumber"); ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber); _SequentialNumber = value; SendPropertyChanged("SequentialNumber"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "RULE")]
		[DatabaseFieldSize(500)]
		public string Rule
		{ get { return _Rule; } set { if (_Rule != value) { SendPropertyChanging("Rule"); ChangeTracker.RecordOriginalValue("Rule", _Rule); _Rule = value; SendPropertyChanged("Rule"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "COMMENT")]
		[DatabaseFieldSize(500)]
		public string Comment
		{ get { return _Comment; } set { if (_Comment != value) { SendPropertyChanging("Comment"); ChangeTracker.RecordOriginalValue("Comment", _Comment); _Comment = value; SendPropertyChanged("Comment"); } } }

		/// <summary>
		/// Single store for the data type; FieldDataType, FieldDataTypeName and FieldType all read
		/// from it.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField = "DATATYP")]
		public int? FieldDataTypeCode
		{ get { return _FieldDataTypeCode; } set { if (_FieldDataTypeCode != value) { SendPropertyChanging("FieldDataTypeCode"); ChangeTracker.RecordOriginalValue("FieldDataTypeCode", _FieldDataTypeCode); _FieldDataTypeCode = value; SendPropertyChanged("FieldDataTypeCode"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_DATE")]
		public DateTime? CreateDate
		{ get { return _CreateDate; } set { if (_CreateDate != value) { SendPropertyChanging("CreateDate"); ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate); _CreateDate = value; SendPropertyChanged("CreateDate"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_DATE")]
		public DateTime? ModifyDate
		{ get { return _ModifyDate; } set { if (_ModifyDate != value) { SendPropertyChanging("ModifyDate"); ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate); _ModifyDate = value; SendPropertyChanged("ModifyDate"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "REC_USER")]
		public Guid? Creator
		{ get { return _Creator; } set { if (_Creator != value) { SendPropertyChanging("Creator"); ChangeTracker.RecordOriginalValue("Creator", _Creator); _Creator = value; SendPropertyChanged("Creator"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "CHG_USER")]
		public Guid? Modifier
		{ get { return _Modifier; } set { if (_Modifier != value) { SendPropertyChanging("Modifier"); ChangeTracker.RecordOriginalValue("Modifier", _Modifier); _Modifier = value; SendPropertyChanged("Modifier"); } } }
		
		[DataMember]
		[DatabaseFieldMapping(DbField = "VIEWONLY")]
		public int? IsViewOnly
		{ get { return _IsViewOnly; } set { if (_IsViewOnly != value) { SendPropertyChanging("IsViewOnly"); ChangeTracker.RecordOriginalValue("IsViewOnly", _IsViewOnly); _IsViewOnly = value; SendPropertyChanged("IsViewOnly"); } } }
		
		[DataMember]
		[DatabaseFieldMapping(DbField = "NACHKOMMASTELLEN")]
		public int? Digits
		{ get { return _Digits; } set { if (_Digits != value) { SendPropertyChanging("Digits"); ChangeTracker.RecordOriginalValue("Digits", _Digits); _Digits = value; SendPropertyChanged("Digits"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "FIXED")]
		public int? Fixed
		{ get { return _Fixed; } set { if (_Fixed != value) { SendPropertyChanging("Fixed"); ChangeTracker.RecordOriginalValue("Fixed", _Fixed); _Fixed = value; SendPropertyChanged("Fixed"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "STATUS")]
		[DatabaseFieldSize(5)]
		public string Status
		{ get { return _Status; } set { if (_Status != value) { SendPropertyChanging("Status"); ChangeTracker.RecordOriginalValue("Status", _Status); _Status = value; SendPropertyChanged("Status"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "FIELDCATEGORY")]
        public int? FieldCategory
		{ get { return _FieldCategory; } set { if (_FieldCategory != value) { SendPropertyChanging("FieldCategory"); ChangeTracker.RecordOriginalValue("FieldCategory", _FieldCategory); _FieldCategory = value; SendPropertyChanged("FieldCategory"); } } }

		[DataMember]
		[DatabaseFieldMapping(DbField = "SYSCODE_FUNC_TYPE")]
        public int? SysCodeFunctionType
		{ get { return _SysCodeFunctionType; } set { if (_SysCodeFunctionType != value) { SendPropertyChanging("SysCodeFunctionType"); ChangeTracker.RecordOriginalValue("SysCodeFunctionType", _SysCodeFunctionType); _SysCodeFunctionType = value; SendPropertyChanged("SysCodeFunctionType"); } } }

		/// <summary>
		/// Serialized and change-tracked even though it maps to no column.
		/// </summary>
		[DataMember]
		public string CreatorName
{ get { return _CreatorName; } set { if (_CreatorName != value) { SendPropertyChanging("CreatorName"); ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName); _CreatorName = value; SendPropertyChanged("CreatorName"); } } }

		[DataMember]
		public string ModifierName
{ get { return _ModifierName; } set { if (_ModifierName != value) { SendPropertyChanging("ModifierName"); ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName); _ModifierName = value; SendPropertyChanged("ModifierName"); } } }

		#endregion


		#region Foreign Key Properties

		#endregion

		#region Foreign Keys

		#endregion

		#region INotifyPropertyChanged Members

		/// <summary>
		/// The explicit add/remove wraps a private field so that the NonSerialized attribute can
		/// apply to the handler list.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

        [field: NonSerialized]
		private event PropertyChangedEventHandler _propertyChanged;
		/// <summary>
		/// The state changes before subscribers are notified, so handlers already see the updated
		/// state. For example, an Unchanged object becomes Modified, while an Added object stays
		/// Added. This happens whether or not ChangeTrackingEnabled is set.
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

		/// <summary>
		/// Notifies listeners without touching the tracker state.
		/// </summary>
		protected virtual void SendNavigationPropertyChanged(String propertyName)
		{
			if (_propertyChanged != null)
			{
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#region INotifyPropertyChanging Members

		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}

        [field: NonSerialized]
		private event PropertyChangingEventHandler _propertyChanging;
	    /// <summary>
	    /// Only raises the event; it records nothing and changes no state.
	    /// </summary>
	    protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((_propertyChanging != null))
			{
				_propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		#endregion

		#region ChangeTracking

		#region ObjectState

        /// <summary>
        /// Order 1000 places the tracker after the other members in serialized output.
        /// </summary>
        [DataMember(Order=1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Created lazily, so reading this property (which every setter does) always yields
				// a tracker wired to HandleObjectStateChanging.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}

				return _changeTracker;
			}
			set
			{
				// The handler is moved from the old tracker to the new one, so it stays attached
				// to the current tracker only; a null value just detaches it.
				if (_changeTracker != null)
					_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;

				_changeTracker = value;

				if (_changeTracker != null)
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
			}
		}
		private ObjectChangeTracker _changeTracker;

		/// <summary>
		/// Subscribed to ObjectStateChanging but does nothing, so state changes need no extra
		/// handling here.
		/// </summary>
		void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
		{
		}
		#endregion

		#region Serialization
		/// <summary>
		/// Clean up the change tracker items that cannot be serialized
		/// </summary>
		/// <param name="context"></param>
		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			// Without a tracker there are no original values to trim.
			if (_changeTracker == null)
				return;

			// Keys are collected first so that OriginalValues is not modified while it is being
			// enumerated.
			var watch = new List<string>();

			foreach (var item in ChangeTracker.OriginalValues)
			{
				if (item.Value is IObjectWithChangeTracker)
				{
					watch.Add(item.Key);
				}
			}
			// Only original values that are themselves tracked objects are dropped; scalar
			// originals are kept and travel with the tracker.
			watch.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
		}

		/// <summary>
		/// True between the deserializing and deserialized callbacks.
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
			// The deserialized tracker is given this instance back as its owner, and then tracking
			// is switched on, whatever its state was when it was serialized.
			_changeTracker.Owner = this;
			IsDeserializing = false;

			ChangeTracker.ChangeTrackingEnabled = true;
		}

		#endregion

		#endregion

		#region Update Methods

		/// <summary>
		/// Mehode to lock updates for changing "state" of entity. If lock update = 0 entity will be tracke and its old state will be saved.
		/// </summary>
		public virtual void BeginUpdate()
		{
			// The counter makes calls nest, and only the outermost call saves the tracking flag
			// and stops tracking. For example, Begin, Begin, End, End goes 0→1→2→1→0, and tracking
			// is restored only on the final End.
			if (lockUpdate++ == 0)
			{
				this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
		}

		/// <summary>
		/// This method will restore the "State" of entity.
		/// </summary>
		public virtual void EndUpdate()
		{
			// Each EndUpdate must pair with an earlier BeginUpdate. The saved flag is restored
			// when the count returns to zero.
			if (--lockUpdate == 0)
			{
				this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
			}
		}

		/// <summary>
		/// True while any BeginUpdate is still waiting for its EndUpdate.
		/// </summary>
		public bool IsLockUpdate
		{
			get
			{
				return this.lockUpdate != 0;
			}
		}

		private int lockUpdate = 0;
		/// <summary>
		/// The tracking setting captured by the outermost BeginUpdate.
		/// </summary>
		private bool oldChangeTrackingEnabled;

		#endregion
	}
}
