using System;
using System.Collections;
using System.Collections.Generic;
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
	[SqlTable("STAMM_ATTRDEF")]
	public class STAMM_ATTRDEF : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Properties
		private Guid _STAMM_ATTRDEF_ID;
		[DataMember]
		[ProtoMember(501)]
		[SqlColumn("STAMM_ATTRDEF_ID")]
		[Key, Required]
		public virtual Guid STAMM_ATTRDEF_ID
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
		
		private Nullable<Guid> _STAMM_CLASSIFICATION_ID;
		[DataMember]
		[ProtoMember(502)]
		[SqlColumn("STAMM_CLASSIFICATION_ID")]
		public virtual Nullable<Guid> STAMM_CLASSIFICATION_ID
		{
			get { return _STAMM_CLASSIFICATION_ID; }
			set
			{
				if (_STAMM_CLASSIFICATION_ID != value)
				{
					SendPropertyChanging("STAMM_CLASSIFICATION_ID");
					_STAMM_CLASSIFICATION_ID = value;
					SendPropertyChanged("STAMM_CLASSIFICATION_ID");
				}
			}
		}
		
		private Nullable<int> _LFD;
		[DataMember]
		[ProtoMember(503)]
		[SqlColumn("LFD")]
		public virtual Nullable<int> LFD
		{
			get { return _LFD; }
			set
			{
				if (_LFD != value)
				{
					SendPropertyChanging("LFD");
					_LFD = value;
					SendPropertyChanged("LFD");
				}
			}
		}
		
		private string _NAME;
		[DataMember]
		[ProtoMember(504)]
		[SqlColumn("NAME")]
		[StringLength(20)]
		public virtual string NAME
		{
			get { return _NAME; }
			set
			{
				if (_NAME != value)
				{
					SendPropertyChanging("NAME");
					_NAME = value;
					SendPropertyChanged("NAME");
				}
			}
		}
		
		private Nullable<int> _SYSEINH;
		[DataMember]
		[ProtoMember(505)]
		[SqlColumn("SYSEINH")]
		public virtual Nullable<int> SYSEINH
		{
			get { return _SYSEINH; }
			set
			{
				if (_SYSEINH != value)
				{
					SendPropertyChanging("SYSEINH");
					_SYSEINH = value;
					SendPropertyChanged("SYSEINH");
				}
			}
		}
		
		private string _DATTYP;
		[DataMember]
		[ProtoMember(506)]
		[SqlColumn("DATTYP")]
		[StringLength(1)]
		public virtual string DATTYP
		{
			get { return _DATTYP; }
			set
			{
				if (_DATTYP != value)
				{
					SendPropertyChanging("DATTYP");
					_DATTYP = value;
					SendPropertyChanged("DATTYP");
				}
			}
		}
		
		private Nullable<double> _RANGEVON;
		[DataMember]
		[ProtoMember(507)]
		[SqlColumn("RANGEVON")]
		public virtual Nullable<double> RANGEVON
		{
			get { return _RANGEVON; }
			set
			{
				if (_RANGEVON != value)
				{
					SendPropertyChanging("RANGEVON");
					_RANGEVON = value;
					SendPropertyChanged("RANGEVON");
				}
			}
		}
		
		private Nullable<double> _RANGEBIS;
		[DataMember]
		[ProtoMember(508)]
		[SqlColumn("RANGEBIS")]
		public virtual Nullable<double> RANGEBIS
		{
			get { return _RANGEBIS; }
			set
			{
				if (_RANGEBIS != value)
				{
					SendPropertyChanging("RANGEBIS");
					_RANGEBIS = value;
					SendPropertyChanged("RANGEBIS");
				}
			}
		}
		
		private string _FORMAT;
		[DataMember]
		[ProtoMember(509)]
		[SqlColumn("FORMAT")]
		[StringLength(10)]
		public virtual string FORMAT
		{
			get { return _FORMAT; }
			set
			{
				if (_FORMAT != value)
				{
					SendPropertyChanging("FORMAT");
					_FORMAT = value;
					SendPropertyChanged("FORMAT");
				}
			}
		}
		
		private string _RANGE;
		[DataMember]
		[ProtoMember(510)]
		[SqlColumn("RANGE")]
		[StringLength(2000)]
		public virtual string RANGE
		{
			get { return _RANGE; }
			set
			{
				if (_RANGE != value)
				{
					SendPropertyChanging("RANGE");
					_RANGE = value;
					SendPropertyChanged("RANGE");
				}
			}
		}
		
		private Nullable<int> _AUSGLEV;
		[DataMember]
		[ProtoMember(511)]
		[SqlColumn("AUSGLEV")]
		public virtual Nullable<int> AUSGLEV
		{
			get { return _AUSGLEV; }
			set
			{
				if (_AUSGLEV != value)
				{
					SendPropertyChanging("AUSGLEV");
					_AUSGLEV = value;
					SendPropertyChanged("AUSGLEV");
				}
			}
		}
		
		private Nullable<int> _VIEWONLY;
		[DataMember]
		[ProtoMember(512)]
		[SqlColumn("VIEWONLY")]
		public virtual Nullable<int> VIEWONLY
		{
			get { return _VIEWONLY; }
			set
			{
				if (_VIEWONLY != value)
				{
					SendPropertyChanging("VIEWONLY");
					_VIEWONLY = value;
					SendPropertyChanged("VIEWONLY");
				}
			}
		}
		
		private string _LFDNR;
		[DataMember]
		[ProtoMember(513)]
		[SqlColumn("LFDNR")]
		[StringLength(10)]
		public virtual string LFDNR
		{
			get { return _LFDNR; }
			set
			{
				if (_LFDNR != value)
				{
					SendPropertyChanging("LFDNR");
					_LFDNR = value;
					SendPropertyChanged("LFDNR");
				}
			}
		}
		
		private Nullable<DateTime> _REC_DATE;
		[DataMember]
		[ProtoMember(514)]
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
		[ProtoMember(515)]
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
		[ProtoMember(516)]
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
		[ProtoMember(517)]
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
		
		private Nullable<int> _ALTERNATIVEFLAG;
		[DataMember]
		[ProtoMember(518)]
		[SqlColumn("ALTERNATIVEFLAG")]
		public virtual Nullable<int> ALTERNATIVEFLAG
		{
			get { return _ALTERNATIVEFLAG; }
			set
			{
				if (_ALTERNATIVEFLAG != value)
				{
					SendPropertyChanging("ALTERNATIVEFLAG");
					_ALTERNATIVEFLAG = value;
					SendPropertyChanged("ALTERNATIVEFLAG");
				}
			}
		}
		
		private IList<LocalAttribute> _KONFIG_DATALOCAL;
		[DataMember]
		[ProtoMember(5019)]
		public virtual IList<LocalAttribute> KONFIG_DATALOCAL
		{
			get { return _KONFIG_DATALOCAL; }
			set { _KONFIG_DATALOCAL = value; }
		}

		private STAMM_CLASSIFICATION _STAMM_CLASSIFICATION;
		[DataMember]
		[ProtoMember(5020)]
		public virtual STAMM_CLASSIFICATION STAMM_CLASSIFICATION
		{
			get { return _STAMM_CLASSIFICATION; }
			set
			{
				if (_STAMM_CLASSIFICATION != value)
				{
					SendPropertyChanging("STAMM_CLASSIFICATION");
					_STAMM_CLASSIFICATION = value;
					SendPropertyChanged("STAMM_CLASSIFICATION");
				}
			}
		}
		
		private IList<STAMM_ATTRDEFDICTIONARY> _STAMM_ATTRDEFDICTIONARY;
		[DataMember]
		[ProtoMember(5021)]
		public virtual IList<STAMM_ATTRDEFDICTIONARY> STAMM_ATTRDEFDICTIONARY
		{
			get { return _STAMM_ATTRDEFDICTIONARY; }
			set { _STAMM_ATTRDEFDICTIONARY = value; }
		}
		
		private IList<STAMM_ATTRRANGEVAL> _STAMM_ATTRRANGEVAL;
		[DataMember]
		[ProtoMember(5022)]
		public virtual IList<STAMM_ATTRRANGEVAL> STAMM_ATTRRANGEVAL
		{
			get { return _STAMM_ATTRRANGEVAL; }
			set { _STAMM_ATTRRANGEVAL = value; }
		}
		
		private IList<STAMM_ATTRVAL> _STAMM_ATTRVAL;
		[DataMember]
		[ProtoMember(5023)]
		public virtual IList<STAMM_ATTRVAL> STAMM_ATTRVAL
		{
			get { return _STAMM_ATTRVAL; }
			set { _STAMM_ATTRVAL = value; }
		}
		
		private LBUser _Creator;
		[DataMember]
		[ProtoMember(5024)]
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
		[ProtoMember(5025)]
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
		
		public STAMM_ATTRDEF()
		{
			_KONFIG_DATALOCAL = new List<LocalAttribute>();
			_STAMM_ATTRDEFDICTIONARY = new List<STAMM_ATTRDEFDICTIONARY>();
			_STAMM_ATTRRANGEVAL = new List<STAMM_ATTRRANGEVAL>();
			_STAMM_ATTRVAL = new List<STAMM_ATTRVAL>();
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
