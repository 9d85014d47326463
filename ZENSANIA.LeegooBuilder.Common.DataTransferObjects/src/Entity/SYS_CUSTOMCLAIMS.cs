using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[Serializable]
	[DataContract(IsReference = true)]
	[ProtoContract]
	[SqlTable("SYS_CUSTOMCLAIMS")]
	[GeneratedCode("Devart Entity Developer", "")]
	public class SYS_CUSTOMCLAIMS : INotifyPropertyChanged, INotifyPropertyChanging
	{
		static PropertyChangingEventArgs emptyChangingEventArgs;
		Guid _SYS_CUSTOMCLAIMS_ID;
		string _ACTION;
		string _DESCRIPTION;
		Nullable<int> _IDENTIFIER;
		string _RESOURCE;
		Nullable<DateTime> _REC_DATE;
		Nullable<DateTime> _CHG_DATE;
		Nullable<Guid> _REC_USER;
		Nullable<Guid> _CHG_USER;
		LBUser _Creator;
		LBUser _Modifier;
		static SYS_CUSTOMCLAIMS()
		{
			emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
		}
		public SYS_CUSTOMCLAIMS()
		{
		}
		[Key]
		[Required]
		[ProtoMember(501)]
		[DataMember]
		[SqlColumn("SYS_CUSTOMCLAIMS_ID")]
		public virtual Guid SYS_CUSTOMCLAIMS_ID
		{
			get
			{
				return this._SYS_CUSTOMCLAIMS_ID;
			}
			set
			{
				if (this._SYS_CUSTOMCLAIMS_ID != value)
				{
					this.SendPropertyChanging("SYS_CUSTOMCLAIMS_ID");
					this._SYS_CUSTOMCLAIMS_ID = value;
					this.SendPropertyChanged("SYS_CUSTOMCLAIMS_ID");
				}
			}
		}
		[ProtoMember(502)]
		[DataMember]
		[SqlColumn("ACTION")]
		public virtual string ACTION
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
		[ProtoMember(503)]
		[DataMember]
		[SqlColumn("DESCRIPTION")]
		public virtual string DESCRIPTION
		{
			get
			{
				return this._DESCRIPTION;
			}
			set
			{
				if (this._DESCRIPTION != value)
				{
					this.SendPropertyChanging("DESCRIPTION");
					this._DESCRIPTION = value;
					this.SendPropertyChanged("DESCRIPTION");
				}
			}
		}
		[ProtoMember(504)]
		[DataMember]
		[SqlColumn("IDENTIFIER")]
		public virtual Nullable<int> IDENTIFIER
		{
			get
			{
				return this._IDENTIFIER;
			}
			set
			{
				if (this._IDENTIFIER != value)
				{
					this.SendPropertyChanging("IDENTIFIER");
					this._IDENTIFIER = value;
					this.SendPropertyChanged("IDENTIFIER");
				}
			}
		}
		[ProtoMember(505)]
		[DataMember]
		[SqlColumn("RESOURCE")]
		public virtual string RESOURCE
		{
			get
			{
				return this._RESOURCE;
			}
			set
			{
				if (this._RESOURCE != value)
				{
					this.SendPropertyChanging("RESOURCE");
					this._RESOURCE = value;
					this.SendPropertyChanged("RESOURCE");
				}
			}
		}
		[ProtoMember(506)]
		[DataMember]
		[SqlColumn("REC_DATE")]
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
		[ProtoMember(507)]
		[DataMember]
		[SqlColumn("CHG_DATE")]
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
		[ProtoMember(508)]
		[DataMember]
		[SqlColumn("REC_USER")]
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
		[ProtoMember(509)]
		[DataMember]
		[SqlColumn("CHG_USER")]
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
		[ProtoMember(5010)]
		[DataMember]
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
		[ProtoMember(5011)]
		[DataMember]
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
		public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;
		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
