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
    /// There are no comments for EntityModel.ElementCalculationMaterialData in
    /// the schema.
    /// </summary>
    [GeneratedCode("Devart Entity Developer", "")]
    [DataContract(IsReference=true)]
    [ProtoContract]
    [Serializable()]
    [SqlTable("STAMM_MATERIALDATA")]
    public class ElementCalculationMaterialData : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        private System.Guid _MaterialDataID;
        private System.Nullable<System.Guid> _InternalElementID;
        private System.Nullable<int> _SequentialNumber;
        private string _ID;
        private string _Description;
        private string _Remark;
        private System.Nullable<double> _Quantity;
        private System.Nullable<System.DateTime> _CreateDate;
        private System.Nullable<System.DateTime> _ModifyDate;
        private System.Nullable<System.Guid> _CreatorID;
        private System.Nullable<System.Guid> _ModifierID;
        private System.Nullable<System.Guid> _ElementCalculationDataID;
    	private ElementCalculationData _ElementCalculationData;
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
        /// AdditionalFieldValues is a dictionary that contains values for additional fields.
        /// </summary>
        [DataMember]
        [NotMapped]
        public Dictionary<string, object> AdditionalFieldValues { get; set; }

        /// <summary>
        /// There are no comments for EntityModel.ElementCalculationMaterialData()
        /// in the schema.
        /// </summary>
        public ElementCalculationMaterialData() {
    	}
    
        /// <summary>
        /// There are no comments for Property MaterialDataID in the schema.
        /// </summary>
        [SqlColumn("STAMM_MATERIALDATA_ID")]
        [DataMember]
        [Required()]
        [ProtoMember(501)]
        [Key()]
        public virtual System.Guid MaterialDataID {
            get {
                return this._MaterialDataID;
            }
            set {
                if (this._MaterialDataID != value)
                {
                    this.SendPropertyChanging("MaterialDataID");
                    this._MaterialDataID = value;
                    this.SendPropertyChanged("MaterialDataID");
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
        /// There are no comments for Property SequentialNumber in the schema.
        /// </summary>
        [SqlColumn("LFD")]
        [DataMember]
        [ProtoMember(503)]
        public virtual System.Nullable<int> SequentialNumber {
            get {
                return this._SequentialNumber;
            }
            set {
                if (this._SequentialNumber != value)
                {
                    this.SendPropertyChanging("SequentialNumber");
                    this._SequentialNumber = value;
                    this.SendPropertyChanged("SequentialNumber");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property ID in the schema.
        /// </summary>
        [SqlColumn("ID")]
        [DataMember]
        [StringLength(25)]
        [ProtoMember(504)]
        public virtual string ID {
            get {
                return this._ID;
            }
            set {
                if (this._ID != value)
                {
                    this.SendPropertyChanging("ID");
                    this._ID = value;
                    this.SendPropertyChanged("ID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property Description in the schema.
        /// </summary>
        [SqlColumn("BENENNUNG")]
        [DataMember]
        [StringLength(255)]
        [ProtoMember(505)]
        public virtual string Description {
            get {
                return this._Description;
            }
            set {
                if (this._Description != value)
                {
                    this.SendPropertyChanging("Description");
                    this._Description = value;
                    this.SendPropertyChanged("Description");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for Property Remark in the schema.
        /// </summary>
        [SqlColumn("BEMERKUNG")]
        [DataMember]
        [StringLength(255)]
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
        /// There are no comments for Property Quantity in the schema.
        /// </summary>
        [SqlColumn("MENGE")]
        [DataMember]
        [ProtoMember(507)]
        public virtual System.Nullable<double> Quantity {
            get {
                return this._Quantity;
            }
            set {
                if (this._Quantity != value)
                {
                    this.SendPropertyChanging("Quantity");
                    this._Quantity = value;
                    this.SendPropertyChanged("Quantity");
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
        /// There are no comments for Property ElementCalculationDataID in the
        /// schema.
        /// </summary>
        [SqlColumn("STAMM_CALCULATIONDATA_ID")]
        [DataMember]
        [ProtoMember(512)]
        public System.Nullable<System.Guid> ElementCalculationDataID {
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
        /// There are no comments for EntityModel.ElementCalculationData in the
        /// schema.
        /// </summary>
        [DataMember]
        [ProtoMember(5013)]
    	public virtual ElementCalculationData ElementCalculationData {
    		get
    		{			
    			return this._ElementCalculationData;
    		}
    		set 
    		{
    			if ((this._ElementCalculationData != value))
    			{
    				this.SendPropertyChanging("ElementCalculationData");
    				this._ElementCalculationData = value;						
    				this.SendPropertyChanged("ElementCalculationData");
    			}
    		}
    	}
    
        /// <summary>
        /// There are no comments for dbo.FK__STAMM_MAT__CREAT__2C77276D in the schema.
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
        /// There are no comments for dbo.FK__STAMM_MAT__CHANG__2D6B4BA6 in the schema.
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
