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
    [SqlTable("SYS_TRANSLATION")]
    [ProtoContract]
    public class SYS_TRANSLATION : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private Guid _SYS_TRANSLATION_ID;
        public SYS_TRANSLATION()
        {
        }

        [Key, Required]
        [SqlColumn("SYS_TRANSLATION_ID")]
        [ProtoMember(501)]
        [DataMember]
        public virtual Guid SYS_TRANSLATION_ID
        {
            get => this._SYS_TRANSLATION_ID;
            set
            {
                if (this._SYS_TRANSLATION_ID != value)
                {
                    this.SendPropertyChanging("SYS_TRANSLATION_ID");
                    this._SYS_TRANSLATION_ID = value;
                    this.SendPropertyChanged("SYS_TRANSLATION_ID");
                }
            }
        }

        private string _WBUCH;
        [SqlColumn("WBUCH")]
        [ProtoMember(502)]
        [StringLength(2)]
        [DataMember]
        public virtual string WBUCH
        {
            get => this._WBUCH;
            set
            {
                if (this._WBUCH != value)
                {
                    this.SendPropertyChanging("WBUCH");
                    this._WBUCH = value;
                    this.SendPropertyChanged("WBUCH");
                }
            }
        }

        private string _SPRACHE1;
        [SqlColumn("SPRACHE1")]
        [ProtoMember(503)]
        [StringLength(15)]
        [DataMember]
        public virtual string SPRACHE1
        {
            get => this._SPRACHE1;
            set
            {
                if (this._SPRACHE1 != value)
                {
                    this.SendPropertyChanging("SPRACHE1");
                    this._SPRACHE1 = value;
                    this.SendPropertyChanged("SPRACHE1");
                }
            }
        }

        private string _SPRACHE2;
        [SqlColumn("SPRACHE2")]
        [ProtoMember(504)]
        [StringLength(15)]
        [DataMember]
        public virtual string SPRACHE2
        {
            get => this._SPRACHE2;
            set
            {
                if (this._SPRACHE2 != value)
                {
                    this.SendPropertyChanging("SPRACHE2");
                    this._SPRACHE2 = value;
                    this.SendPropertyChanged("SPRACHE2");
                }
            }
        }

        private string _OBJTEXT1;
        [SqlColumn("OBJTEXT1")]
        [ProtoMember(505)]
        [StringLength(255)]
        [DataMember]
        public virtual string OBJTEXT1
        {
            get => this._OBJTEXT1;
            set
            {
                if (this._OBJTEXT1 != value)
                {
                    this.SendPropertyChanging("OBJTEXT1");
                    this._OBJTEXT1 = value;
                    this.SendPropertyChanged("OBJTEXT1");
                }
            }
        }

        private string _OBJTEXT2;
        [SqlColumn("OBJTEXT2")]
        [ProtoMember(506)]
        [StringLength(255)]
        [DataMember]
        public virtual string OBJTEXT2
        {
            get => this._OBJTEXT2;
            set
            {
                if (this._OBJTEXT2 != value)
                {
                    this.SendPropertyChanging("OBJTEXT2");
                    this._OBJTEXT2 = value;
                    this.SendPropertyChanged("OBJTEXT2");
                }
            }
        }

        private DateTime? _REC_DATE;
        [SqlColumn("REC_DATE")]
        [ProtoMember(507)]
        [DataMember]
        public virtual DateTime? REC_DATE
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

        private DateTime? _CHG_DATE;
        [SqlColumn("CHG_DATE")]
        [ProtoMember(508)]
        [DataMember]
        public virtual DateTime? CHG_DATE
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

        private Guid? _REC_USER;
        [SqlColumn("REC_USER")]
        [ProtoMember(509)]
        [DataMember]
        public virtual Guid? REC_USER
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

        private Guid? _CHG_USER;
        [SqlColumn("CHG_USER")]
        [ProtoMember(510)]
        [DataMember]
        public virtual Guid? CHG_USER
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
        [ProtoMember(5011)]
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
        [ProtoMember(5012)]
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
