namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
	using System;
	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Runtime.Serialization;

	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

	using global::System.Data;

	/// <summary>
	/// There are no comments for SYS_PROTOKOLLFIELDS in the schema.
	/// </summary>
	[Serializable()]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("SYS_PROTOKOLLFIELDS")]
	[DataContract(IsReference=true)]
	[ProtoBuf.ProtoContract()]
	public class SYS_PROTOKOLLFIELDS : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Fields

		private Guid _SYS_PROTOKOLLFIELDS_ID;

		private String _PROPERTYNAME;

		private Nullable<Int32> _MODUS;

		private String _ACTION;

		private Nullable<DateTime> _REC_DATE;

		private Nullable<DateTime> _CHG_DATE;

		private Nullable<Guid> _REC_USER;

		private Nullable<Guid> _CHG_USER;

		private Nullable<Int32> _COMMENTMODE;

		private LBUser _Creator;

		private LBUser _Modifier;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SYS_PROTOKOLLFIELDS()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Primary key.
		/// </summary>
		[SqlColumn("SYS_PROTOKOLLFIELDS_ID")]
		[ProtoBuf.ProtoMember(501)]
		[Key()]
		[Required()]
		[DataMember()]
		public virtual Guid SYS_PROTOKOLLFIELDS_ID
		{
			get
			{
				return this._SYS_PROTOKOLLFIELDS_ID;
			}
			set
			{
				if (this._SYS_PROTOKOLLFIELDS_ID != value)
				{
				this.SendPropertyChanging("SYS_PROTOKOLLFIELDS_ID");
					this._SYS_PROTOKOLLFIELDS_ID = value;
				this.SendPropertyChanged("SYS_PROTOKOLLFIELDS_ID");
				}
			}
		}

		/// <summary>
		/// Description for SYS_PROTOKOLLFIELDS.PROPERTYNAME
		/// </summary>
		[SqlColumn("PROPERTYNAME")]
		[ProtoBuf.ProtoMember(502)]
		[StringLength(100)]
		[DataMember()]
		public virtual String PROPERTYNAME
		{
			get
			{
				return this._PROPERTYNAME;
			}
			set
			{
				if (this._PROPERTYNAME != value)
				{
				this.SendPropertyChanging("PROPERTYNAME");
					this._PROPERTYNAME = value;
				this.SendPropertyChanged("PROPERTYNAME");
				}
			}
		}

		/// <summary>
		/// Description for SYS_PROTOKOLLFIELDS.MODUS
		/// </summary>
		[SqlColumn("MODUS")]
		[ProtoBuf.ProtoMember(503)]
		[DataMember()]
		public virtual Nullable<Int32> MODUS
		{
			get
			{
				return this._MODUS;
			}
			set
			{
				if (this._MODUS != value)
				{
				this.SendPropertyChanging("MODUS");
					this._MODUS = value;
				this.SendPropertyChanged("MODUS");
				}
			}
		}

		/// <summary>
		/// Description for SYS_PROTOKOLLFIELDS.ACTION
		/// </summary>
		[SqlColumn("ACTION")]
		[ProtoBuf.ProtoMember(504)]
		[StringLength(3)]
		[DataMember()]
		public virtual String ACTION
		{
			get
			{
				return this._ACTION;
			}
			set
			{
				if (this._ACTION != value)
				{
				this.SendPropertyChanging("ACTION");
					this._ACTION = value;
				this.SendPropertyChanged("ACTION");
				}
			}
		}

		/// <summary>
		/// Description for SYS_PROTOKOLLFIELDS.REC_DATE
		/// </summary>
		[SqlColumn("REC_DATE")]
		[ProtoBuf.ProtoMember(505)]
		[DataMember()]
		public virtual Nullable<DateTime> REC_DATE
		{
			get
			{
				return this._REC_DATE;
			}
			set
			{
				if (this._REC_DATE != value)
				{
				this.SendPropertyChanging("REC_DATE");
					this._REC_DATE = value;
				this.SendPropertyChanged("REC_DATE");
				}
			}
		}

		/// <summary>
		/// Description for SYS_PROTOKOLLFIELDS.CHG_DATE
		/// </summary>
		[SqlColumn("CHG_DATE")]
		[ProtoBuf.ProtoMember(506)]
		[DataMember()]
		public virtual Nullable<DateTime> CHG_DATE
		{
			get
			{
				return this._CHG_DATE;
			}
			set
			{
				if (this._CHG_DATE != value)
				{
				this.SendPropertyChanging("CHG_DATE");
					this._CHG_DATE = value;
				this.SendPropertyChanged("CHG_DATE");
				}
			}
		}

		/// <summary>
		/// Description for SYS_PROTOKOLLFIELDS.REC_USER
		/// </summary>
		[SqlColumn("REC_USER")]
		[ProtoBuf.ProtoMember(507)]
		[DataMember()]
		public virtual Nullable<Guid> REC_USER
		{
			get
			{
				return this._REC_USER;
			}
			set
			{
				if (this._REC_USER != value)
				{
				this.SendPropertyChanging("REC_USER");
					this._REC_USER = value;
				this.SendPropertyChanged("REC_USER");
				}
			}
		}

		/// <summary>
		/// Description for SYS_PROTOKOLLFIELDS.CHG_USER
		/// </summary>
		[SqlColumn("CHG_USER")]
		[ProtoBuf.ProtoMember(508)]
		[DataMember()]
		public virtual Nullable<Guid> CHG_USER
		{
			get
			{
				return this._CHG_USER;
			}
			set
			{
				if (this._CHG_USER != value)
				{
				this.SendPropertyChanging("CHG_USER");
					this._CHG_USER = value;
				this.SendPropertyChanged("CHG_USER");
				}
			}
		}

		/// <summary>
		/// Description for SYS_PROTOKOLLFIELDS.COMMENTMODE
		/// </summary>
		[SqlColumn("COMMENTMODE")]
		[ProtoBuf.ProtoMember(509)]
		[DataMember()]
		public virtual Nullable<Int32> COMMENTMODE
		{
			get
			{
				return this._COMMENTMODE;
			}
			set
			{
				if (this._COMMENTMODE != value)
				{
				this.SendPropertyChanging("COMMENTMODE");
					this._COMMENTMODE = value;
				this.SendPropertyChanged("COMMENTMODE");
				}
			}
		}

		/// <summary>
		/// There are no comments for Creator in the schema.
		/// </summary>
		[ProtoBuf.ProtoMember(5010)]
		[DataMember()]
		public virtual LBUser Creator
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
					this._Creator = value;
				this.SendPropertyChanged("Creator");
				}
			}
		}

		/// <summary>
		/// There are no comments for Modifier in the schema.
		/// </summary>
		[ProtoBuf.ProtoMember(5011)]
		[DataMember()]
		public virtual LBUser Modifier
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
					this._Modifier = value;
				this.SendPropertyChanged("Modifier");
				}
			}
		}

		#endregion

		#region INotifyPropertyChanging members

		/// <summary>
		/// Occurs when a property value changing.
		/// </summary>
		public virtual event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Raises when the PropertyChanging event is subscribed to and an entity property is changing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Raises when the PropertyChanging event is subscribed to and an entity property is changing.
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		#endregion

		#region INotifyPropertyChanged members
		/// <summary>
		/// Occurs when a property value changed.
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises when the PropertyChanged event is subscribed to and an entity property is changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		/// <summary>
		/// Constant PropertyChangingEventArgs with empty changing property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}

	/// <summary>
	/// There are no comments for SYS_SCRIPTSCOMPILATIONS in the schema.
	/// </summary>
	[Serializable()]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("SYS_SCRIPTSCOMPILATIONS")]
	[DataContract(IsReference=true)]
	[ProtoBuf.ProtoContract()]
	public class SYS_SCRIPTSCOMPILATIONS : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Fields

		private Guid _SYS_SCRIPTSCOMPILATIONS_ID;

		private Guid _SYS_SCRIPTSVERSIONS_ID;

		private String _HASH;

		private Byte[] _ASSEMBLYDATA;

		private Nullable<DateTime> _REC_DATE;

		private Nullable<DateTime> _CHG_DATE;

		private Nullable<Guid> _REC_USER;

		private Nullable<Guid> _CHG_USER;

		private Byte[] _DEBUGDATA;

		private SYS_SCRIPTSVERSIONS _SYS_SCRIPTSVERSIONS;

		private LBUser _Creator;

		private LBUser _Modifier;

		#endregion

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public SYS_SCRIPTSCOMPILATIONS()
		{
		}

		#endregion

		/// <summary>
		/// Whether the loaded row must be written back (not a column).
		/// </summary>
		[NotMapped]
		public bool UpdateMustBeSaved { get; set; }

		#region Properties

		/// <summary>
		/// Primary key.
		/// </summary>
		[SqlColumn("SYS_SCRIPTSCOMPILATIONS_ID")]
		[ProtoBuf.ProtoMember(501)]
		[Key()]
		[Required()]
		[DataMember()]
		public virtual Guid SYS_SCRIPTSCOMPILATIONS_ID
		{
			get
			{
				return this._SYS_SCRIPTSCOMPILATIONS_ID;
			}
			set
			{
				if (this._SYS_SCRIPTSCOMPILATIONS_ID != value)
				{
				this.SendPropertyChanging("SYS_SCRIPTSCOMPILATIONS_ID");
					this._SYS_SCRIPTSCOMPILATIONS_ID = value;
				this.SendPropertyChanged("SYS_SCRIPTSCOMPILATIONS_ID");
				}
			}
		}

		/// <summary>
		/// FK Parent table SYS_SCRIPTSVERSIONS
		/// </summary>
		[SqlColumn("SYS_SCRIPTSVERSIONS_ID")]
		[ProtoBuf.ProtoMember(502)]
		[Required()]
		[DataMember()]
		public virtual Guid SYS_SCRIPTSVERSIONS_ID
		{
			get
			{
				return this._SYS_SCRIPTSVERSIONS_ID;
			}
			set
			{
				if (this._SYS_SCRIPTSVERSIONS_ID != value)
				{
				this.SendPropertyChanging("SYS_SCRIPTSVERSIONS_ID");
					this._SYS_SCRIPTSVERSIONS_ID = value;
				this.SendPropertyChanged("SYS_SCRIPTSVERSIONS_ID");
				}
			}
		}

		/// <summary>
		/// Description for SYS_SCRIPTSCOMPILATIONS.HASH
		/// </summary>
		[SqlColumn("HASH")]
		[ProtoBuf.ProtoMember(503)]
		[StringLength(100)]
		[DataMember()]
		public virtual String HASH
		{
			get
			{
				return this._HASH;
			}
			set
			{
				if (this._HASH != value)
				{
				this.SendPropertyChanging("HASH");
					this._HASH = value;
				this.SendPropertyChanged("HASH");
				}
			}
		}

		/// <summary>
		/// Description for SYS_SCRIPTSCOMPILATIONS.ASSEMBLYDATA
		/// </summary>
		[SqlColumn("ASSEMBLYDATA")]
		[ProtoBuf.ProtoMember(504)]
		[DataMember()]
		public virtual Byte[] ASSEMBLYDATA
		{
			get
			{
				return this._ASSEMBLYDATA;
			}
			set
			{
				if (this._ASSEMBLYDATA != value)
				{
				this.SendPropertyChanging("ASSEMBLYDATA");
					this._ASSEMBLYDATA = value;
				this.SendPropertyChanged("ASSEMBLYDATA");
				}
			}
		}

		/// <summary>
		/// Description for SYS_SCRIPTSCOMPILATIONS.REC_DATE
		/// </summary>
		[SqlColumn("REC_DATE")]
		[ProtoBuf.ProtoMember(505)]
		[DataMember()]
		public virtual Nullable<DateTime> REC_DATE
		{
			get
			{
				return this._REC_DATE;
			}
			set
			{
				if (this._REC_DATE != value)
				{
				this.SendPropertyChanging("REC_DATE");
					this._REC_DATE = value;
				this.SendPropertyChanged("REC_DATE");
				}
			}
		}

		/// <summary>
		/// Description for SYS_SCRIPTSCOMPILATIONS.CHG_DATE
		/// </summary>
		[SqlColumn("CHG_DATE")]
		[ProtoBuf.ProtoMember(506)]
		[DataMember()]
		public virtual Nullable<DateTime> CHG_DATE
		{
			get
			{
				return this._CHG_DATE;
			}
			set
			{
				if (this._CHG_DATE != value)
				{
				this.SendPropertyChanging("CHG_DATE");
					this._CHG_DATE = value;
				this.SendPropertyChanged("CHG_DATE");
				}
			}
		}

		/// <summary>
		/// Description for SYS_SCRIPTSCOMPILATIONS.REC_USER
		/// </summary>
		[SqlColumn("REC_USER")]
		[ProtoBuf.ProtoMember(507)]
		[DataMember()]
		public virtual Nullable<Guid> REC_USER
		{
			get
			{
				return this._REC_USER;
			}
			set
			{
				if (this._REC_USER != value)
				{
				this.SendPropertyChanging("REC_USER");
					this._REC_USER = value;
				this.SendPropertyChanged("REC_USER");
				}
			}
		}

		/// <summary>
		/// Description for SYS_SCRIPTSCOMPILATIONS.CHG_USER
		/// </summary>
		[SqlColumn("CHG_USER")]
		[ProtoBuf.ProtoMember(508)]
		[DataMember()]
		public virtual Nullable<Guid> CHG_USER
		{
			get
			{
				return this._CHG_USER;
			}
			set
			{
				if (this._CHG_USER != value)
				{
				this.SendPropertyChanging("CHG_USER");
					this._CHG_USER = value;
				this.SendPropertyChanged("CHG_USER");
				}
			}
		}

		/// <summary>
		/// Description for SYS_SCRIPTSCOMPILATIONS.DEBUGDATA
		/// </summary>
		[SqlColumn("DEBUGDATA")]
		[ProtoBuf.ProtoMember(509)]
		[DataMember()]
		public virtual Byte[] DEBUGDATA
		{
			get
			{
				return this._DEBUGDATA;
			}
			set
			{
				if (this._DEBUGDATA != value)
				{
				this.SendPropertyChanging("DEBUGDATA");
					this._DEBUGDATA = value;
				this.SendPropertyChanged("DEBUGDATA");
				}
			}
		}

		/// <summary>
		/// Parent SYS_SCRIPTSVERSIONS according to FK_SYS_SCRIPTSCOMPILATIONS_SYS_SCRIPTSVERSIONS.
		/// </summary>
		[ProtoBuf.ProtoMember(5010)]
		[DataMember()]
		public virtual SYS_SCRIPTSVERSIONS SYS_SCRIPTSVERSIONS
		{
			get
			{
				return this._SYS_SCRIPTSVERSIONS;
			}
			set
			{
				if (this._SYS_SCRIPTSVERSIONS != value)
				{
				this.SendPropertyChanging("SYS_SCRIPTSVERSIONS");
					this._SYS_SCRIPTSVERSIONS = value;
				this.SendPropertyChanged("SYS_SCRIPTSVERSIONS");
				}
			}
		}

		/// <summary>
		/// There are no comments for Creator in the schema.
		/// </summary>
		[ProtoBuf.ProtoMember(5011)]
		[DataMember()]
		public virtual LBUser Creator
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
					this._Creator = value;
				this.SendPropertyChanged("Creator");
				}
			}
		}

		/// <summary>
		/// There are no comments for Modifier in the schema.
		/// </summary>
		[ProtoBuf.ProtoMember(5012)]
		[DataMember()]
		public virtual LBUser Modifier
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
					this._Modifier = value;
				this.SendPropertyChanged("Modifier");
				}
			}
		}

		#endregion

		#region INotifyPropertyChanging members

		/// <summary>
		/// Occurs when a property value changing.
		/// </summary>
		public virtual event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Raises when the PropertyChanging event is subscribed to and an entity property is changing.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		/// <summary>
		/// Raises when the PropertyChanging event is subscribed to and an entity property is changing.
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		#endregion

		#region INotifyPropertyChanged members
		/// <summary>
		/// Occurs when a property value changed.
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises when the PropertyChanged event is subscribed to and an entity property is changed.
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		/// <summary>
		/// Constant PropertyChangingEventArgs with empty changing property name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
