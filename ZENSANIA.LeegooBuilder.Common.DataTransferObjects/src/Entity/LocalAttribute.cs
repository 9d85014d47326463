using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[DataContract(IsReference = true)]
	[ProtoContract]
	[SqlTable("KONFIG_DATALOCAL")]
	public class LocalAttribute : ILocalAttribute, ICreatorModifier, ILBEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Constructors

		public LocalAttribute()
		{
		}
		#endregion

		#region Properties

		private Guid _LocalConfigurationAttributeID;
		[SqlColumn("KONFIG_DATALOCAL_ID")]
		[ProtoMember(501)]
		[Key]
		[Required]
		[DataMember]
		public virtual Guid LocalConfigurationAttributeID
		{
			get { return _LocalConfigurationAttributeID; }
			set
			{
				if (_LocalConfigurationAttributeID != value)
				{
					SendPropertyChanging("LocalConfigurationAttributeID");
					_LocalConfigurationAttributeID = value;
					SendPropertyChanged("LocalConfigurationAttributeID");
				}
			}
		}
	
		private Guid? _ComponentID;
		[SqlColumn("KONFIG_BASE_ID")]
		[ProtoMember(502)]
		[DataMember]
		public virtual Guid? ComponentID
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
	
		private Guid? _InternalProposalID;
		[SqlColumn("KONFIG_BELEG_ID")]
		[ProtoMember(503)]
		[DataMember]
		public virtual Guid? InternalProposalID
		{
			get { return _InternalProposalID; }
			set
			{
				if (_InternalProposalID != value)
				{
					SendPropertyChanging("InternalProposalID");
					_InternalProposalID = value;
					SendPropertyChanged("InternalProposalID");
				}
			}
		}
	
		private Guid? _LocalAttributeID;
		[SqlColumn("STAMM_ATTRDEF_ID")]
		[ProtoMember(504)]
		[DataMember]
		public virtual Guid? LocalAttributeID
		{
			get { return _LocalAttributeID; }
			set
			{
				if (_LocalAttributeID != value)
				{
					SendPropertyChanging("LocalAttributeID");
					_LocalAttributeID = value;
					SendPropertyChanged("LocalAttributeID");
				}
			}
		}
	
		private string _AttributeValue;
		[SqlColumn("TDATA")]
		[ProtoMember(505)]
		[StringLength(120)]
		[DataMember]
		public virtual string AttributeValue
		{
			get { return _AttributeValue; }
			set
			{
				if (_AttributeValue != value)
				{
					SendPropertyChanging("AttributeValue");
					_AttributeValue = value;
					SendPropertyChanged("AttributeValue");
				}
			}
		}
	
		private int? _Unit;
		[SqlColumn("SYSEINH")]
		[ProtoMember(506)]
		[DataMember]
		public virtual int? Unit
		{
			get { return _Unit; }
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
	
		private string _VariableDataType;
		[SqlColumn("DATTYP")]
		[ProtoMember(507)]
		[StringLength(1)]
		[DataMember]
		public virtual string VariableDataType
		{
			get { return _VariableDataType; }
			set
			{
				if (_VariableDataType != value)
				{
					SendPropertyChanging("VariableDataType");
					_VariableDataType = value;
					SendPropertyChanged("VariableDataType");
				}
			}
		}
	
		private Guid? _LocalAttributeValueID;
		[SqlColumn("STAMM_ATTRVAL_ID")]
		[ProtoMember(508)]
		[DataMember]
		public virtual Guid? LocalAttributeValueID
		{
			get { return _LocalAttributeValueID; }
			set
			{
				if (_LocalAttributeValueID != value)
				{
					SendPropertyChanging("LocalAttributeValueID");
					_LocalAttributeValueID = value;
					SendPropertyChanged("LocalAttributeValueID");
				}
			}
		}
	
		private DateTime? _CreateDate;
		[SqlColumn("REC_DATE")]
		[ProtoMember(509)]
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
	
		private DateTime? _ModifyDate;
		[SqlColumn("CHG_DATE")]
		[ProtoMember(510)]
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
	
		private Guid? _CreatorID;
		[SqlColumn("REC_USER")]
		[ProtoMember(511)]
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
	
		private Guid? _ModifierID;
		[SqlColumn("CHG_USER")]
		[ProtoMember(512)]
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
	
		private int? _ValueSource;
		[SqlColumn("SCSOURCE")]
		[ProtoMember(513)]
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
	
		private ConfigurationItem _ConfigurationItem;
		[ProtoMember(5014)]
		[DataMember]	
		public virtual ConfigurationItem ConfigurationItem
		{
			get { return _ConfigurationItem; }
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
	
		private Proposal _Proposal;
		[ProtoMember(5015)]
		[DataMember]	
		public virtual Proposal Proposal
		{
			get { return _Proposal; }
			set
			{
				if (_Proposal != value)
				{
					SendPropertyChanging("Proposal");
					_Proposal = value;
					SendPropertyChanged("Proposal");
				}
			}
		}
	
		private STAMM_ATTRDEF _STAMM_ATTRDEF;
		[ProtoMember(5016)]
		[DataMember]	
		public virtual STAMM_ATTRDEF STAMM_ATTRDEF
		{
			get { return _STAMM_ATTRDEF; }
			set
			{
				if (_STAMM_ATTRDEF != value)
				{
					SendPropertyChanging("STAMM_ATTRDEF");
					_STAMM_ATTRDEF = value;
					SendPropertyChanged("STAMM_ATTRDEF");
				}
			}
		}
	
		private STAMM_ATTRVAL _STAMM_ATTRVAL;
		[ProtoMember(5017)]
		[DataMember]	
		public virtual STAMM_ATTRVAL STAMM_ATTRVAL
		{
			get { return _STAMM_ATTRVAL; }
			set
			{
				if (_STAMM_ATTRVAL != value)
				{
					SendPropertyChanging("STAMM_ATTRVAL");
					_STAMM_ATTRVAL = value;
					SendPropertyChanged("STAMM_ATTRVAL");
				}
			}
		}
	
		private LBUser _Creator;
		[ProtoMember(5018)]
		[DataMember]				
		public virtual LBUser Creator
		{
			get { return _Creator; }
			set
			{
				if (_Creator != value)
				{
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}
	
		private LBUser _Modifier;
		[ProtoMember(5019)]
		[DataMember]				
		public virtual LBUser Modifier
		{
			get { return _Modifier; }
			set
			{
				if (_Modifier != value)
				{
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}

		#endregion

		#region Events

		public virtual event PropertyChangingEventHandler PropertyChanging;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Notifies that value of some property is going to be changed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = PropertyChanging;
			if (handler != null)
				handler(this, emptyChangingEventArgs);
		}

		/// <summary>
		/// Notifies that value of the property <paramref name="propertyName"/> is going to be changed.
		/// </summary>
		/// <param name="propertyName">Property that value is going to be changed.</param>
		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler handler = PropertyChanging;
			if (handler != null)
				handler(this, new PropertyChangingEventArgs(propertyName));
		}

		/// <summary>
		/// Notifies that value of the property <paramref name="propertyName"/> has been changed.
		/// </summary>
		/// <param name="propertyName">Property that value has been changed.</param>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Fields

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		#endregion
	}

}
