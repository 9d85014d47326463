using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;


namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("FO_TEXTMERKMALDICTIONARY")]
	[DataContract(Name="FO_TEXTMERKMALDICTIONARY", IsReference = true)]
	[ProtoBuf.ProtoContract]
	public class FO_TEXTMERKMALDICTIONARY : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Protected Fields

		private System.Guid _FO_TEXTMERKMALDICTIONARY_ID;
		private System.Nullable<System.Guid> _FO_MERKMALDEF_ID;
		private System.Nullable<System.Guid> _FO_MERKMALLOGAT_ID;
		private System.Nullable<System.Int32> _RULENR;
		private string _SPRACHE;
		private string _OBJTEXT;
		private System.Nullable<System.DateTime> _REC_DATE;
		private System.Nullable<System.DateTime> _CHG_DATE;
		private System.Nullable<System.Guid> _REC_USER;
		private System.Nullable<System.Guid> _CHG_USER;
		private string _SourceAttributeValue;
		private FO_MERKMALDEF _FO_MERKMALDEF;
		private FO_MERKMALLOGAT _FO_MERKMALLOGAT;
		private LBUser _Creator;
		private LBUser _Modifier;

		#endregion
	
		#region Parameterless Constructor
	
		public FO_TEXTMERKMALDICTIONARY()
		{
		}
	
		#endregion
	
		#region Properties
	
		#region FO_TEXTMERKMALDICTIONARY_ID: System.Guid

		[ProtoBuf.ProtoMember(501)]
		[SqlColumn("FO_TEXTMERKMALDICTIONARY_ID")]
		[DataMember(Name="FO_TEXTMERKMALDICTIONARY_ID")]
		[Key]
		[Required]
	
		public virtual System.Guid FO_TEXTMERKMALDICTIONARY_ID
		{
			get { return _FO_TEXTMERKMALDICTIONARY_ID; }
			set
			{
				if (_FO_TEXTMERKMALDICTIONARY_ID != value)
				{
					SendPropertyChanging("FO_TEXTMERKMALDICTIONARY_ID");
					_FO_TEXTMERKMALDICTIONARY_ID = value;
					SendPropertyChanged("FO_TEXTMERKMALDICTIONARY_ID");
				}
			}
		}

		#endregion
	
		#region FO_MERKMALDEF_ID: System.Nullable<System.Guid>

		[ProtoBuf.ProtoMember(502)]
		[SqlColumn("FO_MERKMALDEF_ID")]
		[DataMember(Name="FO_MERKMALDEF_ID")]
	
		public virtual System.Nullable<System.Guid> FO_MERKMALDEF_ID
		{
			get { return _FO_MERKMALDEF_ID; }
			set
			{
				if (_FO_MERKMALDEF_ID != value)
				{
					SendPropertyChanging("FO_MERKMALDEF_ID");
					_FO_MERKMALDEF_ID = value;
					SendPropertyChanged("FO_MERKMALDEF_ID");
				}
			}
		}

		#endregion
	
		#region FO_MERKMALLOGAT_ID: System.Nullable<System.Guid>

		[ProtoBuf.ProtoMember(503)]
		[SqlColumn("FO_MERKMALLOGAT_ID")]
		[DataMember(Name="FO_MERKMALLOGAT_ID")]
	
		public virtual System.Nullable<System.Guid> FO_MERKMALLOGAT_ID
		{
			get { return _FO_MERKMALLOGAT_ID; }
			set
			{
				if (_FO_MERKMALLOGAT_ID != value)
				{
					SendPropertyChanging("FO_MERKMALLOGAT_ID");
					_FO_MERKMALLOGAT_ID = value;
					SendPropertyChanged("FO_MERKMALLOGAT_ID");
				}
			}
		}

		#endregion
	
		#region RULENR: System.Nullable<System.Int32>

		[ProtoBuf.ProtoMember(504)]
		[SqlColumn("RULENR")]
		[DataMember(Name="RULENR")]
	
		public virtual System.Nullable<System.Int32> RULENR
		{
			get { return _RULENR; }
			set
			{
				if (_RULENR != value)
				{
					SendPropertyChanging("RULENR");
					_RULENR = value;
					SendPropertyChanged("RULENR");
				}
			}
		}

		#endregion
	
		#region SPRACHE: System.String

		[ProtoBuf.ProtoMember(505)]
		[SqlColumn("SPRACHE")]
		[DataMember(Name="SPRACHE")]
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

		#endregion
	
		#region OBJTEXT: System.String

		[ProtoBuf.ProtoMember(506)]
		[SqlColumn("OBJTEXT")]
		[DataMember(Name="OBJTEXT")]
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

		#endregion
	
		#region REC_DATE: System.Nullable<System.DateTime>

		[ProtoBuf.ProtoMember(507)]
		[SqlColumn("REC_DATE")]
		[DataMember(Name="REC_DATE")]
	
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

		#endregion
	
		#region CHG_DATE: System.Nullable<System.DateTime>

		[ProtoBuf.ProtoMember(508)]
		[SqlColumn("CHG_DATE")]
		[DataMember(Name="CHG_DATE")]
	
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

		#endregion
	
		#region REC_USER: System.Nullable<System.Guid>

		[ProtoBuf.ProtoMember(509)]
		[SqlColumn("REC_USER")]
		[DataMember(Name="REC_USER")]
	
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

		#endregion
	
		#region CHG_USER: System.Nullable<System.Guid>

		[ProtoBuf.ProtoMember(510)]
		[SqlColumn("CHG_USER")]
		[DataMember(Name="CHG_USER")]
	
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

		#endregion
	
		#region SourceAttributeValue: System.String

		[ProtoBuf.ProtoMember(511)]
		[SqlColumn("SOURCEATTRIBUTEVALUE")]
		[DataMember(Name="SourceAttributeValue")]
		[StringLength(120)]
		public virtual string SourceAttributeValue
		{
			get { return _SourceAttributeValue; }
			set
			{
				if (_SourceAttributeValue != value)
				{
					SendPropertyChanging("SourceAttributeValue");
					_SourceAttributeValue = value;
					SendPropertyChanged("SourceAttributeValue");
				}
			}
		}

		#endregion
	
		#region FO_MERKMALDEF

		[ProtoBuf.ProtoMember(5012)]
		[DataMember(Name="FO_MERKMALDEF")]
	
		public virtual FO_MERKMALDEF FO_MERKMALDEF
		{
			get { return _FO_MERKMALDEF; }
			set
			{
				if (!ReferenceEquals(_FO_MERKMALDEF, value))
				{
					SendPropertyChanging("FO_MERKMALDEF");
					_FO_MERKMALDEF = value;
					SendPropertyChanged("FO_MERKMALDEF");
				}
			}
		}

		#endregion
	
		#region FO_MERKMALLOGAT

		[ProtoBuf.ProtoMember(5013)]
		[DataMember(Name="FO_MERKMALLOGAT")]
	
		public virtual FO_MERKMALLOGAT FO_MERKMALLOGAT
		{
			get { return _FO_MERKMALLOGAT; }
			set
			{
				if (!ReferenceEquals(_FO_MERKMALLOGAT, value))
				{
					SendPropertyChanging("FO_MERKMALLOGAT");
					_FO_MERKMALLOGAT = value;
					SendPropertyChanged("FO_MERKMALLOGAT");
				}
			}
		}

		#endregion
	
		#region Creator

		[ProtoBuf.ProtoMember(5014)]
		[DataMember(Name="Creator")]
	
		public virtual LBUser Creator
		{
			get { return _Creator; }
			set
			{
				if (!ReferenceEquals(_Creator, value))
				{
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}

		#endregion
	
		#region Modifier

		[ProtoBuf.ProtoMember(5015)]
		[DataMember(Name="Modifier")]
	
		public virtual LBUser Modifier
		{
			get { return _Modifier; }
			set
			{
				if (!ReferenceEquals(_Modifier, value))
				{
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}

		#endregion
	
		#endregion

		#region Event INotifyPropertyChanging, INotifyPropertyChanged implementation

		public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler eh = PropertyChanging;
			if (eh != null)
			{
				eh(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler eh = PropertyChanging;
			if (eh != null)
			{
				eh(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler eh = PropertyChanged;
			if (eh != null)
			{
				eh(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		#endregion
	}

}
