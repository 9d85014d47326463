using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[Serializable]
	[DataContract(IsReference = true)]
	[ProtoContract]
	[SqlTable("SYS_CUSTOMIZEAVAILABLE")]
	[GeneratedCode("Devart Entity Developer", "")]
	public class SYS_CUSTOMIZEAVAILABLE : INotifyPropertyChanged, INotifyPropertyChanging
	{
		static PropertyChangingEventArgs emptyChangingEventArgs;
		Guid _SYS_CUSTOMIZEAVAILABLE_ID;
		string _MODNAME;
		string _CLASSNAME;
		string _PROPERTYNAME;
		string _TABNAME;
		string _FIELDNAME;
		Nullable<int> _POSI;
		string _RULE;
		string _COMMENT;
		Nullable<FieldDataType> _DATATYP;
		Nullable<DateTime> _REC_DATE;
		Nullable<DateTime> _CHG_DATE;
		Nullable<Guid> _REC_USER;
		Nullable<Guid> _CHG_USER;
		Nullable<int> _VIEWONLY;
		Nullable<int> _NACHKOMMASTELLEN;
		Nullable<int> _FIXED;
		string _STATUS;
		Nullable<int> _FIELDCATEGORY;
		Nullable<int> _SYSCODE_FUNC_TYPE;
		LBUser _Creator;
		LBUser _Modifier;
		static SYS_CUSTOMIZEAVAILABLE()
		{
			emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
		}
		public SYS_CUSTOMIZEAVAILABLE()
		{
		}
		[Key]
		[Required]
		[ProtoMember(501)]
		[DataMember]
		[SqlColumn("SYS_CUSTOMIZEAVAILABLE_ID")]
		public virtual Guid SYS_CUSTOMIZEAVAILABLE_ID
		{
			get
			{
				return this._SYS_CUSTOMIZEAVAILABLE_ID;
			}
			set
			{
				if (this._SYS_CUSTOMIZEAVAILABLE_ID != value)
				{
					this.SendPropertyChanging("SYS_CUSTOMIZEAVAILABLE_ID");
					this._SYS_CUSTOMIZEAVAILABLE_ID = value;
					this.SendPropertyChanged("SYS_CUSTOMIZEAVAILABLE_ID");
				}
			}
		}
		[StringLength(50)]
		[ProtoMember(502)]
		[DataMember]
		[SqlColumn("MODNAME")]
		public virtual string MODNAME
		{
			get
			{
				return this._MODNAME;
			}
			set
			{
				if (this._MODNAME != value)
				{
					this.SendPropertyChanging("MODNAME");
					this._MODNAME = value;
					this.SendPropertyChanged("MODNAME");
				}
			}
		}
		[StringLength(500)]
		[ProtoMember(503)]
		[DataMember]
		[SqlColumn("CLASSNAME")]
		public virtual string CLASSNAME
		{
			get
			{
				return this._CLASSNAME;
			}
			set
			{
				if (this._CLASSNAME != value)
				{
					this.SendPropertyChanging("CLASSNAME");
					this._CLASSNAME = value;
					this.SendPropertyChanged("CLASSNAME");
				}
			}
		}
		[StringLength(500)]
		[ProtoMember(504)]
		[DataMember]
		[SqlColumn("PROPERTYNAME")]
		public virtual string PROPERTYNAME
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
		[StringLength(50)]
		[ProtoMember(505)]
		[DataMember]
		[SqlColumn("TABNAME")]
		public virtual string TABNAME
		{
			get
			{
				return this._TABNAME;
			}
			set
			{
				if (this._TABNAME != value)
				{
					this.SendPropertyChanging("TABNAME");
					this._TABNAME = value;
					this.SendPropertyChanged("TABNAME");
				}
			}
		}
		[StringLength(50)]
		[ProtoMember(506)]
		[DataMember]
		[SqlColumn("FIELDNAME")]
		public virtual string FIELDNAME
		{
			get
			{
				return this._FIELDNAME;
			}
			set
			{
				if (this._FIELDNAME != value)
				{
					this.SendPropertyChanging("FIELDNAME");
					this._FIELDNAME = value;
					this.SendPropertyChanged("FIELDNAME");
				}
			}
		}
		[ProtoMember(507)]
		[DataMember]
		[SqlColumn("POSI")]
		public virtual Nullable<int> POSI
		{
			get
			{
				return this._POSI;
			}
			set
			{
				if (this._POSI != value)
				{
					this.SendPropertyChanging("POSI");
					this._POSI = value;
					this.SendPropertyChanged("POSI");
				}
			}
		}
		[StringLength(500)]
		[ProtoMember(508)]
		[DataMember]
		[SqlColumn("`RULE`")]
		public virtual string RULE
		{
			get
			{
				return this._RULE;
			}
			set
			{
				if (this._RULE != value)
				{
					this.SendPropertyChanging("RULE");
					this._RULE = value;
					this.SendPropertyChanged("RULE");
				}
			}
		}
		[StringLength(500)]
		[ProtoMember(509)]
		[DataMember]
		[SqlColumn("COMMENT")]
		public virtual string COMMENT
		{
			get
			{
				return this._COMMENT;
			}
			set
			{
				if (this._COMMENT != value)
				{
					this.SendPropertyChanging("COMMENT");
					this._COMMENT = value;
					this.SendPropertyChanged("COMMENT");
				}
			}
		}
		[ProtoMember(510)]
		[DataMember]
		[SqlColumn("DATATYP")]
		public virtual Nullable<FieldDataType> DATATYP
		{
			get
			{
				return this._DATATYP;
			}
			set
			{
				if (this._DATATYP != value)
				{
					this.SendPropertyChanging("DATATYP");
					this._DATATYP = value;
					this.SendPropertyChanged("DATATYP");
				}
			}
		}
		[ProtoMember(511)]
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
		[ProtoMember(512)]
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
		[ProtoMember(513)]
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
		[ProtoMember(514)]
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
		[ProtoMember(515)]
		[DataMember]
		[SqlColumn("VIEWONLY")]
		public virtual Nullable<int> VIEWONLY
		{
			get
			{
				return this._VIEWONLY;
			}
			set
			{
				if (this._VIEWONLY != value)
				{
					this.SendPropertyChanging("VIEWONLY");
					this._VIEWONLY = value;
					this.SendPropertyChanged("VIEWONLY");
				}
			}
		}
		[ProtoMember(516)]
		[DataMember]
		[SqlColumn("NACHKOMMASTELLEN")]
		public virtual Nullable<int> NACHKOMMASTELLEN
		{
			get
			{
				return this._NACHKOMMASTELLEN;
			}
			set
			{
				if (this._NACHKOMMASTELLEN != value)
				{
					this.SendPropertyChanging("NACHKOMMASTELLEN");
					this._NACHKOMMASTELLEN = value;
					this.SendPropertyChanged("NACHKOMMASTELLEN");
				}
			}
		}
		[ProtoMember(517)]
		[DataMember]
		[SqlColumn("FIXED")]
		public virtual Nullable<int> FIXED
		{
			get
			{
				return this._FIXED;
			}
			set
			{
				if (this._FIXED != value)
				{
					this.SendPropertyChanging("FIXED");
					this._FIXED = value;
					this.SendPropertyChanged("FIXED");
				}
			}
		}
		[StringLength(5)]
		[ProtoMember(518)]
		[DataMember]
		[SqlColumn("STATUS")]
		public virtual string STATUS
		{
			get
			{
				return this._STATUS;
			}
			set
			{
				if (this._STATUS != value)
				{
					this.SendPropertyChanging("STATUS");
					this._STATUS = value;
					this.SendPropertyChanged("STATUS");
				}
			}
		}
		[ProtoMember(519)]
		[DataMember]
		[SqlColumn("FIELDCATEGORY")]
		public virtual Nullable<int> FIELDCATEGORY
		{
			get
			{
				return this._FIELDCATEGORY;
			}
			set
			{
				if (this._FIELDCATEGORY != value)
				{
					this.SendPropertyChanging("FIELDCATEGORY");
					this._FIELDCATEGORY = value;
					this.SendPropertyChanged("FIELDCATEGORY");
				}
			}
		}
		[ProtoMember(520)]
		[DataMember]
		[SqlColumn("SYSCODE_FUNC_TYPE")]
		public virtual Nullable<int> SYSCODE_FUNC_TYPE
		{
			get
			{
				return this._SYSCODE_FUNC_TYPE;
			}
			set
			{
				if (this._SYSCODE_FUNC_TYPE != value)
				{
					this.SendPropertyChanging("SYSCODE_FUNC_TYPE");
					this._SYSCODE_FUNC_TYPE = value;
					this.SendPropertyChanged("SYSCODE_FUNC_TYPE");
				}
			}
		}
		[ProtoMember(5021)]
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
		[ProtoMember(5022)]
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
