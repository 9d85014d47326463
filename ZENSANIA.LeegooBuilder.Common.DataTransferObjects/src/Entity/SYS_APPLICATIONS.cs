using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using System.Collections;

    [Serializable]
    [DataContract(IsReference = true)]
    [SqlTable("SYS_APPLICATIONS")]
    [ProtoBuf.ProtoContract]
    [GeneratedCode("Devart Entity Developer", "")]
    public class SYS_APPLICATIONS : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private System.Guid _SYS_APPLICATIONS_ID;

        private string _LFDNR;

        private string _SOURCECOMPUTERNAME;

        private string _SOURCEFILENAME;

        private string _PARAMETERSTRING;

        private int? _RUNMODAL;

        private int? _TEMPLATE;

        private byte[] _FILEDATA;

        private DateTime? _REC_DATE;

        private DateTime? _CHG_DATE;

        private Guid? _REC_USER;

        private Guid? _CHG_USER;


        private IList<SYS_TOOLS> _SYS_TOOLS;

        private LBUser _Creator;

        private LBUser _Modifier;


        public SYS_APPLICATIONS()
        {
            this._SYS_TOOLS = new List<SYS_TOOLS>();
        }


        [System.Runtime.Serialization.DataMember]
        [Required]
        [Key]
        [SqlColumn("SYS_APPLICATIONS_ID")]
        [ProtoBuf.ProtoMember(501)]
        public virtual System.Guid SYS_APPLICATIONS_ID
        {
            get { return this._SYS_APPLICATIONS_ID; }
            set
            {
                if (this._SYS_APPLICATIONS_ID != value)
                {
                    this.SendPropertyChanging("SYS_APPLICATIONS_ID");
                    this._SYS_APPLICATIONS_ID = value;
                    this.SendPropertyChanged("SYS_APPLICATIONS_ID");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("LFDNR")]
        [ProtoBuf.ProtoMember(502)]
        [StringLength(10)]
        public virtual string LFDNR
        {
            get { return this._LFDNR; }
            set
            {
                if (this._LFDNR != value)
                {
                    this.SendPropertyChanging("LFDNR");
                    this._LFDNR = value;
                    this.SendPropertyChanged("LFDNR");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("SOURCECOMPUTERNAME")]
        [ProtoBuf.ProtoMember(503)]
        [StringLength(255)]
        public virtual string SOURCECOMPUTERNAME
        {
            get { return this._SOURCECOMPUTERNAME; }
            set
            {
                if (this._SOURCECOMPUTERNAME != value)
                {
                    this.SendPropertyChanging("SOURCECOMPUTERNAME");
                    this._SOURCECOMPUTERNAME = value;
                    this.SendPropertyChanged("SOURCECOMPUTERNAME");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("SOURCEFILENAME")]
        [ProtoBuf.ProtoMember(504)]
        [StringLength(500)]
        public virtual string SOURCEFILENAME
        {
            get { return this._SOURCEFILENAME; }
            set
            {
                if (this._SOURCEFILENAME != value)
                {
                    this.SendPropertyChanging("SOURCEFILENAME");
                    this._SOURCEFILENAME = value;
                    this.SendPropertyChanged("SOURCEFILENAME");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("PARAMETERSTRING")]
        [ProtoBuf.ProtoMember(505)]
        [StringLength(500)]
        public virtual string PARAMETERSTRING
        {
            get { return this._PARAMETERSTRING; }
            set
            {
                if (this._PARAMETERSTRING != value)
                {
                    this.SendPropertyChanging("PARAMETERSTRING");
                    this._PARAMETERSTRING = value;
                    this.SendPropertyChanged("PARAMETERSTRING");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("RUNMODAL")]
        [ProtoBuf.ProtoMember(506)]
        public virtual int? RUNMODAL
        {
            get { return this._RUNMODAL; }
            set
            {
                if (this._RUNMODAL != value)
                {
                    this.SendPropertyChanging("RUNMODAL");
                    this._RUNMODAL = value;
                    this.SendPropertyChanged("RUNMODAL");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("TEMPLATE")]
        [ProtoBuf.ProtoMember(507)]
        public virtual int? TEMPLATE
        {
            get { return this._TEMPLATE; }
            set
            {
                if (this._TEMPLATE != value)
                {
                    this.SendPropertyChanging("TEMPLATE");
                    this._TEMPLATE = value;
                    this.SendPropertyChanged("TEMPLATE");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("FILEDATA")]
        [ProtoBuf.ProtoMember(508)]
        public virtual byte[] FILEDATA
        {
            get { return this._FILEDATA; }
            set
            {
                if (this._FILEDATA != value)
                {
                    this.SendPropertyChanging("FILEDATA");
                    this._FILEDATA = value;
                    this.SendPropertyChanged("FILEDATA");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("REC_DATE")]
        [ProtoBuf.ProtoMember(509)]
        public virtual DateTime? REC_DATE
        {
            get { return this._REC_DATE; }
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

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("CHG_DATE")]
        [ProtoBuf.ProtoMember(510)]
        public virtual DateTime? CHG_DATE
        {
            get { return this._CHG_DATE; }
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

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("REC_USER")]
        [ProtoBuf.ProtoMember(511)]
        public virtual System.Guid? REC_USER
        {
            get { return this._REC_USER; }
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

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("CHG_USER")]
        [ProtoBuf.ProtoMember(512)]
        public virtual Guid? CHG_USER
        {
            get { return this._CHG_USER; }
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


        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5013)]
        public virtual IList<SYS_TOOLS> SYS_TOOLS
        {
            get
            {
                return this._SYS_TOOLS;
            }
            set
            {
                this._SYS_TOOLS = value;
            }
        }


        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5014)]
        public virtual LBUser Creator
        {
            get { return this._Creator; }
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

        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5015)]
        public virtual LBUser Modifier
        {
            get { return this._Modifier; }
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
            var h = this.PropertyChanging;
            if (h != null)
                h(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanging(String propertyName)
        {
            var h = this.PropertyChanging;
            if (h != null)
                h(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            var h = this.PropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(propertyName));
        }


        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);
    }
}
