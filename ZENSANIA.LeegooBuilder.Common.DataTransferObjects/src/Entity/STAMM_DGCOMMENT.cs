using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[GeneratedCode("Devart Entity Developer", "")]
	[Serializable]
	[SqlTable("STAMM_DGCOMMENT")]
	[DataContract(IsReference = true)]
	[ProtoContract]
	public partial class STAMM_DGCOMMENT: INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _STAMM_DGCOMMENT_ID;
		private Nullable<System.Guid> _STAMM_DGTEXTMODULE_ID;
		private string _LANGUAGE;
		private string _TCOMMENT;
		private Nullable<System.Guid> _STAMM_DGTEMPLATEKP_ID;
		private Nullable<System.Guid> _SYS_PROFILE_ID;
		private Nullable<System.DateTime> _REC_DATE;
		private Nullable<System.DateTime> _CHG_DATE;
		private Nullable<System.Guid> _REC_USER;
		private Nullable<System.Guid> _CHG_USER;
		
		private STAMM_DGTEMPLATEKP _STAMM_DGTEMPLATEKP;
		private STAMM_DGTEXTMODULE _STAMM_DGTEXTMODULE;
		private RegionProfile _SYS_PROFILE;
		private LBUser _Creator;
		private LBUser _Modifier;

		public STAMM_DGCOMMENT()
		{
			OnCreated();
		}
		
		[SqlColumn("STAMM_DGCOMMENT_ID")]
		[DataMember]
		[ProtoMember(501)]
		[Key]
		[Required]
		public virtual System.Guid STAMM_DGCOMMENT_ID
		{
			get { return _STAMM_DGCOMMENT_ID; }
			set
			{
				if (_STAMM_DGCOMMENT_ID != value)
				{
					OnSTAMM_DGCOMMENT_IDChanging(value);
					SendPropertyChanging("STAMM_DGCOMMENT_ID");
					_STAMM_DGCOMMENT_ID = value;
					SendPropertyChanged("STAMM_DGCOMMENT_ID");
					OnSTAMM_DGCOMMENT_IDChanged();
				}
			}
		}
		
		[SqlColumn("STAMM_DGTEXTMODULE_ID")]
		[DataMember]
		[ProtoMember(502)]
		public virtual Nullable<System.Guid> STAMM_DGTEXTMODULE_ID
		{
			get { return _STAMM_DGTEXTMODULE_ID; }
			set
			{
				if (_STAMM_DGTEXTMODULE_ID != value)
				{
					OnSTAMM_DGTEXTMODULE_IDChanging(value);
					SendPropertyChanging("STAMM_DGTEXTMODULE_ID");
					_STAMM_DGTEXTMODULE_ID = value;
					SendPropertyChanged("STAMM_DGTEXTMODULE_ID");
					OnSTAMM_DGTEXTMODULE_IDChanged();
				}
			}
		}
		
		[SqlColumn("LANGUAGE")]
		[DataMember]
		[ProtoMember(503)]
		[StringLength(15)]
		public virtual string LANGUAGE
		{
			get { return _LANGUAGE; }
			set
			{
				if (_LANGUAGE != value)
				{
					OnLANGUAGEChanging(value);
					SendPropertyChanging("LANGUAGE");
					_LANGUAGE = value;
					SendPropertyChanged("LANGUAGE");
					OnLANGUAGEChanged();
				}
			}
		}
		
		[SqlColumn("TCOMMENT")]
		[DataMember]
		[ProtoMember(504)]
		[StringLength(100)]
		public virtual string TCOMMENT
		{
			get { return _TCOMMENT; }
			set
			{
				if (_TCOMMENT != value)
				{
					OnTCOMMENTChanging(value);
					SendPropertyChanging("TCOMMENT");
					_TCOMMENT = value;
					SendPropertyChanged("TCOMMENT");
					OnTCOMMENTChanged();
				}
			}
		}
		
		[SqlColumn("STAMM_DGTEMPLATEKP_ID")]
		[DataMember]
		[ProtoMember(505)]
		public virtual Nullable<System.Guid> STAMM_DGTEMPLATEKP_ID
		{
			get { return _STAMM_DGTEMPLATEKP_ID; }
			set
			{
				if (_STAMM_DGTEMPLATEKP_ID != value)
				{
					OnSTAMM_DGTEMPLATEKP_IDChanging(value);
					SendPropertyChanging("STAMM_DGTEMPLATEKP_ID");
					_STAMM_DGTEMPLATEKP_ID = value;
					SendPropertyChanged("STAMM_DGTEMPLATEKP_ID");
					OnSTAMM_DGTEMPLATEKP_IDChanged();
				}
			}
		}
		
		[SqlColumn("SYS_PROFILE_ID")]
		[DataMember]
		[ProtoMember(506)]
		public virtual Nullable<System.Guid> SYS_PROFILE_ID
		{
			get { return _SYS_PROFILE_ID; }
			set
			{
				if (_SYS_PROFILE_ID != value)
				{
					OnSYS_PROFILE_IDChanging(value);
					SendPropertyChanging("SYS_PROFILE_ID");
					_SYS_PROFILE_ID = value;
					SendPropertyChanged("SYS_PROFILE_ID");
					OnSYS_PROFILE_IDChanged();
				}
			}
		}
		
		[SqlColumn("REC_DATE")]
		[DataMember]
		[ProtoMember(507)]
		public virtual Nullable<System.DateTime> REC_DATE
		{
			get { return _REC_DATE; }
			set
			{
				if (_REC_DATE != value)
				{
					OnREC_DATEChanging(value);
					SendPropertyChanging("REC_DATE");
					_REC_DATE = value;
					SendPropertyChanged("REC_DATE");
					OnREC_DATEChanged();
				}
			}
		}
		
		[SqlColumn("CHG_DATE")]
		[DataMember]
		[ProtoMember(508)]
		public virtual Nullable<System.DateTime> CHG_DATE
		{
			get { return _CHG_DATE; }
			set
			{
				if (_CHG_DATE != value)
				{
					OnCHG_DATEChanging(value);
					SendPropertyChanging("CHG_DATE");
					_CHG_DATE = value;
					SendPropertyChanged("CHG_DATE");
					OnCHG_DATEChanged();
				}
			}
		}
		
		[SqlColumn("REC_USER")]
		[DataMember]
		[ProtoMember(509)]
		public virtual Nullable<System.Guid> REC_USER
		{
			get { return _REC_USER; }
			set
			{
				if (_REC_USER != value)
				{
					OnREC_USERChanging(value);
					SendPropertyChanging("REC_USER");
					_REC_USER = value;
					SendPropertyChanged("REC_USER");
					OnREC_USERChanged();
				}
			}
		}
		
		[SqlColumn("CHG_USER")]
		[DataMember]
		[ProtoMember(510)]
		public virtual Nullable<System.Guid> CHG_USER
		{
			get { return _CHG_USER; }
			set
			{
				if (_CHG_USER != value)
				{
					OnCHG_USERChanging(value);
					SendPropertyChanging("CHG_USER");
					_CHG_USER = value;
					SendPropertyChanged("CHG_USER");
					OnCHG_USERChanged();
				}
			}
		}
		
		[DataMember]
		[ProtoMember(5011)]
		public virtual STAMM_DGTEMPLATEKP STAMM_DGTEMPLATEKP
		{
			get { return _STAMM_DGTEMPLATEKP; }
			set
			{
				if (_STAMM_DGTEMPLATEKP != value)
				{
					OnSTAMM_DGTEMPLATEKPChanging(value);
					SendPropertyChanging("STAMM_DGTEMPLATEKP");
					_STAMM_DGTEMPLATEKP = value;
					SendPropertyChanged("STAMM_DGTEMPLATEKP");
					OnSTAMM_DGTEMPLATEKPChanged();
				}
			}
		}
		
		[DataMember]
		[ProtoMember(5012)]
		public virtual STAMM_DGTEXTMODULE STAMM_DGTEXTMODULE
		{
			get { return _STAMM_DGTEXTMODULE; }
			set
			{
				if (_STAMM_DGTEXTMODULE != value)
				{
					OnSTAMM_DGTEXTMODULEChanging(value);
					SendPropertyChanging("STAMM_DGTEXTMODULE");
					_STAMM_DGTEXTMODULE = value;
					SendPropertyChanged("STAMM_DGTEXTMODULE");
					OnSTAMM_DGTEXTMODULEChanged();
				}
			}
		}
		
		[DataMember]
		[ProtoMember(5013)]
		public virtual RegionProfile SYS_PROFILE
		{
			get { return _SYS_PROFILE; }
			set
			{
				if (_SYS_PROFILE != value)
				{
					OnSYS_PROFILEChanging(value);
					SendPropertyChanging("SYS_PROFILE");
					_SYS_PROFILE = value;
					SendPropertyChanged("SYS_PROFILE");
					OnSYS_PROFILEChanged();
				}
			}
		}
		
		[DataMember]
		[ProtoMember(5014)]
		public virtual LBUser Creator
		{
			get { return _Creator; }
			set
			{
				if (_Creator != value)
				{
					OnCreatorChanging(value);
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
					OnCreatorChanged();
				}
			}
		}
		
		[DataMember]
		[ProtoMember(5015)]
		public virtual LBUser Modifier
		{
			get { return _Modifier; }
			set
			{
				if (_Modifier != value)
				{
					OnModifierChanging(value);
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
					OnModifierChanged();
				}
			}
		}

		public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;
		
		#region Extensibility Method Definitions

		/// <summary>This method is called when the object is created.</summary>
		partial void OnCreated();
		
		/// <summary>This method is called when the STAMM_DGCOMMENT_ID property value is changing.</summary>
		partial void OnSTAMM_DGCOMMENT_IDChanging(System.Guid value);
		
		/// <summary>This method is called when the STAMM_DGCOMMENT_ID property value is changed.</summary>
		partial void OnSTAMM_DGCOMMENT_IDChanged();
		
		/// <summary>This method is called when the STAMM_DGTEXTMODULE_ID property value is changing.</summary>
		partial void OnSTAMM_DGTEXTMODULE_IDChanging(Nullable<System.Guid> value);
		
		/// <summary>This method is called when the STAMM_DGTEXTMODULE_ID property value is changed.</summary>
		partial void OnSTAMM_DGTEXTMODULE_IDChanged();
		
		/// <summary>This method is called when the LANGUAGE property value is changing.</summary>
		partial void OnLANGUAGEChanging(string value);
		
		/// <summary>This method is called when the LANGUAGE property value is changed.</summary>
		partial void OnLANGUAGEChanged();
		
		/// <summary>This method is called when the TCOMMENT property value is changing.</summary>
		partial void OnTCOMMENTChanging(string value);
		
		/// <summary>This method is called when the TCOMMENT property value is changed.</summary>
		partial void OnTCOMMENTChanged();
		
		/// <summary>This method is called when the STAMM_DGTEMPLATEKP_ID property value is changing.</summary>
		partial void OnSTAMM_DGTEMPLATEKP_IDChanging(Nullable<System.Guid> value);
		
		/// <summary>This method is called when the STAMM_DGTEMPLATEKP_ID property value is changed.</summary>
		partial void OnSTAMM_DGTEMPLATEKP_IDChanged();
		
		/// <summary>This method is called when the SYS_PROFILE_ID property value is changing.</summary>
		partial void OnSYS_PROFILE_IDChanging(Nullable<System.Guid> value);
		
		/// <summary>This method is called when the SYS_PROFILE_ID property value is changed.</summary>
		partial void OnSYS_PROFILE_IDChanged();
		
		/// <summary>This method is called when the REC_DATE property value is changing.</summary>
		partial void OnREC_DATEChanging(Nullable<System.DateTime> value);
		
		/// <summary>This method is called when the REC_DATE property value is changed.</summary>
		partial void OnREC_DATEChanged();
		
		/// <summary>This method is called when the CHG_DATE property value is changing.</summary>
		partial void OnCHG_DATEChanging(Nullable<System.DateTime> value);
		
		/// <summary>This method is called when the CHG_DATE property value is changed.</summary>
		partial void OnCHG_DATEChanged();
		
		/// <summary>This method is called when the REC_USER property value is changing.</summary>
		partial void OnREC_USERChanging(Nullable<System.Guid> value);
		
		/// <summary>This method is called when the REC_USER property value is changed.</summary>
		partial void OnREC_USERChanged();
		
		/// <summary>This method is called when the CHG_USER property value is changing.</summary>
		partial void OnCHG_USERChanging(Nullable<System.Guid> value);
		
		/// <summary>This method is called when the CHG_USER property value is changed.</summary>
		partial void OnCHG_USERChanged();
		
		/// <summary>This method is called when the STAMM_DGTEMPLATEKP property value is changing.</summary>
		partial void OnSTAMM_DGTEMPLATEKPChanging(STAMM_DGTEMPLATEKP value);
		
		/// <summary>This method is called when the STAMM_DGTEMPLATEKP property value is changed.</summary>
		partial void OnSTAMM_DGTEMPLATEKPChanged();
		
		/// <summary>This method is called when the STAMM_DGTEXTMODULE property value is changing.</summary>
		partial void OnSTAMM_DGTEXTMODULEChanging(STAMM_DGTEXTMODULE value);
		
		/// <summary>This method is called when the STAMM_DGTEXTMODULE property value is changed.</summary>
		partial void OnSTAMM_DGTEXTMODULEChanged();
		
		/// <summary>This method is called when the SYS_PROFILE property value is changing.</summary>
		partial void OnSYS_PROFILEChanging(RegionProfile value);
		
		/// <summary>This method is called when the SYS_PROFILE property value is changed.</summary>
		partial void OnSYS_PROFILEChanged();
		
		/// <summary>This method is called when the Creator property value is changing.</summary>
		partial void OnCreatorChanging(LBUser value);
		
		/// <summary>This method is called when the Creator property value is changed.</summary>
		partial void OnCreatorChanged();
		
		/// <summary>This method is called when the Modifier property value is changing.</summary>
		partial void OnModifierChanging(LBUser value);
		
		/// <summary>This method is called when the Modifier property value is changed.</summary>
		partial void OnModifierChanged();
		#endregion

		
		protected virtual void SendPropertyChanging()
		{
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((PropertyChanged != null))
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
