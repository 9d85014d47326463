namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.CodeDom.Compiler;
	using System.Runtime.Serialization;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Constants;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using ProtoBuf;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
	
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("FO_MERKMALDEF")]
	[ProtoContract]
	[DataContract(IsReference=true)]
	public partial class FO_MERKMALDEF : ILBEntity, ICreatorModifier, INotifyPropertyChanged, INotifyPropertyChanging {
		public FO_MERKMALDEF() {
			SetInitialValues();
		}
		[NotMapped]
		[IgnoreDataMember]
		public Guid ID {
			get { return FO_MERKMALDEF_ID; }
			set { FO_MERKMALDEF_ID = value; }
		}
		[NotMapped]
		[IgnoreDataMember]
		public Guid? CreatorID {
			get { return REC_USER.GetValueOrDefault() ; }
			set { REC_USER = value; }
		}
		[NotMapped]
		[IgnoreDataMember]
		public DateTime? CreateDate {
			get { return REC_DATE.GetValueOrDefault() ; }
			set { REC_DATE = value; }
		}
		[NotMapped]
		[IgnoreDataMember]
		public Guid? ModifierID {
			get { return CHG_USER; }
			set { CHG_USER = value; }
		}
		[NotMapped]
		[IgnoreDataMember]
		public DateTime? ModifyDate {
			get { return CHG_DATE; }
			set { CHG_DATE = value; }
		}
		
		partial void OnCreated();

		public virtual event PropertyChangingEventHandler PropertyChanging;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging() {
			if (PropertyChanging != null) {
				PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanging(String propertyName) {
			if (PropertyChanging != null) {
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName) {
			if (PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		#region Private

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		#endregion

		#region Backing fields
		
		private Guid _FO_MERKMALDEF_ID;
		
		private Guid? _FO_CONFIGURATORKP_ID;
		
		private Guid? _FO_MERKMALGRP_ID;
		
		private int? _LFDM;
		
		private string _NAME;
		
		private int? _SYSEINH;
		
		private string _DATTYP;
		
		private double? _RANGEVON;
		
		private double? _RANGEBIS;
		
		private string _FORMAT;
		
		private double? _DEFAUNUM;
		
		private string _GUEVON;
		
		private string _GUEBIS;
		
		private string _COMMENT_;
		
		private int? _MULSEL;
		
		private int? _REQCLASS;
		
		private int? _REQSTATUS;
		
		private int? _SUPERP;
		
		private int? _AUSGLEV;
		
		private Guid? _STAMM_IMAGES_ID;
		
		private int? _FUEHREND;
		
		private int? _MUSTFILL;
		
		private Guid? _FREMDTOPFID;
		
		private byte[] _FILEDATA;
		
		private InformationTextStatus? _TextStatus;
		
		private DateTime? _REC_DATE;
		
		private DateTime? _CHG_DATE;
		
		private Guid? _REC_USER;
		
		private Guid? _CHG_USER;
		
		private int? _NOGUI;
		
		private string _DEFAULTTEXT;
		
		private int? _FIXED;
		
		private IList<FO_CONFIGURATOR_DATACARD> _FO_CONFIGURATOR_DATACARD;
		
		private FO_CONFIGURATORKP _FO_CONFIGURATORKP_FO_CONFIGURATORKP_ID;
		
		private FO_CONFIGURATORKP _FO_CONFIGURATORKP_FREMDTOPFID;
		
		private FO_MERKMALGRP _FO_MERKMALGRP;
		
		private Image _STAMM_IMAGES;
		
		private IList<FO_MERKMALDEFDICTIONARY> _FO_MERKMALDEFDICTIONARY;
		
		private IList<FO_MERKMALVAL> _FO_MERKMALVAL;
		
		private IList<GlobalAttribute> _KONFIG_DATAGLOBAL;
		
		private IList<FO_TEXTMERKMALDICTIONARY> _FO_TEXTMERKMALDICTIONARY;
		
		private AttributeDefinitionHelpText _HelpText;
		
		private LBUser _Creator;
		
		private LBUser _Modifier;

		#endregion

		private void SetInitialValues() {
			_FO_CONFIGURATOR_DATACARD = new List<FO_CONFIGURATOR_DATACARD>();
			_FO_MERKMALDEFDICTIONARY = new List<FO_MERKMALDEFDICTIONARY>();
			_FO_MERKMALVAL = new List<FO_MERKMALVAL>();
			_KONFIG_DATAGLOBAL = new List<GlobalAttribute>();
			_FO_TEXTMERKMALDICTIONARY = new List<FO_TEXTMERKMALDICTIONARY>();
			OnCreated();
		}

		#region FO_MERKMALDEF_ID
		[SqlColumn("FO_MERKMALDEF_ID")]
		[ProtoMember(501)]
		[DataMember]
		[Key]
		[Required]
		public virtual Guid FO_MERKMALDEF_ID {
			get { return _FO_MERKMALDEF_ID; }
			set {
				if (_FO_MERKMALDEF_ID != value) {
					SendPropertyChanging("FO_MERKMALDEF_ID");
					_FO_MERKMALDEF_ID = value;
					SendPropertyChanged("FO_MERKMALDEF_ID");
				}
			}
		}
		#endregion
		#region FO_CONFIGURATORKP_ID
		[SqlColumn("FO_CONFIGURATORKP_ID")]
		[ProtoMember(502)]
		[DataMember]
		public virtual Guid? FO_CONFIGURATORKP_ID {
			get { return _FO_CONFIGURATORKP_ID; }
			set {
				if (_FO_CONFIGURATORKP_ID != value) {
					SendPropertyChanging("FO_CONFIGURATORKP_ID");
					_FO_CONFIGURATORKP_ID = value;
					SendPropertyChanged("FO_CONFIGURATORKP_ID");
				}
			}
		}
		#endregion
		#region FO_MERKMALGRP_ID
		[SqlColumn("FO_MERKMALGRP_ID")]
		[ProtoMember(503)]
		[DataMember]
		public virtual Guid? FO_MERKMALGRP_ID {
			get { return _FO_MERKMALGRP_ID; }
			set {
				if (_FO_MERKMALGRP_ID != value) {
					SendPropertyChanging("FO_MERKMALGRP_ID");
					_FO_MERKMALGRP_ID = value;
					SendPropertyChanged("FO_MERKMALGRP_ID");
				}
			}
		}
		#endregion
		#region LFDM
		[SqlColumn("LFDM")]
		[ProtoMember(504)]
		[DataMember]
		public virtual int? LFDM {
			get { return _LFDM; }
			set {
				if (_LFDM != value) {
					SendPropertyChanging("LFDM");
					_LFDM = value;
					SendPropertyChanged("LFDM");
				}
			}
		}
		#endregion
		#region NAME
		[SqlColumn("NAME")]
		[ProtoMember(505)]
		[StringLength(20)]
		[DataMember]
		public virtual string NAME {
			get { return _NAME; }
			set {
				if (_NAME != value) {
					SendPropertyChanging("NAME");
					_NAME = value;
					SendPropertyChanged("NAME");
				}
			}
		}
		#endregion
		#region SYSEINH
		[SqlColumn("SYSEINH")]
		[ProtoMember(506)]
		[DataMember]
		public virtual int? SYSEINH {
			get { return _SYSEINH; }
			set {
				if (_SYSEINH != value) {
					SendPropertyChanging("SYSEINH");
					_SYSEINH = value;
					SendPropertyChanged("SYSEINH");
				}
			}
		}
		#endregion
		#region DATTYP
		[SqlColumn("DATTYP")]
		[ProtoMember(507)]
		[StringLength(1)]
		[DataMember]
		public virtual string DATTYP {
			get { return _DATTYP; }
			set {
				if (_DATTYP != value) {
					SendPropertyChanging("DATTYP");
					_DATTYP = value;
					SendPropertyChanged("DATTYP");
				}
			}
		}
		#endregion
		#region RANGEVON
		[SqlColumn("RANGEVON")]
		[ProtoMember(508)]
		[DataMember]
		public virtual double? RANGEVON {
			get { return _RANGEVON; }
			set {
				if (_RANGEVON != value) {
					SendPropertyChanging("RANGEVON");
					_RANGEVON = value;
					SendPropertyChanged("RANGEVON");
				}
			}
		}
		#endregion
		#region RANGEBIS
		[SqlColumn("RANGEBIS")]
		[ProtoMember(509)]
		[DataMember]
		public virtual double? RANGEBIS {
			get { return _RANGEBIS; }
			set {
				if (_RANGEBIS != value) {
					SendPropertyChanging("RANGEBIS");
					_RANGEBIS = value;
					SendPropertyChanged("RANGEBIS");
				}
			}
		}
		#endregion
		#region FORMAT
		[SqlColumn("FORMAT")]
		[ProtoMember(510)]
		[StringLength(10)]
		[DataMember]
		public virtual string FORMAT {
			get { return _FORMAT; }
			set {
				if (_FORMAT != value) {
					SendPropertyChanging("FORMAT");
					_FORMAT = value;
					SendPropertyChanged("FORMAT");
				}
			}
		}
		#endregion
		#region DEFAUNUM
		[SqlColumn("DEFAUNUM")]
		[ProtoMember(511)]
		[DataMember]
		public virtual double? DEFAUNUM {
			get { return _DEFAUNUM; }
			set {
				if (_DEFAUNUM != value) {
					SendPropertyChanging("DEFAUNUM");
					_DEFAUNUM = value;
					SendPropertyChanged("DEFAUNUM");
				}
			}
		}
		#endregion
		#region GUEVON
		[SqlColumn("GUEVON")]
		[ProtoMember(512)]
		[StringLength(5)]
		[DataMember]
		public virtual string GUEVON {
			get { return _GUEVON; }
			set {
				if (_GUEVON != value) {
					SendPropertyChanging("GUEVON");
					_GUEVON = value;
					SendPropertyChanged("GUEVON");
				}
			}
		}
		#endregion
		#region GUEBIS
		[SqlColumn("GUEBIS")]
		[ProtoMember(513)]
		[StringLength(5)]
		[DataMember]
		public virtual string GUEBIS {
			get { return _GUEBIS; }
			set {
				if (_GUEBIS != value) {
					SendPropertyChanging("GUEBIS");
					_GUEBIS = value;
					SendPropertyChanged("GUEBIS");
				}
			}
		}
		#endregion
		#region COMMENT_
		[SqlColumn("COMMENT_")]
		[ProtoMember(514)]
		[StringLength(500)]
		[DataMember]
		public virtual string COMMENT_ {
			get { return _COMMENT_; }
			set {
				if (_COMMENT_ != value) {
					SendPropertyChanging("COMMENT_");
					_COMMENT_ = value;
					SendPropertyChanged("COMMENT_");
				}
			}
		}
		#endregion
		#region MULSEL
		[SqlColumn("MULSEL")]
		[ProtoMember(515)]
		[DataMember]
		public virtual int? MULSEL {
			get { return _MULSEL; }
			set {
				if (_MULSEL != value) {
					SendPropertyChanging("MULSEL");
					_MULSEL = value;
					SendPropertyChanged("MULSEL");
				}
			}
		}
		#endregion
		#region REQCLASS
		[SqlColumn("REQCLASS")]
		[ProtoMember(516)]
		[DataMember]
		public virtual int? REQCLASS {
			get { return _REQCLASS; }
			set {
				if (_REQCLASS != value) {
					SendPropertyChanging("REQCLASS");
					_REQCLASS = value;
					SendPropertyChanged("REQCLASS");
				}
			}
		}
		#endregion
		#region REQSTATUS
		[SqlColumn("REQSTATUS")]
		[ProtoMember(517)]
		[DataMember]
		public virtual int? REQSTATUS {
			get { return _REQSTATUS; }
			set {
				if (_REQSTATUS != value) {
					SendPropertyChanging("REQSTATUS");
					_REQSTATUS = value;
					SendPropertyChanged("REQSTATUS");
				}
			}
		}
		#endregion
		#region SUPERP
		[SqlColumn("SUPERP")]
		[ProtoMember(518)]
		[DataMember]
		public virtual int? SUPERP {
			get { return _SUPERP; }
			set {
				if (_SUPERP != value) {
					SendPropertyChanging("SUPERP");
					_SUPERP = value;
					SendPropertyChanged("SUPERP");
				}
			}
		}
		#endregion
		#region AUSGLEV
		[SqlColumn("AUSGLEV")]
		[ProtoMember(519)]
		[DataMember]
		public virtual int? AUSGLEV {
			get { return _AUSGLEV; }
			set {
				if (_AUSGLEV != value) {
					SendPropertyChanging("AUSGLEV");
					_AUSGLEV = value;
					SendPropertyChanged("AUSGLEV");
				}
			}
		}
		#endregion
		#region STAMM_IMAGES_ID
		[SqlColumn("STAMM_IMAGES_ID")]
		[ProtoMember(520)]
		[DataMember]
		public virtual Guid? STAMM_IMAGES_ID {
			get { return _STAMM_IMAGES_ID; }
			set {
				if (_STAMM_IMAGES_ID != value) {
					SendPropertyChanging("STAMM_IMAGES_ID");
					_STAMM_IMAGES_ID = value;
					SendPropertyChanged("STAMM_IMAGES_ID");
				}
			}
		}
		#endregion
		#region FUEHREND
		[SqlColumn("FUEHREND")]
		[ProtoMember(521)]
		[DataMember]
		public virtual int? FUEHREND {
			get { return _FUEHREND; }
			set {
				if (_FUEHREND != value) {
					SendPropertyChanging("FUEHREND");
					_FUEHREND = value;
					SendPropertyChanged("FUEHREND");
				}
			}
		}
		#endregion
		#region MUSTFILL
		[SqlColumn("MUSTFILL")]
		[ProtoMember(522)]
		[DataMember]
		public virtual int? MUSTFILL {
			get { return _MUSTFILL; }
			set {
				if (_MUSTFILL != value) {
					SendPropertyChanging("MUSTFILL");
					_MUSTFILL = value;
					SendPropertyChanged("MUSTFILL");
				}
			}
		}
		#endregion
		#region FREMDTOPFID
		[SqlColumn("FREMDTOPFID")]
		[ProtoMember(523)]
		[DataMember]
		public virtual Guid? FREMDTOPFID {
			get { return _FREMDTOPFID; }
			set {
				if (_FREMDTOPFID != value) {
					SendPropertyChanging("FREMDTOPFID");
					_FREMDTOPFID = value;
					SendPropertyChanged("FREMDTOPFID");
				}
			}
		}
		#endregion
		#region FILEDATA
		[SqlColumn("FILEDATA")]
		[ProtoMember(524)]
		[DataMember]
		public virtual byte[] FILEDATA {
			get { return _FILEDATA; }
			set {
				if (_FILEDATA != value) {
					SendPropertyChanging("FILEDATA");
					_FILEDATA = value;
					SendPropertyChanged("FILEDATA");
				}
			}
		}
		#endregion
		#region TextStatus
		[SqlColumn("FILEDATAKZ")]
		[ProtoMember(525)]
		[DataMember]
		public virtual InformationTextStatus? TextStatus {
			get { return _TextStatus; }
			set {
				if (_TextStatus != value) {
					SendPropertyChanging("TextStatus");
					_TextStatus = value;
					SendPropertyChanged("TextStatus");
				}
			}
		}
		#endregion
		#region REC_DATE
		[SqlColumn("REC_DATE")]
		[ProtoMember(526)]
		[DataMember]
		public virtual DateTime? REC_DATE {
			get { return _REC_DATE; }
			set {
				if (_REC_DATE != value) {
					SendPropertyChanging("REC_DATE");
					_REC_DATE = value;
					SendPropertyChanged("REC_DATE");
				}
			}
		}
		#endregion
		#region CHG_DATE
		[SqlColumn("CHG_DATE")]
		[ProtoMember(527)]
		[DataMember]
		public virtual DateTime? CHG_DATE {
			get { return _CHG_DATE; }
			set {
				if (_CHG_DATE != value) {
					SendPropertyChanging("CHG_DATE");
					_CHG_DATE = value;
					SendPropertyChanged("CHG_DATE");
				}
			}
		}
		#endregion
		#region REC_USER
		[SqlColumn("REC_USER")]
		[ProtoMember(528)]
		[DataMember]
		public virtual Guid? REC_USER {
			get { return _REC_USER; }
			set {
				if (_REC_USER != value) {
					SendPropertyChanging("REC_USER");
					_REC_USER = value;
					SendPropertyChanged("REC_USER");
				}
			}
		}
		#endregion
		#region CHG_USER
		[SqlColumn("CHG_USER")]
		[ProtoMember(529)]
		[DataMember]
		public virtual Guid? CHG_USER {
			get { return _CHG_USER; }
			set {
				if (_CHG_USER != value) {
					SendPropertyChanging("CHG_USER");
					_CHG_USER = value;
					SendPropertyChanged("CHG_USER");
				}
			}
		}
		#endregion
		#region NOGUI
		[SqlColumn("NOGUI")]
		[ProtoMember(530)]
		[DataMember]
		public virtual int? NOGUI {
			get { return _NOGUI; }
			set {
				if (_NOGUI != value) {
					SendPropertyChanging("NOGUI");
					_NOGUI = value;
					SendPropertyChanged("NOGUI");
				}
			}
		}
		#endregion
		#region DEFAULTTEXT
		[SqlColumn("DEFAULTTEXT")]
		[ProtoMember(531)]
		[StringLength(120)]
		[DataMember]
		public virtual string DEFAULTTEXT {
			get { return _DEFAULTTEXT; }
			set {
				if (_DEFAULTTEXT != value) {
					SendPropertyChanging("DEFAULTTEXT");
					_DEFAULTTEXT = value;
					SendPropertyChanged("DEFAULTTEXT");
				}
			}
		}
		#endregion
		#region FIXED
		[SqlColumn("FIXED")]
		[ProtoMember(532)]
		[DataMember]
		public virtual int? FIXED {
			get { return _FIXED; }
			set {
				if (_FIXED != value) {
					SendPropertyChanging("FIXED");
					_FIXED = value;
					SendPropertyChanged("FIXED");
				}
			}
		}
		#endregion
		#region Associations
		
		[ProtoMember(5033)]
		[DataMember]
		public virtual IList<FO_CONFIGURATOR_DATACARD> FO_CONFIGURATOR_DATACARD {
			get { return _FO_CONFIGURATOR_DATACARD; }
			set { _FO_CONFIGURATOR_DATACARD = value; }
		}
		
		[ProtoMember(5034)]
		[DataMember]
		public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP_FO_CONFIGURATORKP_ID {
			get { return _FO_CONFIGURATORKP_FO_CONFIGURATORKP_ID; }
			set {
				if (_FO_CONFIGURATORKP_FO_CONFIGURATORKP_ID != value) {
					SendPropertyChanging("FO_CONFIGURATORKP_FO_CONFIGURATORKP_ID");
					_FO_CONFIGURATORKP_FO_CONFIGURATORKP_ID = value;
					SendPropertyChanged("FO_CONFIGURATORKP_FO_CONFIGURATORKP_ID");
				}
			}
		}
		
		[ProtoMember(5035)]
		[DataMember]
		public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP_FREMDTOPFID {
			get { return _FO_CONFIGURATORKP_FREMDTOPFID; }
			set {
				if (_FO_CONFIGURATORKP_FREMDTOPFID != value) {
					SendPropertyChanging("FO_CONFIGURATORKP_FREMDTOPFID");
					_FO_CONFIGURATORKP_FREMDTOPFID = value;
					SendPropertyChanged("FO_CONFIGURATORKP_FREMDTOPFID");
				}
			}
		}
		
		[ProtoMember(5036)]
		[DataMember]
		public virtual FO_MERKMALGRP FO_MERKMALGRP {
			get { return _FO_MERKMALGRP; }
			set {
				if (_FO_MERKMALGRP != value) {
					SendPropertyChanging("FO_MERKMALGRP");
					_FO_MERKMALGRP = value;
					SendPropertyChanged("FO_MERKMALGRP");
				}
			}
		}
		
		[ProtoMember(5037)]
		[DataMember]
		public virtual Image STAMM_IMAGES {
			get { return _STAMM_IMAGES; }
			set {
				if (_STAMM_IMAGES != value) {
					SendPropertyChanging("STAMM_IMAGES");
					_STAMM_IMAGES = value;
					SendPropertyChanged("STAMM_IMAGES");
				}
			}
		}
		
		[ProtoMember(5038)]
		[DataMember]
		public virtual IList<FO_MERKMALDEFDICTIONARY> FO_MERKMALDEFDICTIONARY {
			get { return _FO_MERKMALDEFDICTIONARY; }
			set { _FO_MERKMALDEFDICTIONARY = value; }
		}
		
		[ProtoMember(5039)]
		[DataMember]
		public virtual IList<FO_MERKMALVAL> FO_MERKMALVAL {
			get { return _FO_MERKMALVAL; }
			set { _FO_MERKMALVAL = value; }
		}
		
		[ProtoMember(5040)]
		[DataMember]
		public virtual IList<GlobalAttribute> KONFIG_DATAGLOBAL {
			get { return _KONFIG_DATAGLOBAL; }
			set { _KONFIG_DATAGLOBAL = value; }
		}
		
		[ProtoMember(5041)]
		[DataMember]
		public virtual IList<FO_TEXTMERKMALDICTIONARY> FO_TEXTMERKMALDICTIONARY {
			get { return _FO_TEXTMERKMALDICTIONARY; }
			set { _FO_TEXTMERKMALDICTIONARY = value; }
		}
		
		[ProtoMember(5042)]
		[DataMember]
		public virtual AttributeDefinitionHelpText HelpText {
			get { return _HelpText; }
			set {
				if (_HelpText != value) {
					SendPropertyChanging("HelpText");
					_HelpText = value;
					SendPropertyChanged("HelpText");
				}
			}
		}
		
		[ProtoMember(5043)]
		[DataMember]
		public virtual LBUser Creator {
			get { return _Creator; }
			set {
				if (_Creator != value) {
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}
		
		[ProtoMember(5044)]
		[DataMember]
		public virtual LBUser Modifier {
			get { return _Modifier; }
			set {
				if (_Modifier != value) {
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}
		#endregion
	}

}
