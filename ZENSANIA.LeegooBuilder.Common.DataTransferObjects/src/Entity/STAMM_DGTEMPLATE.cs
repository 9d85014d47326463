using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[GeneratedCode("Devart Entity Developer", "")]
	[Serializable]
	[SqlTable("STAMM_DGTEMPLATE")]
	[DataContract(IsReference = true)]
	[ProtoContract]
	public partial class STAMM_DGTEMPLATE: INotifyPropertyChanging, INotifyPropertyChanged
	{
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private System.Guid _STAMM_DGTEMPLATE_ID;
		private Nullable<int> _POSI;
		private Nullable<int> _IMAGEIDX;
		private Nullable<int> _INSUMMARY;
		private Nullable<System.Guid> _STAMM_DGTEMPLATEKP_ID;
		private Nullable<System.Guid> _STAMM_DGTEXTMODULE_ID;
		private Nullable<System.DateTime> _REC_DATE;
		private Nullable<System.DateTime> _CHG_DATE;
		private Nullable<System.Guid> _REC_USER;
		private Nullable<System.Guid> _CHG_USER;
		private string _LFDNR;
		private Nullable<System.Guid> _PARENT_DGTEMPLATE_ID;
		
		private STAMM_DGTEMPLATEKP _STAMM_DGTEMPLATEKP;
		private STAMM_DGTEXTMODULE _STAMM_DGTEXTMODULE;
		private IList<STAMM_DGTEMPLATE> _STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID1;
		private STAMM_DGTEMPLATE _STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID;
		private LBUser _Creator;
		private LBUser _Modifier;

		public STAMM_DGTEMPLATE()
		{
			this._STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID1 = new List<STAMM_DGTEMPLATE>();
			OnCreated();
		}
		
		[SqlColumn("STAMM_DGTEMPLATE_ID")]
		[DataMember]
		[ProtoMember(501)]
		[Key]
		[Required]
		public virtual System.Guid STAMM_DGTEMPLATE_ID
		{
			get { return _STAMM_DGTEMPLATE_ID; }
			set
			{
				if (_STAMM_DGTEMPLATE_ID != value)
				{
					OnSTAMM_DGTEMPLATE_IDChanging(value);
					SendPropertyChanging("STAMM_DGTEMPLATE_ID");
					_STAMM_DGTEMPLATE_ID = value;
					SendPropertyChanged("STAMM_DGTEMPLATE_ID");
					OnSTAMM_DGTEMPLATE_IDChanged();
				}
			}
		}
		
		[SqlColumn("POSI")]
		[DataMember]
		[ProtoMember(502)]
		public virtual Nullable<int> POSI
		{
			get { return _POSI; }
			set
			{
				if (_POSI != value)
				{
					OnPOSIChanging(value);
					SendPropertyChanging("POSI");
					_POSI = value;
					SendPropertyChanged("POSI");
					OnPOSIChanged();
				}
			}
		}
		
		[SqlColumn("IMAGEIDX")]
		[DataMember]
		[ProtoMember(503)]
		public virtual Nullable<int> IMAGEIDX
		{
			get { return _IMAGEIDX; }
			set
			{
				if (_IMAGEIDX != value)
				{
					OnIMAGEIDXChanging(value);
					SendPropertyChanging("IMAGEIDX");
					_IMAGEIDX = value;
					SendPropertyChanged("IMAGEIDX");
					OnIMAGEIDXChanged();
				}
			}
		}
		
		[SqlColumn("INSUMMARY")]
		[DataMember]
		[ProtoMember(504)]
		public virtual Nullable<int> INSUMMARY
		{
			get { return _INSUMMARY; }
			set
			{
				if (_INSUMMARY != value)
				{
					OnINSUMMARYChanging(value);
					SendPropertyChanging("INSUMMARY");
					_INSUMMARY = value;
					SendPropertyChanged("INSUMMARY");
					OnINSUMMARYChanged();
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
		
		[SqlColumn("STAMM_DGTEXTMODULE_ID")]
		[DataMember]
		[ProtoMember(506)]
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
		
		[SqlColumn("LFDNR")]
		[DataMember]
		[ProtoMember(511)]
		[StringLength(10)]
		public virtual string LFDNR
		{
			get { return _LFDNR; }
			set
			{
				if (_LFDNR != value)
				{
					OnLFDNRChanging(value);
					SendPropertyChanging("LFDNR");
					_LFDNR = value;
					SendPropertyChanged("LFDNR");
					OnLFDNRChanged();
				}
			}
		}
		
		[SqlColumn("PARENT_DGTEMPLATE_ID")]
		[DataMember]
		[ProtoMember(512)]
		public virtual Nullable<System.Guid> PARENT_DGTEMPLATE_ID
		{
			get { return _PARENT_DGTEMPLATE_ID; }
			set
			{
				if (_PARENT_DGTEMPLATE_ID != value)
				{
					OnPARENT_DGTEMPLATE_IDChanging(value);
					SendPropertyChanging("PARENT_DGTEMPLATE_ID");
					_PARENT_DGTEMPLATE_ID = value;
					SendPropertyChanged("PARENT_DGTEMPLATE_ID");
					OnPARENT_DGTEMPLATE_IDChanged();
				}
			}
		}
		
		[DataMember]
		[ProtoMember(5013)]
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
		[ProtoMember(5014)]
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
		[ProtoMember(5015)]
		public virtual IList<STAMM_DGTEMPLATE> STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID1
		{
			get { return _STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID1; }
			set { _STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID1 = value; }
		}
		
		[DataMember]
		[ProtoMember(5016)]
		public virtual STAMM_DGTEMPLATE STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID
		{
			get { return _STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID; }
			set
			{
				if (_STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID != value)
				{
					OnSTAMM_DGTEMPLATE_PARENT_DGTEMPLATE_IDChanging(value);
					SendPropertyChanging("STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID");
					_STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID = value;
					SendPropertyChanged("STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID");
					OnSTAMM_DGTEMPLATE_PARENT_DGTEMPLATE_IDChanged();
				}
			}
		}
		
		[DataMember]
		[ProtoMember(5017)]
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
		[ProtoMember(5018)]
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
		
		/// <summary>This method is called when the STAMM_DGTEMPLATE_ID property value is changing.</summary>
		partial void OnSTAMM_DGTEMPLATE_IDChanging(System.Guid value);
		
		/// <summary>This method is called when the STAMM_DGTEMPLATE_ID property value is changed.</summary>
		partial void OnSTAMM_DGTEMPLATE_IDChanged();
		
		/// <summary>This method is called when the POSI property value is changing.</summary>
		partial void OnPOSIChanging(Nullable<int> value);
		
		/// <summary>This method is called when the POSI property value is changed.</summary>
		partial void OnPOSIChanged();
		
		/// <summary>This method is called when the IMAGEIDX property value is changing.</summary>
		partial void OnIMAGEIDXChanging(Nullable<int> value);
		
		/// <summary>This method is called when the IMAGEIDX property value is changed.</summary>
		partial void OnIMAGEIDXChanged();
		
		/// <summary>This method is called when the INSUMMARY property value is changing.</summary>
		partial void OnINSUMMARYChanging(Nullable<int> value);
		
		/// <summary>This method is called when the INSUMMARY property value is changed.</summary>
		partial void OnINSUMMARYChanged();
		
		/// <summary>This method is called when the STAMM_DGTEMPLATEKP_ID property value is changing.</summary>
		partial void OnSTAMM_DGTEMPLATEKP_IDChanging(Nullable<System.Guid> value);
		
		/// <summary>This method is called when the STAMM_DGTEMPLATEKP_ID property value is changed.</summary>
		partial void OnSTAMM_DGTEMPLATEKP_IDChanged();
		
		/// <summary>This method is called when the STAMM_DGTEXTMODULE_ID property value is changing.</summary>
		partial void OnSTAMM_DGTEXTMODULE_IDChanging(Nullable<System.Guid> value);
		
		/// <summary>This method is called when the STAMM_DGTEXTMODULE_ID property value is changed.</summary>
		partial void OnSTAMM_DGTEXTMODULE_IDChanged();
		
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
		
		/// <summary>This method is called when the LFDNR property value is changing.</summary>
		partial void OnLFDNRChanging(string value);
		
		/// <summary>This method is called when the LFDNR property value is changed.</summary>
		partial void OnLFDNRChanged();
		
		/// <summary>This method is called when the PARENT_DGTEMPLATE_ID property value is changing.</summary>
		partial void OnPARENT_DGTEMPLATE_IDChanging(Nullable<System.Guid> value);
		
		/// <summary>This method is called when the PARENT_DGTEMPLATE_ID property value is changed.</summary>
		partial void OnPARENT_DGTEMPLATE_IDChanged();
		
		/// <summary>This method is called when the STAMM_DGTEMPLATEKP property value is changing.</summary>
		partial void OnSTAMM_DGTEMPLATEKPChanging(STAMM_DGTEMPLATEKP value);
		
		/// <summary>This method is called when the STAMM_DGTEMPLATEKP property value is changed.</summary>
		partial void OnSTAMM_DGTEMPLATEKPChanged();
		
		/// <summary>This method is called when the STAMM_DGTEXTMODULE property value is changing.</summary>
		partial void OnSTAMM_DGTEXTMODULEChanging(STAMM_DGTEXTMODULE value);
		
		/// <summary>This method is called when the STAMM_DGTEXTMODULE property value is changed.</summary>
		partial void OnSTAMM_DGTEXTMODULEChanged();
		
		/// <summary>This method is called when the STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID property value is changing.</summary>
		partial void OnSTAMM_DGTEMPLATE_PARENT_DGTEMPLATE_IDChanging(STAMM_DGTEMPLATE value);
		
		/// <summary>This method is called when the STAMM_DGTEMPLATE_PARENT_DGTEMPLATE_ID property value is changed.</summary>
		partial void OnSTAMM_DGTEMPLATE_PARENT_DGTEMPLATE_IDChanged();
		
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
