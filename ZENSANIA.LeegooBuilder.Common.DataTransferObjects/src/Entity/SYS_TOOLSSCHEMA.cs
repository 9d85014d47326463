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
    [SqlTable("SYS_TOOLSSCHEMA")]
    [ProtoContract]
    public class SYS_TOOLSSCHEMA : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private Guid _SYS_TOOLSSCHEMA_ID;
        public SYS_TOOLSSCHEMA()
        {
        }

        [Key, Required]
        [SqlColumn("SYS_TOOLSSCHEMA_ID")]
        [ProtoMember(501)]
        [DataMember]
        public virtual Guid SYS_TOOLSSCHEMA_ID
        {
            get => this._SYS_TOOLSSCHEMA_ID;
            set
            {
                if (this._SYS_TOOLSSCHEMA_ID != value)
                {
                    this.SendPropertyChanging("SYS_TOOLSSCHEMA_ID");
                    this._SYS_TOOLSSCHEMA_ID = value;
                    this.SendPropertyChanged("SYS_TOOLSSCHEMA_ID");
                }
            }
        }

        private Guid _SYS_CUSTOMIZEKP_ID;
        [Required]
        [SqlColumn("SYS_CUSTOMIZEKP_ID")]
        [ProtoMember(502)]
        [DataMember]
        public virtual Guid SYS_CUSTOMIZEKP_ID
        {
            get => this._SYS_CUSTOMIZEKP_ID;
            set
            {
                if (this._SYS_CUSTOMIZEKP_ID != value)
                {
                    this.SendPropertyChanging("SYS_CUSTOMIZEKP_ID");
                    this._SYS_CUSTOMIZEKP_ID = value;
                    this.SendPropertyChanged("SYS_CUSTOMIZEKP_ID");
                }
            }
        }

        private Guid _SYS_TOOLS_ID;
        [Required]
        [SqlColumn("SYS_TOOLS_ID")]
        [ProtoMember(503)]
        [DataMember]
        public virtual Guid SYS_TOOLS_ID
        {
            get => this._SYS_TOOLS_ID;
            set
            {
                if (this._SYS_TOOLS_ID != value)
                {
                    this.SendPropertyChanging("SYS_TOOLS_ID");
                    this._SYS_TOOLS_ID = value;
                    this.SendPropertyChanged("SYS_TOOLS_ID");
                }
            }
        }

        private DateTime? _REC_DATE;
        [SqlColumn("REC_DATE")]
        [ProtoMember(504)]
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
        [ProtoMember(505)]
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
        [ProtoMember(506)]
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
        [ProtoMember(507)]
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

        private SystemViewHeader _SYS_CUSTOMIZEKP;
        [ProtoMember(5008)]
        [DataMember]
        public virtual SystemViewHeader SYS_CUSTOMIZEKP
        {
            get => this._SYS_CUSTOMIZEKP;
            set
            {
                if (!object.ReferenceEquals(this._SYS_CUSTOMIZEKP, value))
                {
                    this.SendPropertyChanging("SYS_CUSTOMIZEKP");
                    this._SYS_CUSTOMIZEKP = value;
                    this.SendPropertyChanged("SYS_CUSTOMIZEKP");
                }
            }
        }

        private SYS_TOOLS _SYS_TOOLS;
        [ProtoMember(5009)]
        [DataMember]
        public virtual SYS_TOOLS SYS_TOOLS
        {
            get => this._SYS_TOOLS;
            set
            {
                if (!object.ReferenceEquals(this._SYS_TOOLS, value))
                {
                    this.SendPropertyChanging("SYS_TOOLS");
                    this._SYS_TOOLS = value;
                    this.SendPropertyChanged("SYS_TOOLS");
                }
            }
        }

        private LBUser _Creator;
        [ProtoMember(5010)]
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
        [ProtoMember(5011)]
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
