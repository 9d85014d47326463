using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;


namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("KONFIG_DATAGLOBAL")]
	[DataContract(Name="GlobalAttribute", IsReference = true)]
	[ProtoBuf.ProtoContract]
	public class GlobalAttribute : IGlobalAttribute, ICreatorModifier, ILBEntity, INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Protected Fields

		private System.Guid _GlobalConfigurationAttributeID;
		private System.Nullable<System.Guid> _ComponentID;
		private System.Nullable<System.Guid> _InternalProposalID;
		private System.Nullable<System.Guid> _ConfiguratorAttributeID;
		private string _AttributeValue;
		private System.Nullable<System.Int32> _ValueSource;
		private string _SpecialRequirement;
		private string _InformationText;
		private System.Nullable<System.Int32> _Unit;
		private System.Nullable<System.Int32> _RequirementStatus;
		private System.Nullable<System.Int32> _IsInvisible;
		private string _VariableDataType;
		private System.Nullable<System.Guid> _AttributeValueID;
		private System.Nullable<System.DateTime> _CreateDate;
		private System.Nullable<System.DateTime> _ModifyDate;
		private System.Nullable<System.Guid> _CreatorID;
		private System.Nullable<System.Guid> _ModifierID;
		private FO_MERKMALDEF _FO_MERKMALDEF;
		private FO_MERKMALVAL _FO_MERKMALVAL;
		private ConfigurationItem _ConfigurationItem;
		private Proposal _Proposal;
		private LBUser _Creator;
		private LBUser _Modifier;

		#endregion
	
		#region Parameterless Constructor
	
		public GlobalAttribute()
		{
		}
	
		#endregion
	
		#region Properties
	
		#region GlobalConfigurationAttributeID: System.Guid

		[ProtoBuf.ProtoMember(501)]
		[SqlColumn("KONFIG_DATAGLOBAL_ID")]
		[DataMember(Name="GlobalConfigurationAttributeID")]
		[Key]
		[Required]
	
		public virtual System.Guid GlobalConfigurationAttributeID
		{
			get { return _GlobalConfigurationAttributeID; }
			set
			{
				if (_GlobalConfigurationAttributeID != value)
				{
					SendPropertyChanging("GlobalConfigurationAttributeID");
					_GlobalConfigurationAttributeID = value;
					SendPropertyChanged("GlobalConfigurationAttributeID");
				}
			}
		}

		#endregion
	
		#region ComponentID: System.Nullable<System.Guid>

		[ProtoBuf.ProtoMember(502)]
		[SqlColumn("KONFIG_BASE_ID")]
		[DataMember(Name="ComponentID")]
	
		public virtual System.Nullable<System.Guid> ComponentID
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

		#endregion
	
		#region InternalProposalID: System.Nullable<System.Guid>

		[ProtoBuf.ProtoMember(503)]
		[SqlColumn("KONFIG_BELEG_ID")]
		[DataMember(Name="InternalProposalID")]
	
		public virtual System.Nullable<System.Guid> InternalProposalID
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

		#endregion
	
		#region ConfiguratorAttributeID: System.Nullable<System.Guid>

		[ProtoBuf.ProtoMember(504)]
		[SqlColumn("FO_MERKMALDEF_ID")]
		[DataMember(Name="ConfiguratorAttributeID")]
	
		public virtual System.Nullable<System.Guid> ConfiguratorAttributeID
		{
			get { return _ConfiguratorAttributeID; }
			set
			{
				if (_ConfiguratorAttributeID != value)
				{
					SendPropertyChanging("ConfiguratorAttributeID");
					_ConfiguratorAttributeID = value;
					SendPropertyChanged("ConfiguratorAttributeID");
				}
			}
		}

		#endregion
	
		#region AttributeValue: System.String

		[ProtoBuf.ProtoMember(505)]
		[SqlColumn("TDATA")]
		[DataMember(Name="AttributeValue")]
		[StringLength(120)]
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

		#endregion
	
		#region ValueSource: System.Nullable<System.Int32>

		[ProtoBuf.ProtoMember(506)]
		[SqlColumn("SCSOURCE")]
		[DataMember(Name="ValueSource")]
	
		public virtual System.Nullable<System.Int32> ValueSource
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
	
		#region SpecialRequirement: System.String

		[ProtoBuf.ProtoMember(507)]
		[SqlColumn("TEXTSOND")]
		[DataMember(Name="SpecialRequirement")]
		[StringLength(255)]
		public virtual string SpecialRequirement
		{
			get { return _SpecialRequirement; }
			set
			{
				if (_SpecialRequirement != value)
				{
					SendPropertyChanging("SpecialRequirement");
					_SpecialRequirement = value;
					SendPropertyChanged("SpecialRequirement");
				}
			}
		}

		#endregion
	
		#region InformationText: System.String

		[ProtoBuf.ProtoMember(508)]
		[SqlColumn("TEXTINFO")]
		[DataMember(Name="InformationText")]
		[StringLength(255)]
		public virtual string InformationText
		{
			get { return _InformationText; }
			set
			{
				if (_InformationText != value)
				{
					SendPropertyChanging("InformationText");
					_InformationText = value;
					SendPropertyChanged("InformationText");
				}
			}
		}

		#endregion
	
		#region Unit: System.Nullable<System.Int32>

		[ProtoBuf.ProtoMember(509)]
		[SqlColumn("SYSEINH")]
		[DataMember(Name="Unit")]
	
		public virtual System.Nullable<System.Int32> Unit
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

		#endregion
	
		#region RequirementStatus: System.Nullable<System.Int32>

		[ProtoBuf.ProtoMember(510)]
		[SqlColumn("REQSTATUS")]
		[DataMember(Name="RequirementStatus")]
	
		public virtual System.Nullable<System.Int32> RequirementStatus
		{
			get { return _RequirementStatus; }
			set
			{
				if (_RequirementStatus != value)
				{
					SendPropertyChanging("RequirementStatus");
					_RequirementStatus = value;
					SendPropertyChanged("RequirementStatus");
				}
			}
		}

		#endregion
	
		#region IsInvisible: System.Nullable<System.Int32>

		[ProtoBuf.ProtoMember(511)]
		[SqlColumn("INVISIBLE")]
		[DataMember(Name="IsInvisible")]
	
		public virtual System.Nullable<System.Int32> IsInvisible
		{
			get { return _IsInvisible; }
			set
			{
				if (_IsInvisible != value)
				{
					SendPropertyChanging("IsInvisible");
					_IsInvisible = value;
					SendPropertyChanged("IsInvisible");
				}
			}
		}

		#endregion
	
		#region VariableDataType: System.String

		[ProtoBuf.ProtoMember(512)]
		[SqlColumn("DATTYP")]
		[DataMember(Name="VariableDataType")]
		[StringLength(1)]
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

		#endregion
	
		#region AttributeValueID: System.Nullable<System.Guid>

		[ProtoBuf.ProtoMember(513)]
		[SqlColumn("FO_MERKMALVAL_ID")]
		[DataMember(Name="AttributeValueID")]
	
		public virtual System.Nullable<System.Guid> AttributeValueID
		{
			get { return _AttributeValueID; }
			set
			{
				if (_AttributeValueID != value)
				{
					SendPropertyChanging("AttributeValueID");
					_AttributeValueID = value;
					SendPropertyChanged("AttributeValueID");
				}
			}
		}

		#endregion
	
		#region CreateDate: System.Nullable<System.DateTime>

		[ProtoBuf.ProtoMember(514)]
		[SqlColumn("REC_DATE")]
		[DataMember(Name="CreateDate")]
	
		public virtual System.Nullable<System.DateTime> CreateDate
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

		#endregion
	
		#region ModifyDate: System.Nullable<System.DateTime>

		[ProtoBuf.ProtoMember(515)]
		[SqlColumn("CHG_DATE")]
		[DataMember(Name="ModifyDate")]
	
		public virtual System.Nullable<System.DateTime> ModifyDate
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

		#endregion
	
		#region CreatorID: System.Nullable<System.Guid>

		[ProtoBuf.ProtoMember(516)]
		[SqlColumn("REC_USER")]
		[DataMember(Name="CreatorID")]
	
		public virtual System.Nullable<System.Guid> CreatorID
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

		#endregion
	
		#region ModifierID: System.Nullable<System.Guid>

		[ProtoBuf.ProtoMember(517)]
		[SqlColumn("CHG_USER")]
		[DataMember(Name="ModifierID")]
	
		public virtual System.Nullable<System.Guid> ModifierID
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

		#endregion
	
		#region FO_MERKMALDEF

		[ProtoBuf.ProtoMember(5018)]
		[DataMember(Name="FO_MERKMALDEF")]
	
		public virtual FO_MERKMALDEF FO_MERKMALDEF
		{
			get { return _FO_MERKMALDEF; }
			set
			{
				if (!ReferenceEquals(_FO_MERKMALDEF, value))
				{
					SendPropertyChanging("FO_MERKMALDEF");
					_FO_MERKMALDEF = value;
					SendPropertyChanged("FO_MERKMALDEF");
				}
			}
		}

		#endregion
	
		#region FO_MERKMALVAL

		[ProtoBuf.ProtoMember(5019)]
		[DataMember(Name="FO_MERKMALVAL")]
	
		public virtual FO_MERKMALVAL FO_MERKMALVAL
		{
			get { return _FO_MERKMALVAL; }
			set
			{
				if (!ReferenceEquals(_FO_MERKMALVAL, value))
				{
					SendPropertyChanging("FO_MERKMALVAL");
					_FO_MERKMALVAL = value;
					SendPropertyChanged("FO_MERKMALVAL");
				}
			}
		}

		#endregion
	
		#region ConfigurationItem

		[ProtoBuf.ProtoMember(5020)]
		[DataMember(Name="ConfigurationItem")]
	
		public virtual ConfigurationItem ConfigurationItem
		{
			get { return _ConfigurationItem; }
			set
			{
				if (!ReferenceEquals(_ConfigurationItem, value))
				{
					SendPropertyChanging("ConfigurationItem");
					_ConfigurationItem = value;
					SendPropertyChanged("ConfigurationItem");
				}
			}
		}

		#endregion
	
		#region Proposal

		[ProtoBuf.ProtoMember(5021)]
		[DataMember(Name="Proposal")]
	
		public virtual Proposal Proposal
		{
			get { return _Proposal; }
			set
			{
				if (!ReferenceEquals(_Proposal, value))
				{
					SendPropertyChanging("Proposal");
					_Proposal = value;
					SendPropertyChanged("Proposal");
				}
			}
		}

		#endregion
	
		#region Creator

		[ProtoBuf.ProtoMember(5022)]
		[DataMember(Name="Creator")]
	
		public virtual LBUser Creator
		{
			get { return _Creator; }
			set
			{
				if (!ReferenceEquals(_Creator, value))
				{
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}

		#endregion
	
		#region Modifier

		[ProtoBuf.ProtoMember(5023)]
		[DataMember(Name="Modifier")]
	
		public virtual LBUser Modifier
		{
			get { return _Modifier; }
			set
			{
				if (!ReferenceEquals(_Modifier, value))
				{
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}

		#endregion
	
		#endregion

		#region Event INotifyPropertyChanging, INotifyPropertyChanged implementation

		public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler eh = PropertyChanging;
			if (eh != null)
			{
				eh(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler eh = PropertyChanging;
			if (eh != null)
			{
				eh(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler eh = PropertyChanged;
			if (eh != null)
			{
				eh(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		#endregion
	}

}
