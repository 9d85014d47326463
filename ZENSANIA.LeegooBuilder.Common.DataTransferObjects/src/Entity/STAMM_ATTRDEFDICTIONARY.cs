using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[DataContract(IsReference=true)]
	[GeneratedCode("Devart Entity Developer", "")]
	[Serializable]
	[ProtoContract]
	[SqlTable("STAMM_ATTRDEFDICTIONARY")]
	public class STAMM_ATTRDEFDICTIONARY : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Properties
		private Guid _STAMM_ATTRDEFDICTIONARY_ID;
		[DataMember]
		[ProtoMember(501)]
		[SqlColumn("STAMM_ATTRDEFDICTIONARY_ID")]
		[Key, Required]
		public virtual Guid STAMM_ATTRDEFDICTIONARY_ID
		{
			get { return _STAMM_ATTRDEFDICTIONARY_ID; }
			set
			{
				if (_STAMM_ATTRDEFDICTIONARY_ID != value)
				{
					SendPropertyChanging("STAMM_ATTRDEFDICTIONARY_ID");
					_STAMM_ATTRDEFDICTIONARY_ID = value;
					SendPropertyChanged("STAMM_ATTRDEFDICTIONARY_ID");
				}
			}
		}
		
		private Nullable<Guid> _STAMM_ATTRDEF_ID;
		[DataMember]
		[ProtoMember(502)]
		[SqlColumn("STAMM_ATTRDEF_ID")]
		public virtual Nullable<Guid> STAMM_ATTRDEF_ID
		{
			get { return _STAMM_ATTRDEF_ID; }
			set
			{
				if (_STAMM_ATTRDEF_ID != value)
				{
					SendPropertyChanging("STAMM_ATTRDEF_ID");
					_STAMM_ATTRDEF_ID = value;
					SendPropertyChanged("STAMM_ATTRDEF_ID");
				}
			}
		}
		
		private string _SPRACHE;
		[DataMember]
		[ProtoMember(503)]
		[SqlColumn("SPRACHE")]
		[StringLength(15)]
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
		
		private string _OBJTEXT;
		[DataMember]
		[ProtoMember(504)]
		[SqlColumn("OBJTEXT")]
		[StringLength(255)]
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
		
		private Nullable<DateTime> _REC_DATE;
		[DataMember]
		[ProtoMember(505)]
		[SqlColumn("REC_DATE")]
		public virtual Nullable<DateTime> REC_DATE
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
		
		private Nullable<DateTime> _CHG_DATE;
		[DataMember]
		[ProtoMember(506)]
		[SqlColumn("CHG_DATE")]
		public virtual Nullable<DateTime> CHG_DATE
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
		
		private Nullable<Guid> _REC_USER;
		[DataMember]
		[ProtoMember(507)]
		[SqlColumn("REC_USER")]
		public virtual Nullable<Guid> REC_USER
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
		
		private Nullable<Guid> _CHG_USER;
		[DataMember]
		[ProtoMember(508)]
		[SqlColumn("CHG_USER")]
		public virtual Nullable<Guid> CHG_USER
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
		
		private STAMM_ATTRDEF _STAMM_ATTRDEF;
		[DataMember]
		[ProtoMember(5009)]
		public virtual STAMM_ATTRDEF STAMM_ATTRDEF
		{
			get { return _STAMM_ATTRDEF; }
			set
			{
				if (_STAMM_ATTRDEF != value)
				{
					SendPropertyChanging("STAMM_ATTRDEF");
					_STAMM_ATTRDEF = value;
					SendPropertyChanged("STAMM_ATTRDEF");
				}
			}
		}
		
		private LBUser _Creator;
		[DataMember]
		[ProtoMember(5010)]
		public virtual LBUser Creator
		{
			get { return _Creator; }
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
		
		private LBUser _Modifier;
		[DataMember]
		[ProtoMember(5011)]
		public virtual LBUser Modifier
		{
			get { return _Modifier; }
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
		#endregion
		
		public STAMM_ATTRDEFDICTIONARY()
		{
		}
		#region INotifyPropertyChanged Members
		
		public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			if(PropertyChanging != null)
				PropertyChanging(this, emptyChangingEventArgs);
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if(PropertyChanging != null)
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
		}
		
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if(PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		#endregion
	}
}
