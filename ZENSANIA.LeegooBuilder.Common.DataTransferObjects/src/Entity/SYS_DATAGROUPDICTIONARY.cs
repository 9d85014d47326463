#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
	using System;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
    using System.Text.Json.Serialization;
    
    using System.Runtime.Serialization;
	using ProtoBuf;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

	/// <summary>
	/// No Metadata Documentation available.
	/// </summary>
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("SYS_DATAGROUPDICTIONARY")]
    [DataContract(IsReference=true)]
	[ProtoContract]
	public class SYS_DATAGROUPDICTIONARY : INotifyPropertyChanging, INotifyPropertyChanged {
		#region Private Fields
		private Guid _SYS_DATAGROUPDICTIONARY_ID;
		private Guid? _SYS_DATAGROUP_ID;
		private string _SPRACHE;
		private string _OBJTEXT;
		private DateTime? _REC_DATE;
		private DateTime? _CHG_DATE;
		private Guid? _REC_USER;
		private Guid? _CHG_USER;
		private SYS_DATAGROUP _SYS_DATAGROUP;
		private LBUser _Creator;
		private LBUser _Modifier;
		#endregion // Private Fields

		#region Constructors
		public SYS_DATAGROUPDICTIONARY()
		{
		}

		#endregion // Constructors

	#region Properties
        [SqlColumn("SYS_DATAGROUPDICTIONARY_ID")]
		[ProtoMember(501)]
		[Key]
		[Required]
		[DataMember]
		public virtual Guid SYS_DATAGROUPDICTIONARY_ID
		{
			get
			{
				return _SYS_DATAGROUPDICTIONARY_ID;
			}
			set
			{
				if (_SYS_DATAGROUPDICTIONARY_ID != value)
				{
					SendPropertyChanging("SYS_DATAGROUPDICTIONARY_ID");
					_SYS_DATAGROUPDICTIONARY_ID = value;
					SendPropertyChanged("SYS_DATAGROUPDICTIONARY_ID");
				}
			}
		}

        [SqlColumn("SYS_DATAGROUP_ID")]
		[ProtoMember(502)]
		[DataMember]
		public virtual Guid? SYS_DATAGROUP_ID
		{
			get
			{
				return _SYS_DATAGROUP_ID;
			}
			set
			{
				if (Nullable.Equals(_SYS_DATAGROUP_ID, value) == false)
				{
					SendPropertyChanging("SYS_DATAGROUP_ID");
					_SYS_DATAGROUP_ID = value;
					SendPropertyChanged("SYS_DATAGROUP_ID");
				}
			}
		}

        [SqlColumn("SPRACHE")]
		[ProtoMember(503)]
		[StringLength(15)]
		[DataMember]
		public virtual string SPRACHE
		{
			get
			{
				return _SPRACHE;
			}
			set
			{
				if (_SPRACHE != value)
				{
					SendPropertyChanging("SPRACHE");
					_SPRACHE = value;
					SendPropertyChanged("SPRACHE");
				}
			}
		}

        [SqlColumn("OBJTEXT")]
		[ProtoMember(504)]
		[StringLength(255)]
		[DataMember]
		public virtual string OBJTEXT
		{
			get
			{
				return _OBJTEXT;
			}
			set
			{
				if (_OBJTEXT != value)
				{
					SendPropertyChanging("OBJTEXT");
					_OBJTEXT = value;
					SendPropertyChanged("OBJTEXT");
				}
			}
		}

        [SqlColumn("REC_DATE")]
		[ProtoMember(505)]
		[DataMember]
		public virtual DateTime? REC_DATE
		{
			get
			{
				return _REC_DATE;
			}
			set
			{
				if (Nullable.Equals(_REC_DATE, value) == false)
				{
					SendPropertyChanging("REC_DATE");
					_REC_DATE = value;
					SendPropertyChanged("REC_DATE");
				}
			}
		}

        [SqlColumn("CHG_DATE")]
		[ProtoMember(506)]
		[DataMember]
		public virtual DateTime? CHG_DATE
		{
			get
			{
				return _CHG_DATE;
			}
			set
			{
				if (Nullable.Equals(_CHG_DATE, value) == false)
				{
					SendPropertyChanging("CHG_DATE");
					_CHG_DATE = value;
					SendPropertyChanged("CHG_DATE");
				}
			}
		}

        [SqlColumn("REC_USER")]
		[ProtoMember(507)]
		[DataMember]
		public virtual Guid? REC_USER
		{
			get
			{
				return _REC_USER;
			}
			set
			{
				if (Nullable.Equals(_REC_USER, value) == false)
				{
					SendPropertyChanging("REC_USER");
					_REC_USER = value;
					SendPropertyChanged("REC_USER");
				}
			}
		}

        [SqlColumn("CHG_USER")]
		[ProtoMember(508)]
		[DataMember]
		public virtual Guid? CHG_USER
		{
			get
			{
				return _CHG_USER;
			}
			set
			{
				if (Nullable.Equals(_CHG_USER, value) == false)
				{
					SendPropertyChanging("CHG_USER");
					_CHG_USER = value;
					SendPropertyChanged("CHG_USER");
				}
			}
		}

		[ProtoMember(5009)]
		[DataMember]
		public virtual SYS_DATAGROUP SYS_DATAGROUP
		{
			get
			{
				return _SYS_DATAGROUP;
			}
			set
			{
				if (_SYS_DATAGROUP != value)
				{
					SendPropertyChanging("SYS_DATAGROUP");
					_SYS_DATAGROUP = value;
					SendPropertyChanged("SYS_DATAGROUP");
				}
			}
		}

		[ProtoMember(5010)]
		[DataMember]
		public virtual LBUser Creator
		{
			get
			{
				return _Creator;
			}
			set
			{
				if (_Creator != value)
				{
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}

		[ProtoMember(5011)]
		[DataMember]
		public virtual LBUser Modifier
		{
			get
			{
				return _Modifier;
			}
			set
			{
				if (_Modifier != value)
				{
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}
		#endregion // Properties
		#region Events

		public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;
		protected virtual void SendPropertyChanging()
		{
			if (PropertyChanging != null)
				PropertyChanging(this, emptyChangingEventArgs);
		}
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if (PropertyChanging != null)
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
		}
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		#endregion // Events
	}
}

#pragma warning restore 1591
