using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    #region STAMM_PRODGRP
    
    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable]
    [DataContract(IsReference=true)]
    [ProtoContract]
    [SqlTable("STAMM_PRODGRP")]
    public class STAMM_PRODGRP : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Constructors
    
        public STAMM_PRODGRP()
        {
            this._STAMM_BASE = new List<Element>();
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

        #region STAMM_PRODGRP_ID Property

        private Guid _STAMM_PRODGRP_ID;
        [Key()]
        [Required()]
        [SqlColumn("STAMM_PRODGRP_ID")]
        [ProtoMember(501)]
        [DataMember]
        public virtual Guid STAMM_PRODGRP_ID
        {
            get
            {
                return this._STAMM_PRODGRP_ID;
            }
            set
            {
                if (this._STAMM_PRODGRP_ID != value)
                {
                    this.SendPropertyChanging("STAMM_PRODGRP_ID");
                    this._STAMM_PRODGRP_ID = value;
                    this.SendPropertyChanged("STAMM_PRODGRP_ID");
                }
            }
        }

        #endregion

        #region BUSIFIELD Property

        private Nullable<int> _BUSIFIELD;
        [SqlColumn("BUSIFIELD")]
        [ProtoMember(502)]
        [DataMember]
        public virtual Nullable<int> BUSIFIELD
        {
            get
            {
                return this._BUSIFIELD;
            }
            set
            {
                if (this._BUSIFIELD != value)
                {
                    this.SendPropertyChanging("BUSIFIELD");
                    this._BUSIFIELD = value;
                    this.SendPropertyChanged("BUSIFIELD");
                }
            }
        }

        #endregion

        #region POSI Property

        private Nullable<int> _POSI;
        [SqlColumn("POSI")]
        [ProtoMember(503)]
        [DataMember]
        public virtual Nullable<int> POSI
        {
            get
            {
                return this._POSI;
            }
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

        #endregion

        #region PRODGRPMAIN Property

        private Nullable<int> _PRODGRPMAIN;
        [SqlColumn("PRODGRPMAIN")]
        [ProtoMember(504)]
        [DataMember]
        public virtual Nullable<int> PRODGRPMAIN
        {
            get
            {
                return this._PRODGRPMAIN;
            }
            set
            {
                if (this._PRODGRPMAIN != value)
                {
                    this.SendPropertyChanging("PRODGRPMAIN");
                    this._PRODGRPMAIN = value;
                    this.SendPropertyChanged("PRODGRPMAIN");
                }
            }
        }

        #endregion

        #region PRODGRP Property

        private Nullable<int> _PRODGRP;
        [SqlColumn("PRODGRP")]
        [ProtoMember(505)]
        [DataMember]
        public virtual Nullable<int> PRODGRP
        {
            get
            {
                return this._PRODGRP;
            }
            set
            {
                if (this._PRODGRP != value)
                {
                    this.SendPropertyChanging("PRODGRP");
                    this._PRODGRP = value;
                    this.SendPropertyChanged("PRODGRP");
                }
            }
        }

        #endregion

        #region REC_DATE Property

        private Nullable<DateTime> _REC_DATE;
        [SqlColumn("REC_DATE")]
        [ProtoMember(506)]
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
        [ProtoMember(507)]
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
        [ProtoMember(508)]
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
        [ProtoMember(509)]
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
        #region Navigation Properties
    
        private IList<Element> _STAMM_BASE;
        [ProtoMember(5010, IsRequired=false)]
        [DataMember]
        public virtual IList<Element> STAMM_BASE
        {
            get
            {
                return this._STAMM_BASE;
            }
            set
            {
                this._STAMM_BASE = value;
            }
        }
    
        private LBUser _Creator;
        [ProtoMember(5011, IsRequired=false)]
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
        [ProtoMember(5012, IsRequired=false)]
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
