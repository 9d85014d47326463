using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
#pragma warning disable 1591
	[Serializable]
	[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
	[DataContract(IsReference = true)]
	[SqlTable("KONFIG_BASE_CUSTOMDEFINITION")]
	[ProtoContract]
	public class ComponentCustomDefinitionItem : IComponentCustomDefinitionItem, ICreatorModifier, ILBEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Private Members
		private Guid _ComponentCustomDefinitionID;
		private string _CustomFieldName;
		private string _CustomFieldDescription;
		private string _CustomPropertyName;
		private string _CustomDataType;
		private int? _CustomFieldLength;
		private string _DataGroup;
		private DateTime? _CreateDate;
		private DateTime? _ModifyDate;
		private Guid? _CreatorID;
		private Guid? _ModifierID;
		private int? _SequentialNumber;
		private int? _CustomFieldScale;
		private Guid? _ElementCustomDefinitionID;
		private int? _Unit;
		#endregion

		#region Constructor

		public ComponentCustomDefinitionItem()
		{
			_ComponentCustomDefinitionValueItems = new System.Collections.Generic.List<ComponentCustomDefinitionValueItem>();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Column: KONFIG_BASE_CUSTOMDEFINITION_ID
		/// </summary>
		[ProtoMember(501)]
		[Key]
		[Required]
		[SqlColumn("KONFIG_BASE_CUSTOMDEFINITION_ID")]
		[DataMember]
		public virtual Guid ComponentCustomDefinitionID
		{
			get { return _ComponentCustomDefinitionID; }
			set
			{
				if (_ComponentCustomDefinitionID != value)
				{
					SendPropertyChanging("ComponentCustomDefinitionID");
					_ComponentCustomDefinitionID = value;
					SendPropertyChanged("ComponentCustomDefinitionID");
				}
			}
		}
		
		/// <summary>
		/// Column: FIELDNAME
		/// </summary>
		[ProtoMember(502)]
		[StringLength(50)]
		[SqlColumn("FIELDNAME")]
		[DataMember]
		public virtual string CustomFieldName
		{
			get { return _CustomFieldName; }
			set
			{
				if (_CustomFieldName != value)
				{
					SendPropertyChanging("CustomFieldName");
					_CustomFieldName = value;
					SendPropertyChanged("CustomFieldName");
				}
			}
		}
		
		/// <summary>
		/// Column: TERM_ID
		/// </summary>
		[ProtoMember(503)]
		[StringLength(500)]
		[SqlColumn("TERM_ID")]
		[DataMember]
		public virtual string CustomFieldDescription
		{
			get { return _CustomFieldDescription; }
			set
			{
				if (_CustomFieldDescription != value)
				{
					SendPropertyChanging("CustomFieldDescription");
					_CustomFieldDescription = value;
					SendPropertyChanged("CustomFieldDescription");
				}
			}
		}
		
		/// <summary>
		/// Column: PROPERTYNAME
		/// </summary>
		[ProtoMember(504)]
		[StringLength(100)]
		[SqlColumn("PROPERTYNAME")]
		[DataMember]
		public virtual string CustomPropertyName
		{
			get { return _CustomPropertyName; }
			set
			{
				if (_CustomPropertyName != value)
				{
					SendPropertyChanging("CustomPropertyName");
					_CustomPropertyName = value;
					SendPropertyChanged("CustomPropertyName");
				}
			}
		}
		
		/// <summary>
		/// Column: DATATYPE
		/// </summary>
		[ProtoMember(505)]
		[StringLength(20)]
		[SqlColumn("DATATYPE")]
		[DataMember]
		public virtual string CustomDataType
		{
			get { return _CustomDataType; }
			set
			{
				if (_CustomDataType != value)
				{
					SendPropertyChanging("CustomDataType");
					_CustomDataType = value;
					SendPropertyChanged("CustomDataType");
				}
			}
		}
		
		/// <summary>
		/// Column: FIELDLENGTH
		/// </summary>
		[ProtoMember(506)]
		[SqlColumn("FIELDLENGTH")]
		[DataMember]
		public virtual int? CustomFieldLength
		{
			get { return _CustomFieldLength; }
			set
			{
				if (_CustomFieldLength != value)
				{
					SendPropertyChanging("CustomFieldLength");
					_CustomFieldLength = value;
					SendPropertyChanged("CustomFieldLength");
				}
			}
		}
		
		/// <summary>
		/// Column: DATAGRP
		/// </summary>
		[ProtoMember(507)]
		[StringLength(30)]
		[SqlColumn("DATAGRP")]
		[DataMember]
		public virtual string DataGroup
		{
			get { return _DataGroup; }
			set
			{
				if (_DataGroup != value)
				{
					SendPropertyChanging("DataGroup");
					_DataGroup = value;
					SendPropertyChanged("DataGroup");
				}
			}
		}
		
		/// <summary>
		/// Column: REC_DATE
		/// </summary>
		[ProtoMember(508)]
		[SqlColumn("REC_DATE")]
		[DataMember]
		public virtual DateTime? CreateDate
		{
			get { return _CreateDate; }
			set
			{
				if (_CreateDate != value)
				{
					SendPropertyChanging("CreateDate");
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
		}
		
		/// <summary>
		/// Column: CHG_DATE
		/// </summary>
		[ProtoMember(509)]
		[SqlColumn("CHG_DATE")]
		[DataMember]
		public virtual DateTime? ModifyDate
		{
			get { return _ModifyDate; }
			set
			{
				if (_ModifyDate != value)
				{
					SendPropertyChanging("ModifyDate");
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				}
			}
		}
		
		/// <summary>
		/// Column: REC_USER
		/// </summary>
		[ProtoMember(510)]
		[SqlColumn("REC_USER")]
		[DataMember]
		public virtual Guid? CreatorID
		{
			get { return _CreatorID; }
			set
			{
				if (_CreatorID != value)
				{
					SendPropertyChanging("CreatorID");
					_CreatorID = value;
					SendPropertyChanged("CreatorID");
				}
			}
		}
		
		/// <summary>
		/// Column: CHG_USER
		/// </summary>
		[ProtoMember(511)]
		[SqlColumn("CHG_USER")]
		[DataMember]
		public virtual Guid? ModifierID
		{
			get { return _ModifierID; }
			set
			{
				if (_ModifierID != value)
				{
					SendPropertyChanging("ModifierID");
					_ModifierID = value;
					SendPropertyChanged("ModifierID");
				}
			}
		}
		
		/// <summary>
		/// Column: LFD
		/// </summary>
		[ProtoMember(512)]
		[SqlColumn("LFD")]
		[DataMember]
		public virtual int? SequentialNumber
		{
			get { return _SequentialNumber; }
			set
			{
				if (_SequentialNumber != value)
				{
					SendPropertyChanging("SequentialNumber");
					_SequentialNumber = value;
					SendPropertyChanged("SequentialNumber");
				}
			}
		}
		
		/// <summary>
		/// Column: FIELDSCALE
		/// </summary>
		[ProtoMember(513)]
		[SqlColumn("FIELDSCALE")]
		[DataMember]
		public virtual int? CustomFieldScale
		{
			get { return _CustomFieldScale; }
			set
			{
				if (_CustomFieldScale != value)
				{
					SendPropertyChanging("CustomFieldScale");
					_CustomFieldScale = value;
					SendPropertyChanged("CustomFieldScale");
				}
			}
		}
		
		/// <summary>
		/// Column: STAMM_BASE_CUSTOMDEFINITION_ID
		/// </summary>
		[ProtoMember(514)]
		[SqlColumn("STAMM_BASE_CUSTOMDEFINITION_ID")]
		[DataMember]
		public virtual Guid? ElementCustomDefinitionID
		{
			get { return _ElementCustomDefinitionID; }
			set
			{
				if (_ElementCustomDefinitionID != value)
				{
					SendPropertyChanging("ElementCustomDefinitionID");
					_ElementCustomDefinitionID = value;
					SendPropertyChanged("ElementCustomDefinitionID");
				}
			}
		}

		[ProtoMember(515)]
		[SqlColumn("UNIT")]
		[DataMember]
		public int? Unit
		{
			get => _Unit;
			set
			{
				if (_Unit != value)
				{
					SendPropertyChanging("Unit");
					_Unit = value;
					SendPropertyChanged("Unit");
				}
			}
		}

		#endregion

		#region Private Properties

		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		#endregion
		#region Navigation Properties

		private ElementCustomDefinitionItem _ElementCustomDefinitionItem;
		[ProtoMember(5016, IsRequired = false)]
		[DataMember]
		public virtual ElementCustomDefinitionItem ElementCustomDefinitionItem
		{
			get => _ElementCustomDefinitionItem;
			set
			{
				if (_ElementCustomDefinitionItem != value)
				{
					SendPropertyChanging("ElementCustomDefinitionItem");
					_ElementCustomDefinitionItem = value;
					SendPropertyChanged("ElementCustomDefinitionItem");
				}
			}
		}
		private System.Collections.Generic.IList<ComponentCustomDefinitionValueItem> _ComponentCustomDefinitionValueItems;
		[ProtoMember(5017, IsRequired = false)]
		[DataMember]
		public virtual System.Collections.Generic.IList<ComponentCustomDefinitionValueItem> ComponentCustomDefinitionValueItems
		{
			get { return this._ComponentCustomDefinitionValueItems; }
			set { this._ComponentCustomDefinitionValueItems = value; }
		}
		private LBUser _Creator;
		[ProtoMember(5018, IsRequired = false)]
		[DataMember]
		public virtual LBUser Creator
		{
			get { return this._Creator; }
			set
			{
				if (this._Creator != value)
				{
					SendPropertyChanging("Creator");
					this._Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}
		
		private LBUser _Modifier;
		[ProtoMember(5019, IsRequired = false)]
		[DataMember]
		public virtual LBUser Modifier
		{
			get { return this._Modifier; }
			set
			{
				if (this._Modifier != value)
				{
					SendPropertyChanging("Modifier");
					this._Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}
		

		#endregion

        public virtual event PropertyChangingEventHandler PropertyChanging;

        protected virtual void SendPropertyChanging()
        {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

        protected virtual void SendPropertyChanging(string propertyName)
        {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

	}

#pragma warning restore 1591
	[Serializable]
	[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
	[DataContract(IsReference = true)]
	[SqlTable("KONFIG_BASE_CUSTOMVALUE")]
	[ProtoContract]
	public class ComponentCustomDefinitionValueItem : IComponentCustomDefinitionValueItem, ICreatorModifier, ILBEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Private Members
		private Guid _ComponentCustomValuesItemID;
		private Guid _ComponentCustomDefinitionID;
		private Guid _ComponentID;
		private string _StringValue;
		private DateTime? _CreateDate;
		private DateTime? _ModifyDate;
		private Guid? _CreatorID;
		private Guid? _ModifierID;
		private int? _ValueSource;
		#endregion

		#region Constructor

		public ComponentCustomDefinitionValueItem()
		{
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Column: KONFIG_BASE_CUSTOMVALUE_ID
		/// </summary>
		[ProtoMember(501)]
		[Key]
		[Required]
		[SqlColumn("KONFIG_BASE_CUSTOMVALUE_ID")]
		[DataMember]
		public virtual Guid ComponentCustomValuesItemID
		{
			get { return _ComponentCustomValuesItemID; }
			set
			{
				if (_ComponentCustomValuesItemID != value)
				{
					SendPropertyChanging("ComponentCustomValuesItemID");
					_ComponentCustomValuesItemID = value;
					SendPropertyChanged("ComponentCustomValuesItemID");
				}
			}
		}
		
		/// <summary>
		/// Column: KONFIG_BASE_CUSTOMDEFINITION_ID
		/// </summary>
		[ProtoMember(502)]
		[Required]
		[SqlColumn("KONFIG_BASE_CUSTOMDEFINITION_ID")]
		[DataMember]
		public virtual Guid ComponentCustomDefinitionID
		{
			get { return _ComponentCustomDefinitionID; }
			set
			{
				if (_ComponentCustomDefinitionID != value)
				{
					SendPropertyChanging("ComponentCustomDefinitionID");
					_ComponentCustomDefinitionID = value;
					SendPropertyChanged("ComponentCustomDefinitionID");
				}
			}
		}
		
		/// <summary>
		/// Column: KONFIG_BASE_ID
		/// </summary>
		[ProtoMember(503)]
		[Required]
		[SqlColumn("KONFIG_BASE_ID")]
		[DataMember]
		public virtual Guid ComponentID
		{
			get { return _ComponentID; }
			set
			{
				if (_ComponentID != value)
				{
					SendPropertyChanging("ComponentID");
					_ComponentID = value;
					SendPropertyChanged("ComponentID");
				}
			}
		}
		
		/// <summary>
		/// Column: CUSTOM_VALUE
		/// </summary>
		[ProtoMember(504)]
		[SqlColumn("CUSTOM_VALUE")]
		[DataMember]
		public virtual string StringValue
		{
			get { return _StringValue; }
			set
			{
				if (_StringValue != value)
				{
					SendPropertyChanging("StringValue");
					_StringValue = value;
					SendPropertyChanged("StringValue");
				}
			}
		}
		
		/// <summary>
		/// Column: REC_DATE
		/// </summary>
		[ProtoMember(505)]
		[SqlColumn("REC_DATE")]
		[DataMember]
		public virtual DateTime? CreateDate
		{
			get { return _CreateDate; }
			set
			{
				if (_CreateDate != value)
				{
					SendPropertyChanging("CreateDate");
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
		}
		
		/// <summary>
		/// Column: CHG_DATE
		/// </summary>
		[ProtoMember(506)]
		[SqlColumn("CHG_DATE")]
		[DataMember]
		public virtual DateTime? ModifyDate
		{
			get { return _ModifyDate; }
			set
			{
				if (_ModifyDate != value)
				{
					SendPropertyChanging("ModifyDate");
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				}
			}
		}
		
		/// <summary>
		/// Column: REC_USER
		/// </summary>
		[ProtoMember(507)]
		[SqlColumn("REC_USER")]
		[DataMember]
		public virtual Guid? CreatorID
		{
			get { return _CreatorID; }
			set
			{
				if (_CreatorID != value)
				{
					SendPropertyChanging("CreatorID");
					_CreatorID = value;
					SendPropertyChanged("CreatorID");
				}
			}
		}
		
		/// <summary>
		/// Column: CHG_USER
		/// </summary>
		[ProtoMember(508)]
		[SqlColumn("CHG_USER")]
		[DataMember]
		public virtual Guid? ModifierID
		{
			get { return _ModifierID; }
			set
			{
				if (_ModifierID != value)
				{
					SendPropertyChanging("ModifierID");
					_ModifierID = value;
					SendPropertyChanged("ModifierID");
				}
			}
		}
		
		/// <summary>
		/// Column: VALUESOURCE
		/// </summary>
		[ProtoMember(509)]
		[SqlColumn("VALUESOURCE")]
		[DataMember]
		public virtual int? ValueSource
		{
			get { return _ValueSource; }
			set
			{
				if (_ValueSource != value)
				{
					SendPropertyChanging("ValueSource");
					_ValueSource = value;
					SendPropertyChanged("ValueSource");
				}
			}
		}
		

		#endregion

		#region Private Properties

		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		#endregion
		#region Navigation Properties

		private ConfigurationItem _ConfigurationItem;
		[ProtoMember(5010, IsRequired = false)]
		[DataMember]
		public virtual ConfigurationItem ConfigurationItem
		{
			get => _ConfigurationItem;
			set
			{
				if (_ConfigurationItem != value)
				{
					SendPropertyChanging("ConfigurationItem");
					_ConfigurationItem = value;
					SendPropertyChanged("ConfigurationItem");
				}
			}
		}
		private ComponentCustomDefinitionItem _ComponentCustomDefinitionItem;
		[ProtoMember(5011, IsRequired = false)]
		[DataMember]
		public virtual ComponentCustomDefinitionItem ComponentCustomDefinitionItem
		{
			get => _ComponentCustomDefinitionItem;
			set
			{
				if (_ComponentCustomDefinitionItem != value)
				{
					SendPropertyChanging("ComponentCustomDefinitionItem");
					_ComponentCustomDefinitionItem = value;
					SendPropertyChanged("ComponentCustomDefinitionItem");
				}
			}
		}
		private LBUser _Creator;
		[ProtoMember(5012, IsRequired = false)]
		[DataMember]
		public virtual LBUser Creator
		{
			get { return this._Creator; }
			set
			{
				if (this._Creator != value)
				{
					SendPropertyChanging("Creator");
					this._Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}
		
		private LBUser _Modifier;
		[ProtoMember(5013, IsRequired = false)]
		[DataMember]
		public virtual LBUser Modifier
		{
			get { return this._Modifier; }
			set
			{
				if (this._Modifier != value)
				{
					SendPropertyChanging("Modifier");
					this._Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}
		

		#endregion

        public virtual event PropertyChangingEventHandler PropertyChanging;

        protected virtual void SendPropertyChanging()
        {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

        protected virtual void SendPropertyChanging(string propertyName)
        {
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

	}
}
