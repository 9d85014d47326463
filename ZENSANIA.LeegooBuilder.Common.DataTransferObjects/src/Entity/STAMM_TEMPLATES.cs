using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    #region STAMM_TEMPLATES
    
    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable]
    [DataContract(IsReference=true)]
    [ProtoContract]
    [SqlTable("STAMM_TEMPLATES")]
    public class STAMM_TEMPLATES : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Constructors
    
        public STAMM_TEMPLATES()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// This event is raised before the value of the property is changed.
        /// </summary>
        public virtual event PropertyChangingEventHandler PropertyChanging;

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// This event is raised after the value of the property is changed.
        /// </summary>
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanging event.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        /// <summary>
        /// Raises the PropertyChanging event.
        /// </summary>
        /// <param name="propertyName">The name of the property that is being changed.</param>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region STAMM_TEMPLATES_ID Property

        private Guid _STAMM_TEMPLATES_ID;
        [Key()]
        [Required()]
        [SqlColumn("STAMM_TEMPLATES_ID")]
        [ProtoMember(501)]
        [DataMember]
        public virtual Guid STAMM_TEMPLATES_ID
        {
            get
            {
                return this._STAMM_TEMPLATES_ID;
            }
            set
            {
                if (this._STAMM_TEMPLATES_ID != value)
                {
                    this.SendPropertyChanging("STAMM_TEMPLATES_ID");
                    this._STAMM_TEMPLATES_ID = value;
                    this.SendPropertyChanged("STAMM_TEMPLATES_ID");
                }
            }
        }

        #endregion

        #region FILETYPE Property

        private String _FILETYPE;
        [StringLength(16)]
        [SqlColumn("FILETYPE")]
        [ProtoMember(502)]
        [DataMember]
        public virtual String FILETYPE
        {
            get
            {
                return this._FILETYPE;
            }
            set
            {
                if (this._FILETYPE != value)
                {
                    this.SendPropertyChanging("FILETYPE");
                    this._FILETYPE = value;
                    this.SendPropertyChanged("FILETYPE");
                }
            }
        }

        #endregion

        #region FILENAME Property

        private String _FILENAME;
        [StringLength(4000)]
        [SqlColumn("FILENAME")]
        [ProtoMember(503)]
        [DataMember]
        public virtual String FILENAME
        {
            get
            {
                return this._FILENAME;
            }
            set
            {
                if (this._FILENAME != value)
                {
                    this.SendPropertyChanging("FILENAME");
                    this._FILENAME = value;
                    this.SendPropertyChanged("FILENAME");
                }
            }
        }

        #endregion

        #region FILEDATA Property

        private Byte[] _FILEDATA;
        [SqlColumn("FILEDATA")]
        [ProtoMember(504)]
        [DataMember]
        public virtual Byte[] FILEDATA
        {
            get
            {
                return this._FILEDATA;
            }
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

        #endregion

        #region DESCRIPTION Property

        private String _DESCRIPTION;
        [StringLength(200)]
        [SqlColumn("DESCRIPTION")]
        [ProtoMember(505)]
        [DataMember]
        public virtual String DESCRIPTION
        {
            get
            {
                return this._DESCRIPTION;
            }
            set
            {
                if (this._DESCRIPTION != value)
                {
                    this.SendPropertyChanging("DESCRIPTION");
                    this._DESCRIPTION = value;
                    this.SendPropertyChanged("DESCRIPTION");
                }
            }
        }

        #endregion

        #region HASHCODE Property

        private String _HASHCODE;
        [StringLength(40)]
        [SqlColumn("HASHCODE")]
        [ProtoMember(506)]
        [DataMember]
        public virtual String HASHCODE
        {
            get
            {
                return this._HASHCODE;
            }
            set
            {
                if (this._HASHCODE != value)
                {
                    this.SendPropertyChanging("HASHCODE");
                    this._HASHCODE = value;
                    this.SendPropertyChanged("HASHCODE");
                }
            }
        }

        #endregion

        #region REC_DATE Property

        private Nullable<DateTime> _REC_DATE;
        [SqlColumn("REC_DATE")]
        [ProtoMember(507)]
        [DataMember]
        public virtual Nullable<DateTime> REC_DATE
        {
            get
            {
                return this._REC_DATE;
            }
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

        #endregion

        #region CHG_DATE Property

        private Nullable<DateTime> _CHG_DATE;
        [SqlColumn("CHG_DATE")]
        [ProtoMember(508)]
        [DataMember]
        public virtual Nullable<DateTime> CHG_DATE
        {
            get
            {
                return this._CHG_DATE;
            }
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

        #endregion

        #region REC_USER Property

        private Nullable<Guid> _REC_USER;
        [SqlColumn("REC_USER")]
        [ProtoMember(509)]
        [DataMember]
        public virtual Nullable<Guid> REC_USER
        {
            get
            {
                return this._REC_USER;
            }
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

        #endregion

        #region CHG_USER Property

        private Nullable<Guid> _CHG_USER;
        [SqlColumn("CHG_USER")]
        [ProtoMember(510)]
        [DataMember]
        public virtual Nullable<Guid> CHG_USER
        {
            get
            {
                return this._CHG_USER;
            }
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

        #endregion

        #region STAMM_CATEGORIES_ID Property

        private Nullable<Guid> _STAMM_CATEGORIES_ID;
        [SqlColumn("STAMM_CATEGORIES_ID")]
        [ProtoMember(511)]
        [DataMember]
        public virtual Nullable<Guid> STAMM_CATEGORIES_ID
        {
            get
            {
                return this._STAMM_CATEGORIES_ID;
            }
            set
            {
                if (this._STAMM_CATEGORIES_ID != value)
                {
                    this.SendPropertyChanging("STAMM_CATEGORIES_ID");
                    this._STAMM_CATEGORIES_ID = value;
                    this.SendPropertyChanged("STAMM_CATEGORIES_ID");
                }
            }
        }

        #endregion
        #region Navigation Properties
    
        private Category _STAMM_CATEGORIES;
        [ProtoMember(5012, IsRequired=false)]
        [DataMember]
        public virtual Category STAMM_CATEGORIES
        {
            get
            {
                return this._STAMM_CATEGORIES;
            }
            set
            {
                if (this._STAMM_CATEGORIES != value)
                {
                    this.SendPropertyChanging("STAMM_CATEGORIES");
                    this._STAMM_CATEGORIES = value;
                    this.SendPropertyChanged("STAMM_CATEGORIES");
                }
            }
        }
    
        private LBUser _Creator;
        [ProtoMember(5013, IsRequired=false)]
        [DataMember]
        public virtual LBUser Creator
        {
            get
            {
                return this._Creator;
            }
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
    
        private LBUser _Modifier;
        [ProtoMember(5014, IsRequired=false)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get
            {
                return this._Modifier;
            }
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

        #endregion
    
    }

    #endregion
}
