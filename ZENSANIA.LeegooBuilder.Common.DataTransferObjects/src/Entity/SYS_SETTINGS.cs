namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ProtoBuf;

    [ProtoContract()]
    [Serializable()]    [DataContract(IsReference=true)]    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("SYS_SETTINGS")]

    public class SYS_SETTINGS : INotifyPropertyChanging, INotifyPropertyChanged
    {

        #region Fields

        private Guid _SYS_SETTINGS_ID;

        private System.String _PARAMETER;

        private System.String _VALUE;

        private System.Nullable<System.DateTime> _REC_DATE;

        private System.Nullable<System.DateTime> _CHG_DATE;

        private System.Nullable<Guid> _REC_USER;

        private System.Nullable<Guid> _CHG_USER;

        private System.String _REMARK;

        private LBUser _Creator;

        private LBUser _Modifier;

		#endregion

        [ProtoMember(501), Key(), Required()]
        [DataMember]        [SqlColumn("SYS_SETTINGS_ID")]
        public virtual Guid SYS_SETTINGS_ID
        {
            get { return this._SYS_SETTINGS_ID; }
            set
            {
                if (this._SYS_SETTINGS_ID != value)
                {
                    this.SendPropertyChanging("SYS_SETTINGS_ID");
                    this._SYS_SETTINGS_ID = value;
                    this.SendPropertyChanged("SYS_SETTINGS_ID");
                }
            }
        }

        [ProtoMember(502)]
        [StringLength(50)]
        [DataMember]        [SqlColumn("PARAMETER")]
        public virtual System.String PARAMETER
        {
            get { return this._PARAMETER; }
            set
            {
                if (this._PARAMETER != value)
                {
                    this.SendPropertyChanging("PARAMETER");
                    this._PARAMETER = value;
                    this.SendPropertyChanged("PARAMETER");
                }
            }
        }

        [ProtoMember(503)]
        [DataMember]        [SqlColumn("VALUE")]
        public virtual System.String VALUE
        {
            get { return this._VALUE; }
            set
            {
                if (this._VALUE != value)
                {
                    this.SendPropertyChanging("VALUE");
                    this._VALUE = value;
                    this.SendPropertyChanged("VALUE");
                }
            }
        }

        [ProtoMember(504)]
        [DataMember]        [SqlColumn("REC_DATE")]
        public virtual System.Nullable<System.DateTime> REC_DATE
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

        [ProtoMember(505)]
        [DataMember]        [SqlColumn("CHG_DATE")]
        public virtual System.Nullable<System.DateTime> CHG_DATE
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

        [ProtoMember(506)]
        [DataMember]        [SqlColumn("REC_USER")]
        public virtual System.Nullable<Guid> REC_USER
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

        [ProtoMember(507)]
        [DataMember]        [SqlColumn("CHG_USER")]
        public virtual System.Nullable<Guid> CHG_USER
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

        [ProtoMember(508)]
        [StringLength(2000)]
        [DataMember]        [SqlColumn("REMARK")]
        public virtual System.String REMARK
        {
            get { return this._REMARK; }
            set
            {
                if (this._REMARK != value)
                {
                    this.SendPropertyChanging("REMARK");
                    this._REMARK = value;
                    this.SendPropertyChanged("REMARK");
                }
            }
        }

        [ProtoMember(5009)]
        [DataMember]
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

        [ProtoMember(5010)]
        [DataMember]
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

        #region INotifyPropertyChanging Members

        public virtual event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Sends the property changing event.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            var propertyChanging = this.PropertyChanging;
            if (propertyChanging != null)
            {
                propertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Sends the property changing event for the specified property name.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            var propertyChanging = this.PropertyChanging;
            if (propertyChanging != null)
            {
                propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sends the property changed event for the specified property name.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            var propertyChanged = this.PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    }

}
