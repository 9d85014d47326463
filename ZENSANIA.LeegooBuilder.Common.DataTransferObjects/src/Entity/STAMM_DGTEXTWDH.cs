using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using MoreLinq;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// There are no comments for STAMM_DGTEXTWDH in the schema.
    /// </summary>
    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable]
    [DataContract(IsReference=true)]
    [SqlTable("STAMM_DGTEXTWDH")]
    [ProtoContract]
    public  partial class STAMM_DGTEXTWDH : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        public STAMM_DGTEXTWDH()
        {
            OnCreated();
        }

        private System.Guid _STAMM_DGTEXTWDH_ID;

        /// <summary>
        /// There are no comments for STAMM_DGTEXTWDH_ID in the schema.
        /// </summary>
        [ProtoMember(501)]
        [DataMember]
        [Key]
        [Required]
        [SqlColumn("STAMM_DGTEXTWDH_ID")]
        public virtual System.Guid STAMM_DGTEXTWDH_ID
        {
            get
            {
                return _STAMM_DGTEXTWDH_ID;
            }
            set
            {
                if (_STAMM_DGTEXTWDH_ID != value)
                {
                    OnSTAMM_DGTEXTWDH_IDChanging(value);
                    SendPropertyChanging("STAMM_DGTEXTWDH_ID");
                    _STAMM_DGTEXTWDH_ID = value;
                    SendPropertyChanged("STAMM_DGTEXTWDH_ID");
                    OnSTAMM_DGTEXTWDH_IDChanged();
                }
            }
        }

        private System.Nullable<int> _WDHART;

        /// <summary>
        /// There are no comments for WDHART in the schema.
        /// </summary>
        [ProtoMember(502)]
        [DataMember]
        [SqlColumn("WDHART")]
        public virtual System.Nullable<int> WDHART
        {
            get
            {
                return _WDHART;
            }
            set
            {
                if (_WDHART != value)
                {
                    OnWDHARTChanging(value);
                    SendPropertyChanging("WDHART");
                    _WDHART = value;
                    SendPropertyChanged("WDHART");
                    OnWDHARTChanged();
                }
            }
        }

        private string _BENENNUNG;

        /// <summary>
        /// There are no comments for BENENNUNG in the schema.
        /// </summary>
        [ProtoMember(503)]
        [DataMember]
        [StringLength(60)]
        [SqlColumn("BENENNUNG")]
        public virtual string BENENNUNG
        {
            get
            {
                return _BENENNUNG;
            }
            set
            {
                if (_BENENNUNG != value)
                {
                    OnBENENNUNGChanging(value);
                    SendPropertyChanging("BENENNUNG");
                    _BENENNUNG = value;
                    SendPropertyChanged("BENENNUNG");
                    OnBENENNUNGChanged();
                }
            }
        }

        private string _OPTION1;

        /// <summary>
        /// There are no comments for OPTION1 in the schema.
        /// </summary>
        [ProtoMember(504)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION1")]
        public virtual string OPTION1
        {
            get
            {
                return _OPTION1;
            }
            set
            {
                if (_OPTION1 != value)
                {
                    OnOPTION1Changing(value);
                    SendPropertyChanging("OPTION1");
                    _OPTION1 = value;
                    SendPropertyChanged("OPTION1");
                    OnOPTION1Changed();
                }
            }
        }

        private string _OPTION2;

        /// <summary>
        /// There are no comments for OPTION2 in the schema.
        /// </summary>
        [ProtoMember(505)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION2")]
        public virtual string OPTION2
        {
            get
            {
                return _OPTION2;
            }
            set
            {
                if (_OPTION2 != value)
                {
                    OnOPTION2Changing(value);
                    SendPropertyChanging("OPTION2");
                    _OPTION2 = value;
                    SendPropertyChanged("OPTION2");
                    OnOPTION2Changed();
                }
            }
        }

        private string _OPTION3;

        /// <summary>
        /// There are no comments for OPTION3 in the schema.
        /// </summary>
        [ProtoMember(506)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION3")]
        public virtual string OPTION3
        {
            get
            {
                return _OPTION3;
            }
            set
            {
                if (_OPTION3 != value)
                {
                    OnOPTION3Changing(value);
                    SendPropertyChanging("OPTION3");
                    _OPTION3 = value;
                    SendPropertyChanged("OPTION3");
                    OnOPTION3Changed();
                }
            }
        }

        private string _OPTION4;

        /// <summary>
        /// There are no comments for OPTION4 in the schema.
        /// </summary>
        [ProtoMember(507)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION4")]
        public virtual string OPTION4
        {
            get
            {
                return _OPTION4;
            }
            set
            {
                if (_OPTION4 != value)
                {
                    OnOPTION4Changing(value);
                    SendPropertyChanging("OPTION4");
                    _OPTION4 = value;
                    SendPropertyChanged("OPTION4");
                    OnOPTION4Changed();
                }
            }
        }

        private string _OPTION5;

        /// <summary>
        /// There are no comments for OPTION5 in the schema.
        /// </summary>
        [ProtoMember(508)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION5")]
        public virtual string OPTION5
        {
            get
            {
                return _OPTION5;
            }
            set
            {
                if (_OPTION5 != value)
                {
                    OnOPTION5Changing(value);
                    SendPropertyChanging("OPTION5");
                    _OPTION5 = value;
                    SendPropertyChanged("OPTION5");
                    OnOPTION5Changed();
                }
            }
        }

        private string _OPTION6;

        /// <summary>
        /// There are no comments for OPTION6 in the schema.
        /// </summary>
        [ProtoMember(509)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION6")]
        public virtual string OPTION6
        {
            get
            {
                return _OPTION6;
            }
            set
            {
                if (_OPTION6 != value)
                {
                    OnOPTION6Changing(value);
                    SendPropertyChanging("OPTION6");
                    _OPTION6 = value;
                    SendPropertyChanged("OPTION6");
                    OnOPTION6Changed();
                }
            }
        }

        private string _OPTION7;

        /// <summary>
        /// There are no comments for OPTION7 in the schema.
        /// </summary>
        [ProtoMember(510)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION7")]
        public virtual string OPTION7
        {
            get
            {
                return _OPTION7;
            }
            set
            {
                if (_OPTION7 != value)
                {
                    OnOPTION7Changing(value);
                    SendPropertyChanging("OPTION7");
                    _OPTION7 = value;
                    SendPropertyChanged("OPTION7");
                    OnOPTION7Changed();
                }
            }
        }

        private string _OPTION8;

        /// <summary>
        /// There are no comments for OPTION8 in the schema.
        /// </summary>
        [ProtoMember(511)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION8")]
        public virtual string OPTION8
        {
            get
            {
                return _OPTION8;
            }
            set
            {
                if (_OPTION8 != value)
                {
                    OnOPTION8Changing(value);
                    SendPropertyChanging("OPTION8");
                    _OPTION8 = value;
                    SendPropertyChanged("OPTION8");
                    OnOPTION8Changed();
                }
            }
        }

        private string _OPTION9;

        /// <summary>
        /// There are no comments for OPTION9 in the schema.
        /// </summary>
        [ProtoMember(512)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION9")]
        public virtual string OPTION9
        {
            get
            {
                return _OPTION9;
            }
            set
            {
                if (_OPTION9 != value)
                {
                    OnOPTION9Changing(value);
                    SendPropertyChanging("OPTION9");
                    _OPTION9 = value;
                    SendPropertyChanged("OPTION9");
                    OnOPTION9Changed();
                }
            }
        }

        private string _OPTION10;

        /// <summary>
        /// There are no comments for OPTION10 in the schema.
        /// </summary>
        [ProtoMember(513)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION10")]
        public virtual string OPTION10
        {
            get
            {
                return _OPTION10;
            }
            set
            {
                if (_OPTION10 != value)
                {
                    OnOPTION10Changing(value);
                    SendPropertyChanging("OPTION10");
                    _OPTION10 = value;
                    SendPropertyChanged("OPTION10");
                    OnOPTION10Changed();
                }
            }
        }

        private string _OPTION11;

        /// <summary>
        /// There are no comments for OPTION11 in the schema.
        /// </summary>
        [ProtoMember(514)]
        [DataMember]
        [StringLength(50)]
        [SqlColumn("OPTION11")]
        public virtual string OPTION11
        {
            get
            {
                return _OPTION11;
            }
            set
            {
                if (_OPTION11 != value)
                {
                    OnOPTION11Changing(value);
                    SendPropertyChanging("OPTION11");
                    _OPTION11 = value;
                    SendPropertyChanged("OPTION11");
                    OnOPTION11Changed();
                }
            }
        }

        private string _LEVEL;

        /// <summary>
        /// There are no comments for LEVEL in the schema.
        /// </summary>
        [ProtoMember(515)]
        [DataMember]
        [StringLength(2)]
        [SqlColumn("LEVEL")]
        public virtual string LEVEL
        {
            get
            {
                return _LEVEL;
            }
            set
            {
                if (_LEVEL != value)
                {
                    OnLEVELChanging(value);
                    SendPropertyChanging("LEVEL");
                    _LEVEL = value;
                    SendPropertyChanged("LEVEL");
                    OnLEVELChanged();
                }
            }
        }

        private string _OLEVEL;

        /// <summary>
        /// There are no comments for OLEVEL in the schema.
        /// </summary>
        [ProtoMember(516)]
        [DataMember]
        [StringLength(2)]
        [SqlColumn("OLEVEL")]
        public virtual string OLEVEL
        {
            get
            {
                return _OLEVEL;
            }
            set
            {
                if (_OLEVEL != value)
                {
                    OnOLEVELChanging(value);
                    SendPropertyChanging("OLEVEL");
                    _OLEVEL = value;
                    SendPropertyChanged("OLEVEL");
                    OnOLEVELChanged();
                }
            }
        }

        private string _AOSELECT;

        /// <summary>
        /// There are no comments for AOSELECT in the schema.
        /// </summary>
        [ProtoMember(517)]
        [DataMember]
        [StringLength(1)]
        [SqlColumn("AOSELECT")]
        public virtual string AOSELECT
        {
            get
            {
                return _AOSELECT;
            }
            set
            {
                if (_AOSELECT != value)
                {
                    OnAOSELECTChanging(value);
                    SendPropertyChanging("AOSELECT");
                    _AOSELECT = value;
                    SendPropertyChanged("AOSELECT");
                    OnAOSELECTChanged();
                }
            }
        }

        private string _DEL_ATTRIB;

        /// <summary>
        /// There are no comments for DEL_ATTRIB in the schema.
        /// </summary>
        [ProtoMember(518)]
        [DataMember]
        [StringLength(3)]
        [SqlColumn("DEL_ATTRIB")]
        public virtual string DEL_ATTRIB
        {
            get
            {
                return _DEL_ATTRIB;
            }
            set
            {
                if (_DEL_ATTRIB != value)
                {
                    OnDEL_ATTRIBChanging(value);
                    SendPropertyChanging("DEL_ATTRIB");
                    _DEL_ATTRIB = value;
                    SendPropertyChanged("DEL_ATTRIB");
                    OnDEL_ATTRIBChanged();
                }
            }
        }

        private System.Nullable<int> _BELEGART;

        /// <summary>
        /// There are no comments for BELEGART in the schema.
        /// </summary>
        [ProtoMember(519)]
        [DataMember]
        [SqlColumn("BELEGART")]
        public virtual System.Nullable<int> BELEGART
        {
            get
            {
                return _BELEGART;
            }
            set
            {
                if (_BELEGART != value)
                {
                    OnBELEGARTChanging(value);
                    SendPropertyChanging("BELEGART");
                    _BELEGART = value;
                    SendPropertyChanged("BELEGART");
                    OnBELEGARTChanged();
                }
            }
        }

        private System.Nullable<int> _KALKFLAG;

        /// <summary>
        /// There are no comments for KALKFLAG in the schema.
        /// </summary>
        [ProtoMember(520)]
        [DataMember]
        [SqlColumn("KALKFLAG")]
        public virtual System.Nullable<int> KALKFLAG
        {
            get
            {
                return _KALKFLAG;
            }
            set
            {
                if (_KALKFLAG != value)
                {
                    OnKALKFLAGChanging(value);
                    SendPropertyChanging("KALKFLAG");
                    _KALKFLAG = value;
                    SendPropertyChanged("KALKFLAG");
                    OnKALKFLAGChanged();
                }
            }
        }

        private System.Nullable<int> _VIEWONLY;

        /// <summary>
        /// There are no comments for VIEWONLY in the schema.
        /// </summary>
        [ProtoMember(521)]
        [DataMember]
        [SqlColumn("VIEWONLY")]
        public virtual System.Nullable<int> VIEWONLY
        {
            get
            {
                return _VIEWONLY;
            }
            set
            {
                if (_VIEWONLY != value)
                {
                    OnVIEWONLYChanging(value);
                    SendPropertyChanging("VIEWONLY");
                    _VIEWONLY = value;
                    SendPropertyChanged("VIEWONLY");
                    OnVIEWONLYChanged();
                }
            }
        }

        private string _OPERAND;

        /// <summary>
        /// There are no comments for OPERAND in the schema.
        /// </summary>
        [ProtoMember(522)]
        [DataMember]
        [StringLength(3)]
        [SqlColumn("OPERAND")]
        public virtual string OPERAND
        {
            get
            {
                return _OPERAND;
            }
            set
            {
                if (_OPERAND != value)
                {
                    OnOPERANDChanging(value);
                    SendPropertyChanging("OPERAND");
                    _OPERAND = value;
                    SendPropertyChanged("OPERAND");
                    OnOPERANDChanged();
                }
            }
        }

        private System.Nullable<int> _IFLANGTEXT;

        /// <summary>
        /// There are no comments for IFLANGTEXT in the schema.
        /// </summary>
        [ProtoMember(523)]
        [DataMember]
        [SqlColumn("IFLANGTEXT")]
        public virtual System.Nullable<int> IFLANGTEXT
        {
            get
            {
                return _IFLANGTEXT;
            }
            set
            {
                if (_IFLANGTEXT != value)
                {
                    OnIFLANGTEXTChanging(value);
                    SendPropertyChanging("IFLANGTEXT");
                    _IFLANGTEXT = value;
                    SendPropertyChanged("IFLANGTEXT");
                    OnIFLANGTEXTChanged();
                }
            }
        }

        private string _AUSGLEVATTRIB;

        /// <summary>
        /// There are no comments for AUSGLEVATTRIB in the schema.
        /// </summary>
        [ProtoMember(524)]
        [DataMember]
        [StringLength(2)]
        [SqlColumn("AUSGLEVATTRIB")]
        public virtual string AUSGLEVATTRIB
        {
            get
            {
                return _AUSGLEVATTRIB;
            }
            set
            {
                if (_AUSGLEVATTRIB != value)
                {
                    OnAUSGLEVATTRIBChanging(value);
                    SendPropertyChanging("AUSGLEVATTRIB");
                    _AUSGLEVATTRIB = value;
                    SendPropertyChanged("AUSGLEVATTRIB");
                    OnAUSGLEVATTRIBChanged();
                }
            }
        }

        private System.Nullable<int> _SHOWINCOTERMS;

        /// <summary>
        /// There are no comments for SHOWINCOTERMS in the schema.
        /// </summary>
        [ProtoMember(525)]
        [DataMember]
        [SqlColumn("SHOWINCOTERMS")]
        public virtual System.Nullable<int> SHOWINCOTERMS
        {
            get
            {
                return _SHOWINCOTERMS;
            }
            set
            {
                if (_SHOWINCOTERMS != value)
                {
                    OnSHOWINCOTERMSChanging(value);
                    SendPropertyChanging("SHOWINCOTERMS");
                    _SHOWINCOTERMS = value;
                    SendPropertyChanged("SHOWINCOTERMS");
                    OnSHOWINCOTERMSChanged();
                }
            }
        }

        private System.Nullable<int> _SHOWDISCOUNT;

        /// <summary>
        /// There are no comments for SHOWDISCOUNT in the schema.
        /// </summary>
        [ProtoMember(526)]
        [DataMember]
        [SqlColumn("SHOWDISCOUNT")]
        public virtual System.Nullable<int> SHOWDISCOUNT
        {
            get
            {
                return _SHOWDISCOUNT;
            }
            set
            {
                if (_SHOWDISCOUNT != value)
                {
                    OnSHOWDISCOUNTChanging(value);
                    SendPropertyChanging("SHOWDISCOUNT");
                    _SHOWDISCOUNT = value;
                    SendPropertyChanged("SHOWDISCOUNT");
                    OnSHOWDISCOUNTChanged();
                }
            }
        }

        private System.Nullable<int> _SHOWTAX;

        /// <summary>
        /// There are no comments for SHOWTAX in the schema.
        /// </summary>
        [ProtoMember(527)]
        [DataMember]
        [SqlColumn("SHOWTAX")]
        public virtual System.Nullable<int> SHOWTAX
        {
            get
            {
                return _SHOWTAX;
            }
            set
            {
                if (_SHOWTAX != value)
                {
                    OnSHOWTAXChanging(value);
                    SendPropertyChanging("SHOWTAX");
                    _SHOWTAX = value;
                    SendPropertyChanged("SHOWTAX");
                    OnSHOWTAXChanged();
                }
            }
        }

        private System.Nullable<int> _SHOWSUBBEN;

        /// <summary>
        /// There are no comments for SHOWSUBBEN in the schema.
        /// </summary>
        [ProtoMember(528)]
        [DataMember]
        [SqlColumn("SHOWSUBBEN")]
        public virtual System.Nullable<int> SHOWSUBBEN
        {
            get
            {
                return _SHOWSUBBEN;
            }
            set
            {
                if (_SHOWSUBBEN != value)
                {
                    OnSHOWSUBBENChanging(value);
                    SendPropertyChanging("SHOWSUBBEN");
                    _SHOWSUBBEN = value;
                    SendPropertyChanged("SHOWSUBBEN");
                    OnSHOWSUBBENChanged();
                }
            }
        }

        private string _GRUPPIERUNG;

        /// <summary>
        /// There are no comments for GRUPPIERUNG in the schema.
        /// </summary>
        [ProtoMember(529)]
        [DataMember]
        [StringLength(40)]
        [SqlColumn("GRUPPIERUNG")]
        public virtual string GRUPPIERUNG
        {
            get
            {
                return _GRUPPIERUNG;
            }
            set
            {
                if (_GRUPPIERUNG != value)
                {
                    OnGRUPPIERUNGChanging(value);
                    SendPropertyChanging("GRUPPIERUNG");
                    _GRUPPIERUNG = value;
                    SendPropertyChanged("GRUPPIERUNG");
                    OnGRUPPIERUNGChanged();
                }
            }
        }

        private string _EFIELDVALUE;

        /// <summary>
        /// There are no comments for EFIELDVALUE in the schema.
        /// </summary>
        [ProtoMember(530)]
        [DataMember]
        [StringLength(10)]
        [SqlColumn("EFIELDVALUE")]
        public virtual string EFIELDVALUE
        {
            get
            {
                return _EFIELDVALUE;
            }
            set
            {
                if (_EFIELDVALUE != value)
                {
                    OnEFIELDVALUEChanging(value);
                    SendPropertyChanging("EFIELDVALUE");
                    _EFIELDVALUE = value;
                    SendPropertyChanged("EFIELDVALUE");
                    OnEFIELDVALUEChanged();
                }
            }
        }

        private string _EFIELD;

        /// <summary>
        /// There are no comments for EFIELD in the schema.
        /// </summary>
        [ProtoMember(531)]
        [DataMember]
        [StringLength(30)]
        [SqlColumn("EFIELD")]
        public virtual string EFIELD
        {
            get
            {
                return _EFIELD;
            }
            set
            {
                if (_EFIELD != value)
                {
                    OnEFIELDChanging(value);
                    SendPropertyChanging("EFIELD");
                    _EFIELD = value;
                    SendPropertyChanged("EFIELD");
                    OnEFIELDChanged();
                }
            }
        }

        private string _EOPERAND;

        /// <summary>
        /// There are no comments for EOPERAND in the schema.
        /// </summary>
        [ProtoMember(532)]
        [DataMember]
        [StringLength(3)]
        [SqlColumn("EOPERAND")]
        public virtual string EOPERAND
        {
            get
            {
                return _EOPERAND;
            }
            set
            {
                if (_EOPERAND != value)
                {
                    OnEOPERANDChanging(value);
                    SendPropertyChanging("EOPERAND");
                    _EOPERAND = value;
                    SendPropertyChanged("EOPERAND");
                    OnEOPERANDChanged();
                }
            }
        }

        private System.Nullable<int> _HASPOSNO;

        /// <summary>
        /// There are no comments for HASPOSNO in the schema.
        /// </summary>
        [ProtoMember(533)]
        [DataMember]
        [SqlColumn("HASPOSNO")]
        public virtual System.Nullable<int> HASPOSNO
        {
            get
            {
                return _HASPOSNO;
            }
            set
            {
                if (_HASPOSNO != value)
                {
                    OnHASPOSNOChanging(value);
                    SendPropertyChanging("HASPOSNO");
                    _HASPOSNO = value;
                    SendPropertyChanged("HASPOSNO");
                    OnHASPOSNOChanged();
                }
            }
        }

        private string _INKLUSIVLEVEL;

        /// <summary>
        /// There are no comments for INKLUSIVLEVEL in the schema.
        /// </summary>
        [ProtoMember(534)]
        [DataMember]
        [StringLength(2)]
        [SqlColumn("INKLUSIVLEVEL")]
        public virtual string INKLUSIVLEVEL
        {
            get
            {
                return _INKLUSIVLEVEL;
            }
            set
            {
                if (_INKLUSIVLEVEL != value)
                {
                    OnINKLUSIVLEVELChanging(value);
                    SendPropertyChanging("INKLUSIVLEVEL");
                    _INKLUSIVLEVEL = value;
                    SendPropertyChanged("INKLUSIVLEVEL");
                    OnINKLUSIVLEVELChanged();
                }
            }
        }

        private System.Nullable<int> _VIEW_INPUT_STATUS;

        /// <summary>
        /// There are no comments for VIEW_INPUT_STATUS in the schema.
        /// </summary>
        [ProtoMember(535)]
        [DataMember]
        [SqlColumn("VIEW_INPUT_STATUS")]
        public virtual System.Nullable<int> VIEW_INPUT_STATUS
        {
            get
            {
                return _VIEW_INPUT_STATUS;
            }
            set
            {
                if (_VIEW_INPUT_STATUS != value)
                {
                    OnVIEW_INPUT_STATUSChanging(value);
                    SendPropertyChanging("VIEW_INPUT_STATUS");
                    _VIEW_INPUT_STATUS = value;
                    SendPropertyChanged("VIEW_INPUT_STATUS");
                    OnVIEW_INPUT_STATUSChanged();
                }
            }
        }

        private System.Nullable<int> _VIEW_REQUIREMENT_CLASS;

        /// <summary>
        /// There are no comments for VIEW_REQUIREMENT_CLASS in the schema.
        /// </summary>
        [ProtoMember(536)]
        [DataMember]
        [SqlColumn("VIEW_REQUIREMENT_CLASS")]
        public virtual System.Nullable<int> VIEW_REQUIREMENT_CLASS
        {
            get
            {
                return _VIEW_REQUIREMENT_CLASS;
            }
            set
            {
                if (_VIEW_REQUIREMENT_CLASS != value)
                {
                    OnVIEW_REQUIREMENT_CLASSChanging(value);
                    SendPropertyChanging("VIEW_REQUIREMENT_CLASS");
                    _VIEW_REQUIREMENT_CLASS = value;
                    SendPropertyChanged("VIEW_REQUIREMENT_CLASS");
                    OnVIEW_REQUIREMENT_CLASSChanged();
                }
            }
        }

        private byte[] _FILEDATA;

        /// <summary>
        /// There are no comments for FILEDATA in the schema.
        /// </summary>
        [ProtoMember(537)]
        [DataMember]
        [SqlColumn("FILEDATA")]
        public virtual byte[] FILEDATA
        {
            get
            {
                return _FILEDATA;
            }
            set
            {
                if (_FILEDATA != value)
                {
                    OnFILEDATAChanging(value);
                    SendPropertyChanging("FILEDATA");
                    _FILEDATA = value;
                    SendPropertyChanged("FILEDATA");
                    OnFILEDATAChanged();
                }
            }
        }

        private System.Nullable<System.DateTime> _REC_DATE;

        /// <summary>
        /// There are no comments for REC_DATE in the schema.
        /// </summary>
        [ProtoMember(538)]
        [DataMember]
        [SqlColumn("REC_DATE")]
        public virtual System.Nullable<System.DateTime> REC_DATE
        {
            get
            {
                return _REC_DATE;
            }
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

        private System.Nullable<System.DateTime> _CHG_DATE;

        /// <summary>
        /// There are no comments for CHG_DATE in the schema.
        /// </summary>
        [ProtoMember(539)]
        [DataMember]
        [SqlColumn("CHG_DATE")]
        public virtual System.Nullable<System.DateTime> CHG_DATE
        {
            get
            {
                return _CHG_DATE;
            }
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

        private System.Nullable<System.Guid> _REC_USER;

        /// <summary>
        /// There are no comments for REC_USER in the schema.
        /// </summary>
        [ProtoMember(540)]
        [DataMember]
        [SqlColumn("REC_USER")]
        public virtual System.Nullable<System.Guid> REC_USER
        {
            get
            {
                return _REC_USER;
            }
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

        private System.Nullable<System.Guid> _CHG_USER;

        /// <summary>
        /// There are no comments for CHG_USER in the schema.
        /// </summary>
        [ProtoMember(541)]
        [DataMember]
        [SqlColumn("CHG_USER")]
        public virtual System.Nullable<System.Guid> CHG_USER
        {
            get
            {
                return _CHG_USER;
            }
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

        private byte[] _KOMMENTAR;

        /// <summary>
        /// There are no comments for KOMMENTAR in the schema.
        /// </summary>
        [ProtoMember(542)]
        [DataMember]
        [SqlColumn("KOMMENTAR")]
        public virtual byte[] KOMMENTAR
        {
            get
            {
                return _KOMMENTAR;
            }
            set
            {
                if (_KOMMENTAR != value)
                {
                    OnKOMMENTARChanging(value);
                    SendPropertyChanging("KOMMENTAR");
                    _KOMMENTAR = value;
                    SendPropertyChanged("KOMMENTAR");
                    OnKOMMENTARChanged();
                }
            }
        }

        private System.Nullable<int> _COMPRESSED = 0;

        /// <summary>
        /// There are no comments for COMPRESSED in the schema.
        /// </summary>
        [ProtoMember(543)]
        [DataMember]
        [SqlColumn("COMPRESSED")]
        public virtual System.Nullable<int> COMPRESSED
        {
            get
            {
                return _COMPRESSED;
            }
            set
            {
                if (_COMPRESSED != value)
                {
                    OnCOMPRESSEDChanging(value);
                    SendPropertyChanging("COMPRESSED");
                    _COMPRESSED = value;
                    SendPropertyChanged("COMPRESSED");
                    OnCOMPRESSEDChanged();
                }
            }
        }

        private string _WHBSTART_CONDITIONS;

        /// <summary>
        /// There are no comments for WHBSTART_CONDITIONS in the schema.
        /// </summary>
        [ProtoMember(544)]
        [DataMember]
        [StringLength(400)]
        [SqlColumn("WHBSTART_CONDITIONS")]
        public virtual string WHBSTART_CONDITIONS
        {
            get
            {
                return _WHBSTART_CONDITIONS;
            }
            set
            {
                if (_WHBSTART_CONDITIONS != value)
                {
                    OnWHBSTART_CONDITIONSChanging(value);
                    SendPropertyChanging("WHBSTART_CONDITIONS");
                    _WHBSTART_CONDITIONS = value;
                    SendPropertyChanged("WHBSTART_CONDITIONS");
                    OnWHBSTART_CONDITIONSChanged();
                }
            }
        }

        private string _BEMERKUNG;

        /// <summary>
        /// There are no comments for BEMERKUNG in the schema.
        /// </summary>
        [ProtoMember(545)]
        [DataMember]
        [StringLength(200)]
        [SqlColumn("BEMERKUNG")]
        public virtual string BEMERKUNG
        {
            get
            {
                return _BEMERKUNG;
            }
            set
            {
                if (_BEMERKUNG != value)
                {
                    OnBEMERKUNGChanging(value);
                    SendPropertyChanging("BEMERKUNG");
                    _BEMERKUNG = value;
                    SendPropertyChanged("BEMERKUNG");
                    OnBEMERKUNGChanged();
                }
            }
        }

        private System.Nullable<int> _VERKNUEPFUNG = 0;

        /// <summary>
        /// There are no comments for VERKNUEPFUNG in the schema.
        /// </summary>
        [ProtoMember(546)]
        [DataMember]
        [SqlColumn("VERKNUEPFUNG")]
        public virtual System.Nullable<int> VERKNUEPFUNG
        {
            get
            {
                return _VERKNUEPFUNG;
            }
            set
            {
                if (_VERKNUEPFUNG != value)
                {
                    OnVERKNUEPFUNGChanging(value);
                    SendPropertyChanging("VERKNUEPFUNG");
                    _VERKNUEPFUNG = value;
                    SendPropertyChanged("VERKNUEPFUNG");
                    OnVERKNUEPFUNGChanged();
                }
            }
        }

        private System.Nullable<int> _ENTRYCOMPONENTALWAYS = 0;

        /// <summary>
        /// There are no comments for ENTRYCOMPONENTALWAYS in the schema.
        /// </summary>
        [ProtoMember(547)]
        [DataMember]
        [SqlColumn("ENTRYCOMPONENTALWAYS")]
        public virtual System.Nullable<int> ENTRYCOMPONENTALWAYS
        {
            get
            {
                return _ENTRYCOMPONENTALWAYS;
            }
            set
            {
                if (_ENTRYCOMPONENTALWAYS != value)
                {
                    OnENTRYCOMPONENTALWAYSChanging(value);
                    SendPropertyChanging("ENTRYCOMPONENTALWAYS");
                    _ENTRYCOMPONENTALWAYS = value;
                    SendPropertyChanged("ENTRYCOMPONENTALWAYS");
                    OnENTRYCOMPONENTALWAYSChanged();
                }
            }
        }

        private LBUser _Creator;

        /// <summary>
        /// There are no comments for LBUser in the schema.
        /// </summary>
        [ProtoMember(5048)]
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
                    CreatorChanging(value);
                    SendPropertyChanging("Creator");
                     _Creator = value;
                    SendPropertyChanged("Creator");
                    CreatorChanged();
                }
            }
        }

        private LBUser _Modifier;

        /// <summary>
        /// There are no comments for LBUser in the schema.
        /// </summary>
        [ProtoMember(5049)]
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
                    ModifierChanging(value);
                    SendPropertyChanging("Modifier");
                     _Modifier = value;
                    SendPropertyChanged("Modifier");
                    ModifierChanged();
                }
            }
        }


        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        public virtual event PropertyChangingEventHandler PropertyChanging;

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;

        #region Extensibility Method Definitions

        partial void OnCreated();
        partial void OnSTAMM_DGTEXTWDH_IDChanging(System.Guid value);
        partial void OnSTAMM_DGTEXTWDH_IDChanged();
        partial void OnWDHARTChanging(System.Nullable<int> value);
        partial void OnWDHARTChanged();
        partial void OnBENENNUNGChanging(string value);
        partial void OnBENENNUNGChanged();
        partial void OnOPTION1Changing(string value);
        partial void OnOPTION1Changed();
        partial void OnOPTION2Changing(string value);
        partial void OnOPTION2Changed();
        partial void OnOPTION3Changing(string value);
        partial void OnOPTION3Changed();
        partial void OnOPTION4Changing(string value);
        partial void OnOPTION4Changed();
        partial void OnOPTION5Changing(string value);
        partial void OnOPTION5Changed();
        partial void OnOPTION6Changing(string value);
        partial void OnOPTION6Changed();
        partial void OnOPTION7Changing(string value);
        partial void OnOPTION7Changed();
        partial void OnOPTION8Changing(string value);
        partial void OnOPTION8Changed();
        partial void OnOPTION9Changing(string value);
        partial void OnOPTION9Changed();
        partial void OnOPTION10Changing(string value);
        partial void OnOPTION10Changed();
        partial void OnOPTION11Changing(string value);
        partial void OnOPTION11Changed();
        partial void OnLEVELChanging(string value);
        partial void OnLEVELChanged();
        partial void OnOLEVELChanging(string value);
        partial void OnOLEVELChanged();
        partial void OnAOSELECTChanging(string value);
        partial void OnAOSELECTChanged();
        partial void OnDEL_ATTRIBChanging(string value);
        partial void OnDEL_ATTRIBChanged();
        partial void OnBELEGARTChanging(System.Nullable<int> value);
        partial void OnBELEGARTChanged();
        partial void OnKALKFLAGChanging(System.Nullable<int> value);
        partial void OnKALKFLAGChanged();
        partial void OnVIEWONLYChanging(System.Nullable<int> value);
        partial void OnVIEWONLYChanged();
        partial void OnOPERANDChanging(string value);
        partial void OnOPERANDChanged();
        partial void OnIFLANGTEXTChanging(System.Nullable<int> value);
        partial void OnIFLANGTEXTChanged();
        partial void OnAUSGLEVATTRIBChanging(string value);
        partial void OnAUSGLEVATTRIBChanged();
        partial void OnSHOWINCOTERMSChanging(System.Nullable<int> value);
        partial void OnSHOWINCOTERMSChanged();
        partial void OnSHOWDISCOUNTChanging(System.Nullable<int> value);
        partial void OnSHOWDISCOUNTChanged();
        partial void OnSHOWTAXChanging(System.Nullable<int> value);
        partial void OnSHOWTAXChanged();
        partial void OnSHOWSUBBENChanging(System.Nullable<int> value);
        partial void OnSHOWSUBBENChanged();
        partial void OnGRUPPIERUNGChanging(string value);
        partial void OnGRUPPIERUNGChanged();
        partial void OnEFIELDVALUEChanging(string value);
        partial void OnEFIELDVALUEChanged();
        partial void OnEFIELDChanging(string value);
        partial void OnEFIELDChanged();
        partial void OnEOPERANDChanging(string value);
        partial void OnEOPERANDChanged();
        partial void OnHASPOSNOChanging(System.Nullable<int> value);
        partial void OnHASPOSNOChanged();
        partial void OnINKLUSIVLEVELChanging(string value);
        partial void OnINKLUSIVLEVELChanged();
        partial void OnVIEW_INPUT_STATUSChanging(System.Nullable<int> value);
        partial void OnVIEW_INPUT_STATUSChanged();
        partial void OnVIEW_REQUIREMENT_CLASSChanging(System.Nullable<int> value);
        partial void OnVIEW_REQUIREMENT_CLASSChanged();
        partial void OnFILEDATAChanging(byte[] value);
        partial void OnFILEDATAChanged();
        partial void OnREC_DATEChanging(System.Nullable<System.DateTime> value);
        partial void OnREC_DATEChanged();
        partial void OnCHG_DATEChanging(System.Nullable<System.DateTime> value);
        partial void OnCHG_DATEChanged();
        partial void OnREC_USERChanging(System.Nullable<System.Guid> value);
        partial void OnREC_USERChanged();
        partial void OnCHG_USERChanging(System.Nullable<System.Guid> value);
        partial void OnCHG_USERChanged();
        partial void OnKOMMENTARChanging(byte[] value);
        partial void OnKOMMENTARChanged();
        partial void OnCOMPRESSEDChanging(System.Nullable<int> value);
        partial void OnCOMPRESSEDChanged();
        partial void OnWHBSTART_CONDITIONSChanging(string value);
        partial void OnWHBSTART_CONDITIONSChanged();
        partial void OnBEMERKUNGChanging(string value);
        partial void OnBEMERKUNGChanged();
        partial void OnVERKNUEPFUNGChanging(System.Nullable<int> value);
        partial void OnVERKNUEPFUNGChanged();
        partial void OnENTRYCOMPONENTALWAYSChanging(System.Nullable<int> value);
        partial void OnENTRYCOMPONENTALWAYSChanged();
        partial void CreatorChanging(LBUser value);
        partial void CreatorChanged();
        partial void ModifierChanging(LBUser value);
        partial void ModifierChanged();
        #endregion
	}
}
