namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using ProtoBuf;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
    
    /// <summary>
    /// There are no comments for EntityModel.ElementCalculationData in the schema.
    /// </summary>
    [GeneratedCode("Devart Entity Developer", "")]
    [DataContract(IsReference=true)]
    [ProtoContract]
    [Serializable()]
    [SqlTable("STAMM_CALCULATIONDATA")]
    public class ElementCalculationData : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        private System.Guid _ElementCalculationDataID;
        private System.Nullable<System.Guid> _InternalElementID;
        private string _ElementID;
        private System.Nullable<System.DateTime> _ValidFrom;
        private System.Nullable<System.DateTime> _ValidTo;
        private string _Remark;
        private System.Nullable<int> _Passive;
        private System.Nullable<System.DateTime> _CreateDate;
        private System.Nullable<System.DateTime> _ModifyDate;
        private System.Nullable<System.Guid> _CreatorID;
        private System.Nullable<System.Guid> _ModifierID;
    	private Element _STAMM_BASE;
        private IList<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementCalculationMaterialData> _ElementCalculationMaterialData;
    	private LBUser _Creator;
    	private LBUser _Modifier;
    
        #region Extensibility Method Definitions
    
        /// <summary>
        /// There are no comments for DbModel in the schema.
        /// </summary>
    	public virtual event PropertyChangingEventHandler PropertyChanging;
    
        /// <summary>
        /// There are no comments for DbModel in the schema.
        /// </summary>
    	public virtual event PropertyChangedEventHandler PropertyChanged;
    
        /// <summary>
        /// There are no comments for DbModel in the schema.
        /// </summary>
    	protected virtual void SendPropertyChanging()
        {
            if ((PropertyChanging != null))
            {
    			PropertyChanging(this, emptyChangingEventArgs);			
    		}
    	}
    
        /// <summary>
        /// There are no comments for DbModel in the schema.
        /// </summary>
    	protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((PropertyChanging != null))
            {
    			PropertyChanging(this, new PropertyChangingEventArgs(propertyName));			
    		}
    	}
    
        /// <summary>
        /// There are no comments for DbModel in the schema.
        /// </summary>
    	protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
    			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    		}
    	}

		#endregion

        /// <summary>
        /// There are no comments for EntityModel.ElementCalculationData()
        /// in the schema.
        /// </summary>
        public ElementCalculationData() {
            this._ElementCalculationMaterialData = new List<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementCalculationMaterialData>();
    	}
    
        /// <summary>
        /// There are no comments for Property ElementCalculationDataID in the
        /// schema.
        /// </summary>
        [SqlColumn("STAMM_CALCULATIONDATA_ID")]
        [DataMember]
        [Required()]
        [ProtoMember(501)]
        [Key()]
        public virtual System.Guid ElementCalculationDataID {
            get {
                return this._ElementCalculationDataID;
            }
            set {
                if (this._ElementCalculationDataID != value)
                {
                    this.SendPropertyChanging("ElementCalculationDataID");
                    this._ElementCalculationDataID = value;
                    this.SendPropertyChanged("ElementCalculationDataID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property InternalElementID in the schema.
        /// </summary>
        [SqlColumn("STAMM_BASE_ID")]
        [DataMember]
        [ProtoMember(502)]
        public virtual System.Nullable<System.Guid> InternalElementID {
            get {
                return this._InternalElementID;
            }
            set {
                if (this._InternalElementID != value)
                {
                    this.SendPropertyChanging("InternalElementID");
                    this._InternalElementID = value;
                    this.SendPropertyChanged("InternalElementID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property ElementID in the schema.
        /// </summary>
        [SqlColumn("BAUSTEINID")]
        [DataMember]
        [StringLength(20)]
        [ProtoMember(503)]
        public virtual string ElementID {
            get {
                return this._ElementID;
            }
            set {
                if (this._ElementID != value)
                {
                    this.SendPropertyChanging("ElementID");
                    this._ElementID = value;
                    this.SendPropertyChanged("ElementID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property ValidFrom in the schema.
        /// </summary>
        [SqlColumn("GUEVON")]
        [DataMember]
        [ProtoMember(504)]
        public virtual System.Nullable<System.DateTime> ValidFrom {
            get {
                return this._ValidFrom;
            }
            set {
                if (this._ValidFrom != value)
                {
                    this.SendPropertyChanging("ValidFrom");
                    this._ValidFrom = value;
                    this.SendPropertyChanged("ValidFrom");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property ValidTo in the schema.
        /// </summary>
        [SqlColumn("GUEBIS")]
        [DataMember]
        [ProtoMember(505)]
        public virtual System.Nullable<System.DateTime> ValidTo {
            get {
                return this._ValidTo;
            }
            set {
                if (this._ValidTo != value)
                {
                    this.SendPropertyChanging("ValidTo");
                    this._ValidTo = value;
                    this.SendPropertyChanged("ValidTo");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property Remark in the schema.
        /// </summary>
        [SqlColumn("BEMERKUNG")]
        [DataMember]
        [StringLength(200)]
        [ProtoMember(506)]
        public virtual string Remark {
            get {
                return this._Remark;
            }
            set {
                if (this._Remark != value)
                {
                    this.SendPropertyChanging("Remark");
                    this._Remark = value;
                    this.SendPropertyChanged("Remark");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property Passive in the schema.
        /// </summary>
        [SqlColumn("PASSIV")]
        [DataMember]
        [ProtoMember(507)]
        public virtual System.Nullable<int> Passive {
            get {
                return this._Passive;
            }
            set {
                if (this._Passive != value)
                {
                    this.SendPropertyChanging("Passive");
                    this._Passive = value;
                    this.SendPropertyChanged("Passive");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property CreateDate in the schema.
        /// </summary>
        [SqlColumn("REC_DATE")]
        [DataMember]
        [ProtoMember(508)]
        public virtual System.Nullable<System.DateTime> CreateDate {
            get {
                return this._CreateDate;
            }
            set {
                if (this._CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property ModifyDate in the schema.
        /// </summary>
        [SqlColumn("CHG_DATE")]
        [DataMember]
        [ProtoMember(509)]
        public virtual System.Nullable<System.DateTime> ModifyDate {
            get {
                return this._ModifyDate;
            }
            set {
                if (this._ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property CreatorID in the schema.
        /// </summary>
        [SqlColumn("REC_USER")]
        [DataMember]
        [ProtoMember(510)]
        public virtual System.Nullable<System.Guid> CreatorID {
            get {
                return this._CreatorID;
            }
            set {
                if (this._CreatorID != value)
                {
                    this.SendPropertyChanging("CreatorID");
                    this._CreatorID = value;
                    this.SendPropertyChanged("CreatorID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property ModifierID in the schema.
        /// </summary>
        [SqlColumn("CHG_USER")]
        [DataMember]
        [ProtoMember(511)]
        public virtual System.Nullable<System.Guid> ModifierID {
            get {
                return this._ModifierID;
            }
            set {
                if (this._ModifierID != value)
                {
                    this.SendPropertyChanging("ModifierID");
                    this._ModifierID = value;
                    this.SendPropertyChanged("ModifierID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for EntityModel.STAMM_BASE in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5012)]
    	public virtual Element STAMM_BASE {
    		get
    		{			
    			return this._STAMM_BASE;
    		}
    		set 
    		{
    			if ((this._STAMM_BASE != value))
    			{
    				this.SendPropertyChanging("STAMM_BASE");
    				this._STAMM_BASE = value;						
    				this.SendPropertyChanged("STAMM_BASE");
    			}
    		}
    	}
    
        /// <summary>
        /// There are no comments for EntityModel.ElementCalculationMaterialData
        /// in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5013)]
    	public virtual IList<ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.ElementCalculationMaterialData> ElementCalculationMaterialData {
    		get
    		{			
    			return this._ElementCalculationMaterialData;
    		}
    		set 
    		{
                this._ElementCalculationMaterialData = value;						
    		}
    	}
    
        /// <summary>
        /// There are no comments for dbo.FK__STAMM_CAL__CREAT__28A79644 in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5014)]
    	public virtual LBUser Creator {
    		get
    		{			
    			return this._Creator;
    		}
    		set 
    		{
    			if ((this._Creator != value))
    			{
    				this.SendPropertyChanging("Creator");
    				this._Creator = value;						
    				this.SendPropertyChanged("Creator");
    			}
    		}
    	}
    
        /// <summary>
        /// There are no comments for dbo.FK__STAMM_CAL__CHANG__29A0BA7D in the schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5015)]
    	public virtual LBUser Modifier {
    		get
    		{			
    			return this._Modifier;
    		}
    		set 
    		{
    			if ((this._Modifier != value))
    			{
    				this.SendPropertyChanging("Modifier");
    				this._Modifier = value;						
    				this.SendPropertyChanged("Modifier");
    			}
    		}
    	}
    }
}
