#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
	[global::System.Runtime.Serialization.DataContract()]
	[DatabaseTableMapping("SYS_LOG")]
	public class SystemEventLog : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IControlFields, IBaseControlFields
	{

		private ISystemEventLogsRepository systemEventLogsRepository;
		public SystemEventLog()
		{
		}


		public SystemEventLog(ISystemEventLogsRepository systemEventLogsRepository)
			: this()
		{
			this.systemEventLogsRepository = systemEventLogsRepository;
		}


		public ISystemEventLogsRepository SystemEventLogsRepository
		{
			get { return systemEventLogsRepository; }
			set { systemEventLogsRepository = value; }
		}


		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="SYS_LOG_ID", IsPrimaryKey = true)]
		public global::System.Guid SystemLogID
		{
			get
			{
				return _SystemLogID;
			}
			set
			{
				if (_SystemLogID != value)
				{
					SendPropertyChanging("SystemLogID");
					if ((ChangeTracker.ChangeTrackingEnabled && (ChangeTracker.State != ObjectState.Added)))
					{
						throw new global::System.InvalidOperationException("The property 'SystemLogID' is part of the object's key and cannot be changed. Changes t" +
								"o key properties can only be made when the object is not being tracked or is " +
								"in the Added state.");
					}
					_SystemLogID = value;
					SendPropertyChanged("SystemLogID");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="EVENT")]
		[DatabaseFieldSize(50)]
		public string Event
		{
			get
			{
				return _Event;
			}
			set
			{
				if((_Event != value))
				{
					SendPropertyChanging("Event");
					ChangeTracker.RecordOriginalValue("Event", _Event);
					_Event = value;
					SendPropertyChanged("Event");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="DATA_1")]
		[DatabaseFieldSize(1000)]
		public string Data1
		{
			get
			{
				return _Data1;
			}
			set
			{
				if((_Data1 != value))
				{
					SendPropertyChanging("Data1");
					ChangeTracker.RecordOriginalValue("Data1", _Data1);
					_Data1 = value;
					SendPropertyChanged("Data1");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="DATA_2")]
		[DatabaseFieldSize(1000)]
		public string Data2
		{
			get
			{
				return _Data2;
			}
			set
			{
				if((_Data2 != value))
				{
					SendPropertyChanging("Data2");
					ChangeTracker.RecordOriginalValue("Data2", _Data2);
					_Data2 = value;
					SendPropertyChanged("Data2");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="REC_DATE")]
		public global::System.Nullable<global::System.DateTime> CreateDate
		{
			get
			{
				return _CreateDate;
			}
			set
			{
				if ((_CreateDate != value))
				{
					SendPropertyChanging("CreateDate");
					ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="CHG_DATE")]
		public global::System.Nullable<global::System.DateTime> ModifyDate
		{
			get
			{
				return _ModifyDate;
			}
			set
			{
				if ((_ModifyDate != value))
				{
					SendPropertyChanging("ModifyDate");
					ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="REC_USER")]
		public global::System.Nullable<global::System.Guid> Creator
		{
			get
			{
				return _Creator;
			}
			set
			{
				if ((_Creator != value))
				{
					SendPropertyChanging("Creator");
					ChangeTracker.RecordOriginalValue("Creator", _Creator);
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="CHG_USER")]
		public global::System.Nullable<global::System.Guid> Modifier
		{
			get
			{
				return _Modifier;
			}
			set
			{
				if ((_Modifier != value))
				{
					SendPropertyChanging("Modifier");
					ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		public string CreatorName
		{
			get
			{
				return _CreatorName;
			}
			set
			{
				if((_CreatorName != value))
				{
					SendPropertyChanging("CreatorName");
					ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
					_CreatorName = value;
					SendPropertyChanged("CreatorName");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		public string ModifierName
		{
			get
			{
				return _ModifierName;
			}
			set
			{
				if((_ModifierName != value))
				{
					SendPropertyChanging("ModifierName");
					ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
					_ModifierName = value;
					SendPropertyChanged("ModifierName");
				}
			}
		}


    public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
    {
      add {
        this._propertyChanged += value;
      }
      remove {
        this._propertyChanged -= value;
      }
    }
    private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

    protected virtual void SendPropertyChanged(string propertyName)
    {
      if ((ChangeTracker.State != ObjectState.Added)
                        && (ChangeTracker.State != ObjectState.Deleted))
      {
        ChangeTracker.State = ObjectState.Modified;
      }
      if ((_propertyChanged != null))
      {
        _propertyChanged((this), new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }

    protected virtual void SendNavigationPropertyChanged(string propertyName)
    {
      if ((_propertyChanged != null))
      {
        _propertyChanged((this), new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }

    public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
    {
      add {
        this._propertyChanging += value;
      }
      remove {
        this._propertyChanging -= value;
      }
    }
    private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

    protected virtual void SendPropertyChanging(string propertyName)
    {
      if ((_propertyChanging != null))
      {
        _propertyChanging((this), new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(Order=1000)]
    public ObjectChangeTracker ChangeTracker
    {
      get
      {
        if ((_changeTracker == null))
        {
          _changeTracker = new ObjectChangeTracker(this);
          _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
        }
        return _changeTracker;
      }
      set
      {
        if ((_changeTracker != null))
        {
          _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
        }
        _changeTracker = value;
        if ((_changeTracker != null))
        {
          _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
        }
      }
    }

    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
    }

    protected bool IsDeserializing { get; private set; }

    [global::System.Runtime.Serialization.OnSerializing()]
    public void OnSerializingMethod(global::System.Runtime.Serialization.StreamingContext context)
    {
      if ((_changeTracker == null))
      {
        return;
      }
      var removeList = new global::System.Collections.Generic.List<string>();
      foreach (var change in ChangeTracker.OriginalValues)
      {
        if (change.Value is IObjectWithChangeTracker)
            removeList.Add(change.Key);
      }
      removeList.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
    }

    [global::System.Runtime.Serialization.OnDeserializing()]
    public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
    {
      IsDeserializing = true;
    }

    [global::System.Runtime.Serialization.OnDeserialized()]
    public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
    {
      _changeTracker.Owner = this;
      IsDeserializing = false;
      ChangeTracker.ChangeTrackingEnabled = true;
    }


        /// <summary>
        /// Disables the execution of changetracking method If you want start service method after setting values, use BeginUpdate and EndUpdate
        /// </summary>
        public virtual void BeginUpdate()
        {
          if (this.lockUpdate++ == 0)
          {
            this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled<SystemEventLog>();
            this.StopTracking<SystemEventLog>();
          }
        }

        /// <summary>
        /// Enables service method again (see BeginUpdate()).
        /// </summary>
        public virtual void EndUpdate()
        {
          if (--this.lockUpdate == 0)
          {
            this.SetChangeTrackingEnabled<SystemEventLog>(this.oldChangeTrackingEnabled);
          }
        }

      	/// <summary>
      	/// Gets whether this entity is inside an editing stage (do not confuse this with the entity's state)
      	/// </summary>
      	public bool IsLockUpdate
      	{
      	  get { return (this.lockUpdate != 0); }
      	}

				/// <summary>
				/// Backing field for the SystemLogID property.
				/// </summary>
				[DatabaseFieldMapping(DbField="SYS_LOG_ID", IsPrimaryKey = true)]
				public global::System.Guid _SystemLogID;
				/// <summary>
				/// Backing field for the Event property.
				/// </summary>
				[DatabaseFieldMapping(DbField="EVENT")]
				[DatabaseFieldSize(50)]
				public string _Event;
				/// <summary>
				/// Backing field for the Data1 property.
				/// </summary>
				[DatabaseFieldMapping(DbField="DATA_1")]
				[DatabaseFieldSize(1000)]
				public string _Data1;
				/// <summary>
				/// Backing field for the Data2 property.
				/// </summary>
				[DatabaseFieldMapping(DbField="DATA_2")]
				[DatabaseFieldSize(1000)]
				public string _Data2;
				/// <summary>
				/// Backing field for the CreateDate property.
				/// </summary>
				[DatabaseFieldMapping(DbField="REC_DATE")]
				public global::System.Nullable<global::System.DateTime> _CreateDate;
				/// <summary>
				/// Backing field for the ModifyDate property.
				/// </summary>
				[DatabaseFieldMapping(DbField="CHG_DATE")]
				public global::System.Nullable<global::System.DateTime> _ModifyDate;
				/// <summary>
				/// Backing field for the Creator property.
				/// </summary>
				[DatabaseFieldMapping(DbField="REC_USER")]
				public global::System.Nullable<global::System.Guid> _Creator;
				/// <summary>
				/// Backing field for the Modifier property.
				/// </summary>
				[DatabaseFieldMapping(DbField="CHG_USER")]
				public global::System.Nullable<global::System.Guid> _Modifier;
				public string _CreatorName;
				public string _ModifierName;
				private ObjectChangeTracker _changeTracker;

    private int lockUpdate = 0;
    private bool oldChangeTrackingEnabled;
	}

    public class SystemEventLogs : LeegooBuilderContainer<SystemEventLog>
    {
		public SystemEventLogs() :
				base()
		{
		}



		public SystemEventLogs(global::System.Collections.Generic.List<SystemEventLog> list)
			: base(list)
		{
		}

		public SystemEventLogs(global::System.Collections.Generic.IEnumerable<SystemEventLog> collection)
			: base(collection)
		{
		}

    }


    [global::System.Runtime.Serialization.DataContract()]
    [DatabaseTableMapping("SYS_PROTOKOLLFIELDS")]
    public class SystemProtocolFields : IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IControlFields, IBaseControlFields
    {

        private ISystemProtocolsRepository systemProtocolsRepository;
        /// <summary>
        /// Gets/sets the protocol mode.
        /// </summary>
        public ConfigurationProtocolMode ProtocolMode
        {
            get
            {
                return _Modus.HasValue ? (ConfigurationProtocolMode)_Modus.Value : ConfigurationProtocolMode.None;
            }
            set
            {
                Modus = (int)value;
            }
        }

        /// <summary>
        /// Gets/sets the action.
        /// </summary>
        public ProtocolAction? ProtocolAction
        {
            get
            {
                ProtocolAction result;
                if (global::System.Enum.TryParse<ProtocolAction>(_Action, out result))
                {
                    return result;
                }
                return null;
            }
            set
            {
                Action = (value != null) ? global::System.Enum.GetName(typeof(ProtocolAction), value) : null;
            }
        }

        /// <summary>
        /// Gets/sets the comment mode.
        /// </summary>
        public ProtocolCommentMode ProtocolCommentMode
        {
            get
            {
                return _CommentMode.HasValue ? (ProtocolCommentMode)_CommentMode.Value : ProtocolCommentMode.None;
            }
            set
            {
                CommentMode = (int)value;
            }
        }

        public SystemProtocolFields()
        {
        }


        public SystemProtocolFields(ISystemProtocolsRepository systemProtocolsRepository)
            : this()
        {
            this.systemProtocolsRepository = systemProtocolsRepository;
        }


        public ISystemProtocolsRepository SystemProtocolsRepository
        {
            get { return systemProtocolsRepository; }
            set { systemProtocolsRepository = value; }
        }


		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="SYS_PROTOKOLLFIELDS_ID", IsPrimaryKey = true)]
		public global::System.Guid SystemProtocolFieldsID
		{
			get
			{
				return _SystemProtocolFieldsID;
			}
			set
			{
				if (_SystemProtocolFieldsID != value)
				{
					SendPropertyChanging("SystemProtocolFieldsID");
					if ((ChangeTracker.ChangeTrackingEnabled && (ChangeTracker.State != ObjectState.Added)))
					{
						throw new global::System.InvalidOperationException("The property 'SystemProtocolFieldsID' is part of the object's key and cannot be changed. Changes to key properties" +
								" can only be made when the object is not being tracked or is in the Added stat" +
								"e.");
					}
					_SystemProtocolFieldsID = value;
					SendPropertyChanged("SystemProtocolFieldsID");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="PROPERTYNAME")]
		[DatabaseFieldSize(100)]
		public string PropertyName
		{
			get
			{
				return _PropertyName;
			}
			set
			{
				if((_PropertyName != value))
				{
					SendPropertyChanging("PropertyName");
					ChangeTracker.RecordOriginalValue("PropertyName", _PropertyName);
					_PropertyName = value;
					SendPropertyChanged("PropertyName");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="MODUS")]
		public global::System.Nullable<int> Modus
		{
			get
			{
				return _Modus;
			}
			set
			{
				if ((_Modus != value))
				{
					SendPropertyChanging("Modus");
					ChangeTracker.RecordOriginalValue("Modus", _Modus);
					_Modus = value;
					SendPropertyChanged("Modus");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="ACTION")]
		[DatabaseFieldSize(3)]
		public string Action
		{
			get
			{
				return _Action;
			}
			set
			{
				if((_Action != value))
				{
					SendPropertyChanging("Action");
					ChangeTracker.RecordOriginalValue("Action", _Action);
					_Action = value;
					SendPropertyChanged("Action");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="REC_DATE")]
		public global::System.Nullable<global::System.DateTime> CreateDate
		{
			get
			{
				return _CreateDate;
			}
			set
			{
				if ((_CreateDate != value))
				{
					SendPropertyChanging("CreateDate");
					ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="CHG_DATE")]
		public global::System.Nullable<global::System.DateTime> ModifyDate
		{
			get
			{
				return _ModifyDate;
			}
			set
			{
				if ((_ModifyDate != value))
				{
					SendPropertyChanging("ModifyDate");
					ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="REC_USER")]
		public global::System.Nullable<global::System.Guid> Creator
		{
			get
			{
				return _Creator;
			}
			set
			{
				if ((_Creator != value))
				{
					SendPropertyChanging("Creator");
					ChangeTracker.RecordOriginalValue("Creator", _Creator);
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="CHG_USER")]
		public global::System.Nullable<global::System.Guid> Modifier
		{
			get
			{
				return _Modifier;
			}
			set
			{
				if ((_Modifier != value))
				{
					SendPropertyChanging("Modifier");
					ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		[DatabaseFieldMapping(DbField="COMMENTMODE")]
		public global::System.Nullable<int> CommentMode
		{
			get
			{
				return _CommentMode;
			}
			set
			{
				if ((_CommentMode != value))
				{
					SendPropertyChanging("CommentMode");
					ChangeTracker.RecordOriginalValue("CommentMode", _CommentMode);
					_CommentMode = value;
					SendPropertyChanged("CommentMode");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		public string CreatorName
		{
			get
			{
				return _CreatorName;
			}
			set
			{
				if((_CreatorName != value))
				{
					SendPropertyChanging("CreatorName");
					ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
					_CreatorName = value;
					SendPropertyChanged("CreatorName");
				}
			}
		}

		[global::System.Runtime.Serialization.DataMember()]
		public string ModifierName
		{
			get
			{
				return _ModifierName;
			}
			set
			{
				if((_ModifierName != value))
				{
					SendPropertyChanging("ModifierName");
					ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
					_ModifierName = value;
					SendPropertyChanged("ModifierName");
				}
			}
		}


    public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged
    {
      add {
        this._propertyChanged += value;
      }
      remove {
        this._propertyChanged -= value;
      }
    }
    private event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

    protected virtual void SendPropertyChanged(string propertyName)
    {
      if ((ChangeTracker.State != ObjectState.Added)
                        && (ChangeTracker.State != ObjectState.Deleted))
      {
        ChangeTracker.State = ObjectState.Modified;
      }
      if ((_propertyChanged != null))
      {
        _propertyChanged((this), new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }

    protected virtual void SendNavigationPropertyChanged(string propertyName)
    {
      if ((_propertyChanged != null))
      {
        _propertyChanged((this), new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }

    public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging
    {
      add {
        this._propertyChanging += value;
      }
      remove {
        this._propertyChanging -= value;
      }
    }
    private event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;

    protected virtual void SendPropertyChanging(string propertyName)
    {
      if ((_propertyChanging != null))
      {
        _propertyChanging((this), new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
      }
    }

    [global::System.Runtime.Serialization.DataMemberAttribute(Order=1000)]
    public ObjectChangeTracker ChangeTracker
    {
      get
      {
        if ((_changeTracker == null))
        {
          _changeTracker = new ObjectChangeTracker(this);
          _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
        }
        return _changeTracker;
      }
      set
      {
        if ((_changeTracker != null))
        {
          _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
        }
        _changeTracker = value;
        if ((_changeTracker != null))
        {
          _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
        }
      }
    }

    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
    }

    protected bool IsDeserializing { get; private set; }

    [global::System.Runtime.Serialization.OnSerializing()]
    public void OnSerializingMethod(global::System.Runtime.Serialization.StreamingContext context)
    {
      if ((_changeTracker == null))
      {
        return;
      }
      var removeList = new global::System.Collections.Generic.List<string>();
      foreach (var change in ChangeTracker.OriginalValues)
      {
        if (change.Value is IObjectWithChangeTracker)
            removeList.Add(change.Key);
      }
      removeList.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
    }

    [global::System.Runtime.Serialization.OnDeserializing()]
    public void OnDeserializingMethod(global::System.Runtime.Serialization.StreamingContext context)
    {
      IsDeserializing = true;
    }

    [global::System.Runtime.Serialization.OnDeserialized()]
    public void OnDeserializedMethod(global::System.Runtime.Serialization.StreamingContext context)
    {
      _changeTracker.Owner = this;
      IsDeserializing = false;
      ChangeTracker.ChangeTrackingEnabled = true;
    }


        /// <summary>
        /// Disables the execution of changetracking method If you want start service method after setting values, use BeginUpdate and EndUpdate
        /// </summary>
        public virtual void BeginUpdate()
        {
          if (this.lockUpdate++ == 0)
          {
            this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled<SystemProtocolFields>();
            this.StopTracking<SystemProtocolFields>();
          }
        }

        /// <summary>
        /// Enables service method again (see BeginUpdate()).
        /// </summary>
        public virtual void EndUpdate()
        {
          if (--this.lockUpdate == 0)
          {
            this.SetChangeTrackingEnabled<SystemProtocolFields>(this.oldChangeTrackingEnabled);
          }
        }

      	/// <summary>
      	/// Gets whether this entity is inside an editing stage (do not confuse this with the entity's state)
      	/// </summary>
      	public bool IsLockUpdate
      	{
      	  get { return (this.lockUpdate != 0); }
      	}

				/// <summary>
				/// Backing field for the SystemProtocolFieldsID property.
				/// </summary>
				[DatabaseFieldMapping(DbField="SYS_PROTOKOLLFIELDS_ID", IsPrimaryKey = true)]
				public global::System.Guid _SystemProtocolFieldsID;
				/// <summary>
				/// Backing field for the PropertyName property.
				/// </summary>
				[DatabaseFieldMapping(DbField="PROPERTYNAME")]
				[DatabaseFieldSize(100)]
				public string _PropertyName;
				/// <summary>
				/// Backing field for the Modus property.
				/// </summary>
				[DatabaseFieldMapping(DbField="MODUS")]
				public global::System.Nullable<int> _Modus;
				/// <summary>
				/// Backing field for the Action property.
				/// </summary>
				[DatabaseFieldMapping(DbField="ACTION")]
				[DatabaseFieldSize(3)]
				public string _Action;
				/// <summary>
				/// Backing field for the CreateDate property.
				/// </summary>
				[DatabaseFieldMapping(DbField="REC_DATE")]
				public global::System.Nullable<global::System.DateTime> _CreateDate;
				/// <summary>
				/// Backing field for the ModifyDate property.
				/// </summary>
				[DatabaseFieldMapping(DbField="CHG_DATE")]
				public global::System.Nullable<global::System.DateTime> _ModifyDate;
				/// <summary>
				/// Backing field for the Creator property.
				/// </summary>
				[DatabaseFieldMapping(DbField="REC_USER")]
				public global::System.Nullable<global::System.Guid> _Creator;
				/// <summary>
				/// Backing field for the Modifier property.
				/// </summary>
				[DatabaseFieldMapping(DbField="CHG_USER")]
				public global::System.Nullable<global::System.Guid> _Modifier;
				/// <summary>
				/// Backing field for the CommentMode property.
				/// </summary>
				[DatabaseFieldMapping(DbField="COMMENTMODE")]
				public global::System.Nullable<int> _CommentMode;
				public string _CreatorName;
				public string _ModifierName;
				private ObjectChangeTracker _changeTracker;

    private int lockUpdate = 0;
    private bool oldChangeTrackingEnabled;
	}

    public class SystemProtocols : LeegooBuilderContainer<SystemProtocolFields>
    {
		public SystemProtocols() :
				base()
		{
		}



      public SystemProtocols(global::System.Collections.Generic.List<SystemProtocolFields> list)
          : base(list)
		{
		}

		public SystemProtocols(global::System.Collections.Generic.IEnumerable<SystemProtocolFields> collection)
			: base(collection)
		{
		}

    }

}

#pragma warning restore 1591
