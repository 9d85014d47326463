using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[Serializable]
	[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
	[DataContract(IsReference=true)]
	[SqlTable("STAMM_ATTRRANGEVALDICTIONARY") ]
    [ProtoBuf.ProtoContract]
    public class STAMM_ATTRRANGEVALDICTIONARY : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
	{
		#region INotifyPropertyChanging Members
		/// <summary>Occurs when a property value is changing.</summary>
		public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		/// <summary>Indicates that a property value is changing.</summary>
		protected virtual void SendPropertyChanging()
		{
			System.ComponentModel.PropertyChangingEventHandler handler = PropertyChanging;
			if (handler != null)
				handler(this, emptyChangingEventArgs);
		}
		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);

		/// <summary>Indicates that a property value is changing.</summary>
		/// <param name="propertyName">Property name</param>
		protected virtual void SendPropertyChanging(string propertyName)
		{
			System.ComponentModel.PropertyChangingEventHandler handler = PropertyChanging;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
		}
		#endregion

		#region INotifyPropertyChanged Members
		/// <summary>Occurs when a property has been changed.</summary>
		public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>Indicates that a property has been changed.</summary>
		/// <param name="propertyName">Property name</param>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
		#endregion

		private System.Guid _STAMM_ATTRRANGEVALDICTIONARY_ID;
		private System.Nullable<System.Guid> _STAMM_ATTRRANGEVAL_ID;
		private string _SPRACHE;
		private string _OBJTEXT;
		private System.Nullable<System.DateTime> _REC_DATE;
		private System.Nullable<System.DateTime> _CHG_DATE;
		private System.Nullable<System.Guid> _REC_USER;
		private System.Nullable<System.Guid> _CHG_USER;

        [SqlColumn("STAMM_ATTRRANGEVALDICTIONARY_ID")]
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Required]
        [global::ProtoBuf.ProtoMember(501)]
        [DataMember]
        public virtual System.Guid STAMM_ATTRRANGEVALDICTIONARY_ID
		{
			get { return _STAMM_ATTRRANGEVALDICTIONARY_ID; }
			set
			{
				if (_STAMM_ATTRRANGEVALDICTIONARY_ID != value)
				{
					SendPropertyChanging("STAMM_ATTRRANGEVALDICTIONARY_ID");
					_STAMM_ATTRRANGEVALDICTIONARY_ID = value;
					SendPropertyChanged("STAMM_ATTRRANGEVALDICTIONARY_ID");
				}
			}
		}
        [SqlColumn("STAMM_ATTRRANGEVAL_ID")]
        [global::ProtoBuf.ProtoMember(502)]
        [DataMember]
        public virtual System.Nullable<System.Guid> STAMM_ATTRRANGEVAL_ID
		{
			get { return _STAMM_ATTRRANGEVAL_ID; }
			set
			{
				if (_STAMM_ATTRRANGEVAL_ID != value)
				{
					SendPropertyChanging("STAMM_ATTRRANGEVAL_ID");
					_STAMM_ATTRRANGEVAL_ID = value;
					SendPropertyChanged("STAMM_ATTRRANGEVAL_ID");
				}
			}
		}
        [SqlColumn("SPRACHE")]
        [System.ComponentModel.DataAnnotations.StringLength(15)]
        [global::ProtoBuf.ProtoMember(503)]
        [DataMember]
        public virtual string SPRACHE
		{
			get { return _SPRACHE; }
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
        [System.ComponentModel.DataAnnotations.StringLength(255)]
        [global::ProtoBuf.ProtoMember(504)]
        [DataMember]
        public virtual string OBJTEXT
		{
			get { return _OBJTEXT; }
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
        [global::ProtoBuf.ProtoMember(505)]
        [DataMember]
        public virtual System.Nullable<System.DateTime> REC_DATE
		{
			get { return _REC_DATE; }
			set
			{
				if (_REC_DATE != value)
				{
					SendPropertyChanging("REC_DATE");
					_REC_DATE = value;
					SendPropertyChanged("REC_DATE");
				}
			}
		}
        [SqlColumn("CHG_DATE")]
        [global::ProtoBuf.ProtoMember(506)]
        [DataMember]
        public virtual System.Nullable<System.DateTime> CHG_DATE
		{
			get { return _CHG_DATE; }
			set
			{
				if (_CHG_DATE != value)
				{
					SendPropertyChanging("CHG_DATE");
					_CHG_DATE = value;
					SendPropertyChanged("CHG_DATE");
				}
			}
		}
        [SqlColumn("REC_USER")]
        [global::ProtoBuf.ProtoMember(507)]
        [DataMember]
        public virtual System.Nullable<System.Guid> REC_USER
		{
			get { return _REC_USER; }
			set
			{
				if (_REC_USER != value)
				{
					SendPropertyChanging("REC_USER");
					_REC_USER = value;
					SendPropertyChanged("REC_USER");
				}
			}
		}
        [SqlColumn("CHG_USER")]
        [global::ProtoBuf.ProtoMember(508)]
        [DataMember]
        public virtual System.Nullable<System.Guid> CHG_USER
		{
			get { return _CHG_USER; }
			set
			{
				if (_CHG_USER != value)
				{
					SendPropertyChanging("CHG_USER");
					_CHG_USER = value;
					SendPropertyChanged("CHG_USER");
				}
			}
		}

		private STAMM_ATTRRANGEVAL _STAMM_ATTRRANGEVAL;

        [global::ProtoBuf.ProtoMember(5009)]
        [DataMember]
        public virtual STAMM_ATTRRANGEVAL STAMM_ATTRRANGEVAL
		{
			get
			{
				return this._STAMM_ATTRRANGEVAL;
			}
			set
			{
				if (this._STAMM_ATTRRANGEVAL != value)
				{
					SendPropertyChanging("STAMM_ATTRRANGEVAL");
					this._STAMM_ATTRRANGEVAL = value;
					SendPropertyChanged("STAMM_ATTRRANGEVAL");
				}
			}
		}

		private LBUser _Creator;

        [global::ProtoBuf.ProtoMember(5010)]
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
					SendPropertyChanging("Creator");
					this._Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}

		private LBUser _Modifier;

        [global::ProtoBuf.ProtoMember(5011)]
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
					SendPropertyChanging("Modifier");
					this._Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}

	}

}
