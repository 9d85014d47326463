namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    using ProtoBuf;

    [ProtoContract()]
    [Serializable()]    [DataContract(IsReference=true)]    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("SYS_SCRIPTSVERSIONS")]

    public class SYS_SCRIPTSVERSIONS : INotifyPropertyChanging, INotifyPropertyChanged
    {

        #region Fields

        private Guid _SYS_SCRIPTSVERSIONS_ID;

        private Guid _SYS_SCRIPTSKP_ID;

        private System.Int32 _VERSION;

        private System.String _SCRIPT;

        private System.Nullable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.CustomScriptStatus> _STATUS;

        private System.Nullable<System.DateTime> _REC_DATE;

        private System.Nullable<System.DateTime> _CHG_DATE;

        private System.Nullable<Guid> _REC_USER;

        private System.Nullable<Guid> _CHG_USER;

        private System.Nullable<Guid> _EXPORTESPID;

        private System.String _RELEASECOMMENT;

        private System.String _ENVIRONMENT;

        private System.String _CHECKSUM;

        private IList<SYS_SCRIPTSCOMPILATIONS> _SYS_SCRIPTSCOMPILATIONS;

        private SYS_SCRIPTSKP _SYS_SCRIPTSKP;

        private LBUser _Creator;

        private LBUser _Modifier;

		#endregion

		[NotMapped]
        [DataMember]
        public virtual System.String CreatorUsername { get; set; }
		
		[NotMapped]
        [DataMember]
        public virtual System.String ModifierUsername { get; set; }

        public SYS_SCRIPTSVERSIONS()
        {
            this._VERSION = 1;
            this._SYS_SCRIPTSCOMPILATIONS = new List<SYS_SCRIPTSCOMPILATIONS>();
        }

        [ProtoMember(501), Key(), Required()]
        [DataMember]        [SqlColumn("SYS_SCRIPTSVERSIONS_ID")]
        public virtual Guid SYS_SCRIPTSVERSIONS_ID
        {
            get { return this._SYS_SCRIPTSVERSIONS_ID; }
            set
            {
                if (this._SYS_SCRIPTSVERSIONS_ID != value)
                {
                    this.SendPropertyChanging("SYS_SCRIPTSVERSIONS_ID");
                    this._SYS_SCRIPTSVERSIONS_ID = value;
                    this.SendPropertyChanged("SYS_SCRIPTSVERSIONS_ID");
                }
            }
        }

        [ProtoMember(502)]
        [Required()]
        [DataMember]        [SqlColumn("SYS_SCRIPTSKP_ID")]
        public virtual Guid SYS_SCRIPTSKP_ID
        {
            get { return this._SYS_SCRIPTSKP_ID; }
            set
            {
                if (this._SYS_SCRIPTSKP_ID != value)
                {
                    this.SendPropertyChanging("SYS_SCRIPTSKP_ID");
                    this._SYS_SCRIPTSKP_ID = value;
                    this.SendPropertyChanged("SYS_SCRIPTSKP_ID");
                }
            }
        }

        [ProtoMember(503)]
        [Required()]
        [DataMember]        [SqlColumn("VERSION")]
        public virtual System.Int32 VERSION
        {
            get { return this._VERSION; }
            set
            {
                if (this._VERSION != value)
                {
                    this.SendPropertyChanging("VERSION");
                    this._VERSION = value;
                    this.SendPropertyChanged("VERSION");
                }
            }
        }

        [ProtoMember(504)]
        [DataMember]        [SqlColumn("SCRIPT")]
        public virtual System.String SCRIPT
        {
            get { return this._SCRIPT; }
            set
            {
                if (this._SCRIPT != value)
                {
                    this.SendPropertyChanging("SCRIPT");
                    this._SCRIPT = value;
                    this.SendPropertyChanged("SCRIPT");
                }
            }
        }

        [ProtoMember(505)]
        [DataMember]        [SqlColumn("STATUS")]
        public virtual System.Nullable<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.CustomScriptStatus> STATUS
        {
            get { return this._STATUS; }
            set
            {
                if (this._STATUS != value)
                {
                    this.SendPropertyChanging("STATUS");
                    this._STATUS = value;
                    this.SendPropertyChanged("STATUS");
                }
            }
        }

        [ProtoMember(506)]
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

        [ProtoMember(507)]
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

        [ProtoMember(508)]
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

        [ProtoMember(509)]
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

        [ProtoMember(510)]
        [DataMember]        [SqlColumn("EXPORTESPID")]
        public virtual System.Nullable<Guid> EXPORTESPID
        {
            get { return this._EXPORTESPID; }
            set
            {
                if (this._EXPORTESPID != value)
                {
                    this.SendPropertyChanging("EXPORTESPID");
                    this._EXPORTESPID = value;
                    this.SendPropertyChanged("EXPORTESPID");
                }
            }
        }

        [ProtoMember(511)]
        [DataMember]        [SqlColumn("RELEASECOMMENT")]
        public virtual System.String RELEASECOMMENT
        {
            get { return this._RELEASECOMMENT; }
            set
            {
                if (this._RELEASECOMMENT != value)
                {
                    this.SendPropertyChanging("RELEASECOMMENT");
                    this._RELEASECOMMENT = value;
                    this.SendPropertyChanged("RELEASECOMMENT");
                }
            }
        }

        [ProtoMember(512)]
        [DataMember]        [SqlColumn("ENVIRONMENT")]
        public virtual System.String ENVIRONMENT
        {
            get { return this._ENVIRONMENT; }
            set
            {
                if (this._ENVIRONMENT != value)
                {
                    this.SendPropertyChanging("ENVIRONMENT");
                    this._ENVIRONMENT = value;
                    this.SendPropertyChanged("ENVIRONMENT");
                }
            }
        }

        [ProtoMember(513)]
        [StringLength(100)]
        [DataMember]        [SqlColumn("CHECKSUM")]
        public virtual System.String CHECKSUM
        {
            get { return this._CHECKSUM; }
            set
            {
                if (this._CHECKSUM != value)
                {
                    this.SendPropertyChanging("CHECKSUM");
                    this._CHECKSUM = value;
                    this.SendPropertyChanged("CHECKSUM");
                }
            }
        }

        [ProtoMember(5014)]
        [DataMember]
        public virtual IList<SYS_SCRIPTSCOMPILATIONS> SYS_SCRIPTSCOMPILATIONS
        {
            get { return this._SYS_SCRIPTSCOMPILATIONS; }
            set
            {
                this._SYS_SCRIPTSCOMPILATIONS = value;
            }
        }

        [ProtoMember(5015)]
        [DataMember]
        public virtual SYS_SCRIPTSKP SYS_SCRIPTSKP
        {
            get { return this._SYS_SCRIPTSKP; }
            set
            {
                if (this._SYS_SCRIPTSKP != value)
                {
                    this.SendPropertyChanging("SYS_SCRIPTSKP");
                    this._SYS_SCRIPTSKP = value;
                    this.SendPropertyChanged("SYS_SCRIPTSKP");
                }
            }
        }

        [ProtoMember(5016)]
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

        [ProtoMember(5017)]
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
