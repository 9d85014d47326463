using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;

    [Serializable]
    [DataContract(IsReference = true)]
    [SqlTable("SYS_CODES")]
    [ProtoBuf.ProtoContract]
    [GeneratedCode("Devart Entity Developer", "")]
    public class SYS_CODES : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private System.Guid _SYS_CODES_ID;

        private string _DATAGRP;

        private string _SPRACHE;

        private int? _LFD;

        private int? _POSI;

        private string _DEVS;

        private string _DEVAL;

        private DateTime? _REC_DATE;

        private DateTime? _CHG_DATE;

        private Guid? _REC_USER;

        private Guid? _CHG_USER;

        private Guid? _SYS_DATAGROUP_ID;

        private SYS_DATAGROUP _SYS_DATAGROUP;

        private LBUser _Creator;

        private LBUser _Modifier;


        public SYS_CODES()
        {
        }


        [System.Runtime.Serialization.DataMember]
        [Required]
        [Key]
        [SqlColumn("SYS_CODES_ID")]
        [ProtoBuf.ProtoMember(501)]
        public virtual System.Guid SYS_CODES_ID
        {
            get { return this._SYS_CODES_ID; }
            set
            {
                if (this._SYS_CODES_ID != value)
                {
                    this.SendPropertyChanging("SYS_CODES_ID");
                    this._SYS_CODES_ID = value;
                    this.SendPropertyChanged("SYS_CODES_ID");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("DATAGRP")]
        [ProtoBuf.ProtoMember(502)]
        [StringLength(50)]
        public virtual string DATAGRP
        {
            get { return this._DATAGRP; }
            set
            {
                if (this._DATAGRP != value)
                {
                    this.SendPropertyChanging("DATAGRP");
                    this._DATAGRP = value;
                    this.SendPropertyChanged("DATAGRP");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("SPRACHE")]
        [ProtoBuf.ProtoMember(503)]
        [StringLength(15)]
        public virtual string SPRACHE
        {
            get { return this._SPRACHE; }
            set
            {
                if (this._SPRACHE != value)
                {
                    this.SendPropertyChanging("SPRACHE");
                    this._SPRACHE = value;
                    this.SendPropertyChanged("SPRACHE");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("LFD")]
        [ProtoBuf.ProtoMember(504)]
        public virtual int? LFD
        {
            get { return this._LFD; }
            set
            {
                if (this._LFD != value)
                {
                    this.SendPropertyChanging("LFD");
                    this._LFD = value;
                    this.SendPropertyChanged("LFD");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("POSI")]
        [ProtoBuf.ProtoMember(505)]
        public virtual int? POSI
        {
            get { return this._POSI; }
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

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("DEVS")]
        [ProtoBuf.ProtoMember(506)]
        [StringLength(50)]
        public virtual string DEVS
        {
            get { return this._DEVS; }
            set
            {
                if (this._DEVS != value)
                {
                    this.SendPropertyChanging("DEVS");
                    this._DEVS = value;
                    this.SendPropertyChanged("DEVS");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("DEVAL")]
        [ProtoBuf.ProtoMember(507)]
        [StringLength(100)]
        public virtual string DEVAL
        {
            get { return this._DEVAL; }
            set
            {
                if (this._DEVAL != value)
                {
                    this.SendPropertyChanging("DEVAL");
                    this._DEVAL = value;
                    this.SendPropertyChanged("DEVAL");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [SqlColumn("REC_DATE")]
        [ProtoBuf.ProtoMember(508)]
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
        [ProtoBuf.ProtoMember(509)]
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
        [ProtoBuf.ProtoMember(510)]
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
        [ProtoBuf.ProtoMember(511)]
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
        [SqlColumn("SYS_DATAGROUP_ID")]
        [ProtoBuf.ProtoMember(512)]
        public virtual Guid? SYS_DATAGROUP_ID
        {
            get { return this._SYS_DATAGROUP_ID; }
            set
            {
                if (this._SYS_DATAGROUP_ID != value)
                {
                    this.SendPropertyChanging("SYS_DATAGROUP_ID");
                    this._SYS_DATAGROUP_ID = value;
                    this.SendPropertyChanged("SYS_DATAGROUP_ID");
                }
            }
        }


        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5013)]
        public virtual SYS_DATAGROUP SYS_DATAGROUP
        {
            get { return this._SYS_DATAGROUP; }
            set
            {
                if (this._SYS_DATAGROUP != value)
                {
                    this.SendPropertyChanging("SYS_DATAGROUP");
                    this._SYS_DATAGROUP = value;
                    this.SendPropertyChanged("SYS_DATAGROUP");
                }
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
