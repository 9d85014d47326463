using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes
{
	/// <summary>
	/// Represents a Global Configuration Attribute (GlobalAttribute) in the Leegoo Builder system.
	/// </summary>
	/// <remarks>
	/// This class manages various attributes related to configuration items and proposals, including 
	/// attribute values, data types, requirements, and associated metadata such as creator and modifier 
	/// information. It supports dynamic updates and change tracking.
	/// </remarks>
	[IsScriptRelevant]
	[DataContract]
	[DatabaseTableMapping("KONFIG_DATAGLOBAL")]
	public class GlobalAttribute :
		IGlobalAttribute,
		ICreatorModifier,
		IObjectWithChangeTracker,
		INotifyPropertyChanging,
		INotifyPropertyChanged,
		IControlFields,
		IBaseControlFields
	{

		#region Interface IGlobalAttribute

		/// <summary>
		/// Gets the name of the attribute. If the attribute is linked to a configurator attribute, 
		/// it returns the name from the configurator attribute; otherwise, it returns its own name.
		/// </summary>
		public string AttributeName => ConfiguratorAttribute?.Name ?? Name;

		/// <summary>
		/// Describes the value of the attribute.
		/// </summary>
		[DataMember]
		public string AttributeValueDescription { get; set; }

		/// <summary>
		/// Gets or sets a collection of descriptions for the attribute value, organized by language.
		/// </summary>
		/// <value>A dictionary where the key is the language code (e.g., "en-US") and the value is the description in that language.</value>
		[DataMember]
		public Dictionary<string, string> AttributeValueDescriptionsByLanguage { get; set; }

		/// <summary>
		/// Gets or sets the description of the attribute.
		/// </summary>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets a collection of descriptions for the attribute, organized by language.
		/// </summary>
		/// <value>A dictionary where the key is the language code (e.g., "en-US") and the value is the description in that language.</value>
		[DataMember]
		public Dictionary<string, string> DescriptionsByLanguage { get; set; }

		/// <summary>
		/// Indicates if the attribute's data type is an integer.
		/// </summary>
		public bool IsIntegerDataType => VariableDataType == "I";

		/// <summary>
		/// Indicates whether the data type of the variable is numeric.
		/// </summary>
		/// <remarks>
		/// This property checks if the variable's data type is either real or integer.
		/// </remarks>
		public bool IsNumericDataType => IsRealDataType || IsIntegerDataType;

		/// <summary>
		/// Indicates whether the data type of the attribute is real (floating-point).
		/// </summary>
		public bool IsRealDataType => VariableDataType == "R";

		/// <summary>
		/// Indicates if the attribute's data type is a string.
		/// </summary>
		public bool IsStringDataType => VariableDataType == "S";

		/// <summary>
		/// Indicates if the attribute's data type is text.
		/// </summary>
		public bool IsTextDataType => VariableDataType == "T";

		/// <summary>
		/// Indicates if the attribute value is manually set.
		/// </summary>
		public bool IsValueManually => ValueSource.GetValueOrDefault() == 9;

		/// <summary>
		/// Indicates whether the attribute is visible based on its invisibility setting.
		/// </summary>
		public bool IsVisible => !(IsInvisible.GetValueOrDefault() == 1);

		/// <summary>
		/// Gets the localized attribute value, preferring the attribute value description if available; otherwise, 
		/// it returns the base attribute value.
		/// </summary>
		public string LocalizedAttributeValue => string.IsNullOrEmpty(AttributeValueDescription) ? AttributeValue : AttributeValueDescription;

		/// <summary>
		/// Gets or sets the name of the attribute.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the requirement class for the attribute.
		/// </summary>
		[DataMember]
		public int? RequirementClass { get; set; }

		/// <summary>
		/// Returns a string representation of the attribute, including its name and description.
		/// </summary>
		/// <returns>A string that contains the name and description of the attribute.</returns>
		public override string ToString()
		{
			// Falls back to the default type-name text when Name is null or empty, so a record
			// without a name still prints something recognizable.
			return !string.IsNullOrEmpty(Name) ? $"{Name} [{Description}]" : base.ToString();
		}
		#endregion

		#region Interface ICreatorModifier

		/// <summary>
		/// Alias over Creator, so writes raise the same change notifications and record the same
		/// original value as setting Creator directly.
		/// </summary>
		public Guid? CreatorID
		{
			get { return Creator; }
			set { Creator = value; }
		}

		/// <summary>
		/// Alias over Modifier, with the same notification and change-tracking behaviour as setting
		/// Modifier directly.
		/// </summary>
		public Guid? ModifierID
		{
			get { return Modifier; }
			set { Modifier = value; }
		}

		#endregion

		public GlobalAttribute()
		{
		}
		/// <summary>
		/// The repository is only stored here; the default constructor leaves it null, so callers
		/// that need it must set it afterwards.
		/// </summary>
		public GlobalAttribute(
			IGlobalAttributesRepository globalAttributesRepository
		) : this()
		{
			this.globalAttributesRepository = globalAttributesRepository;
		}

		private IGlobalAttributesRepository globalAttributesRepository;

		public IGlobalAttributesRepository GlobalAttributesRepository { get { return globalAttributesRepository; } set { globalAttributesRepository = value; } }
		#region Poco
		/// <summary>
		/// The GlobalConfigurationAttributeID property represents the unique identifier for a global configuration attribute. 
		/// It is a required field and is part of the primary key.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="KONFIG_DATAGLOBAL_ID", IsPrimaryKey=true)]
		public Guid GlobalConfigurationAttributeID
		{
			get
			{
				return _GlobalConfigurationAttributeID;
			}
			set
			{
				if (_GlobalConfigurationAttributeID != value)
				{
					SendPropertyChanging("GlobalConfigurationAttributeID");
					// Key changes are rejected once tracking is on, unless the object is still
					// Added. The notification has already been raised at this point, so listeners
					// may see PropertyChanging without a matching PropertyChanged.
					if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
						throw new InvalidOperationException("The property 'GlobalConfigurationAttributeID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
					_GlobalConfigurationAttributeID = value;
					SendPropertyChanged("GlobalConfigurationAttributeID");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="KONFIG_DATAGLOBAL_ID", IsPrimaryKey=true)] public Guid _GlobalConfigurationAttributeID;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the unique identifier for the component associated with the attribute.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="KONFIG_BASE_ID")]
		public Guid? ComponentID
		{
			get
			{
				return _ComponentID;
			}
			set
			{
				if (_ComponentID != value)
				{
					SendPropertyChanging("ComponentID");
					// The old value is recorded before the field changes, so the tracker keeps the
					// value the object was loaded with.
					ChangeTracker.RecordOriginalValue("ComponentID", _ComponentID);
					// During deserialization the foreign key and the navigation object arrive
					// separately, so they are not reconciled until deserialization has finished.
					if (!IsDeserializing)
					{
						// A loaded ConfigurationItem that no longer matches the new key is
						// dropped, keeping ComponentID and the navigation object consistent.
						if ((ConfigurationItem != null) && (ConfigurationItem.ComponentID != value))
						{
							ConfigurationItem = null;
						}
					}
					_ComponentID = value;
					SendPropertyChanged("ComponentID");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="KONFIG_BASE_ID")] public Guid? _ComponentID;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the unique identifier for the internal proposal associated with the attribute.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="KONFIG_BELEG_ID")]
		public Guid? InternalProposalID
		{
			get
			{
				return _InternalProposalID;
			}
			set
			{
				if (_InternalProposalID != value)
				{
					SendPropertyChanging("InternalProposalID");
					ChangeTracker.RecordOriginalValue("InternalProposalID", _InternalProposalID);
					if (!IsDeserializing)
					{
						// Drops a Proposal whose InternalProposalID no longer matches, keeping key
						// and navigation object consistent.
						if ((Proposal != null) && (Proposal.InternalProposalID != value))
						{
							Proposal = null;
						}
					}
					_InternalProposalID = value;
					SendPropertyChanged("InternalProposalID");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="KONFIG_BELEG_ID")] public Guid? _InternalProposalID;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the unique identifier for the configurator attribute associated with the attribute.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="FO_MERKMALDEF_ID")]
		public Guid? ConfiguratorAttributeID
		{
			get
			{
				return _ConfiguratorAttributeID;
			}
			set
			{
				if (_ConfiguratorAttributeID != value)
				{
					SendPropertyChanging("ConfiguratorAttributeID");
					ChangeTracker.RecordOriginalValue("ConfiguratorAttributeID", _ConfiguratorAttributeID);
					if (!IsDeserializing)
					{
						// Drops a ConfiguratorAttribute that no longer matches the new ID.
						// AttributeName then falls back to Name.
						if ((ConfiguratorAttribute != null) && (ConfiguratorAttribute.ConfiguratorAttributeID != value))
						{
							ConfiguratorAttribute = null;
						}
					}
					_ConfiguratorAttributeID = value;
					SendPropertyChanged("ConfiguratorAttributeID");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="FO_MERKMALDEF_ID")] public Guid? _ConfiguratorAttributeID;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the value of the attribute.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="TDATA")]
		[DatabaseFieldSize(120)]
		public string AttributeValue
		{
			get
			{
				return _AttributeValue;
			}
			set
			{
				if (_AttributeValue != value)
				{
					SendPropertyChanging("AttributeValue");
					ChangeTracker.RecordOriginalValue("AttributeValue", _AttributeValue);
					_AttributeValue = value;
					SendPropertyChanged("AttributeValue");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="TDATA")] [DatabaseFieldSize(120)] public string _AttributeValue;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the source of the attribute value.
		/// A value of 9 means the value was edited manually.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="SCSOURCE")]
		public int? ValueSource
		{
			get
			{
				return _ValueSource;
			}
			set
			{
				if (_ValueSource != value)
				{
					SendPropertyChanging("ValueSource");
					ChangeTracker.RecordOriginalValue("ValueSource", _ValueSource);
					_ValueSource = value;
					SendPropertyChanged("ValueSource");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="SCSOURCE")] public int? _ValueSource;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the special requirement text for the attribute.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="TEXTSOND")]
		[DatabaseFieldSize(255)]
		public string SpecialRequirement
		{
			get
			{
				return _SpecialRequirement;
			}
			set
			{
				if (_SpecialRequirement != value)
				{
					SendPropertyChanging("SpecialRequirement");
					ChangeTracker.RecordOriginalValue("SpecialRequirement", _SpecialRequirement);
					_SpecialRequirement = value;
					SendPropertyChanged("SpecialRequirement");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="TEXTSOND")] [DatabaseFieldSize(255)] public string _SpecialRequirement;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the information text associated with the attribute.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="TEXTINFO")]
		[DatabaseFieldSize(255)]
		public string InformationText
		{
			get
			{
				return _InformationText;
			}
			set
			{
				if (_InformationText != value)
				{
					SendPropertyChanging("InformationText");
					ChangeTracker.RecordOriginalValue("InformationText", _InformationText);
					_InformationText = value;
					SendPropertyChanged("InformationText");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="TEXTINFO")] [DatabaseFieldSize(255)] public string _InformationText;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the unit associated with the attribute.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="SYSEINH")]
		public int? Unit
		{
			get
			{
				return _Unit;
			}
			set
			{
				if (_Unit != value)
				{
					SendPropertyChanging("Unit");
					ChangeTracker.RecordOriginalValue("Unit", _Unit);
					_Unit = value;
					SendPropertyChanged("Unit");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="SYSEINH")] public int? _Unit;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the requirement status for the attribute.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="REQSTATUS")]
		public int? RequirementStatus
		{
			get
			{
				return _RequirementStatus;
			}
			set
			{
				if (_RequirementStatus != value)
				{
					SendPropertyChanging("RequirementStatus");
					ChangeTracker.RecordOriginalValue("RequirementStatus", _RequirementStatus);
					_RequirementStatus = value;
					SendPropertyChanged("RequirementStatus");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="REQSTATUS")] public int? _RequirementStatus;
#pragma warning restore IDE1006

		/// <summary>
		/// Indicates the visibility status of the attribute.
		/// A value of 1 means the attribute is invisible; any other value means it is visible.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="INVISIBLE")]
		public int? IsInvisible
		{
			get
			{
				return _IsInvisible;
			}
			set
			{
				if (_IsInvisible != value)
				{
					SendPropertyChanging("IsInvisible");
					ChangeTracker.RecordOriginalValue("IsInvisible", _IsInvisible);
					_IsInvisible = value;
					SendPropertyChanged("IsInvisible");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="INVISIBLE")] public int? _IsInvisible;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the variable data type for the attribute.
		/// Possible values for VariableDataType:
		/// S - String
		/// T - Text
		/// R - Real number (float)
		/// I - Integer
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="DATTYP")]
		[DatabaseFieldSize(1)]
		public string VariableDataType
		{
			get
			{
				return _VariableDataType;
			}
			set
			{
				if (_VariableDataType != value)
				{
					SendPropertyChanging("VariableDataType");
					ChangeTracker.RecordOriginalValue("VariableDataType", _VariableDataType);
					_VariableDataType = value;
					SendPropertyChanged("VariableDataType");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="DATTYP")] [DatabaseFieldSize(1)] public string _VariableDataType;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the unique identifier for the specific attribute value associated with the global attribute.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="FO_MERKMALVAL_ID")]
		public Guid? AttributeValueID
		{
			get
			{
				return _AttributeValueID;
			}
			set
			{
				if (_AttributeValueID != value)
				{
					SendPropertyChanging("AttributeValueID");
					ChangeTracker.RecordOriginalValue("AttributeValueID", _AttributeValueID);
					if (!IsDeserializing)
					{
						// Drops a ConfiguratorAttributeValue whose AttributeValueID no longer
						// matches the new key.
						if ((ConfiguratorAttributeValue != null) && (ConfiguratorAttributeValue.AttributeValueID != value))
						{
							ConfiguratorAttributeValue = null;
						}
					}
					_AttributeValueID = value;
					SendPropertyChanged("AttributeValueID");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="FO_MERKMALVAL_ID")] public Guid? _AttributeValueID;
#pragma warning restore IDE1006

		/// <summary>
		/// The CreateDate property represents the creation date of the entity. It is a nullable field mapped to the database.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="REC_DATE")]
		public DateTime? CreateDate
		{
			get
			{
				return _CreateDate;
			}
			set
			{
				if (_CreateDate != value)
				{
					SendPropertyChanging("CreateDate");
					ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="REC_DATE")] public DateTime? _CreateDate;
#pragma warning restore IDE1006

		/// <summary>
		/// The ModifyDate property represents the date when the entity was last modified. 
		/// It is a nullable field mapped to the database.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="CHG_DATE")]
		public DateTime? ModifyDate
		{
			get
			{
				return _ModifyDate;
			}
			set
			{
				if (_ModifyDate != value)
				{
					SendPropertyChanging("ModifyDate");
					ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="CHG_DATE")] public DateTime? _ModifyDate;
#pragma warning restore IDE1006

		/// <summary>
		/// The Creator property represents the user who created the entity. 
		/// It is a nullable field mapped to the database.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="REC_USER")]
		public Guid? Creator
		{
			get
			{
				return _Creator;
			}
			set
			{
				if (_Creator != value)
				{
					SendPropertyChanging("Creator");
					ChangeTracker.RecordOriginalValue("Creator", _Creator);
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="REC_USER")] public Guid? _Creator;
#pragma warning restore IDE1006

		/// <summary>
		/// The Modifier property represents the user who last modified the entity. 
		/// It is a nullable field mapped to the database.
		/// </summary>
		[DataMember]
		[DatabaseFieldMapping(DbField="CHG_USER")]
		public Guid? Modifier
		{
			get
			{
				return _Modifier;
			}
			set
			{
				if (_Modifier != value)
				{
					SendPropertyChanging("Modifier");
					ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
#pragma warning disable IDE1006
		} [DatabaseFieldMapping(DbField="CHG_USER")] public Guid? _Modifier;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the name of the creator.
		/// </summary>
		[DataMember]
		public string CreatorName
		{
			get
			{
				return _CreatorName;
			}
			set
			{
				if (_CreatorName != value)
				{
					SendPropertyChanging("CreatorName");
					ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
					_CreatorName = value;
					SendPropertyChanged("CreatorName");
				}
			}
#pragma warning disable IDE1006
		} public string _CreatorName;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the name of the last modifier.
		/// </summary>
		[DataMember]
		public string ModifierName
		{
			get
			{
				return _ModifierName;
			}
			set
			{
				if (_ModifierName != value)
				{
					SendPropertyChanging("ModifierName");
					ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
					_ModifierName = value;
					SendPropertyChanged("ModifierName");
				}
			}
#pragma warning disable IDE1006
		} public string _ModifierName;
#pragma warning restore IDE1006

		/// <summary>
		/// Represents the associated configurator attribute.
		/// </summary>
		public virtual ConfiguratorAttribute ConfiguratorAttribute
		{
			get
			{
				return _ConfiguratorAttribute;
			}
			set
			{
				if (!ReferenceEquals(_ConfiguratorAttribute, value))
				{
					SendPropertyChanging("ConfiguratorAttribute");
					var previousValue = _ConfiguratorAttribute;
					// The field is assigned before ConfiguratorAttributeID is set. That way the ID
					// setter's mismatch check sees the new object, finds that it matches, and does
					// not clear it again.
					_ConfiguratorAttribute = value;
					if (!IsDeserializing)
					{
						if (ConfiguratorAttribute != null)
						{
							ConfiguratorAttributeID = _ConfiguratorAttribute.ConfiguratorAttributeID;
						}
						else
						{
							ConfiguratorAttributeID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							// If the object is set back to the value recorded as original, the
							// entry is removed so it no longer counts as a change. Otherwise the
							// value from before the first change is kept. The comparison is by
							// reference.
							if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorAttribute") && (ChangeTracker.OriginalValues["ConfiguratorAttribute"] == ConfiguratorAttribute))
								ChangeTracker.OriginalValues.Remove("ConfiguratorAttribute");
							else
								ChangeTracker.RecordOriginalValue("ConfiguratorAttribute", previousValue);
							// A newly attached related object that is not yet tracked starts
							// tracking, so its own edits are recorded as well.
							if (ConfiguratorAttribute != null && !ConfiguratorAttribute.ChangeTracker.ChangeTrackingEnabled)
								ConfiguratorAttribute.StartTracking();
						}
					}
					SendNavigationPropertyChanged("ConfiguratorAttribute");
				}
			}
		}
		private ConfiguratorAttribute _ConfiguratorAttribute;

		/// <summary>
		/// Represents the associated configurator attribute value.
		/// </summary>
		public virtual ConfiguratorAttributeValue ConfiguratorAttributeValue
		{
			get
			{
				return _ConfiguratorAttributeValue;
			}
			set
			{
				if (!ReferenceEquals(_ConfiguratorAttributeValue, value))
				{
					SendPropertyChanging("ConfiguratorAttributeValue");
					var previousValue = _ConfiguratorAttributeValue;
					// Assigned before AttributeValueID is set, so the ID setter's mismatch check
					// does not clear this value.
					_ConfiguratorAttributeValue = value;
					if (!IsDeserializing)
					{
						if (ConfiguratorAttributeValue != null)
						{
							AttributeValueID = _ConfiguratorAttributeValue.AttributeValueID;
						}
						else
						{
							AttributeValueID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorAttributeValue") && (ChangeTracker.OriginalValues["ConfiguratorAttributeValue"] == ConfiguratorAttributeValue))
								ChangeTracker.OriginalValues.Remove("ConfiguratorAttributeValue");
							else
								ChangeTracker.RecordOriginalValue("ConfiguratorAttributeValue", previousValue);
							if (ConfiguratorAttributeValue != null && !ConfiguratorAttributeValue.ChangeTracker.ChangeTrackingEnabled)
								ConfiguratorAttributeValue.StartTracking();
						}
					}
					SendNavigationPropertyChanged("ConfiguratorAttributeValue");
				}
			}
		}
		private ConfiguratorAttributeValue _ConfiguratorAttributeValue;

		/// <summary>
		/// Represents the associated configuration item.
		/// </summary>
		public virtual ConfigurationItem ConfigurationItem
		{
			get
			{
				return _ConfigurationItem;
			}
			set
			{
				if (!ReferenceEquals(_ConfigurationItem, value))
				{
					SendPropertyChanging("ConfigurationItem");
					var previousValue = _ConfigurationItem;
					// Assigned before ComponentID is set, so the ID setter's mismatch check does
					// not clear this value.
					_ConfigurationItem = value;
					if (!IsDeserializing)
					{
						if (ConfigurationItem != null)
						{
							ComponentID = _ConfigurationItem.ComponentID;
						}
						else
						{
							ComponentID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							if (ChangeTracker.OriginalValues.ContainsKey("ConfigurationItem") && (ChangeTracker.OriginalValues["ConfigurationItem"] == ConfigurationItem))
								ChangeTracker.OriginalValues.Remove("ConfigurationItem");
							else
								ChangeTracker.RecordOriginalValue("ConfigurationItem", previousValue);
							if (ConfigurationItem != null && !ConfigurationItem.ChangeTracker.ChangeTrackingEnabled)
								ConfigurationItem.StartTracking();
						}
					}
					SendNavigationPropertyChanged("ConfigurationItem");
				}
			}
		}
		private ConfigurationItem _ConfigurationItem;

		/// <summary>
		/// Represents the associated proposal.
		/// </summary>
		public virtual Proposal Proposal
		{
			get
			{
				return _Proposal;
			}
			set
			{
				if (!ReferenceEquals(_Proposal, value))
				{
					SendPropertyChanging("Proposal");
					var previousValue = _Proposal;
					// Assigned before InternalProposalID is set, so the ID setter's mismatch check
					// does not clear this value.
					_Proposal = value;
					if (!IsDeserializing)
					{
						if (Proposal != null)
						{
							InternalProposalID = _Proposal.InternalProposalID;
						}
						else
						{
							InternalProposalID = null;
						}
						if (ChangeTracker.ChangeTrackingEnabled)
						{
							if (ChangeTracker.OriginalValues.ContainsKey("Proposal") && (ChangeTracker.OriginalValues["Proposal"] == Proposal))
								ChangeTracker.OriginalValues.Remove("Proposal");
							else
								ChangeTracker.RecordOriginalValue("Proposal", previousValue);
							if (Proposal != null && !Proposal.ChangeTracker.ChangeTrackingEnabled)
								Proposal.StartTracking();
						}
					}
					SendNavigationPropertyChanged("Proposal");
				}
			}
		}
		private Proposal _Proposal;

		#endregion

		#region Notification
		/// This event is raised when a property is changed and supports notifications.
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

		private event PropertyChangedEventHandler _propertyChanged;

		/// <summary>
		/// Any scalar change marks an Unchanged object as Modified; Added and Deleted are kept so
		/// that insert or delete still applies. Navigation changes go through
		/// SendNavigationPropertyChanged instead, which does not change the state.
		/// </summary>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
			{
				this.ChangeTracker.State = ObjectState.Modified;
			}

			if (this._propertyChanged != null)
			{
				this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Raises only the notification. The state change already happens through the foreign-key
		/// setter it calls.
		/// </summary>
		protected virtual void SendNavigationPropertyChanged(string propertyName)
		{
			if (this._propertyChanged != null)
			{
				this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// This event is raised when a property is going to be changed and supports notifications.
		public event PropertyChangingEventHandler PropertyChanging
		{
			add { _propertyChanging += value; }
			remove { _propertyChanging -= value; }
		}

		private event PropertyChangingEventHandler _propertyChanging;

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if (this._propertyChanging != null)
			{
				this._propertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		#endregion

		#region IObjectWithChangeTracker Members

		/// <summary>
		/// Represents the change tracking mechanism for the GlobalAttribute object.
		/// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Created lazily, so every access, including from setters, finds a tracker.
				if (this._changeTracker == null)
				{
					this._changeTracker = new ObjectChangeTracker(this);
					this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return this._changeTracker;
			}
			set
			{
				// Moves the state-change handler from the old tracker to the new one, so a
				// replaced tracker does not keep calling back into this object.
				if (this._changeTracker != null)
				{
					this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
				}
				this._changeTracker = value;
				if (this._changeTracker != null)
				{
					this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
			}
		}
		private ObjectChangeTracker _changeTracker;

		/// <summary>
		/// Handles state changes for the GlobalAttribute object.
		/// Currently does not perform any specific state change handling.
		/// </summary>
		/// <param name="sender">The source of the state change event.</param>
		/// <param name="e">The <see cref="ObjectStateChangingEventArgs"/> containing the event data.</param>
		private void HandleObjectStateChanging(object? sender, ObjectStateChangingEventArgs e)
		{
			var newState = e.NewState;
		}

		[OnSerializing]
		public void OnSerializingMethod(StreamingContext context)
		{
			if (this._changeTracker == null)
			{
				return;
			}
			var originalValuesToRemove = new List<string>();
			// Original values that are trackable objects are dropped before serialization, so
			// related entities are not serialized again through this tracker. Scalar originals are
			// kept.
			foreach (var originalValue in this.ChangeTracker.OriginalValues)
			{
				if (originalValue.Value is IObjectWithChangeTracker trackableObject)
				{
					originalValuesToRemove.Add(originalValue.Key);
				}
			}
			// Keys are collected first and removed afterwards, because removing entries while
			// enumerating the dictionary would invalidate the enumerator.
			originalValuesToRemove.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
		}

		#region Deserialization

		/// <summary>
		/// Returns a value indicating whether this instance is currently in the state of being deserialized.
		/// </summary>
		protected bool IsDeserializing { get; private set; }

		[OnDeserializing]
		public void OnDeserializingMethod(StreamingContext context)
		{
			IsDeserializing = true;
		}

		[OnDeserialized]
		public void OnDeserializedMethod(StreamingContext context)
		{
			// Points the deserialized tracker back at this instance. This assumes a tracker was
			// present in the serialized data, otherwise the field is null here.
			this._changeTracker.Owner = this;
			IsDeserializing = false;
			// Tracking is switched on only after IsDeserializing is cleared, so values set during
			// deserialization are not recorded as changes.
			this.ChangeTracker.ChangeTrackingEnabled = true;
		}

		#endregion

		#endregion

		#region ObjectState Management

		public virtual void BeginUpdate()
		{
			// Calls can be nested. Only the outermost BeginUpdate saves the tracking flag and
			// stops tracking. For example, two Begin calls followed by one End leaves tracking
			// off.
			if (this.lockUpdate++ == 0)
			{
				this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
		}

		public virtual void EndUpdate()
		{
			// Only the last matching EndUpdate restores the saved flag. An extra EndUpdate pushes
			// the counter below zero, so IsLockUpdate stays true.
			if (--this.lockUpdate == 0)
			{
				this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
			}
		}

		private int lockUpdate = 0;
		private bool oldChangeTrackingEnabled;

		public bool IsLockUpdate => this.lockUpdate != 0;

		#endregion

	}
}
