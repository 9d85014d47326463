using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ProtoBuf;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("STAMM_BAUKASTEN_CONSTRAINTS")]
	[DataContract(IsReference=true)]
	[ProtoContract]
#if !EMBEDDED && !NO_SERIALIZABLE
	[Serializable]
#endif
	public class CombinationMatrixConstraint : INotifyPropertyChanging, INotifyPropertyChanged
	{

	#region Private Fields
		private Guid _ConstraintId;

		private Guid _ConstructionKitId;

		private Guid _ComponentId;

		private Guid _ComponentIdDependent;

		private CombinationMatrixConstraintValue? _Value;

		private DateTime? _CreationDate;

		private DateTime? _ModificationDate;

		private Guid? _CreatorID;

		private Guid? _ModifierID;

		private ConstructionKitItem _STAMM_BAUKASTEN_STAMM_BAUKASTEN_ID;

		private ConstructionKitHeader _STAMM_BAUKASTENKP;

		private ConstructionKitItem _STAMM_BAUKASTEN_DEPENDENT_STAMM_BAUKASTEN_ID;

		private LBUser _Creator;

		private LBUser _Modifier;

	#endregion

	#region Construction
		public CombinationMatrixConstraint()
		{
		}
	#endregion

	#region Public Properties
		[SqlColumn("STAMM_BAUKASTEN_CONSTRAINTS_ID")]
		[ProtoMember(501)]
		[Key]
		[Required]
		[DataMember]
		public virtual Guid ConstraintId
		{
			get
			{
				return _ConstraintId;
			}
			set
			{
				if (_ConstraintId != value)
				{
					SendPropertyChanging("ConstraintId");
					_ConstraintId = value;
					SendPropertyChanged("ConstraintId");
				}
			}
		}

		[SqlColumn("STAMM_BAUKASTENKP_ID")]
		[ProtoMember(502)]
		[Required]
		[DataMember]
		public virtual Guid ConstructionKitId
		{
			get
			{
				return _ConstructionKitId;
			}
			set
			{
				if (_ConstructionKitId != value)
				{
					SendPropertyChanging("ConstructionKitId");
					_ConstructionKitId = value;
					SendPropertyChanged("ConstructionKitId");
				}
			}
		}

		[SqlColumn("STAMM_BAUKASTEN_ID")]
		[ProtoMember(503)]
		[Required]
		[DataMember]
		public virtual Guid ComponentId
		{
			get
			{
				return _ComponentId;
			}
			set
			{
				if (_ComponentId != value)
				{
					SendPropertyChanging("ComponentId");
					_ComponentId = value;
					SendPropertyChanged("ComponentId");
				}
			}
		}

		[SqlColumn("DEPENDENT_STAMM_BAUKASTEN_ID")]
		[ProtoMember(504)]
		[Required]
		[DataMember]
		public virtual Guid ComponentIdDependent
		{
			get
			{
				return _ComponentIdDependent;
			}
			set
			{
				if (_ComponentIdDependent != value)
				{
					SendPropertyChanging("ComponentIdDependent");
					_ComponentIdDependent = value;
					SendPropertyChanged("ComponentIdDependent");
				}
			}
		}

		[SqlColumn("VALUE")]
		[ProtoMember(505)]
		[DataMember]
		public virtual CombinationMatrixConstraintValue? Value
		{
			get
			{
				return _Value;
			}
			set
			{
				if (_Value != value)
				{
					SendPropertyChanging("Value");
					_Value = value;
					SendPropertyChanged("Value");
				}
			}
		}

		[SqlColumn("REC_DATE")]
		[ProtoMember(506)]
		[DataMember]
		public virtual DateTime? CreationDate
		{
			get
			{
				return _CreationDate;
			}
			set
			{
				if (_CreationDate != value)
				{
					SendPropertyChanging("CreationDate");
					_CreationDate = value;
					SendPropertyChanged("CreationDate");
				}
			}
		}

		[SqlColumn("CHG_DATE")]
		[ProtoMember(507)]
		[DataMember]
		public virtual DateTime? ModificationDate
		{
			get
			{
				return _ModificationDate;
			}
			set
			{
				if (_ModificationDate != value)
				{
					SendPropertyChanging("ModificationDate");
					_ModificationDate = value;
					SendPropertyChanged("ModificationDate");
				}
			}
		}

		[SqlColumn("REC_USER")]
		[ProtoMember(508)]
		[DataMember]
		public virtual Guid? CreatorID
		{
			get
			{
				return _CreatorID;
			}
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

		[SqlColumn("CHG_USER")]
		[ProtoMember(509)]
		[DataMember]
		public virtual Guid? ModifierID
		{
			get
			{
				return _ModifierID;
			}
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
		[ProtoMember(5010)]
		[DataMember]
		public virtual ConstructionKitItem STAMM_BAUKASTEN_STAMM_BAUKASTEN_ID
		{
			get
			{
				return _STAMM_BAUKASTEN_STAMM_BAUKASTEN_ID;
			}
			set
			{
				if (_STAMM_BAUKASTEN_STAMM_BAUKASTEN_ID != value)
				{
					SendPropertyChanging("STAMM_BAUKASTEN_STAMM_BAUKASTEN_ID");
					_STAMM_BAUKASTEN_STAMM_BAUKASTEN_ID = value;
					SendPropertyChanged("STAMM_BAUKASTEN_STAMM_BAUKASTEN_ID");
				}
			}
		}
		[ProtoMember(5011)]
		[DataMember]
		public virtual ConstructionKitHeader STAMM_BAUKASTENKP
		{
			get
			{
				return _STAMM_BAUKASTENKP;
			}
			set
			{
				if (_STAMM_BAUKASTENKP != value)
				{
					SendPropertyChanging("STAMM_BAUKASTENKP");
					_STAMM_BAUKASTENKP = value;
					SendPropertyChanged("STAMM_BAUKASTENKP");
				}
			}
		}
		[ProtoMember(5012)]
		[DataMember]
		public virtual ConstructionKitItem STAMM_BAUKASTEN_DEPENDENT_STAMM_BAUKASTEN_ID
		{
			get
			{
				return _STAMM_BAUKASTEN_DEPENDENT_STAMM_BAUKASTEN_ID;
			}
			set
			{
				if (_STAMM_BAUKASTEN_DEPENDENT_STAMM_BAUKASTEN_ID != value)
				{
					SendPropertyChanging("STAMM_BAUKASTEN_DEPENDENT_STAMM_BAUKASTEN_ID");
					_STAMM_BAUKASTEN_DEPENDENT_STAMM_BAUKASTEN_ID = value;
					SendPropertyChanged("STAMM_BAUKASTEN_DEPENDENT_STAMM_BAUKASTEN_ID");
				}
			}
		}
		[ProtoMember(5013)]
		[DataMember]
		public virtual LBUser Creator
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
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}
		[ProtoMember(5014)]
		[DataMember]
		public virtual LBUser Modifier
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
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}
	#endregion

	#region Events

		public virtual event PropertyChangingEventHandler PropertyChanging;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler eventHandler = PropertyChanging;
			if (eventHandler != null)
				eventHandler(this, emptyChangingEventArgs);
		}

		protected virtual void SendPropertyChanging(String propertyName)
		{
			PropertyChangingEventHandler eventHandler = PropertyChanging;
			if (eventHandler != null)
				eventHandler(this, new PropertyChangingEventArgs(propertyName));
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler eventHandler = PropertyChanged;
			if (eventHandler != null)
				eventHandler(this, new PropertyChangedEventArgs(propertyName));
		}

		private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

	#endregion

	}
}
