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
    [SqlTable("SYS_DATABASEPERMISSION")]
    [DataContract(IsReference=true)]
	[ProtoContract]
	public class SYS_DATABASEPERMISSION : INotifyPropertyChanging, INotifyPropertyChanged {
		private Guid _SYS_DATABASEPERMISSION_ID;
		private string _GROUPNAME;
		private string _DATABASENAME;
		private DateTime? _REC_DATE;
		private DateTime? _CHG_DATE;
		private Guid? _REC_USER;
		private Guid? _CHG_USER;
		private LBUser _Creator;
		private LBUser _Modifier;
		[IgnoreDataMember]
		[JsonIgnore]
		public string ServerName
		{
			get
			{
				var parts = DATABASENAME.Split('@');
				if (parts.Length != 2)
					return null;
				else
					return parts[1];
			}
		}
		[IgnoreDataMember]
		[JsonIgnore]
		public string DatabaseName
		{
			get
			{
				var parts = DATABASENAME.Split('@');
				if (parts.Length != 2)
					return null;
				else
					return parts[0];
			}
		}
		#region Constructors
		public SYS_DATABASEPERMISSION()
		{

		}
		#endregion // Constructors

    	#region Properties
        [SqlColumn("SYS_DATABASEPERMISSION_ID")]
		[ProtoMember(501)]
		[Key]
		[Required]
		[DataMember]
		public virtual Guid SYS_DATABASEPERMISSION_ID
		{
			get
			{
				return _SYS_DATABASEPERMISSION_ID;
			}
			set
			{
				if (_SYS_DATABASEPERMISSION_ID != value)
				{
					SendPropertyChanging("SYS_DATABASEPERMISSION_ID");
					_SYS_DATABASEPERMISSION_ID = value;
					SendPropertyChanged("SYS_DATABASEPERMISSION_ID");
				}
			}
		}

        [SqlColumn("GROUPNAME")]
		[ProtoMember(502)]
		[StringLength(50)]
		[Required]
		[DataMember]
		public virtual string GROUPNAME
		{
			get
			{
				return _GROUPNAME;
			}
			set
			{
				if (_GROUPNAME != value)
				{
					SendPropertyChanging("GROUPNAME");
					_GROUPNAME = value;
					SendPropertyChanged("GROUPNAME");
				}
			}
		}

        [SqlColumn("DATABASENAME")]
		[ProtoMember(503)]
		[StringLength(100)]
		[Required]
		[DataMember]
		public virtual string DATABASENAME
		{
			get
			{
				return _DATABASENAME;
			}
			set
			{
				if (_DATABASENAME != value)
				{
					SendPropertyChanging("DATABASENAME");
					_DATABASENAME = value;
					SendPropertyChanged("DATABASENAME");
				}
			}
		}

        [SqlColumn("REC_DATE")]
		[ProtoMember(504)]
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
		[ProtoMember(505)]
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
		[ProtoMember(506)]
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
		[ProtoMember(507)]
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

		[ProtoMember(5008)]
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

		[ProtoMember(5009)]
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
