using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    #region Entity Classes

    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable]
    [DataContract(IsReference = true)]
    [SqlTable("SYS_TRACELOG")]
    [ProtoContract]
    public class SYS_TRACELOG : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private Guid _SYS_TRACELOG_ID;
        public SYS_TRACELOG()
        {
        }

        [Key, Required]
        [SqlColumn("SYS_TRACELOG_ID")]
        [ProtoMember(501)]
        [DataMember]
        public virtual Guid SYS_TRACELOG_ID
        {
            get => this._SYS_TRACELOG_ID;
            set
            {
                if (this._SYS_TRACELOG_ID != value)
                {
                    this.SendPropertyChanging("SYS_TRACELOG_ID");
                    this._SYS_TRACELOG_ID = value;
                    this.SendPropertyChanged("SYS_TRACELOG_ID");
                }
            }
        }

        private string _SEVERITY;
        [Required]
        [SqlColumn("SEVERITY")]
        [ProtoMember(502)]
        [StringLength(150)]
        [DataMember]
        public virtual string SEVERITY
        {
            get => this._SEVERITY;
            set
            {
                if (this._SEVERITY != value)
                {
                    this.SendPropertyChanging("SEVERITY");
                    this._SEVERITY = value;
                    this.SendPropertyChanged("SEVERITY");
                }
            }
        }

        private string _ORIGIN;
        [Required]
        [SqlColumn("ORIGIN")]
        [ProtoMember(503)]
        [StringLength(150)]
        [DataMember]
        public virtual string ORIGIN
        {
            get => this._ORIGIN;
            set
            {
                if (this._ORIGIN != value)
                {
                    this.SendPropertyChanging("ORIGIN");
                    this._ORIGIN = value;
                    this.SendPropertyChanged("ORIGIN");
                }
            }
        }

        private string _REFERENCE;
        [SqlColumn("REFERENCE")]
        [ProtoMember(504)]
        [StringLength(500)]
        [DataMember]
        public virtual string REFERENCE
        {
            get => this._REFERENCE;
            set
            {
                if (this._REFERENCE != value)
                {
                    this.SendPropertyChanging("REFERENCE");
                    this._REFERENCE = value;
                    this.SendPropertyChanged("REFERENCE");
                }
            }
        }

        private string _MESSAGE;
        [Required]
        [SqlColumn("MESSAGE")]
        [ProtoMember(505)]
        [DataMember]
        public virtual string MESSAGE
        {
            get => this._MESSAGE;
            set
            {
                if (this._MESSAGE != value)
                {
                    this.SendPropertyChanging("MESSAGE");
                    this._MESSAGE = value;
                    this.SendPropertyChanged("MESSAGE");
                }
            }
        }

        private string _REC_USERNAME;
        [SqlColumn("REC_USERNAME")]
        [ProtoMember(506)]
        [StringLength(150)]
        [DataMember]
        public virtual string REC_USERNAME
        {
            get => this._REC_USERNAME;
            set
            {
                if (this._REC_USERNAME != value)
                {
                    this.SendPropertyChanging("REC_USERNAME");
                    this._REC_USERNAME = value;
                    this.SendPropertyChanged("REC_USERNAME");
                }
            }
        }

        private string _HOST;
        [SqlColumn("HOST")]
        [ProtoMember(507)]
        [StringLength(150)]
        [DataMember]
        public virtual string HOST
        {
            get => this._HOST;
            set
            {
                if (this._HOST != value)
                {
                    this.SendPropertyChanging("HOST");
                    this._HOST = value;
                    this.SendPropertyChanged("HOST");
                }
            }
        }

        private DateTime _REC_DATE;
        [Required]
        [SqlColumn("REC_DATE")]
        [ProtoMember(508)]
        [DataMember]
        public virtual DateTime REC_DATE
        {
            get => this._REC_DATE;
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

        private Guid _REC_USER;
        [Required]
        [SqlColumn("REC_USER")]
        [ProtoMember(509)]
        [DataMember]
        public virtual Guid REC_USER
        {
            get => this._REC_USER;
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

        private DateTime _CHG_DATE;
        [Required]
        [SqlColumn("CHG_DATE")]
        [ProtoMember(510)]
        [DataMember]
        public virtual DateTime CHG_DATE
        {
            get => this._CHG_DATE;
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

        private Guid _CHG_USER;
        [Required]
        [SqlColumn("CHG_USER")]
        [ProtoMember(511)]
        [DataMember]
        public virtual Guid CHG_USER
        {
            get => this._CHG_USER;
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

        private LBUser _Creator;
        [ProtoMember(5012)]
        [DataMember]
        public virtual LBUser Creator
        {
            get => this._Creator;
            set
            {
                if (!object.ReferenceEquals(this._Creator, value))
                {
                    this.SendPropertyChanging("Creator");
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        private LBUser _Modifier;
        [ProtoMember(5013)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get => this._Modifier;
            set
            {
                if (!object.ReferenceEquals(this._Modifier, value))
                {
                    this.SendPropertyChanging("Modifier");
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

        public virtual event PropertyChangingEventHandler PropertyChanging;

        public virtual event PropertyChangedEventHandler PropertyChanged;

        #region Changing and Changed events

        protected virtual void SendPropertyChanging()
        {
            if (PropertyChanging != null)
                PropertyChanging(this, emptyChangingEventArgs);
        }

        protected virtual void SendPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        #endregion
    }

    #endregion

}
