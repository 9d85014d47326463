using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("STAMM_FIRMA_CUSTOMDEFINITION")]
	[DataContract(IsReference=true)]
	[ProtoContract]
#if !EMBEDDED && !NO_SERIALIZABLE
	[Serializable]
#endif
	public class CompanyCustomDefinitions : INotifyPropertyChanging, INotifyPropertyChanged
	{

	#region Private Fields
		private Guid _CompanyCustomDefinitionID;

		private String _CustomFieldName;

		private String _CustomFieldDescription;

		private String _CustomPropertyName;

		private String _CustomDataType;

		private Int32? _CustomFieldLength;

		private String _DataGroup;

		private Int32? _SequentialNumber;

		private Int32? _CustomFieldScale;

		private DateTime? _CreateDate;

		private DateTime? _ModifyDate;

		private Guid? _CreatorID;

		private Guid? _ModifierID;

		private IList<CompanyCustomValues> _CompanyCustomDefinitionValueItems;

		private LBUser _Creator;

		private LBUser _Modifier;

	#endregion

	#region Construction
		public CompanyCustomDefinitions()
		{
			this._CompanyCustomDefinitionValueItems = new List<CompanyCustomValues>();
		}
	#endregion

	#region Public Properties
		[SqlColumn("STAMM_FIRMA_CUSTOMDEFINITION_ID")]
		[ProtoMember(501)]
		[Key]
		[Required]
		[DataMember]
		public virtual Guid CompanyCustomDefinitionID
		{
			get
			{
				return _CompanyCustomDefinitionID;
			}
			set
			{
				if (_CompanyCustomDefinitionID != value)
				{
					SendPropertyChanging("CompanyCustomDefinitionID");
					_CompanyCustomDefinitionID = value;
					SendPropertyChanged("CompanyCustomDefinitionID");
				}
			}
		}

		[SqlColumn("FIELDNAME")]
		[ProtoMember(502)]
		[StringLength(50)]
		[DataMember]
		public virtual String CustomFieldName
		{
			get
			{
				return _CustomFieldName;
			}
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

		[SqlColumn("TERM_ID")]
		[ProtoMember(503)]
		[StringLength(500)]
		[DataMember]
		public virtual String CustomFieldDescription
		{
			get
			{
				return _CustomFieldDescription;
			}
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

		[SqlColumn("PROPERTYNAME")]
		[ProtoMember(504)]
		[StringLength(100)]
		[DataMember]
		public virtual String CustomPropertyName
		{
			get
			{
				return _CustomPropertyName;
			}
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

		[SqlColumn("DATATYPE")]
		[ProtoMember(505)]
		[StringLength(20)]
		[DataMember]
		public virtual String CustomDataType
		{
			get
			{
				return _CustomDataType;
			}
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

		[SqlColumn("FIELDLENGTH")]
		[ProtoMember(506)]
		[DataMember]
		public virtual Int32? CustomFieldLength
		{
			get
			{
				return _CustomFieldLength;
			}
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

		[SqlColumn("DATAGRP")]
		[ProtoMember(507)]
		[StringLength(30)]
		[DataMember]
		public virtual String DataGroup
		{
			get
			{
				return _DataGroup;
			}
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

		[SqlColumn("LFD")]
		[ProtoMember(508)]
		[DataMember]
		public virtual Int32? SequentialNumber
		{
			get
			{
				return _SequentialNumber;
			}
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

		[SqlColumn("FIELDSCALE")]
		[ProtoMember(509)]
		[DataMember]
		public virtual Int32? CustomFieldScale
		{
			get
			{
				return _CustomFieldScale;
			}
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

		[SqlColumn("REC_DATE")]
		[ProtoMember(510)]
		[DataMember]
		public virtual DateTime? CreateDate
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
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
		}

		[SqlColumn("CHG_DATE")]
		[ProtoMember(511)]
		[DataMember]
		public virtual DateTime? ModifyDate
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
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				}
			}
		}

		[SqlColumn("REC_USER")]
		[ProtoMember(512)]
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
		[ProtoMember(513)]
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
		[ProtoMember(5014)]
		[DataMember]
		public virtual IList<CompanyCustomValues> CompanyCustomDefinitionValueItems
		{
			get
			{
				return _CompanyCustomDefinitionValueItems;
			}
			set
			{
				this._CompanyCustomDefinitionValueItems = value;
			}
		}
		[ProtoMember(5015)]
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
		[ProtoMember(5016)]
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
